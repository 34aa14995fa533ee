// Stand-in for Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): configuration and activation
// are accepted; signing in goes through UnityEngine.Social (the engine stand-in), which signs in the local account.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        // Nothing connects, so the configuration is not needed.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return instance;
        }

        private PlayGamesPlatform()
        {
        }
    }
}
