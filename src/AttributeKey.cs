/// <summary>
/// Defines string constants that name character attributes, so code can refer to an attribute
/// through a shared constant instead of a literal. Any lookup by name matches the string value
/// exactly, including spaces, underscores and case, so changing a value changes which attribute it
/// finds.
/// </summary>
public class AttributeKey
{
    // health
    public const string HEALTH = "hp";

    // movement speed
    public const string MOVEMENT_SPEED = "speed";

    /// <summary>
    /// Constant names and their strings do not always match, for example DAMAGE holds "attack" and
    /// MAGIC_ARMOR holds "antimagic", so use the constant rather than deriving the string from the
    /// identifier.
    /// </summary>
    public const string ATTACK_SPEED = "attack speed";
    public const string ARMOR = "armor";
    public const string MAGIC_ARMOR = "antimagic";
    public const string DODGE_CHANCE = "evasion";
    public const string CRIT_CHANCE = "crit";
    public const string CRIT_MULTIPLIER = "crit mul";
    public const string HURT_CHANCE = "hurt chance";
    public const string ATTACK_RANGE = "atk range";
    public const string DAMAGE = "attack";
    public const string LIFE_STEALTH_PERCENTAGE = "life steal";
    public const string ARMOR_PENETRATION = "armor pen";
    public const string MAGIC_PENETRATION = "magic pen";
    public const string COOLDOWN_TIME = "time cd";
    public const string COOLDOWN_MODIFIER = "cd mod";

    public const string MOVING_CHANCE = "moving_chance";
    public const string ADDITIONAL_SPEED = "add_speed";
    public const string TIMESCALE_SPEED = "scale_speed";
    public const string TIMESCALE_ATTACK = "scale_atk";

    public const string DAMAGE_RECEIVE_MULTIPLIER = "dmg receive mul";
    public const string DAMAGE_BACKSTAB_MULTIPLIER = "backstab mul";
    public const string CRIT_DAMAGE_RECEIVE_MUL = "crit dmg receive mul";
    public const string BOSS_DAMAGE_RECEIVE_MUL = "boss dmg receive mul";
    public const string MELEE_DAMAGE_RECEIVE_MUL = "melee dmg receive mul";
    public const string RANGE_DAMAGE_RECEIVE_MUL = "range dmg receive mul";

    public const string HEALING_EFFICIENCY_MULTIPLIER = "healing mul";

    public const string PHYSICAL_DAMAGE_MUL = "physical dmg mul";
    public const string MAGICAL_DAMAGE_MUL = "magical dmg mul";
}
