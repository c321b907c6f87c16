// Stand-in for Google Play Games' PlayGamesPlatform: initialises and activates, nobody is signed in (Social.localUser answers false).
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
        }

        /// <summary>
        /// Only creates the instance; unlike the plugin, it does not make it Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(new PlayGamesClientConfiguration());
            return Instance;
        }

        public void SetGravityForPopups(Gravity gravity)
        {
            Debug.Log("Play Games popups gravity " + gravity);
        }
    }
}
