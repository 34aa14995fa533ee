/*
 * Holds one spawn row: monster levels for three difficulty tiers, plus spawn and wave settings
 * kept as raw strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

/// <summary>
/// Each tier has four ints: level, AP, HP and Armor. The unsuffixed set is the base tier, followed
/// by the Hard and Hell sets.
/// </summary>
public class SpawnEnemiesData
{
    public int id { get; set; }
    public int Monsterlevel { get; set; }
    public int MonsterlevelAP { get; set; }
    public int MonsterlevelHP { get; set; }
    public int MonsterlevelArmor { get; set; }

    public int MonsterlevelHard { get; set; }
    public int MonsterlevelAPHard { get; set; }
    public int MonsterlevelHPHard { get; set; }
    public int MonsterlevelArmorHard { get; set; }

    public int MonsterlevelHell { get; set; }
    public int MonsterlevelAPHell { get; set; }
    public int MonsterlevelHPHell { get; set; }
    public int MonsterlevelArmorHell { get; set; }


    /// <summary>
    /// The spawn and wave strings are stored unparsed, so any format they follow is interpreted
    /// elsewhere.
    /// </summary>
    public string MonsterSpawn { get; set; }
    /// <summary>
    /// NumberWave is not checked against the three wave strings, and each string is kept as given
    /// even when NumberWave is smaller.
    /// </summary>
    public int NumberWave { get; set; }
    public string NumberSpawnWave1 { get; set; }
    public string NumberSpawnWave2 { get; set; }
    public string NumberSpawnWave3 { get; set; }

    /// <summary>
    /// Parameters are grouped by tier (base four, Hard four, Hell four) in the same order as the
    /// properties. SpawnEnemiesStg.Create takes the identical order, so a row can be passed
    /// positionally from one to the other.
    /// </summary>
    public SpawnEnemiesData(int id, int Monsterlevel, int MonsterlevelAP, int MonsterlevelHP, int MonsterlevelArmor, int MonsterlevelHard, int MonsterlevelAPHard, int MonsterlevelHPHard, int MonsterlevelArmorHard, int MonsterlevelHell,
        int MonsterlevelAPHell, int MonsterlevelHPHell, int MonsterlevelArmorHell, string MonsterSpawn, int NumberWave, string NumberSpawnWave1, string NumberSpawnWave2, string NumberSpawnWave3)
    {
        this.id = id;
        this.Monsterlevel = Monsterlevel;
        this.MonsterlevelAP = MonsterlevelAP;
        this.MonsterlevelHP = MonsterlevelHP;
        this.MonsterlevelArmor = MonsterlevelArmor;
        this.MonsterlevelHard = MonsterlevelHard;
        this.MonsterlevelAPHard = MonsterlevelAPHard;
        this.MonsterlevelHPHard = MonsterlevelHPHard;
        this.MonsterlevelArmorHard = MonsterlevelArmorHard;
        this.MonsterlevelHell = MonsterlevelHell;
        this.MonsterlevelAPHell = MonsterlevelAPHell;
        this.MonsterlevelHPHell = MonsterlevelHPHell;
        this.MonsterlevelArmorHell = MonsterlevelArmorHell;
        this.MonsterSpawn = MonsterSpawn;
        this.NumberWave = NumberWave;
        this.NumberSpawnWave1 = NumberSpawnWave1;
        this.NumberSpawnWave2 = NumberSpawnWave2;
        this.NumberSpawnWave3 = NumberSpawnWave3;
    }
}
