/// <summary>
/// Reward ids shown by GameManager.GetYourReward / GetYourNoReward (the _MaterialShow icon ids).
/// MaterialUpgrade and MaterialCraft are the first ids of their ranges (+ material index).
/// </summary>
public enum GiftItem
{
    RdCoin = 0,
    DiamondPack = 1,
    Stone = 2,
    PowerGem = 5,
    Ticket = 6,
    Energy = 8,
    RaidTicket = 14,
    MaterialUpgrade = 100,
    MaterialCraft = 200
}

/// <summary>The online-time rewards, by index into GameManager.dailyCollect (seconds online).</summary>
public enum DailyCollect
{
    D300 = 0,
    D900 = 1,
    D1800 = 2,
    D3600 = 3,
    D5400 = 4,
    D7200 = 5
}

/// <summary>State of an online-time reward in GameManager.dailyCollect.</summary>
public enum DailyCollectItem
{
    Show = 0,
    Receive = 1
}

/// <summary>Indexes into GameManager.MaterialUpgrade.</summary>
public enum Upgrade
{
    Weapon = 0,
    Accessory = 1,
    Craft = 2
}

/// <summary>Indexes into GameManager.MaterialCondition.</summary>
public enum ConditionType
{
    Gem = 2
}
