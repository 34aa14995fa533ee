/*
 * Holds one hero's combat stat row as a mutable record: base values, an energy value, and an
 * increment for each of them except armor penetration. The constructor copies its twenty-two
 * arguments one to one into the matching properties, so positional order is the only contract.
 * Unlike StatEnemies, this type has no name, no TimeAtk or PercentMove, and uses all-lowercase
 * property names, so the two types cannot be mapped onto each other by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

public class StatHeroes
{

    public int id { get; set; } // ID
    /// <summary>
    /// curattack is an int while its increment iattack is a float, the same split as in
    /// StatEnemies.
    /// </summary>
    public int curattack { get; set; } // công
    public float curhp { get; set; } // máu
    public float curarmor { get; set; } // giáp
    public float curatkspeed { get; set; } // tốc đánh
    public float curspeed { get; set; } // tốc chạy
    public float curcrit { get; set; } // crit
    public float curdodge { get; set; } // né
    public float curarmorpene { get; set; } // xuyên giáp
    public float curtimecd { get; set; } //  hồi kỹ năng
    public float curantimagic { get; set; } // kháng phép
    /// <summary>
    /// energy and its increment ienergy exist only on heroes, and enemy records have no
    /// counterpart.
    /// </summary>
    public float energy { get; set; } // kỹ năng 
    public float iattack { get; set; } // tăng công
    public float ihp { get; set; } // tăng máu
    public float iarmor { get; set; } // tăng giáp
    public float iatkspeed { get; set; } // tăng tốc đánh
    public float ispeed { get; set; } // tăng tốc chạy
    public float icrit { get; set; } // tăng crit
    public float idodge { get; set; } // tăng né
    public float itimecd { get; set; } // tăng hồi kỹ năng
    public float iantimagic { get; set; } // tăng kháng phép
    public float ienergy { get; set; } // tăng hồi kỹ năng MP
    /// <summary>
    /// Nothing is checked or derived here, and every argument is stored unchanged.
    /// </summary>
    public StatHeroes(int id, int curattack, float curhp, float curarmor, float curatkspeed, float curspeed, float curcrit, float curdodge, float curarmorpene, float curtimecd, float curantimagic, float energy,
    float iattack, float ihp, float iarmor, float iatkspeed, float ispeed, float icrit, float idodge, float itimecd, float iantimagic, float ienergy)
    {
        this.id = id;
        this.curattack = curattack;
        this.curhp = curhp;
        this.curarmor = curarmor;
        this.curatkspeed = curatkspeed;
        this.curspeed = curspeed;
        this.curcrit = curcrit;
        this.curdodge = curdodge;
        this.curarmorpene = curarmorpene;
        this.curtimecd = curtimecd;
        this.curantimagic = curantimagic;
        this.energy = energy;
        this.iattack = iattack;
        this.ihp = ihp;
        this.iarmor = iarmor;
        this.iatkspeed = iatkspeed;
        this.ispeed = ispeed;
        this.icrit = icrit;
        this.idodge = idodge;
        this.itimecd = itimecd;
        this.iantimagic = iantimagic;
        this.ienergy = ienergy;
    }

}
