/*
 * Serializable stage record that combines the per-tier energy costs of StageData with bonus and
 * cup strings for each tier. Create builds it through an object initializer that matches arguments
 * to fields by name. Callers must follow the positional order of its eleven parameters, and
 * several of them are adjacent strings of the same type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

[Serializable]
public class StageInfo
{
    public int idStage;
    public int index;
    /// <summary>
    /// The bonusData and cupData strings are opaque here: nothing in this type parses or validates
    /// them, and null is stored as given.
    /// </summary>
    public string bonusData;
    public string bonusDataHard;
    public string bonusDataHell;
    public string cupData;
    public string cupDataHard;
    public string cupDataHell;
    public int energy;
    public int energyHard;
    public int energyHell;

    /// <summary>
    /// Strings come before the three energy ints, the reverse of StageData's layout.
    /// </summary>
    public static StageInfo Create(int idStage, int index, string bonusData, string bonusDataHard, string bonusDataHell, string cupData, string cupDataHard, string cupDataHell, int energy, int energyHard, int energyHell)
    {
        return new StageInfo()
        {
            idStage = idStage,
            index = index,
            bonusData = bonusData,
            bonusDataHard = bonusDataHard,
            bonusDataHell = bonusDataHell,
            cupData = cupData,
            cupDataHard = cupDataHard,
            cupDataHell = cupDataHell,
            energy = energy,
            energyHard = energyHard,
            energyHell = energyHell
        };
    }
}
