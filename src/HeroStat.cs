/*
 * Holds one hero's combat numbers in three parallel groups of public fields: a base group from
 * attack to antiMagic, a cur-prefixed group and an i-prefixed group. Because the class is marked
 * Serializable, Unity's serializer can store these public fields, and the static Create fills
 * every field from its arguments in one object initializer.
 */
using UnityEngine;

[System.Serializable]
public class HeroStat
{
    public int id;
    public int attack;
    public float hp;
    public float armor;
    public float atkSpeed;
    public float speed;
    public float armorPene;
    public float crit;
    public float dodge;
    public float timecd;
    public float antiMagic;

    /// <summary>
    /// The cur group mirrors the base group and adds curEnergy and recoverHP, which have no base
    /// counterpart. curAtk and recoverHP are int, like attack.
    /// </summary>
    public int curAtk;
    public float curHP;
    public float curArmor;
    public float curAtkSpeed;
    public float curSpeed;
    public float curArmorPene;
    public float curCrit;
    public float curDodge;
    public float curTimecd;
    public float curAntiMagic;
    public float curEnergy;
    public int recoverHP;

    /// <summary>
    /// The i group is all float, including iAtk, even though attack is int. It has no armor
    /// penetration entry and adds iEnergy.
    /// </summary>
    public float iAtk;
    public float iHP;
    public float iArmor;
    public float iAtkSpeed;
    public float iSpeed;
    public float iCrit;
    public float iDodge;
    public float iTimecd;
    public float iAntiMagic;
    public float iEnergy;

    /// <summary>
    /// Arguments follow the field declaration order, so positional callers must change if either
    /// order changes.
    /// </summary>
    public static HeroStat Create(int id, int attack, float hp, float armor, float atkSpeed, float speed, float armorPene, float crit, float dodge, float timecd, float antiMagic, int curAtk, float curHP, float curArmor, float curAtkSpeed, float curSpeed, float curArmorPene, float curCrit, float curDodge, float curTimecd, float curAntiMagic, float curEnergy, int recoverHP, float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge, float iTimecd, float iAntiMagic, float iEnergy)
    {
        return new HeroStat { id = id, attack = attack, hp = hp, armor = armor, atkSpeed = atkSpeed, speed = speed, armorPene = armorPene, crit = crit, dodge = dodge, timecd = timecd, antiMagic = antiMagic, curAtk = curAtk, curHP = curHP, curArmor = curArmor, curAtkSpeed = curAtkSpeed, curSpeed = curSpeed, curArmorPene = curArmorPene, curCrit = curCrit, curDodge = curDodge, curTimecd = curTimecd, curAntiMagic = curAntiMagic, curEnergy = curEnergy, recoverHP = recoverHP, iAtk = iAtk, iHP = iHP, iArmor = iArmor, iAtkSpeed = iAtkSpeed, iSpeed = iSpeed, iCrit = iCrit, iDodge = iDodge, iTimecd = iTimecd, iAntiMagic = iAntiMagic, iEnergy = iEnergy };
    }
}
