/*
 * Builds a before/after stat preview for one hero's next quality upgrade. SetBeforeAfter reloads
 * the hero's info and attributes by id and sums per-level quality bonuses for the current step
 * into one set of fields. It sums the next step into the After set, then SetTextNow writes both
 * into ten text fields. At quality 4 only the current values are computed, and the arrow and after
 * panel are hidden. Growth values come straight from the attribute record for the quality; the
 * other stats are cumulative sums over every level reached.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using static I2.Loc.Localize;

public class InfoStatAwakening : MonoBehaviour
{
    public GameObject allArrow;
    public GameObject after;
    public GameObject[] starsBefore;
    public GameObject[] starsAfter;
    public Text NameHeroBefore;
    public Text NameHeroAfter;
    public Text[] allText;

    /// <summary>
    /// Growth values are picked per quality from HeroAttribute and overwritten on each call, not
    /// summed.
    /// </summary>
    float growAtk;
    float growArmor;
    float growHp;
    /// <summary>
    /// Running sums filled by CongAwekening; they must be zeroed before each rebuild.
    /// </summary>
    float atk;
    float armor;
    float hp;
    float atkSpeed;
    float crit;
    float speed;
    float dodge;

    /// <summary>
    /// The same two groups for the next upgrade step, filled by SetAttributesAfter and
    /// CongAwekeningAfter.
    /// </summary>
    float growAtkAfter;
    float growArmorAfter;
    float growHpAfter;
    float atkAfter;
    float armorAfter;
    float hpAfter;
    float atkSpeedAfter;
    float critAfter;
    float speedAfter;
    float dodgeAfter;

    int idHr;
    HeroInfo _InfoHr;
    HeroAttribute _hrAtt;

    /// <summary>
    /// Highest levelQuality for each quality 0 to 4: qualities 0 and 1 go to 5, qualities 2 and 3
    /// go to 10, and quality 4 has only level 0.
    /// </summary>
    int[] levelMax = new int[]   { 5, 5, 10, 10, 0 };
    /// <summary>
    /// Set when the hero is at quality 4, which switches SetTextNow to plain values without
    /// comparison.
    /// </summary>
    bool isFull = false;

    /// <summary>
    /// Recomputes both previews for a hero id. The summed stats are reset first because both
    /// accumulators use +=. Without the reset, each call would add onto the previous totals.
    /// </summary>
    public void SetBeforeAfter(int _idHr)
    {
        isFull = false;
        idHr = _idHr;

        // reset
        hp = 0;
        atk = 0;
        crit = 0;
        armor = 0;
        dodge = 0;
        speed = 0;
        atkSpeed = 0;

        hpAfter = 0;
        atkAfter = 0;
        critAfter = 0;
        armorAfter = 0;
        dodgeAfter = 0;
        speedAfter = 0;
        atkSpeedAfter = 0;
        //
        _InfoHr = DataController.GetHeroByID(idHr);
        _hrAtt = DataController.GetAttributeHeroByID(idHr);
        if(_InfoHr.quality < 4)
        {
            allArrow.SetActive(true);
            after.SetActive(true);
            // Before
            SetAttributesNow(_InfoHr.quality, _InfoHr.levelQuality);
            // After
            if (_InfoHr.quality < 2)
            {
                if (_InfoHr.levelQuality < 5)
                {
                    SetAttributesAfter(_InfoHr.quality, _InfoHr.levelQuality + 1);
                }
                else
                {
                    SetAttributesAfter(_InfoHr.quality + 1, 0);
                }
            }
            else
            {
                if (_InfoHr.levelQuality < 10)
                {
                    SetAttributesAfter(_InfoHr.quality, _InfoHr.levelQuality + 1);
                }
                else
                {
                    SetAttributesAfter(_InfoHr.quality + 1, 0);
                }
            }
        }
        else
        {
            // At maximum quality there is no next step, so only the current values are built and
            // shown.
            isFull = true;
            allArrow.SetActive(false);
            after.SetActive(false);
            // tinh level varie
            SetAttributesNow(_InfoHr.quality, _InfoHr.levelQuality);
        } 
        // chuyen qua text
        SetTextNow();
    }

    /// <summary>
    /// Same calculation as SetAttributesNow, but it writes to the After fields, the after stars and
    /// the after name.
    /// </summary>
    void SetAttributesAfter(int quality, int levelQuality)
    {
        switch (quality)
        {
            case 0:
                growHpAfter = _hrAtt.ihp1;
                growAtkAfter = _hrAtt.iatk1;
                growArmorAfter = _hrAtt.iarmor1;
                break;
            case 1:
                growHpAfter = _hrAtt.ihp2;
                growAtkAfter = _hrAtt.iatk2;
                growArmorAfter = _hrAtt.iarmor2;
                break;
            case 2:
                growHpAfter = _hrAtt.ihp3;
                growAtkAfter = _hrAtt.iatk3;
                growArmorAfter = _hrAtt.iarmor3;
                break;
            case 3:
                growHpAfter = _hrAtt.ihp4;
                growAtkAfter = _hrAtt.iatk4;
                growArmorAfter = _hrAtt.iarmor4;
                break;
            case 4:
                growHpAfter = _hrAtt.ihp5;
                growAtkAfter = _hrAtt.iatk5;
                growArmorAfter = _hrAtt.iarmor5;
                break;
        }

        for (int i = 0; i <= quality; i++)
        {
            for (int j = 0; j < levelMax[i] +1; j++)
            {
                if (i >= quality)
                {
                    if (j < levelQuality + 1)
                    {
                        CongAwekeningAfter(i, j);
                    }
                }
                else
                {
                    CongAwekeningAfter(i, j);
                }
            }
        }
        // set stars
        for (int i = 0; i < starsAfter.Length; i++)
        {
            if (i < quality + 1)
            {
                starsAfter[i].SetActive(true);
            }
            else
            {
                starsAfter[i].SetActive(false);
            }
        }
        // set name
        NameHeroAfter.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Hero_name" + (idHr + 1)) +" <color=#47FF3D>"+ (levelQuality > 0 ? "+" + (levelQuality) : string.Empty ) + "</color>";
    }

    /// <summary>
    /// Sets growth values, summed stats, stars and the name for a given quality and level. The
    /// localized name key uses idHr + 1, so hero 0 reads Hero_name1. A green "+level" suffix
    /// appears only when the level is above zero.
    /// </summary>
    void SetAttributesNow(int quality, int levelQuality)
    {
        switch (quality)
        {
            case 0:
                growHp = _hrAtt.ihp1;
                growAtk = _hrAtt.iatk1;
                growArmor = _hrAtt.iarmor1;
                break;
            case 1:
                growHp = _hrAtt.ihp2;
                growAtk = _hrAtt.iatk2;
                growArmor = _hrAtt.iarmor2;
                break;
            case 2:
                growHp = _hrAtt.ihp3;
                growAtk = _hrAtt.iatk3;
                growArmor = _hrAtt.iarmor3;
                break;
            case 3:
                growHp = _hrAtt.ihp4;
                growAtk = _hrAtt.iatk4;
                growArmor = _hrAtt.iarmor4;
                break;
            case 4:
                growHp = _hrAtt.ihp5;
                growAtk = _hrAtt.iatk5;
                growArmor = _hrAtt.iarmor5;
                break;
        }

        // Adds one attribute record per level reached: every level 0 to levelMax[i] of each lower
        // quality, plus levels 0 to levelQuality of the current one. For example, quality 1 level
        // 2 adds quality 0 levels 0 to 5 (six records) and quality 1 levels 0 to 2 (three), nine
        // in all.
        for (int i = 0; i <= quality; i++)
        {
            for (int j = 0; j < levelMax[i]+1; j++)
            {
                if (i >= quality)
                {
                    if (j < levelQuality+1)
                    {
                        CongAwekening(i, j);
                    }
                }
                else
                {
                    CongAwekening(i, j);
                }
            }
        }
        // set stars
        for (int i = 0; i < starsBefore.Length; i++)
        {
            if (i < quality+1)
            {
                starsBefore[i].SetActive(true);
            }
            else
            {
                starsBefore[i].SetActive(false);
            }
        }
        // set name
        NameHeroBefore.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Hero_name" + (idHr + 1)) +" <color=#47FF3D>" + (levelQuality > 0 ? "+" + (levelQuality) : string.Empty ) + "</color>";
    }

    /// <summary>
    /// Fetches the quality attribute record for one (quality, level) pair of this hero and adds its
    /// seven stats into the current totals.
    /// </summary>
    void CongAwekening(int _quality, int _levelquality)
    {
        HeroQualityAttribute _qualityAtHr = DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
        atk += _qualityAtHr.attack;
        armor += _qualityAtHr.armor;
        hp += _qualityAtHr.hp;
        atkSpeed += _qualityAtHr.atkSpeed;
        speed += _qualityAtHr.speed;
        crit += _qualityAtHr.crit;
        dodge += _qualityAtHr.dodge;
    }

    /// <summary>
    /// Same accumulation into the After totals.
    /// </summary>
    void CongAwekeningAfter(int _quality, int _levelquality)
    {
        HeroQualityAttribute _qualityAtHr = DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
        atkAfter += _qualityAtHr.attack;
        armorAfter += _qualityAtHr.armor;
        hpAfter += _qualityAtHr.hp;
        atkSpeedAfter += _qualityAtHr.atkSpeed;
        speedAfter += _qualityAtHr.speed;
        critAfter += _qualityAtHr.crit;
        dodgeAfter += _qualityAtHr.dodge;
    }

    /// <summary>
    /// Writes ten fixed text slots in this order: growth atk, growth hp, growth armor, atk, hp,
    /// armor, crit, speed, dodge, attack speed. Each value is rounded to one decimal.
    /// </summary>
    void SetTextNow()
    {
        // set full
        if (isFull)
        {
            allText[0].text = "" + System.Math.Round(growAtk, 1);
            allText[1].text = "" + System.Math.Round(growHp, 1);
            allText[2].text = "" + System.Math.Round(growArmor, 1);
            allText[3].text = "" + System.Math.Round(atk, 1);
            allText[4].text = "" + System.Math.Round(hp, 1);
            allText[5].text = "" + System.Math.Round(armor, 1);
            allText[6].text = "" + System.Math.Round(crit, 1);
            allText[7].text = "" + System.Math.Round(speed, 1);
            allText[8].text = "" + System.Math.Round(dodge, 1);
            allText[9].text = "" + System.Math.Round(atkSpeed, 1);
        }
        // set next
        else
        {
            // Growth rows show the next value itself in parentheses, and only when it is strictly
            // higher.
            allText[0].text = System.Math.Round(growAtk, 1) + (growAtkAfter > growAtk ? " (<color=#47FF3D>" + System.Math.Round(growAtkAfter, 1) + "</color>)" : string.Empty);
            allText[1].text = System.Math.Round(growHp, 1) + (growHpAfter > growHp ? " (<color=#47FF3D>" + System.Math.Round(growHpAfter, 1) + "</color>)": string.Empty);
            allText[2].text = System.Math.Round(growArmor, 1) + (growArmorAfter > growArmor ? " (<color=#47FF3D>" + System.Math.Round(growArmorAfter, 1) + "</color>)" : string.Empty);
            // Summed rows show the gain instead of the new total. For example, atk 120.34 with
            // atkAfter 135.0 shows 120.3 followed by a green "(+14.7)".
            allText[3].text = System.Math.Round(atk, 1) + (atkAfter > atk ? " (<color=#47FF3D>+" +  System.Math.Round((atkAfter- atk), 1) +"</color>)" : string.Empty);           
            allText[4].text = System.Math.Round(hp, 1) + (hpAfter > hp ? " (<color=#47FF3D>+" + System.Math.Round((hpAfter - hp), 1) + "</color>)" : string.Empty);
            allText[5].text = System.Math.Round(armor, 1) + (armorAfter > armor ? " (<color=#47FF3D>+" + System.Math.Round((armorAfter - armor), 1) +"</color>)" : string.Empty);
            allText[6].text = System.Math.Round(crit, 1) + (critAfter > crit ? " (<color=#47FF3D>+" + System.Math.Round((critAfter - crit), 1) + "</color>)" : string.Empty);
            allText[7].text = System.Math.Round(speed, 1) + (speedAfter > speed ? " (<color=#47FF3D>+" + System.Math.Round((speedAfter - speed), 1) + "</color>)" : string.Empty);
            allText[8].text = System.Math.Round(dodge, 1) + (dodgeAfter > dodge ? " (<color=#47FF3D>+" + System.Math.Round((dodgeAfter - dodge), 1) + "</color>)" : string.Empty);
            allText[9].text = System.Math.Round(atkSpeed, 1) + (atkSpeedAfter > atkSpeed ? " (<color=#47FF3D>+" + System.Math.Round((atkSpeedAfter - atkSpeed), 1) + "</color>)" : string.Empty);
        }
    }
}
