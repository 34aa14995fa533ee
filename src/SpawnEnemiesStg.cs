/*
 * Serializable counterpart of SpawnEnemiesData with public fields instead of properties. It holds
 * the same three tiers of monster level, AP, HP and Armor values, the spawn string, the wave count
 * and three wave strings. Create fills the fields through an object initializer that matches
 * arguments to fields by name. Its parameter list is grouped by tier in the same order as the
 * SpawnEnemiesData constructor, so rows can be copied across positionally.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

[Serializable]
public class SpawnEnemiesStg
{
    /// <summary>
    /// These fields are declared grouped by stat across tiers, unlike the tier grouping of Create's
    /// parameters. The initializer binds by name, so this declaration order does not affect which
    /// value lands where.
    /// </summary>
    public int id;
    public int Monsterlevel;
    public int MonsterlevelHard;
    public int MonsterlevelHell;
    public int MonsterlevelAP;
    public int MonsterlevelAPHard;
    public int MonsterlevelAPHell;
    public int MonsterlevelHP;
    public int MonsterlevelHPHard;
    public int MonsterlevelHPHell;
    public int MonsterlevelArmor;
    public int MonsterlevelArmorHard;
    public int MonsterlevelArmorHell;
    public string MonsterSpawn;
    public int NumberWave;
    public string NumberSpawnWave1;
    public string NumberSpawnWave2;
    public string NumberSpawnWave3;

    /// <summary>
    /// Every argument is copied unchanged. Null strings and counts that disagree with the wave
    /// strings are accepted.
    /// </summary>
    public static SpawnEnemiesStg Create(int id, int Monsterlevel, int MonsterlevelAP, int MonsterlevelHP, int MonsterlevelArmor, int MonsterlevelHard, int MonsterlevelAPHard, int MonsterlevelHPHard, int MonsterlevelArmorHard, int MonsterlevelHell,
        int MonsterlevelAPHell, int MonsterlevelHPHell, int MonsterlevelArmorHell, string MonsterSpawn, int NumberWave, string NumberSpawnWave1, string NumberSpawnWave2, string NumberSpawnWave3)
    {
        return new SpawnEnemiesStg()
        {
            id = id,
            Monsterlevel = Monsterlevel,
            MonsterlevelAP = MonsterlevelAP,
            MonsterlevelHP = MonsterlevelHP,
            MonsterlevelArmor = MonsterlevelArmor,
            MonsterlevelHard = MonsterlevelHard,
            MonsterlevelAPHard = MonsterlevelAPHard,
            MonsterlevelHPHard = MonsterlevelHPHard,
            MonsterlevelArmorHard = MonsterlevelArmorHard,
            MonsterlevelHell = MonsterlevelHell,
            MonsterlevelAPHell = MonsterlevelAPHell,
            MonsterlevelHPHell = MonsterlevelHPHell,
            MonsterlevelArmorHell = MonsterlevelArmorHell,
            MonsterSpawn = MonsterSpawn,
            NumberWave = NumberWave,
            NumberSpawnWave1 = NumberSpawnWave1,
            NumberSpawnWave2 = NumberSpawnWave2,
            NumberSpawnWave3 = NumberSpawnWave3
        };
    }
}
