/// <summary>Item colours (ItemController.colour); upgrades add 10, 20 and 35 percent per level.</summary>
public static class ITEMCOLOR
{
    public const int BORN = 0;
    public const int UNCOMMON = 1;
    public const int DRED = 2;
}

/// <summary>Kinds of shop entries (ItemsRefresh.typeShop).</summary>
public static class ItemType
{
    public const int Coin = 0;
    public const int Gem = 1;
    public const int Energy = 2;
    public const int Item = 3;
    public const int Material = 4;
    public const int MaterialUpgrade = 5;
}

/// <summary>Currency of a shop price (ItemsRefresh.idPrice).</summary>
public static class TypePrice
{
    public const int Gold = 0;
    public const int Gem = 1;
}

/// <summary>ItemController.isUse of an item no hero wears.</summary>
public static class ItemUsed
{
    public const int NotUse = -1;
}
