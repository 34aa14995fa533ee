/// <summary>Stage challenges (GameManager.idChallenge values).</summary>
public enum Condition
{
    LoseHPMax = 0,
    KillNumberGhost = 1,
    BuffMaxHP = 2,
    BuffATK = 3,
    BuffSpeed = 4,
    SkillReady = 5,
    RecoverHPWave = 6,
    LoseHPWave = 7,
    Silent = 8,
    SkillTree = 9,
    HitPercent = 10,
    ItemReady = 11,
    NotUsePassive = 12,
    LoseCritChance = 13,
    HigherPhysicReduc = 14,
    NotDodge = 15
}

/// <summary>The stat a stage challenge lowers.</summary>
public enum TypeChallenge
{
    Hp = 0,
    AtkSpd = 1,
    Atk = 2,
    Spd = 3,
    Silent = 4,
    Percent = 5,
    Item = 6,
    Passive = 7,
    Crit = 8,
    Armor = 9,
    Dodge = 10
}
