// The account's panels: profile, mail, gift code, social rewards, sign-in, settings, rating, daily reward.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Account()
        {
            var t = new SceneTables();
            return t;
        }
    }
}
