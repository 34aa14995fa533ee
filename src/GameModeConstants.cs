/// <summary>Campaign difficulty (GameManager.key_EasyHardHelll).</summary>
public static class EnumTypeGame
{
    public const int Type_Easy = 0;
    public const int Type_Hard = 1;
    public const int Type_Hell = 2;
}

/// <summary>Campaign difficulty as the mission texts name it.</summary>
public enum ModeGame
{
    easy = 0,
    normal = 1,
    hard = 2
}

/// <summary>Account kinds stored in GameManager.isLogin.</summary>
public enum TypeAccount
{
    facebook500 = 2,
    Gm500 = 3
}

/// <summary>Sign-in kinds stored in GameManager.isLogin.</summary>
public enum eSign
{
    GoogleOrFacebook = 2,
    Google = 3
}

/// <summary>Message indexes of NotificeController.typeNotifice.</summary>
public enum TypeNotifice
{
    ServerError = 21,
    ErrorConnectingServer = 22
}

/// <summary>HeroInfo.heSk value of a skill without a special kind.</summary>
public static class SkillTypeU
{
    public const int Normal = 0;
}

/// <summary>HeroInfo.heSk value of a common skill.</summary>
public static class Tier
{
    public const int Comum = 0;
}
