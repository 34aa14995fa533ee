/*
 * Team ids handed to Actor.ChangeTeam. The player's side is team 0; the enemies are team 1, the id
 * Actor gives the red health bar and the Unit target layer.
 */
namespace Framework.Character
{
    public static class ActorTeam
    {
        public const int Enemy = 1;
    }
}
