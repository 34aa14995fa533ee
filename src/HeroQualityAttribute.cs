/*
 * Holds the stat values for one hero at one quality and levelquality pair, set in a single call
 * through Create.
 */
using UnityEngine;



public class HeroQualityAttribute
{
    public int id;
    public int quality;
    public int levelquality;
    public float attack;
    public float armor;
    public float hp;
    public float atkSpeed;
    public float speed;
    public float crit;
    public float dodge;
    /// <summary>
    /// Copies the id, two integer keys and seven float stats by position. The stat order is attack,
    /// armor, hp, atkSpeed, speed, crit, dodge, and since all seven are float, misplaced arguments
    /// still compile.
    /// </summary>
    public static HeroQualityAttribute Create(int id, int quality, int levelquality, float attack, float armor, float hp, float atkSpeed, float speed, float crit, float dodge)
    {

        return new HeroQualityAttribute
        {
            id = id,
            quality = quality,
            levelquality = levelquality,
            attack = attack,
            armor = armor,
            hp = hp,
            atkSpeed = atkSpeed,
            speed = speed,
            crit = crit,
            dodge = dodge
        };
    }
}
