/*
 * Fills Entries from an XML response. CreateCatalogue replaces the whole list with the entries
 * read through the nested Response type, whose attributes map the XML names onto fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvnoRa
{
    /// <summary>
    /// The service's catalogue, read from the &lt;catalogue&gt; element of its response.
    /// </summary>
    public class VCatalogue
    {
        public List<Entry> Entries = new List<Entry>();

        public void CreateCatalogue(string response)
        {
            Entries = VUtils.Deserialize<Response>(response).Entries;
        }

        public class Entry
        {
            [XmlAttribute("id")]
            public string Id;
            [XmlAttribute("title")]
            public string Title;
            [XmlAttribute("artist")]
            public string Artist;
        }

        [XmlRoot("response")]
        public class Response
        {
            /// <summary>
            /// When read by XmlSerializer, &lt;response&gt;&lt;catalogue&gt;&lt;entry id="1"
            /// title="A" artist="B"/&gt;&lt;/catalogue&gt;&lt;/response&gt; gives one Entry with Id
            /// "1", Title "A" and Artist "B".
            /// </summary>
            [XmlArray("catalogue")]
            [XmlArrayItem("entry")]
            public List<Entry> Entries = new List<Entry>();
        }
    }
}
