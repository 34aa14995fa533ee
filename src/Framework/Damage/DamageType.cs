/*
 * Kind of damage a DamageSource deals. Physical damage is reduced by defense, magic damage by
 * magic resistance, raw damage by nothing; shields and immunities are kept per kind.
 */
namespace Framework.Damage
{
    public enum DamageType
    {
        PHYSICAL = 0,
        MAGIC = 1,
        RAW = 2
    }
}
