/*
 * Computes a hero's final combat stats and writes them into a HeroStat record. SetDataInfo does
 * this for the player's hero, using equipped bag items, talent levels held in GameManager, potion
 * flags, and challenge modifiers read from the UI object. SetDataCompetitor does it for an arena
 * opponent, using a supplied item list and a TalentArena. Both follow the same path. They reset
 * the flat and percent fields, sum item bonuses, and apply set bonuses through CalculateSet. They
 * then add talent table values and per-tier quality bonuses through CongAwekening. Finally they
 * scale by hero level and percentages, and cap crit, dodge and anti-magic against a cap chosen by
 * the hero's level band.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SetDataHeroesGamePlay : MonoBehaviour
{
	/// <summary>
	/// Flat stat totals from atk down to dodge. Each Set call zeroes them and then accumulates them
	/// from items, sets, talents and quality levels, so they must not be read in the middle of a
	/// call.
	/// </summary>
	public ObscuredFloat atk;

	public ObscuredFloat armor;

	public ObscuredFloat hp;

	public ObscuredFloat crit;

	public ObscuredFloat critDamage;

	public ObscuredFloat speed;

	/// <summary>
	/// Derived from the final speed as speed/150 + curSpeed/110, clamped to 3.5.
	/// </summary>
	public ObscuredFloat speedTrust;

	public ObscuredFloat atkSpeed;

	public ObscuredFloat antiMagic;

	public ObscuredFloat dodge;

	public ObscuredFloat timeCd;

	/// <summary>
	/// Attack speed after its percent bonus. In the player path it also includes the tutorial and
	/// challenge changes. It becomes _StatHr.atkSpeed as 1 + value/1000.
	/// </summary>
	public ObscuredFloat curAtkSpeed;

	/// <summary>
	/// Additive percent bonuses, applied as value * percent / 100 on top of the flat total. Most
	/// start at 0. percentCritDamage starts at 150. percentAtkAfter, percentReceive and the
	/// percentReduce fields start at 100, and talents subtract from them.
	/// </summary>
	public ObscuredFloat percentAtk;

	public ObscuredFloat percentHp;

	public ObscuredFloat percentArmor;

	public ObscuredFloat percentCritRate;

	public ObscuredFloat percentSpeed;

	public ObscuredFloat percentAntiMagic;

	public ObscuredFloat percentDodge;

	public ObscuredFloat percentExp;

	public ObscuredFloat percentGold;

	public ObscuredFloat percentCDSkill;

	public ObscuredFloat percentCritDamage;

	public ObscuredFloat percentAtkAfter;

	public ObscuredFloat percentReduceTimeEff;

	public ObscuredFloat percentAtkSpeed;

	public ObscuredFloat percentLifeSteal;

	public ObscuredFloat percentReduceMeleeDmg;

	public ObscuredFloat percentReduceRangeDmg;

	/// <summary>
	/// Starts at 100. Talent slot 7 lowers it by the defense table value minus the attack table
	/// value, so it can end slightly above 100.
	/// </summary>
	public ObscuredFloat percentReceive;

	/// <summary>
	/// Set to 30 for the player and 70 for a competitor. Nothing else in this class reads it.
	/// </summary>
	public ObscuredFloat percentHurt;

	public ObscuredFloat percentReduceBossDmg;

	public ObscuredFloat percentReduceCritDmg;

	/// <summary>
	/// Scratch reference to the item being processed in the current loop iteration.
	/// </summary>
	private ItemController itemAll;

	public HeroInfo _InfoHr;

	/// <summary>
	/// Record that receives every computed stat. It is fetched by hero id at the start of the final
	/// stage of each Set method.
	/// </summary>
	public HeroStat _StatHr;

	/// <summary>
	/// Set to 1, 2 or 3 from quality tiers 0, 1 and 2-and-above. It is overridden to 4 when the
	/// hero's skin is nonzero.
	/// </summary>
	public int idChangeSkin = 1;

	/// <summary>
	/// levelID of the last equipped item of type 1 in the loop, or -1 if there is none.
	/// </summary>
	public int idRedItem = -1;

	/// <summary>
	/// Band index into capAll, computed as (level - 1) / 10. Levels 1 to 10 give 0, and level 25
	/// gives 2, which selects a cap of 1600.
	/// </summary>
	private int indexCap;

	/// <summary>
	/// Per-levelID counts of equipped items with type above 2. CalculateSet reads them. The array
	/// has 11 slots, so item levelIDs must be 0 to 10.
	/// </summary>
	private int[] dem = new int[11];

	/// <summary>
	/// Divisors for crit, dodge and anti-magic. A raw crit equal to the band's cap maps to 30.
	/// </summary>
	private int[] capAll = new int[6] { 100, 400, 1600, 3200, 6000, 10000 };

	/// <summary>
	/// Highest levelQuality for each quality tier. The awakening loop runs levelMax[k] + 1 times
	/// per tier, so tier 0 covers levels 0 to 5.
	/// </summary>
	private int[] levelMax = new int[5] { 5, 5, 10, 10, 0 };

	/// <summary>
	/// Talent tables are indexed by talent level 0 to 3. Index 0 is always zero, so an unlearned
	/// talent adds nothing.
	/// </summary>
	private int[] atkSpeedIncrease = new int[4] { 0, 10, 21, 32 };

	private int[] atkIncrease = new int[4] { 0, 10, 15, 21 };

	private int[] critRateIncrease = new int[4] { 0, 7, 10, 15 };

	private int[] percentAtkIncrease = new int[4] { 0, 5, 7, 10 };

	/// <summary>
	/// Paired with percentReceiveDamageDef. For example, defense level 2 (4.9) and attack level 1
	/// (5) give percentReceive = 100 - (4.9 - 5) = 100.1.
	/// </summary>
	private int[] percentReceiveDamg = new int[4] { 0, 5, 5, 5 };

	private float[] percentAtkSpeedIncrease = new float[4] { 0f, 1.2f, 2.4f, 3.7f };

	private int[] percentCritDamageIncrease = new int[4] { 0, 18, 29, 44 };

	private float[] percentReceiveDamageDef = new float[4] { 0f, 3.5f, 4.9f, 7.1f };

	private int[] hpIncrease = new int[4] { 0, 50, 100, 150 };

	private int[] armorIncrease = new int[4] { 0, 5, 12, 20 };

	private float[] percentSpeedIncrease = new float[4] { 0f, 1.1f, 3.9f, 5.2f };

	private int[] percentReduceBossDmgIncrease = new int[4] { 0, 3, 8, 15 };

	private int[] percentReduceCritDmgIncrease = new int[4] { 0, 8, 13, 20 };

	private int[] percentAntiMagicIncrease = new int[4] { 0, 10, 16, 25 };

	private int[] percentDodgeIncrease = new int[4] { 0, 7, 11, 18 };

	private float[] percentReduceMeleeDmgIncrease = new float[4] { 0f, 2.7f, 5.9f, 10.3f };

	private float[] percentReduceRangeDmgIncrease = new float[4] { 0f, 1.6f, 4.4f, 8.1f };

	private int[] percentArmor11Increase = new int[4] { 0, 5, 10, 19 };

	private int[] percentHp11Increase = new int[4] { 0, 10, 15, 24 };

	private int[] percentExpIncrease = new int[4] { 0, 10, 18, 25 };

	private int[] percentGoldIncrease = new int[4] { 0, 5, 9, 15 };

	private int[] timeCdIncrease = new int[4] { 0, 6, 15, 26 };

	/// <summary>
	/// Percent boost that ChallengeItem applies to flat item stats when support talent 12 is above
	/// 0.
	/// </summary>
	private int[] percentSup12 = new int[4] { 0, 5, 10, 20 };

	/// <summary>
	/// When this is null, potions and challenge penalties are skipped, and hero 1's skill bonus is
	/// applied without checking the passive challenge.
	/// </summary>
	public UIGamePlayTest _UIGamePlay;

	/// <summary>
	/// Nothing in the shown code resets these to false. Once a potion is seen, its bonus applies on
	/// every later SetDataInfo call on this component.
	/// </summary>
	private bool isAtkSupport;

	private bool isHpSupport;

	private bool isArmorSupport;

	private bool isCritSupport;

	private bool isSpeedSupport;

	/// <summary>
	/// Per-level growth for hp, attack and armor, chosen by quality tier.
	/// </summary>
	private ObscuredFloat iHP;

	private ObscuredFloat iAtk;

	private ObscuredFloat iArmor;

	/// <summary>
	/// Base values copied from the stat record and added into the final totals.
	/// </summary>
	private ObscuredFloat curHP;

	private ObscuredFloat curAtk;

	private ObscuredFloat curArmor;

	/// <summary>
	/// Rebuilds the player's hero stats from scratch. Flat bonuses are summed first, then the set
	/// bonuses and ChallengeItem are applied. Talent flats come after ChallengeItem, so they are
	/// not scaled by it.
	/// </summary>
	public void SetDataInfo(int idHr)
	{
		// Every stat is accumulated with +=, so this reset is what keeps repeated calls from
		// stacking values.
		hp = 0f;
		atk = 0f;
		crit = 0f;
		idChangeSkin = 1;
		idRedItem = -1;
		critDamage = 0f;
		armor = 0f;
		antiMagic = 0f;
		dodge = 0f;
		speed = 0f;
		speedTrust = 0f;
		atkSpeed = 0f;
		timeCd = 0f;
		percentAtk = 0f;
		percentHp = 0f;
		percentArmor = 0f;
		percentCritRate = 0f;
		percentSpeed = 0f;
		percentAntiMagic = 0f;
		percentDodge = 0f;
		percentExp = 0f;
		percentGold = 0f;
		percentCDSkill = 0f;
		percentCritDamage = 150f;
		percentAtkAfter = 100f;
		percentReduceTimeEff = 0f;
		percentAtkSpeed = 0f;
		percentLifeSteal = 0f;
		percentReceive = 100f;
		percentHurt = 30f;
		percentReduceBossDmg = 100f;
		percentReduceMeleeDmg = 100f;
		percentReduceRangeDmg = 100f;
		percentReduceCritDmg = 100f;
		// Hero level comes from GameManager.levelHero. Levels 1 to 60 map to indices 0 to 5.
		indexCap = ((int)GameManager.levelHero[idHr] - 1) / 10;
		for (int i = 0; i < dem.Length; i++)
		{
			dem[i] = 0;
		}
		// Only bag entries whose isUse equals this hero id count as equipped.
		for (int j = 0; j < DataController.ItemBags.Count; j++)
		{
			if ((int)DataController.ItemBags[j].isUse != idHr)
			{
				continue;
			}
			itemAll = DataController.GetListItemByID((int)DataController.ItemBags[j].ItemID);
			hp = (float)hp + ((float)itemAll.HP + (float)itemAll.subHP);
			// Attack and armor are truncated. subATK is cast to int first, then the sum is cast
			// again: ATK 10.7 and subATK 2.9 give 10.7 + 2 = 12.7, which becomes 12. Hp and the
			// other stats keep fractions.
			atk = (float)atk + (int)((float)itemAll.ATK + (int)itemAll.subATK);
			armor = (float)armor + (int)((float)itemAll.Armor + (int)itemAll.subArmor);
			antiMagic = (float)antiMagic + ((float)itemAll.AntiMagic + (float)itemAll.subAntiMagic);
			dodge = (float)dodge + ((float)itemAll.Dodge + (float)itemAll.subDodge);
			speed = (float)speed + ((float)itemAll.Speed + (float)itemAll.subSpeed);
			atkSpeed = (float)atkSpeed + ((float)itemAll.AtkSpeed + (float)itemAll.subAtkSpeed);
			crit = (float)crit + ((float)itemAll.Crit + (float)itemAll.subCrit);
			critDamage = (float)critDamage + (float)itemAll.CritDamage;
			// Items of colour 2 add their truncated percentSpecial to one percent field chosen by
			// idSpecial. Ids 6, 8 and anything above 15 add nothing.
			if ((int)itemAll.colour == 2)
			{
				switch ((int)itemAll.idSpecial)
				{
				case 0:
					percentAtk = (float)percentAtk + (int)itemAll.percentSpecial;
					break;
				case 1:
					percentHp = (float)percentHp + (int)itemAll.percentSpecial;
					break;
				case 2:
					percentArmor = (float)percentArmor + (int)itemAll.percentSpecial;
					break;
				case 3:
					percentCritRate = (float)percentCritRate + (int)itemAll.percentSpecial;
					break;
				case 4:
					percentSpeed = (float)percentSpeed + (int)itemAll.percentSpecial;
					break;
				case 5:
					percentAntiMagic = (float)percentAntiMagic + (int)itemAll.percentSpecial;
					break;
				case 7:
					percentDodge = (float)percentDodge + (int)itemAll.percentSpecial;
					break;
				case 9:
					percentExp = (float)percentExp + (int)itemAll.percentSpecial;
					break;
				case 10:
					percentGold = (float)percentGold + (int)itemAll.percentSpecial;
					break;
				case 11:
					percentCDSkill = (float)percentCDSkill + (int)itemAll.percentSpecial;
					break;
				case 12:
					percentCritDamage = (float)percentCritDamage + (int)itemAll.percentSpecial;
					break;
				case 13:
					percentReduceTimeEff = (float)percentReduceTimeEff + (int)itemAll.percentSpecial;
					break;
				case 14:
					percentAtkAfter = (float)percentAtkAfter + (int)itemAll.percentSpecial;
					break;
				case 15:
					percentAtkSpeed = (float)percentAtkSpeed + (int)itemAll.percentSpecial;
					break;
				}
			}
			// Awakened items add GameManager.percentItemAwaken[levelAwaken] to a percent chosen by
			// item type. Types 1 and 2 get no awakening bonus here.
			if ((int)itemAll.levelAwaken > 0)
			{
				switch ((int)itemAll.type)
				{
				case 0:
					percentAtk = (float)percentAtk + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 3:
					percentDodge = (float)percentDodge + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 4:
					percentCritDamage = (float)percentCritDamage + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 5:
					percentCritRate = (float)percentCritRate + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 6:
					percentArmor = (float)percentArmor + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 7:
					percentHp = (float)percentHp + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 8:
					percentAntiMagic = (float)percentAntiMagic + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				}
			}
			// Only types above 2 count toward sets.
			if ((int)itemAll.type > 2)
			{
				dem[(int)itemAll.levelID]++;
			}
			// If several type-1 items are equipped, the last one in bag order wins.
			if ((int)itemAll.type == 1)
			{
				SetRedItem((int)itemAll.levelID);
			}
		}
		// CalculateSet needs the complete counts, so it runs after the loop. ChallengeItem runs
		// after it, so set flat bonuses are also scaled by the support boost and the item
		// challenge.
		CalculateSet();
		ChallengeItem();
		// GameManager.levelTalentAtkFake, levelTalentDefFake and levelTalentSupportFake are
		// indexed by talent slot. Each value must be 0 to 3 to fit the four-entry tables.
		atkSpeed = (float)atkSpeed + (float)atkSpeedIncrease[(int)GameManager.levelTalentAtkFake[0]];
		atk = (float)atk + (float)atkIncrease[(int)GameManager.levelTalentAtkFake[1]];
		percentCritRate = (float)percentCritRate + (float)critRateIncrease[(int)GameManager.levelTalentAtkFake[6]];
		percentAtk = (float)percentAtk + (float)percentAtkIncrease[(int)GameManager.levelTalentAtkFake[7]];
		percentReceive = (float)percentReceive - ((float)percentReceiveDamageDef[(int)GameManager.levelTalentDefFake[7]] - (float)percentReceiveDamg[(int)GameManager.levelTalentAtkFake[7]]);
		percentAtkSpeed = (float)percentAtkSpeed + (float)percentAtkSpeedIncrease[(int)GameManager.levelTalentAtkFake[8]];
		// Adds the talent value and the whole percentCritDamage (150 plus any item bonuses) to the
		// flat crit damage. With no items and talent level 0, critDamage ends at 150.
		critDamage = (float)critDamage + ((float)percentCritDamageIncrease[(int)GameManager.levelTalentAtkFake[12]] + (float)percentCritDamage);
		hp = (float)hp + (float)hpIncrease[(int)GameManager.levelTalentDefFake[0]];
		armor = (float)armor + (float)armorIncrease[(int)GameManager.levelTalentDefFake[1]];
		percentSpeed = (float)percentSpeed + (float)percentSpeedIncrease[(int)GameManager.levelTalentDefFake[2]];
		// Reduction fields count down from 100. Boss talent level 3 leaves 100 - 15 = 85.
		percentReduceBossDmg = (float)percentReduceBossDmg - (float)percentReduceBossDmgIncrease[(int)GameManager.levelTalentDefFake[3]];
		percentReduceCritDmg = (float)percentReduceCritDmg - (float)percentReduceCritDmgIncrease[(int)GameManager.levelTalentDefFake[4]];
		percentAntiMagic = (float)percentAntiMagic + (float)percentAntiMagicIncrease[(int)GameManager.levelTalentDefFake[5]];
		percentDodge = (float)percentDodge + (float)percentDodgeIncrease[(int)GameManager.levelTalentDefFake[6]];
		// Melee and range reductions are both keyed by defense slot 8.
		percentReduceMeleeDmg = (float)percentReduceMeleeDmg - (float)percentReduceMeleeDmgIncrease[(int)GameManager.levelTalentDefFake[8]];
		percentReduceRangeDmg = (float)percentReduceRangeDmg - (float)percentReduceRangeDmgIncrease[(int)GameManager.levelTalentDefFake[8]];
		percentArmor = (float)percentArmor + (float)percentArmor11Increase[(int)GameManager.levelTalentDefFake[11]];
		percentHp = (float)percentHp + (float)percentHp11Increase[(int)GameManager.levelTalentDefFake[11]];
		percentExp = (float)percentExp + (float)percentExpIncrease[(int)GameManager.levelTalentSupportFake[0]];
		percentGold = (float)percentGold + (float)percentGoldIncrease[(int)GameManager.levelTalentSupportFake[1]];
		timeCd = (float)timeCd + (float)timeCdIncrease[(int)GameManager.levelTalentSupportFake[9]];
		if (_UIGamePlay != null)
		{
			// Each potion slot is consumed: the GameManager entry is reset to -1 after being seen,
			// and the local flag keeps the effect.
			if (GameManager.idPotionSupport[0] != -1)
			{
				isAtkSupport = true;
				GameManager.idPotionSupport[0] = -1;
			}
			if (GameManager.idPotionSupport[1] != -1)
			{
				isHpSupport = true;
				GameManager.idPotionSupport[1] = -1;
			}
			if (GameManager.idPotionSupport[2] != -1)
			{
				isArmorSupport = true;
				GameManager.idPotionSupport[2] = -1;
			}
			if (GameManager.idPotionSupport[3] != -1)
			{
				isCritSupport = true;
				GameManager.idPotionSupport[3] = -1;
			}
			if (GameManager.idPotionSupport[4] != -1)
			{
				isSpeedSupport = true;
				GameManager.idPotionSupport[4] = -1;
			}
			// Fixed potion bonuses: +10% attack, +20% hp, +10% armor, +10% crit rate and +25%
			// speed.
			if (isAtkSupport)
			{
				percentAtk = (float)percentAtk + 10f;
			}
			if (isHpSupport)
			{
				percentHp = (float)percentHp + 20f;
			}
			if (isArmorSupport)
			{
				percentArmor = (float)percentArmor + 10f;
			}
			if (isCritSupport)
			{
				percentCritRate = (float)percentCritRate + 10f;
			}
			if (isSpeedSupport)
			{
				percentSpeed = (float)percentSpeed + 25f;
			}
		}
		_InfoHr = DataController.GetHeroByID(idHr);
		_StatHr = DataController.GetStatHeroByID(idHr);
		HeroAttribute attributeHeroByID = DataController.GetAttributeHeroByID(idHr);
		curHP = _StatHr.curHP;
		curAtk = (float)_StatHr.curAtk;
		curArmor = _StatHr.curArmor;
		// Adds a quality row for every level of each lower tier, plus levels 0 to levelQuality of
		// the current tier. For quality 1 and levelQuality 2, that is 6 rows from tier 0 and 3
		// from tier 1. These come after ChallengeItem and are not scaled by it.
		for (int k = 0; k <= (int)_InfoHr.quality; k++)
		{
			for (int l = 0; l < levelMax[k] + 1; l++)
			{
				if (k >= (int)_InfoHr.quality)
				{
					if (l < (int)_InfoHr.levelQuality + 1)
					{
						CongAwekening(idHr, k, l);
					}
				}
				else
				{
					CongAwekening(idHr, k, l);
				}
			}
		}
		// Quality values outside 0 to 4 leave the growth fields at their values from the previous
		// call.
		switch ((int)_InfoHr.quality)
		{
		case 0:
			iHP = attributeHeroByID.ihp1;
			iAtk = attributeHeroByID.iatk1;
			iArmor = attributeHeroByID.iarmor1;
			idChangeSkin = 1;
			break;
		case 1:
			iHP = attributeHeroByID.ihp2;
			iAtk = attributeHeroByID.iatk2;
			iArmor = attributeHeroByID.iarmor2;
			idChangeSkin = 2;
			break;
		case 2:
			iHP = attributeHeroByID.ihp3;
			iAtk = attributeHeroByID.iatk3;
			iArmor = attributeHeroByID.iarmor3;
			idChangeSkin = 3;
			break;
		case 3:
			iHP = attributeHeroByID.ihp4;
			iAtk = attributeHeroByID.iatk4;
			iArmor = attributeHeroByID.iarmor4;
			idChangeSkin = 3;
			break;
		case 4:
			iHP = attributeHeroByID.ihp5;
			iAtk = attributeHeroByID.iatk5;
			iArmor = attributeHeroByID.iarmor5;
			idChangeSkin = 3;
			break;
		}
		if ((int)_InfoHr.skin != 0)
		{
			idChangeSkin = 4;
		}
		// Final value = flat total + (level - 1) * growth + base, then the percent bonus. For hp
		// 200, level 11, growth 30 and base 500, this is 200 + 300 + 500 = 1000, and with
		// percentHp 20 the result is 1200.
		float num = (float)hp + (float)((int)GameManager.levelHero[idHr] - 1) * (float)iHP + (float)curHP;
		float num2 = (float)atk + (float)((int)GameManager.levelHero[idHr] - 1) * (float)iAtk + (float)curAtk;
		float num3 = (float)armor + (float)((int)GameManager.levelHero[idHr] - 1) * (float)iArmor + (float)curArmor;
		float num4 = speed;
		_StatHr.hp = (int)(num + num * (float)percentHp / 100f);
		_StatHr.attack = (int)(num2 + num2 * (float)percentAtk / 100f);
		_StatHr.armor = (int)(num3 + num3 * (float)percentArmor / 100f);
		// Dodge is scaled by its percent, truncated, then mapped to 30 * value / cap and clamped
		// at 30. A value of 120 in band 0 (cap 100) gives 36, which is clamped to 30.
		float num5 = (float)dodge + _StatHr.curDodge;
		num5 = (int)(num5 + num5 * (float)percentDodge / 100f);
		_StatHr.dodge = 30f * num5 / (float)capAll[indexCap];
		if (_StatHr.dodge > 30f)
		{
			_StatHr.dodge = 30f;
		}
		// Unlike dodge and anti-magic, the scaled crit is stored back into the crit field, so crit
		// keeps the post-percent raw value.
		crit = (float)crit + _StatHr.curCrit;
		crit = (float)(int)((float)crit + (float)crit * (float)percentCritRate / 100f);
		_StatHr.crit = 30f * (float)crit / (float)capAll[indexCap];
		if (_StatHr.crit > 30f)
		{
			_StatHr.crit = 30f;
		}
		// Anti-magic uses the same cap but maps to 50 and clamps at 50.
		float num6 = (float)antiMagic + _StatHr.curAntiMagic;
		num6 = (int)(num6 + num6 * (float)percentAntiMagic / 100f);
		_StatHr.antiMagic = 50f * num6 / (float)capAll[indexCap];
		if (_StatHr.antiMagic > 50f)
		{
			_StatHr.antiMagic = 50f;
		}
		// Cooldown is the talent value plus per-level growth plus the base, truncated to an
		// integer.
		_StatHr.timecd = (int)((float)timeCd + (float)((int)GameManager.levelHero[idHr] - 1) * _StatHr.iTimecd + _StatHr.curTimecd);
		if (_UIGamePlay != null)
		{
			// Hero 1 gains speed and attack speed from skill slot 3 unless the passive-skill
			// challenge is active. lvlSk[3] = 2 gives +10.2 speed and +38.8 attack speed.
			if (!_UIGamePlay.isChallengeSkillPassive && idHr == 1)
			{
				num4 = num4 + (float)(int)_InfoHr.lvlSk[3] * 2.6f + 5f;
				atkSpeed = (float)atkSpeed + ((float)(int)_InfoHr.lvlSk[3] * 8.4f + 22f);
			}
		}
		else if (idHr == 1)
		{
			num4 = num4 + (float)(int)_InfoHr.lvlSk[3] * 2.6f + 5f;
			atkSpeed = (float)atkSpeed + ((float)(int)_InfoHr.lvlSk[3] * 8.4f + 22f);
		}
		// Only the percent portion is truncated. Speed 105 with 10% gives 105 + 10 = 115.
		_StatHr.speed = num4 + (float)(int)(num4 * (float)percentSpeed / 100f);
		// Speed 300 with curSpeed 110 gives 2 + 1 = 3, which is under the 3.5 cap.
		speedTrust = _StatHr.speed / 150f + _StatHr.curSpeed / 110f;
		if ((float)speedTrust > 3.5f)
		{
			speedTrust = 3.5f;
		}
		curAtkSpeed = (float)atkSpeed + (float)atkSpeed * (float)percentAtkSpeed / 100f;
		// While GameManager.Tutorial is 0, fixed boosts are added to attack speed, hp and attack.
		if ((int)GameManager.Tutorial == 0)
		{
			curAtkSpeed = (float)curAtkSpeed + 120f;
			_StatHr.hp += 1500f;
			_StatHr.attack += 200;
		}
		// A curAtkSpeed of 250 gives an atkSpeed of 1.25.
		_StatHr.atkSpeed = 1f + (float)curAtkSpeed / 1000f;
		// Challenge penalties are applied last, to the already-finished values. Anything they
		// change that other stats derive from has to be recomputed here.
		if (_UIGamePlay != null)
		{
			if (_UIGamePlay.isChallengeHp)
			{
				_StatHr.hp = (int)(_StatHr.hp - _StatHr.hp * _UIGamePlay.percentDesHp / 100f);
			}
			if (_UIGamePlay.isChallengeAtkSpd)
			{
				curAtkSpeed = (float)(int)((float)curAtkSpeed - (float)curAtkSpeed * _UIGamePlay.percentDesAtkSpd / 100f);
				// atkSpeed was derived before the penalty, so it is rebuilt from the reduced
				// curAtkSpeed.
				_StatHr.atkSpeed = 1f + (float)curAtkSpeed / 1000f;
			}
			if (_UIGamePlay.isChallengeAtk)
			{
				_StatHr.attack -= _StatHr.attack * _UIGamePlay.percentDesAtk / 100;
			}
			if (_UIGamePlay.isChallengeSpd)
			{
				// Both the public speed field and the stat record's speed are lowered, then
				// speedTrust is recomputed with the same 3.5 clamp.
				speed = (float)(int)((float)speed - (float)speed * _UIGamePlay.percentDesSpd / 100f);
				_StatHr.speed -= _StatHr.speed * _UIGamePlay.percentDesSpd / 100f;
				speedTrust = _StatHr.speed / 150f + _StatHr.curSpeed / 110f;
				if ((float)speedTrust > 3.5f)
				{
					speedTrust = 3.5f;
				}
			}
			if (_UIGamePlay.isChallengeArmor)
			{
				_StatHr.armor = (int)(_StatHr.armor - _StatHr.armor * _UIGamePlay.percentDesArmor / 100f);
			}
			if (_UIGamePlay.isChallengeCrit)
			{
				// Crit and dodge lose flat points on their already-mapped scale, not a percentage,
				// and are floored at 0.
				_StatHr.crit -= _UIGamePlay.percentDesCrit;
				if (_StatHr.crit < 0f)
				{
					_StatHr.crit = 0f;
				}
			}
			if (_UIGamePlay.isChallengeDodge)
			{
				_StatHr.dodge -= _UIGamePlay.percentDesDodge;
				if (_StatHr.dodge < 0f)
				{
					_StatHr.dodge = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Applies set bonuses per levelID at cumulative thresholds. Two items apply combo 0, four add
	/// combo 1, and six add combo 2. For example, dem[3] = 5 applies combos 0 and 1.
	/// </summary>
	private void CalculateSet()
	{
		for (int i = 0; i < dem.Length; i++)
		{
			if (dem[i] >= 2)
			{
				CongSet(i, 0);
			}
			if (dem[i] >= 4)
			{
				CongSet(i, 1);
			}
			if (dem[i] >= 6)
			{
				CongSet(i, 2);
				// Only completing six items of one levelID updates the mission.
				CheckMissionSystem(i);
			}
		}
	}

	/// <summary>
	/// Raises mission 62's progress to a floor that depends on the levelID band, and never lowers
	/// it. LevelID 4 ensures at least 11. LevelIDs 9 and above leave progress unchanged.
	/// </summary>
	private void CheckMissionSystem(int levelID)
	{
		MissionMain missionMainByID = DataController.GetMissionMainByID(62);
		if (levelID < 1)
		{
			missionMainByID.progress = Mathf.Max(missionMainByID.progress, 1f);
		}
		else if (levelID < 3)
		{
			missionMainByID.progress = Mathf.Max(missionMainByID.progress, 6f);
		}
		else if (levelID < 5)
		{
			missionMainByID.progress = Mathf.Max(missionMainByID.progress, 11f);
		}
		else if (levelID < 7)
		{
			missionMainByID.progress = Mathf.Max(missionMainByID.progress, 15f);
		}
		else if (levelID < 9)
		{
			missionMainByID.progress = Mathf.Max(missionMainByID.progress, 20f);
		}
	}

	/// <summary>
	/// GameManager.idCsSet[levelID][combo] chooses the stat, and
	/// GameManager.CsSetItem[levelID][combo] gives the amount. Attack is truncated to int. Ids
	/// outside 0 to 7 add nothing.
	/// </summary>
	private void CongSet(int levelID, int combo)
	{
		switch (GameManager.idCsSet[levelID][combo])
		{
		case 0:
			atk = (float)atk + (int)GameManager.CsSetItem[levelID][combo];
			break;
		case 1:
			hp = (float)hp + GameManager.CsSetItem[levelID][combo];
			break;
		case 2:
			speed = (float)speed + GameManager.CsSetItem[levelID][combo];
			break;
		case 3:
			crit = (float)crit + GameManager.CsSetItem[levelID][combo];
			break;
		case 4:
			armor = (float)armor + GameManager.CsSetItem[levelID][combo];
			break;
		case 5:
			antiMagic = (float)antiMagic + GameManager.CsSetItem[levelID][combo];
			break;
		case 6:
			atkSpeed = (float)atkSpeed + GameManager.CsSetItem[levelID][combo];
			break;
		case 7:
			dodge = (float)dodge + GameManager.CsSetItem[levelID][combo];
			break;
		}
	}

	/// <summary>
	/// When support talent 12 is learned, flat item stats are scaled up by percentSup12, with crit
	/// always scaled by 5%. The item challenge then cuts all eight stats by percentDesItem. Each
	/// step truncates: hp 333 at talent level 2 gives 366.3, which becomes 366.
	/// </summary>
	public void ChallengeItem()
	{
		if ((int)GameManager.levelTalentSupportFake[12] > 0)
		{
			hp = (float)(int)((float)hp + (float)hp * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			atk = (float)(int)((float)atk + (float)atk * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			armor = (float)(int)((float)armor + (float)armor * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			antiMagic = (float)(int)((float)antiMagic + (float)antiMagic * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			dodge = (float)(int)((float)dodge + (float)dodge * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			speed = (float)(int)((float)speed + (float)speed * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			atkSpeed = (float)(int)((float)atkSpeed + (float)atkSpeed * (float)percentSup12[(int)GameManager.levelTalentSupportFake[12]] / 100f);
			crit = (float)(int)((float)crit + (float)crit * 5f / 100f);
		}
		if (_UIGamePlay != null && _UIGamePlay.isChallengeItem)
		{
			hp = (float)(int)((float)hp - (float)hp * _UIGamePlay.percentDesItem / 100f);
			atk = (float)(int)((float)atk - (float)atk * _UIGamePlay.percentDesItem / 100f);
			armor = (float)(int)((float)armor - (float)armor * _UIGamePlay.percentDesItem / 100f);
			antiMagic = (float)(int)((float)antiMagic - (float)antiMagic * _UIGamePlay.percentDesItem / 100f);
			dodge = (float)(int)((float)dodge - (float)dodge * _UIGamePlay.percentDesItem / 100f);
			speed = (float)(int)((float)speed - (float)speed * _UIGamePlay.percentDesItem / 100f);
			atkSpeed = (float)(int)((float)atkSpeed - (float)atkSpeed * _UIGamePlay.percentDesItem / 100f);
			crit = (float)(int)((float)crit - (float)crit * _UIGamePlay.percentDesItem / 100f);
		}
	}

	/// <summary>
	/// Adds one quality-tier row of attack, armor, hp, attack speed, speed, crit and dodge for the
	/// given tier and level. It contributes no anti-magic.
	/// </summary>
	private void CongAwekening(int idHr, int _quality, int _levelquality)
	{
		HeroQualityAttribute qualityAttributeHeroByID = DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
		atk = (float)atk + qualityAttributeHeroByID.attack;
		armor = (float)armor + qualityAttributeHeroByID.armor;
		hp = (float)hp + qualityAttributeHeroByID.hp;
		atkSpeed = (float)atkSpeed + qualityAttributeHeroByID.atkSpeed;
		speed = (float)speed + qualityAttributeHeroByID.speed;
		crit = (float)crit + qualityAttributeHeroByID.crit;
		dodge = (float)dodge + qualityAttributeHeroByID.dodge;
	}

	private void SetRedItem(int _levelRedItem)
	{
		idRedItem = _levelRedItem;
	}

	/// <summary>
	/// Builds an arena opponent's stats with the same formulas as SetDataInfo, with these
	/// differences. Every item in the list counts as equipped. ChallengeItem, potions, tutorial
	/// boosts and UI challenges are not applied. Boss, exp and gold talents are skipped. Hero 1's
	/// skill bonus is always applied. _InfoHr is not set.
	/// </summary>
	public void SetDataCompetitor(int idCompetitor, int LevelHeroBot, TalentArena talentArena, HeroInfo InfoheroBot, List<ItemController> _listItem)
	{
		hp = 0f;
		atk = 0f;
		crit = 0f;
		idChangeSkin = 1;
		idRedItem = -1;
		critDamage = 0f;
		armor = 0f;
		antiMagic = 0f;
		dodge = 0f;
		speed = 0f;
		speedTrust = 0f;
		atkSpeed = 0f;
		timeCd = 0f;
		percentAtk = 0f;
		percentHp = 0f;
		percentArmor = 0f;
		percentCritRate = 0f;
		percentSpeed = 0f;
		percentAntiMagic = 0f;
		percentDodge = 0f;
		percentExp = 0f;
		percentGold = 0f;
		percentCDSkill = 0f;
		percentCritDamage = 150f;
		percentAtkAfter = 100f;
		percentReduceTimeEff = 0f;
		percentAtkSpeed = 0f;
		percentLifeSteal = 0f;
		percentReceive = 100f;
		// The competitor uses 70 here, where the player uses 30.
		percentHurt = 70f;
		percentReduceBossDmg = 100f;
		percentReduceMeleeDmg = 100f;
		percentReduceRangeDmg = 100f;
		percentReduceCritDmg = 100f;
		indexCap = (LevelHeroBot - 1) / 10;
		for (int i = 0; i < dem.Length; i++)
		{
			dem[i] = 0;
		}
		for (int j = 0; j < _listItem.Count; j++)
		{
			// Items are looked up in the same list by ItemID, so two entries with the same id both
			// resolve to the first one.
			itemAll = GetListItemByID((int)_listItem[j].ItemID, _listItem);
			hp = (float)hp + ((float)itemAll.HP + (float)itemAll.subHP);
			atk = (float)atk + (int)((float)itemAll.ATK + (int)itemAll.subATK);
			armor = (float)armor + (int)((float)itemAll.Armor + (int)itemAll.subArmor);
			antiMagic = (float)antiMagic + ((float)itemAll.AntiMagic + (float)itemAll.subAntiMagic);
			dodge = (float)dodge + ((float)itemAll.Dodge + (float)itemAll.subDodge);
			speed = (float)speed + ((float)itemAll.Speed + (float)itemAll.subSpeed);
			atkSpeed = (float)atkSpeed + ((float)itemAll.AtkSpeed + (float)itemAll.subAtkSpeed);
			crit = (float)crit + ((float)itemAll.Crit + (float)itemAll.subCrit);
			critDamage = (float)critDamage + (float)itemAll.CritDamage;
			if ((int)itemAll.colour == 2)
			{
				switch ((int)itemAll.idSpecial)
				{
				case 0:
					percentAtk = (float)percentAtk + (int)itemAll.percentSpecial;
					break;
				case 1:
					percentHp = (float)percentHp + (int)itemAll.percentSpecial;
					break;
				case 2:
					percentArmor = (float)percentArmor + (int)itemAll.percentSpecial;
					break;
				case 3:
					percentCritRate = (float)percentCritRate + (int)itemAll.percentSpecial;
					break;
				case 4:
					percentSpeed = (float)percentSpeed + (int)itemAll.percentSpecial;
					break;
				case 5:
					percentAntiMagic = (float)percentAntiMagic + (int)itemAll.percentSpecial;
					break;
				case 7:
					percentDodge = (float)percentDodge + (int)itemAll.percentSpecial;
					break;
				case 9:
					percentExp = (float)percentExp + (int)itemAll.percentSpecial;
					break;
				case 10:
					percentGold = (float)percentGold + (int)itemAll.percentSpecial;
					break;
				case 11:
					percentCDSkill = (float)percentCDSkill + (int)itemAll.percentSpecial;
					break;
				case 12:
					percentCritDamage = (float)percentCritDamage + (int)itemAll.percentSpecial;
					break;
				case 13:
					percentReduceTimeEff = (float)percentReduceTimeEff + (int)itemAll.percentSpecial;
					break;
				case 14:
					percentAtkAfter = (float)percentAtkAfter + (int)itemAll.percentSpecial;
					break;
				case 15:
					percentAtkSpeed = (float)percentAtkSpeed + (int)itemAll.percentSpecial;
					break;
				}
			}
			if ((int)itemAll.levelAwaken > 0)
			{
				switch ((int)itemAll.type)
				{
				case 0:
					percentAtk = (float)percentAtk + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 3:
					percentDodge = (float)percentDodge + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 4:
					percentCritDamage = (float)percentCritDamage + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 5:
					percentCritRate = (float)percentCritRate + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 6:
					percentArmor = (float)percentArmor + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 7:
					percentHp = (float)percentHp + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				case 8:
					percentAntiMagic = (float)percentAntiMagic + GameManager.percentItemAwaken[(int)itemAll.levelAwaken];
					break;
				}
			}
			if ((int)itemAll.type > 2)
			{
				dem[(int)itemAll.levelID]++;
			}
			if ((int)itemAll.type == 1)
			{
				SetRedItem((int)itemAll.levelID);
			}
		}
		// No ChallengeItem follows, so the competitor's set and item flats are never scaled or
		// reduced.
		CalculateSet();
		atkSpeed = (float)atkSpeed + (float)atkSpeedIncrease[(int)talentArena.talentAttack[0]];
		atk = (float)atk + (float)atkIncrease[(int)talentArena.talentAttack[1]];
		percentCritRate = (float)percentCritRate + (float)critRateIncrease[(int)talentArena.talentAttack[6]];
		percentAtk = (float)percentAtk + (float)percentAtkIncrease[(int)talentArena.talentAttack[7]];
		percentReceive = (float)percentReceive - ((float)percentReceiveDamageDef[(int)talentArena.talentDefense[7]] - (float)percentReceiveDamg[(int)talentArena.talentAttack[7]]);
		percentAtkSpeed = (float)percentAtkSpeed + (float)percentAtkSpeedIncrease[(int)talentArena.talentAttack[8]];
		critDamage = (float)critDamage + ((float)percentCritDamageIncrease[(int)talentArena.talentAttack[12]] + (float)percentCritDamage);
		hp = (float)hp + (float)hpIncrease[(int)talentArena.talentDefense[0]];
		armor = (float)armor + (float)armorIncrease[(int)talentArena.talentDefense[1]];
		percentSpeed = (float)percentSpeed + (float)percentSpeedIncrease[(int)talentArena.talentDefense[2]];
		percentReduceCritDmg = (float)percentReduceCritDmg - (float)percentReduceCritDmgIncrease[(int)talentArena.talentDefense[4]];
		percentAntiMagic = (float)percentAntiMagic + (float)percentAntiMagicIncrease[(int)talentArena.talentDefense[5]];
		percentDodge = (float)percentDodge + (float)percentDodgeIncrease[(int)talentArena.talentDefense[6]];
		percentReduceMeleeDmg = (float)percentReduceMeleeDmg - (float)percentReduceMeleeDmgIncrease[(int)talentArena.talentDefense[8]];
		percentReduceRangeDmg = (float)percentReduceRangeDmg - (float)percentReduceRangeDmgIncrease[(int)talentArena.talentDefense[8]];
		percentArmor = (float)percentArmor + (float)percentArmor11Increase[(int)talentArena.talentDefense[11]];
		percentHp = (float)percentHp + (float)percentHp11Increase[(int)talentArena.talentDefense[11]];
		timeCd = (float)timeCd + (float)timeCdIncrease[(int)talentArena.talentSupport[9]];
		_StatHr = DataController.GetStatHeroByID(idCompetitor);
		HeroAttribute attributeHeroByID = DataController.GetAttributeHeroByID(idCompetitor);
		// Same tier and level walk as in SetDataInfo, driven by the bot's quality and
		// levelQuality.
		for (int k = 0; k <= (int)InfoheroBot.quality; k++)
		{
			for (int l = 0; l < levelMax[k] + 1; l++)
			{
				if (k >= (int)InfoheroBot.quality)
				{
					if (l < (int)InfoheroBot.levelQuality + 1)
					{
						CongAwekening(idCompetitor, k, l);
					}
				}
				else
				{
					CongAwekening(idCompetitor, k, l);
				}
			}
		}
		curHP = _StatHr.curHP;
		curAtk = (float)_StatHr.curAtk;
		curArmor = _StatHr.curArmor;
		switch ((int)InfoheroBot.quality)
		{
		case 0:
			iHP = attributeHeroByID.ihp1;
			iAtk = attributeHeroByID.iatk1;
			iArmor = attributeHeroByID.iarmor1;
			idChangeSkin = 1;
			break;
		case 1:
			iHP = attributeHeroByID.ihp2;
			iAtk = attributeHeroByID.iatk2;
			iArmor = attributeHeroByID.iarmor2;
			idChangeSkin = 2;
			break;
		case 2:
			iHP = attributeHeroByID.ihp3;
			iAtk = attributeHeroByID.iatk3;
			iArmor = attributeHeroByID.iarmor3;
			idChangeSkin = 3;
			break;
		case 3:
			iHP = attributeHeroByID.ihp4;
			iAtk = attributeHeroByID.iatk4;
			iArmor = attributeHeroByID.iarmor4;
			idChangeSkin = 3;
			break;
		case 4:
			iHP = attributeHeroByID.ihp5;
			iAtk = attributeHeroByID.iatk5;
			iArmor = attributeHeroByID.iarmor5;
			idChangeSkin = 3;
			break;
		}
		if ((int)InfoheroBot.skin != 0)
		{
			idChangeSkin = 4;
		}
		// Same level-growth formula, using the bot level passed in instead of
		// GameManager.levelHero.
		float num = (float)hp + (float)(LevelHeroBot - 1) * (float)iHP + (float)curHP;
		float num2 = (float)atk + (float)(LevelHeroBot - 1) * (float)iAtk + (float)curAtk;
		float num3 = (float)armor + (float)(LevelHeroBot - 1) * (float)iArmor + (float)curArmor;
		float num4 = speed;
		_StatHr.hp = (int)(num + num * (float)percentHp / 100f);
		_StatHr.attack = (int)(num2 + num2 * (float)percentAtk / 100f);
		_StatHr.armor = (int)(num3 + num3 * (float)percentArmor / 100f);
		crit = (float)crit + _StatHr.curCrit;
		crit = (float)(int)((float)crit + (float)crit * (float)percentCritRate / 100f);
		_StatHr.crit = 30f * (float)crit / (float)capAll[indexCap];
		if (_StatHr.crit > 30f)
		{
			_StatHr.crit = 30f;
		}
		float num5 = (float)dodge + _StatHr.curDodge;
		num5 = (int)(num5 + num5 * (float)percentDodge / 100f);
		_StatHr.dodge = 30f * num5 / (float)capAll[indexCap];
		if (_StatHr.dodge > 30f)
		{
			_StatHr.dodge = 30f;
		}
		float num6 = (float)antiMagic + _StatHr.curAntiMagic;
		num6 = (int)(num6 + num6 * (float)percentAntiMagic / 100f);
		_StatHr.antiMagic = 50f * num6 / (float)capAll[indexCap];
		if (_StatHr.antiMagic > 50f)
		{
			_StatHr.antiMagic = 50f;
		}
		_StatHr.timecd = (int)((float)timeCd + (float)(LevelHeroBot - 1) * _StatHr.iTimecd + _StatHr.curTimecd);
		// Applied without any challenge check, because competitors never consult the UI object.
		if (idCompetitor == 1)
		{
			num4 = num4 + (float)(int)InfoheroBot.lvlSk[3] * 2.6f + 5f;
			atkSpeed = (float)atkSpeed + ((float)(int)InfoheroBot.lvlSk[3] * 8.4f + 22f);
		}
		_StatHr.speed = num4 + (float)(int)(num4 * (float)percentSpeed / 100f);
		speedTrust = _StatHr.speed / 150f + _StatHr.curSpeed / 110f;
		if ((float)speedTrust > 3.5f)
		{
			speedTrust = 3.5f;
		}
		curAtkSpeed = (float)atkSpeed + (float)atkSpeed * (float)percentAtkSpeed / 100f;
		_StatHr.atkSpeed = 1f + (float)curAtkSpeed / 1000f;
	}

	/// <summary>
	/// Linear search that returns the first entry whose ItemID matches, or null when none does.
	/// </summary>
	private ItemController GetListItemByID(int id, List<ItemController> _list)
	{
		ItemController result = null;
		for (int i = 0; i < _list.Count; i++)
		{
			if ((int)_list[i].ItemID == id)
			{
				result = _list[i];
				break;
			}
		}
		return result;
	}
}
