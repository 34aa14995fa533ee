/*
 * A plain container of one enemy's combat values: a group of cur fields, a matching group of i
 * fields, and TimeAtk and percentMove. All of them are filled in one call through Create.
 */
using UnityEngine;



public class EnemiesStat
{
    public int id;
    /// <summary>
    /// curAtk and id are the only integer fields, and every other stat is a float.
    /// </summary>
    public int curAtk;
    public float curHP;
    public float curArmor;
    public float curAtkSpeed;
    public float curSpeed;
    public float curCrit;
    public float curDodge;
    public float curArmorPene;
    public float curTimecd;
    public float curAntiMagic;
    public float iAtk;
    public float iHP;
    public float iArmor;
    public float iAtkSpeed;
    public float iSpeed;
    public float iCrit;
    public float iDodge;
    public float iTimecd;
    public float iAntiMagic;
    public float TimeAtk;
    public float percentMove;
    /// <summary>
    /// Takes twenty-two positional arguments, one for each field. Nearly all of them are float, so
    /// two swapped arguments still compile and go unnoticed. Keep the call site in exactly this
    /// parameter order.
    /// </summary>
    public static EnemiesStat Create(int id, int curAtk, float curHP, float curArmor, float curAtkSpeed, float
        curSpeed, float curCrit, float curDodge, float curArmorPene, float curTimecd, float curAntiMagic,
        float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge
        , float iTimecd, float iAntiMagic, float TimeAtk, float percentMove)
    {

        // The members are assigned by name, so their order here does not have to follow the
        // parameter order. For example, curArmorPene is set before curCrit.
        return new EnemiesStat
        {
            id = id,
            curAtk = curAtk,
            curHP = curHP,
            curArmor = curArmor,
            curAtkSpeed = curAtkSpeed,
            curSpeed = curSpeed,
            curArmorPene = curArmorPene,
            curCrit = curCrit,
            curDodge = curDodge,
            curTimecd = curTimecd,
            curAntiMagic = curAntiMagic,
            iAtk = iAtk,
            iHP = iHP,
            iArmor = iArmor,
            iAtkSpeed = iAtkSpeed,
            iSpeed = iSpeed,
            iCrit = iCrit,
            iDodge = iDodge,
            iTimecd = iTimecd,
            iAntiMagic = iAntiMagic,
            TimeAtk = TimeAtk,
            percentMove = percentMove,
        };
    }
}
