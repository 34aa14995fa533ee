/*
 * Tags a status carries (BaseStatus.HasTag). The status engine can tell whether any running status
 * has a tag (HasStatusWithTag) and can make an actor immune to every status with a tag.
 */
namespace Framework.Status
{
    public enum StatusTag
    {
        /// <summary>Crowd control: the actor cannot act as it wants (stun, shackle, ...).</summary>
        CC = 0,
        /// <summary>The actor cannot move while the status runs.</summary>
        BLOCK_MOVEMENT = 1,
        /// <summary>Lowers movement speed.</summary>
        SLOW_MS = 2,
        /// <summary>Lowers attack speed.</summary>
        DEBUFF_ATKSPEED = 3,
        POISON = 4,
        BURNING = 5
    }
}
