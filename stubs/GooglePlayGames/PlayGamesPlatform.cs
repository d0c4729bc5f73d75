// Stand-in for Google Play Games' platform: the player signed in on the device and the saved-game
// client. SignIn and SignOut stand for the player's own sign-in on the device; the host calls them.
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        private string playerName;

        public ISavedGameClient SavedGame { get; private set; }

        private PlayGamesPlatform()
        {
            SavedGame = new SavedGameClient();
        }

        public void SignIn(string playerName)
        {
            this.playerName = playerName;
        }

        public void SignOut()
        {
            playerName = null;
        }

        public bool IsAuthenticated()
        {
            return playerName != null;
        }

        public string GetUserDisplayName()
        {
            return playerName;
        }
    }
}
