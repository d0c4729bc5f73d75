// Stand-in for Audience Network's Unity SDK: AudienceNetwork.Utility.AdUtility.
namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        /// <summary>
        /// On a device this prepares the calling thread's Android looper. Here there is no looper,
        /// so there is nothing to prepare.
        /// </summary>
        public static void prepare()
        {
        }
    }
}
