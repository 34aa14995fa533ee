/// <summary>
/// Holds the string keys that Messenger broadcasts and listeners share; a listener gets an event
/// only when it uses the identical string. AFTER_DAMAGE_CALCULATION and DEAL_DAMAGE both hold
/// "damresult", so they name one event and subscribing through either receives the same broadcasts.
/// The demo controller listens with literal strings equal to ACTOR_DIE, EVADE, CRIT and "damresult"
/// and broadcasts GAME_RESULT's value as a literal, so changing a value here leaves those calls on
/// the old string. Keep each value unique per event, since two constants with one string merge
/// their events.
/// </summary>
public class EventKey
{
    /// <summary>
    /// Run when health is zero
    /// </summary>
    public const string HEALTH_ZERO = "hzero";

    /// <summary>
    /// Run when health if full
    /// </summary>
    public const string HEALTH_FULL = "hfull";

    /// <summary>
    /// When a skill sacrifice health
    /// </summary>
    public const string SACRIFICE_HEALTH = "sachealth";

    /// <summary>
    /// Run when shield is zero
    /// </summary>
    public const string SHIELD_ZERO = "shzero";

    /// <summary>
    /// Run when shield if full
    /// </summary>
    public const string SHIELD_FULL = "shfull";

    /// <summary>
    /// Run when health change
    /// </summary>
    public const string HEALTH_CHANGE = "hchange";

    /// <summary>
    /// Return damage taken to attacker
    /// </summary>
    public const string DAMAGE_TO_HEALTH = "dtd";

    /// <summary>
    /// Run when character buff health
    /// </summary>
    public const string BUFF_HEALTH = "buffh";

    /// <summary>
    /// Run when health fuced over-time effect is end
    /// </summary>
    public const string HEALTH_DURATION_END = "hduend";

    /// <summary>
    /// Add status
    /// </summary>
    public const string ADD_STATUS = "ast";

    /// <summary>
    /// Remove status
    /// </summary>
    public const string REMOVE_STATUS = "rst";

    /// <summary>
    /// Run when character want to cast a skill
    /// </summary>
    public const string REQUEST_CAST_SKILL = "recast";

    /// <summary>
    /// Run when character finish casting a skill
    /// </summary>
    public const string CAST_SKILL = "cast";

    /// <summary>
    /// Run when a skill are interrupted on cast or execute phase(by hurt normally)
    /// </summary>
    public const string INTERRUPT_SKILL = "intrr";

    /// <summary>
    /// Run when character try to cast melee attack
    /// </summary>
    public const string TRY_HIT = "tryattack";

    /// <summary>
    /// Run when character finish a skill
    /// </summary>
    public const string CAST_ON_END_DURATION = "conend";

    /// <summary>
    /// Run when character cast a on hit effect(dot normally)
    /// </summary>
    public const string CAST_ON_HIT = "conhit";

    /// <summary>
    /// Run after damage calculation is complete
    /// </summary>
    public const string AFTER_DAMAGE_CALCULATION = "damresult";

    /// <summary>
    /// Return when a actor killed another character
    /// </summary>
    public const string KILLED_BY = "killby";

    /// <summary>
    /// Run before damage calculation is perform
    /// </summary>
    public const string BEFORE_DAMAGE_CALCULATION = "begincal";

    /// <summary>
    /// Return when skill hit to character,if success return character who be hit
    /// </summary>
    public const string HIT = "hit";

    /// <summary>
    /// Its value differs from HIT's, so listeners to one never receive the other.
    /// </summary>
    public const string HIT_TARGET = "hittag";

    /// <summary>
    /// Return character who cause damage,dmg,id skills
    /// </summary>
    public const string DEAL_DAMAGE = "damresult";

    /// <summary>
    /// Run when actor finish death animation
    /// </summary>
    public const string END_DEATH_ANIMATION = "endieanim";

    /// <summary>
    /// Run when character dodge attack
    /// </summary>
    public const string EVADE = "evade";

    /// <summary>
    /// Run when character critical hit
    /// </summary>
    public const string CRIT = "crit";

    /// <summary>
    /// Run when a bullet finish life time
    /// </summary>
    public const string END_LIFE_TIME = "endlifetime";

    /// <summary>
    /// Run when char get hurt
    /// </summary>
    public const string HURT = "hurt";

    /// <summary>
    /// Return hit actor and bullet
    /// </summary>
    public const string BULLET_HIT = "bhit";

    public const string BULLET_MAX_DISTANCE = "bend";

    /// <summary>
    /// Return the hit that actor die and player from getup remains
    /// </summary>
    public const string WHITE_GHOST_DEATH = "wghd";

    public const string START_MOVING_NEXT_WAVE = "smnw";

    public const string END_MOVING_NEXT_WAVE = "emnw";

    /// <summary>
    /// Event for hanuman furball and woodblock spawner when target die
    /// </summary>
    public const string CINEMATIC_DEATH = "cide";

    /// <summary>
    /// event when actor change team
    /// </summary>
    public const string CHANGE_TEAM = "chte";

    /// <summary>
    /// when actor die
    /// </summary>
    public const string ACTOR_DIE = "acdie";

    /// <summary>
    /// event when sindy throw mine on ground 
    /// </summary>
    public const string TRIGGER_MINE = "trm";

    /// <summary>
    /// this is result of Louis skill
    /// </summary>
    public const string LUCKY_COIN_RESULT = "lucr";

    /// <summary>
    /// This is event will trigger when player hit
    /// </summary>
    public const string PIWI_BUFF_HEALTH = "pibh";

    /// <summary>
    /// actor come to control status
    /// </summary>
    public const string SHIMON_SOUL_CONTROL = "shisc";

    /// <summary>
    /// This will notify that all monsters in wave are died
    /// </summary>
    public const string END_WAVE = "endwave";

    /// <summary>
    /// this will notify when actor activate special skill
    /// </summary>
    public const string QUICKTIME = "qte";

    /// <summary>
    /// this will active knock back effect to character, the reseaon a char get knockback a last for a period of time
    /// </summary>
    public const string HURT_KNOCKBACK = "hkb";

    public const string DONE_ATTRIBUTE_INITIALIZATION = "dai";

    /// <summary>
    /// this will notify when game result
    /// </summary>
    public const string GAME_RESULT = "result";

    public const string GAIN_EXP = "gexp";
}
