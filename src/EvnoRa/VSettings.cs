using System.Xml.Serialization;

namespace EvnoRa
{
    /// <summary>
    /// The service's settings, read from the same response as the catalogue.
    /// </summary>
    public static class VSettings
    {
        public static bool GDPRInEffect;
        public static string GDPRConsentString;

        public static void CreateSettings(string response)
        {
            GDPRInEffect = VUtils.Deserialize<Response>(response).GDPRInEffect;
        }

        [XmlRoot("response")]
        public class Response
        {
            public bool GDPRInEffect;
        }
    }
}
