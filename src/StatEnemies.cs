/*
 * Holds one enemy's combat stat row as a mutable record: a base value for each stat, a matching
 * increment value for most of them, and two timing and distance tuning values. The only logic is
 * the constructor, which copies its twenty-four arguments into the same-named properties. Callers
 * must pass the arguments in exactly the declared order. Most of them are floats, so two swapped
 * arguments still compile and silently end up in the wrong stats.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;


public class StatEnemies
{

    /// <summary>
    /// id and idEnemies are separate ints. The constructor sets each from its own argument and
    /// enforces no link between them.
    /// </summary>
    public int id { get; set; } // ID
    public int idEnemies { get; set; } // ID
    public String nameEnemy { get; set; } // tn quái
    /// <summary>
    /// curAttack is the only int base stat, while its increment iAttack is a float, so code that
    /// combines the two needs a conversion.
    /// </summary>
    public int curAttack { get; set; } // công
    public float curHp { get; set; } // máu
    public float curArmor { get; set; } // giáp
    public float curAtkSpeed { get; set; } // tốc đánh
    public float curSpeed { get; set; } // tốc chạy
    public float curCrit { get; set; } // crit
    public float curDodge { get; set; } // né
    public float curArmorPene { get; set; } // xuyên giáp
    public float curTimeCD { get; set; } //  hồi kỹ năng
    public float curAntiMagic { get; set; } // kháng phép
    /// <summary>
    /// The i-prefixed properties pair with the cur-prefixed ones above, except curArmorPene, which
    /// has no increment counterpart.
    /// </summary>
    public float iAttack { get; set; } // tăng công
    public float iHp { get; set; } // tăng máu
    public float iArmor { get; set; } // tăng giáp
    public float iAtkSpeed { get; set; } // tăng tốc đánh
    public float iSpeed { get; set; } // tăng tốc chạy
    public float iCrit { get; set; } // tăng crit
    public float iDodge { get; set; } // tăng né
    public float iTimeCD { get; set; } // tăng hồi kỹ năng
    public float iAntiMagic { get; set; } // tăng kháng phép
    public float TimeAtk { get; set; } // tgian trau má giữa các effect
    public float PercentMove { get; set; } // % khoảng cách bị add so với move

    /// <summary>
    /// Values are stored exactly as given, with no validation or clamping: zero or negative stats
    /// are kept, and nameEnemy may be null.
    /// </summary>
    public StatEnemies(int id, int idEnemies, String nameEnemy, int curAttack, float curHp, float curArmor, float curAtkSpeed, float curSpeed, float curCrit, float curDodge, float curArmorPene,
    float curTimeCD, float curAntiMagic, float iAttack, float iHp, float iArmor, float iAtkSpeed, float iSpeed,
    float iCrit, float iDodge, float iTimeCD, float iAntiMagic, float TimeAtk, float PercentMove)
    {
        this.id = id;
        this.idEnemies = idEnemies;
        this.nameEnemy = nameEnemy;
        this.curAttack = curAttack;
        this.curHp = curHp;
        this.curArmor = curArmor;
        this.curAtkSpeed = curAtkSpeed;
        this.curSpeed = curSpeed;
        this.curCrit = curCrit;
        this.curDodge = curDodge;
        this.curArmorPene = curArmorPene;
        this.curTimeCD = curTimeCD;
        this.curAntiMagic = curAntiMagic;
        this.iAttack = iAttack;
        this.iHp = iHp;
        this.iArmor = iArmor;
        this.iAtkSpeed = iAtkSpeed;
        this.iSpeed = iSpeed;
        this.iCrit = iCrit;
        this.iDodge = iDodge;
        this.iTimeCD = iTimeCD;
        this.iAntiMagic = iAntiMagic;
        this.TimeAtk = TimeAtk;
        this.PercentMove = PercentMove;
    }
}
