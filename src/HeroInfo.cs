/*
 * Converts a hero's state between two parallel classes. HeroInfoObs holds plain ints, floats and
 * int arrays, and HeroInfo holds the same fields as anti-cheat ObscuredInt and ObscuredFloat
 * values. The Create overloads map one hero at a time, field by field, and the CreateList
 * overloads apply them across a list in the same order. Array fields pass through the FromInt
 * overloads, which build new arrays element by element.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class HeroInfoObs
{
    public int id;
    public int pointLevel;
    public float energy;
    public int quality;
    public int levelQuality;    
    public int soul;
    /// <summary>
    /// These are default arrays: six entries for lvlSk and heSk, and three for each lvlHeSk group.
    /// Create replaces them with the caller's arrays, so these lengths are not enforced.
    /// </summary>
    public int[] lvlSk = new int[6] { 0, 0, 0, 0, 0, 0 };
    public int[] heSk = new int[6];
    public int[] lvlHeSk1 = new int[3] { 0, 0, 0 };
    public int[] lvlHeSk2 = new int[3] { 0, 0, 0 };
    public int[] lvlHeSk3 = new int[3] { 0, 0, 0 };

    public int skin;

    public static HeroInfoObs Create(
        int id,
        int pointLevel,
        float energy,
        int quality,
        int levelQuality,
        int soul,
        int[] lvlSk,
        int[] heSk,
        int[] lvlHeSk1,
        int[] lvlHeSk2,
        int[] lvlHeSk3,
        int skin
        )
    {
        // The arrays are stored as passed, not copied, so later changes the caller makes to them
        // show up in this object.
        return new HeroInfoObs
        {
            id = id,
            pointLevel = pointLevel,
            energy = energy,
            quality = quality,
            levelQuality = levelQuality,
            soul = soul,
            lvlSk = lvlSk,
            heSk = heSk,
            lvlHeSk1 = lvlHeSk1,
            lvlHeSk2 = lvlHeSk2,
            lvlHeSk3 = lvlHeSk3,
            skin = skin
        };
    }
}

[Serializable]
public class HeroInfo
{
    public ObscuredInt id;
    public ObscuredInt pointLevel;
    public ObscuredFloat energy;
    public ObscuredInt quality;
    public ObscuredInt levelQuality;
    public ObscuredInt soul;
    /// <summary>
    /// Each 0 literal is implicitly converted to an ObscuredInt.
    /// </summary>
    public ObscuredInt[] lvlSk = new ObscuredInt[6] { 0, 0, 0, 0, 0, 0 };
    public ObscuredInt[] heSk = new ObscuredInt[6];
    public ObscuredInt[] lvlHeSk1 = new ObscuredInt[3] { 0, 0, 0 };
    public ObscuredInt[] lvlHeSk2 = new ObscuredInt[3] { 0, 0, 0 };
    public ObscuredInt[] lvlHeSk3 = new ObscuredInt[3] { 0, 0, 0 };

    public ObscuredInt skin;

    /// <summary>
    /// Builds one HeroInfo per entry, in order. An empty list gives an empty list, and a null list
    /// throws when Count is read.
    /// </summary>
    public static List<HeroInfo> CreateList(List<HeroInfoObs> _herolist)
    {
        List<HeroInfo> heroInfos = new List<HeroInfo>();
        for (int i = 0; i < _herolist.Count; i++)
        {
            heroInfos.Add(Create(_herolist[i]));
        }
        return heroInfos;
    }
    /// <summary>
    /// This is the reverse direction, producing one HeroInfoObs per HeroInfo in the same order.
    /// </summary>
    public static List<HeroInfoObs> CreateList(List<HeroInfo> _herolist)
    {
        List<HeroInfoObs> heroInfos = new List<HeroInfoObs>();
        for (int i = 0; i < _herolist.Count; i++)
        {
            heroInfos.Add(Create(_herolist[i]));
        }
        return heroInfos;
    }
    /// <summary>
    /// Plain values convert implicitly into the obscured fields. Each array is rebuilt by FromInt,
    /// so a null array argument throws there.
    /// </summary>
    public static HeroInfo Create(
        int id,
        int pointLevel,
        float energy,
        int quality,
        int levelQuality,
        int soul,
        int[] lvlSk,
        int[] heSk,
        int[] lvlHeSk1,
        int[] lvlHeSk2,
        int[] lvlHeSk3,
        int skin
        )
    {
        return new HeroInfo
        {
            id = id,
            pointLevel = pointLevel,
            energy = energy,
            quality = quality,
            levelQuality = levelQuality,
            soul = soul,
            lvlSk = FromInt(lvlSk),
            heSk = FromInt(heSk),
            lvlHeSk1 = FromInt(lvlHeSk1),
            lvlHeSk2 = FromInt(lvlHeSk2),
            lvlHeSk3 = FromInt(lvlHeSk3),
            skin = skin
        };
    }


    /// <summary>
    /// Unlike HeroInfoObs.Create, this builds fresh arrays, so the source and the result share no
    /// array.
    /// </summary>
    public static HeroInfo Create(HeroInfoObs heroInfo)
    {
        return new HeroInfo
        {
            id = heroInfo.id,
            pointLevel = heroInfo.pointLevel,
            energy = heroInfo.energy,
            quality = heroInfo.quality,
            levelQuality = heroInfo.levelQuality,
            soul = heroInfo.soul,
            lvlSk = FromInt(heroInfo.lvlSk),
            heSk = FromInt(heroInfo.heSk),
            lvlHeSk1 = FromInt(heroInfo.lvlHeSk1),
            lvlHeSk2 = FromInt(heroInfo.lvlHeSk2),
            lvlHeSk3 = FromInt(heroInfo.lvlHeSk3),
            skin = heroInfo.skin
        };
    }
    /// <summary>
    /// Obscured fields convert implicitly back to int and float, and the arrays become new int
    /// arrays. A round trip therefore keeps every value; for example, lvlSk {3,0,1,0,0,0} comes
    /// back as the same six values.
    /// </summary>
    public static HeroInfoObs Create(HeroInfo heroInfo)
    {
        return new HeroInfoObs
        {
            id = heroInfo.id,
            pointLevel = heroInfo.pointLevel,
            energy = heroInfo.energy,
            quality = heroInfo.quality,
            levelQuality = heroInfo.levelQuality,
            soul = heroInfo.soul,
            lvlSk = FromInt(heroInfo.lvlSk),
            heSk = FromInt(heroInfo.heSk),
            lvlHeSk1 = FromInt(heroInfo.lvlHeSk1),
            lvlHeSk2 = FromInt(heroInfo.lvlHeSk2),
            lvlHeSk3 = FromInt(heroInfo.lvlHeSk3),
            skin = heroInfo.skin
        };
    }
    /// <summary>
    /// Wraps each int in an ObscuredInt through implicit conversion, keeping the length and order.
    /// An empty array gives an empty array, and a null array throws when Length is read.
    /// </summary>
    public static ObscuredInt[] FromInt(int[] arrInt)
    {
        List<ObscuredInt> obscureds = new List<ObscuredInt>();
        for (int i = 0; i < arrInt.Length; i++)
        {
            obscureds.Add(arrInt[i]);
        }
        return obscureds.ToArray();
    }
    /// <summary>
    /// Reads each ObscuredInt back as its int value through implicit conversion, returning a new
    /// array of the same length.
    /// </summary>
    public static int[] FromInt(ObscuredInt[] arrInt)
    {
        List<int> ints = new List<int>();
        for (int i = 0; i < arrInt.Length; i++)
        {
            ints.Add(arrInt[i]);
        }
        return ints.ToArray();
    }
}
