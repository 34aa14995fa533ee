/*
 * Defines two shapes of an item awakening entry. InfoItemAwaken keeps six values in ObscuredInt
 * properties set by its constructor, and ItemAwakenInfo keeps the same six as plain int fields
 * built by its static Create.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class InfoItemAwaken
{
    public InfoItemAwaken(ObscuredInt id, ObscuredInt levelID, ObscuredInt color, ObscuredInt levelEnhance, ObscuredInt expAwaken, ObscuredInt goldAwaken)
    {
        this.id = id;
        this.levelID = levelID;
        this.color = color;
        this.levelEnhance = levelEnhance;
        this.expAwaken = expAwaken;
        this.goldAwaken = goldAwaken;
    }
    public  ObscuredInt id { get; set; }
    public  ObscuredInt levelID { get; set; }
    public ObscuredInt color { get; set; }
    public ObscuredInt levelEnhance { get; set; }
    public ObscuredInt expAwaken { get; set; }
    public ObscuredInt goldAwaken { get; set; }
}

/// <summary>
/// This is the plain-int counterpart. Its first field is ItemID where InfoItemAwaken uses id, and
/// Create's levelEnhace argument fills levelEnhance. Neither class here converts to the other, so
/// callers copy values across themselves.
/// </summary>
public class ItemAwakenInfo
{

    public int ItemID;
    public int levelID;
    public int color;
    public int levelEnhance;
    public int expAwaken;
    public int goldAwaken;
    public static ItemAwakenInfo Create(int ItemID, int levelID, int color, int levelEnhace, int expAwaken,int goldAwaken)
    {

        return new ItemAwakenInfo
        {
            ItemID = ItemID,
            levelID = levelID,
            color = color,
            levelEnhance = levelEnhace,
            expAwaken = expAwaken,
            goldAwaken = goldAwaken
        };
    }
}
