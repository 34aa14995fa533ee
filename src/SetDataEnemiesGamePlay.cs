/*
 * A Unity component that holds one enemy's combat stats and fills them from an enemy id.
 * SetDataInfo zeroes the stats, fetches the id's base record from DataController, then sets hp,
 * attack and armor either from the boss tables below or by per-level growth. It copies anti-magic,
 * dodge, attack time and move percent from the record, and derives a capped speed factor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO;
using DG.Tweening;

// Token: 0x02000085 RID: 133
public class SetDataEnemiesGamePlay : MonoBehaviour
{
    // Token: 0x04000555 RID: 1365
    public int atk;

    // Token: 0x04000556 RID: 1366
    public int armor;

    // Token: 0x04000557 RID: 1367
    public float hp;

    // Token: 0x04000558 RID: 1368
    public float crit;

    // Token: 0x04000559 RID: 1369
    public float critDamage;

    // Token: 0x0400055A RID: 1370
    public float speed;

    // Token: 0x0400055B RID: 1371
    public float speedTrust;

    // Token: 0x0400055C RID: 1372
    public float atkSpeed;

    // Token: 0x0400055D RID: 1373
    public float antiMagic;

    // Token: 0x0400055E RID: 1374
    public float dodge;

    // Token: 0x0400055F RID: 1375
    public float timeAtk;

    // Token: 0x04000560 RID: 1376
    public float curAtkSpeed;

    // Token: 0x04000561 RID: 1377
    public float percentMove;

    /// <summary>
    /// Record fetched for the id in the latest SetDataInfo call; it is read for both bosses and
    /// regular enemies.
    /// </summary>
    private EnemiesStat _StatEnemies;

    // Columns: easy, hard, hell
    private float[][] curHPBoss = new float[][]
    {
        new float[]{4000,16000,90000},
        new float[]{7000,30000,130000},
        new float[]{15000,42000,170000},
        new float[]{22000,51000,210000},
        new float[]{35000,88000,251000},
        new float[]{223000,512500,890000},
    };

    /// <summary>
    /// Same layout as the HP table: row is id minus 80, column is difficulty.
    /// </summary>
    private float[][] curAttackBoss = new float[][]
    {
        new float[]{50,100,250},
        new float[]{155,360,620},
        new float[]{220,294,410},
        new float[]{250,345,488},
        new float[]{288,384,576},
        new float[]{474,584,776}
    };

    private float[][] curArmorBoss = new float[][]
    {
        new float[]{15,30,70},
        new float[]{22,38,78},
        new float[]{22,42,82},
        new float[]{28,50,102},
        new float[]{40,76,132},
        new float[]{88,176,232}
    };

    // Token: 0x06000671 RID: 1649 RVA: 0x0004EFE4 File Offset: 0x0004D1E4
    public void SetDataInfo(int id, int lvAP, int lvHP, int lvArmor)
    {
        // Zeroing first means fields not assigned later in this call do not keep values from an
        // earlier call.
        this.hp = 0f;
        this.atk = 0;
        this.crit = 0f;
        this.critDamage = 0f;
        this.armor = 0;
        this.antiMagic = 0f;
        this.dodge = 0f;
        this.speed = 0f;
        this.atkSpeed = 0f;
        this.timeAtk = 0f;
        this.percentMove = 0f;

        //get stat of enemies
        _StatEnemies = DataController.GetStatEnemiesByID(id);

        // Ids 80 to 99 count as bosses, but the tables have six rows, covering ids 80 to 85; for
        // example, id 82 with difficulty column 1 gives hp 42000.
        if(id>=80 && id < 100)
        {
            //Stat boss
                this.hp = (float)((int)curHPBoss[id-80][(int)GameManager.key_EasyHardHelll]);
                this.atk = (int)curAttackBoss[id - 80][(int)GameManager.key_EasyHardHelll];
                this.armor = (int)curArmorBoss[id - 80][(int)GameManager.key_EasyHardHelll];
        }
        else
        {
            // Level 1 gives the base value, and each level adds one increment; for example, curHP
            // 100, iHP 20 and lvHP 4 give 160. The int cast drops fractions.
            this.hp = (int)(_StatEnemies.curHP + _StatEnemies.iHP * (lvHP - 1));
            this.atk = (int)(_StatEnemies.curAtk + _StatEnemies.iAtk * (lvAP - 1));
            this.armor = (int)(_StatEnemies.curArmor + _StatEnemies.iArmor * (lvArmor - 1));
        }

        this.antiMagic = _StatEnemies.curAntiMagic;
        this.dodge = _StatEnemies.curDodge;

        this.timeAtk = _StatEnemies.TimeAtk;
        // Raw speed is divided by 110 and capped at 3; for example, 440 gives 4, which becomes 3.
        this.speedTrust = _StatEnemies.curSpeed / 110f;
        this.percentMove = _StatEnemies.percentMove;
        if (this.speedTrust > 3f)
        {
            this.speedTrust = 3f;
        }
    }
}
