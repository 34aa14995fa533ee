/*
 * How a damage source reaches its target: a melee hit, a ranged hit, a damage over time tick or
 * reflected damage.
 */
namespace Framework.Damage
{
    public enum MethodType
    {
        MELEE = 0,
        RANGE = 1,
        OVERTIME = 2,
        REFLECT = 3
    }
}
