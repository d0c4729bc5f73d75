using GooglePlayGames;

namespace ValtaRo.SDK
{
    public static class PluginManager
    {
        /// <summary>
        /// A setting of the build: an Amazon build defines AMAZON_BUILD and has no Google Play Games.
        /// </summary>
        public static bool isAmazonBuild()
        {
#if AMAZON_BUILD
            return true;
#else
            return false;
#endif
        }

        public static bool GameCenterIsSignedIn()
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }

        public static string GetGameCenterPlayerName()
        {
            return PlayGamesPlatform.Instance.GetUserDisplayName();
        }
    }
}
