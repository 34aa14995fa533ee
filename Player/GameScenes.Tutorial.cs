// A new player's start: the story intro, the tutorial battle, the guide book.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Tutorial()
        {
            var t = new SceneTables();
            return t;
        }
    }
}
