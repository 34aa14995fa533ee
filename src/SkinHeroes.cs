/*
 * Converts skin records between SkinHeroes, which stores its fields as ObscuredInt, and
 * SkinHeroesObs, which stores the same four fields as plain int. The overloaded Create methods
 * copy field by field and rely on ObscuredInt's implicit conversions to and from int. The two
 * CreateList overloads walk a list in order and call the matching Create for each element.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

[Serializable]
public class SkinHeroes {
    public ObscuredInt skinID;
    public ObscuredInt unlock;
    public ObscuredInt heroID;
    public ObscuredInt type;

    /// <summary>
    /// Returns a new list of the same length and order. An empty input gives an empty list, and a
    /// null list or a null element throws.
    /// </summary>
    public static List<SkinHeroes> CreateList(List<SkinHeroesObs> _skinlist)
    {
        List<SkinHeroes> _Skinlist = new List<SkinHeroes>();

        for (int i = 0; i < _skinlist.Count; i++)
        {
            _Skinlist.Add(Create(_skinlist[i]));
        }

        return _Skinlist;
    }

    public static List<SkinHeroesObs> CreateList(List<SkinHeroes> _skinlist)
    {
        List<SkinHeroesObs> _Skinlist = new List<SkinHeroesObs>();

        for (int i = 0; i < _skinlist.Count; i++)
        {
            _Skinlist.Add(Create(_skinlist[i]));
        }

        return _Skinlist;
    }

    /// <summary>
    /// Builds a record from raw ints, for example Create(3, 1, 7, 0) gives skinID 3, unlock 1,
    /// heroID 7, type 0.
    /// </summary>
    public static SkinHeroes Create(int skinID, int unlock, int heroID, int type)
    {
        return new SkinHeroes()
        {
            skinID = skinID,
            unlock = unlock,
            heroID = heroID,
            type = type
        };
    }

    public static SkinHeroesObs Create(SkinHeroes skinHeroes)
    {
        return new SkinHeroesObs()
        {
            skinID = skinHeroes.skinID,
            unlock = skinHeroes.unlock,
            heroID = skinHeroes.heroID,
            type = skinHeroes.type
        };
    }

    public static SkinHeroes Create(SkinHeroesObs skinHeroes)
    {
        return new SkinHeroes()
        {
            skinID = skinHeroes.skinID,
            unlock = skinHeroes.unlock,
            heroID = skinHeroes.heroID,
            type = skinHeroes.type
        };
    }
}
