/*
 * Computes a hero's final combat stats, either for an owned hero from the saved item bag and
 * global talent levels, or for an arena bot from a given item list and talents. Both paths reset
 * the accumulators, add flat and percent bonuses from equipped items, and count set pieces in dem
 * so CalculateSet can add set bonuses. They then add talent table values and every awakening step
 * up to the hero's quality. Finally they scale by hero level and apply the percent totals into the
 * public sum fields. The accumulators are shared between these steps, so each call must start from
 * the reset and keep this order.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SetDataHeroes : MonoBehaviour {
	public float atk;
	public float armor;
	public float percentAtk;
	public float percentHp;
	public float percentArmor;
	public float percentCritRate;
	public float percentSpeed;
	public float percentAntiMagic;
	public float percentDodge;
	public int percentExp;
	public int percentGold;
	public int percentCDSkill;
	public float percentCritDamage;
	public int percentAtkAfter;
	public int percentReduceTimeEff;
	public float percentAtkSpeed;
	public int percentDesItem;

	public float hp;
	public float crit;
	public float critDamage;
	public float speed;
	public float atkSpeed;

	public float antiMagic;
	public float dodge;
	public float timeCd;

	public int sumAtk;

	public float sumArmor;
	public float sumHp;
	public float sumCrit;
	public float sumSpeed;
	public float sumAtkSpeed;

	public float sumAntiMagic;
	public float sumDodge;
	public float sumTimeCd;

	/// <summary>
	/// Per-levelID count of equipped items whose type is above 2; there are eleven slots, so
	/// levelID must stay within 0 to 10.
	/// </summary>
	int[] dem = new int[11];
	ItemController itemAll;
	/// <summary>
	/// Highest levelQuality for each quality 0 to 4; the awakening loop runs levelMax[q] + 1 steps
	/// for each quality below the current one.
	/// </summary>
	int[] levelMax = new int[]{5, 5, 10, 10, 0};
	float iHP;
	float iAtk;
	float iArmor;
	float curHP;
	float curAtk;
	float curArmor;
	public int idChangeSkin = -1;
	/// <summary>
	/// When true, ChallengeItem cuts item and set stats by percentDesItem percent.
	/// </summary>
	public bool isChallengeItem;
	//						   0   1   2   3
	int [] atkSpeedIncrease = {0, 10, 21, 32};
	int[] atkIncrease = {0, 10, 15, 21};
	int[] critRateIncrease = {0, 7, 10, 15};
	int[] percentAtkIncrease = {0, 5, 7, 10};
	int[] percentReceiveDamg = {0, 5, 5, 5};
	float[] percentAtkSpeedIncrease = {0f, 1.2f, 2.4f, 3.7f};
	int [] percentCritDamageIncrease = {0, 18, 29, 44};
	float[] percentReceiveDamageDef = {0f, 3.5f, 4.9f, 7.1f};
	int[] hpIncrease = {0, 50, 100, 150};
	int[] armorIncrease = {0, 5, 12, 20};
	float[] percentSpeedIncrease = {0f, 1.1f, 3.9f, 5.2f};
	int[] percentAntiMagicIncrease = {0, 10, 16, 25};
	int[] percentDodgeIncrease = {0, 7, 11, 18};
	int[] percentArmor11Increase = {0, 5, 10, 19};
	int[] percentHp11Increase = {0, 10, 15, 24};
	int[] percentExpIncrease = {0, 10, 18, 25};
	int[] percentGoldIncrease = {0, 5, 9, 15};
	int[] timeCdIncrease = {0, 6, 15, 26};
	int[] percentSup12 = {0, 5, 10, 20};
	public void SetDataInfo(int idHr){
		// Every bonus below uses +=, so all accumulators are zeroed first; otherwise a second call
		// would stack on the first. percentDesItem and isChallengeItem keep their values.
		hp = 0; atk = 0; crit = 0; critDamage = 0; armor = 0; antiMagic = 0; dodge = 0; speed = 0; atkSpeed = 0; timeCd = 0;
		percentAtk = 0; percentHp = 0; percentArmor = 0; percentCritRate = 0; percentSpeed = 0; percentAntiMagic = 0; percentDodge = 0;
		percentExp = 0; percentGold = 0; percentCDSkill = 0; percentCritDamage = 0; percentAtkAfter = 0; percentReduceTimeEff = 0; percentAtkSpeed = 0;
		for (int i = 0; i < dem.Length; i++) {
			dem [i] = 0;
		}
		// Only bag entries whose isUse equals this hero id count as equipped.
		for (int i = 0; i < DataController.ItemBags.Count; i++) {
			if ((int)DataController.ItemBags [i].isUse == idHr) {
				itemAll = DataController.GetListItemByID ((int)DataController.ItemBags [i].ItemID);
				hp += (float)itemAll.HP + (float)itemAll.subHP;
				// Flat ATK and Armor are truncated to whole numbers per item before summing,
				// unlike HP and the other stats.
				atk += (int)((float)itemAll.ATK + (int)itemAll.subATK);
				armor += (int)((float)itemAll.Armor + (int)itemAll.subArmor);
				antiMagic += (float)itemAll.AntiMagic + (float)itemAll.subAntiMagic;
				dodge += (float)itemAll.Dodge + (float)itemAll.subDodge;
				speed += (float)itemAll.Speed + (float)itemAll.subSpeed;
				atkSpeed += (float)itemAll.AtkSpeed + (float)itemAll.subAtkSpeed;
				crit += (float)itemAll.Crit + (float)itemAll.subCrit;
				critDamage += (float)itemAll.CritDamage;
				/**Xử lý chỉ số ẩn**/
				if ((int)itemAll.colour == 2) {
					switch ((int)itemAll.idSpecial) {
					/**ATK**/
						case 0:
							percentAtk += (int)itemAll.percentSpecial;
							break;
						case 1:
							percentHp += (int)itemAll.percentSpecial;
							break;
						case 2:
							percentArmor += (int)itemAll.percentSpecial;
							break;
						case 3:
							percentCritRate += (int)itemAll.percentSpecial;
							break;
						case 4:
							percentSpeed += (int)itemAll.percentSpecial;
							break;
						case 5:
							percentAntiMagic += (int)itemAll.percentSpecial;
							break;
						case 7:
							percentDodge += (int)itemAll.percentSpecial;
							break;
						case 9:
							percentExp += (int)itemAll.percentSpecial;
							break;
						case 10:
							percentGold += (int)itemAll.percentSpecial;
							break;
						case 11:
							percentCDSkill += (int)itemAll.percentSpecial;
							break;
						case 12:
							percentCritDamage += (int)itemAll.percentSpecial;
							break;
						case 13:
							percentReduceTimeEff += (int)itemAll.percentSpecial;
							break;
						case 14:
							percentAtkAfter += (int)itemAll.percentSpecial;
							break;
						case 15:
							percentAtkSpeed += (int)itemAll.percentSpecial;
							break;
					default:
						break;
					}
				}
				/**Xử lý waken**/
				if ((int)itemAll.levelAwaken > 0) {
					switch ((int)itemAll.type) {
					/**ATK**/
						case 0:
							percentAtk += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 3:
							percentDodge += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 4:
							/**critdamage**/
						percentCritDamage += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 5:
							/**Crit**/
							percentCritRate += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 6:
							/**Armor**/
							percentArmor += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 7:
							/**HP**/
							percentHp += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
						case 8:
							/**Antimagic**/
							percentAntiMagic += GameManager.percentItemAwaken [(int)itemAll.levelAwaken];
							break;
					}
				}
				// Only items of type above 2 count toward set pieces.
				if ((int)itemAll.type > 2) {
					dem [(int)itemAll.levelID]++;
				}
			}
		}
		// Set bonuses and ChallengeItem run before the talent additions, so challenge and
		// support-talent scaling affect item and set stats but not talent flats.
		CalculateSet ();
		ChallengeItem ();
		/**Cộng Talent**/
		atkSpeed += atkSpeedIncrease [(int)GameManager.levelTalentAtkFake [0]];
		atk += atkIncrease [(int)GameManager.levelTalentAtkFake [1]];
		percentCritRate += critRateIncrease [(int)GameManager.levelTalentAtkFake [6]];
		percentAtk += percentAtkIncrease [(int)GameManager.levelTalentAtkFake [7]];
		percentAtkSpeed += percentAtkSpeedIncrease [(int)GameManager.levelTalentAtkFake [8]];
		// critDamage gathers talent crit damage plus every percentCritDamage collected from items;
		// no sum field uses it here.
		critDamage += percentCritDamageIncrease [(int)GameManager.levelTalentAtkFake [12]] + percentCritDamage;

		hp += hpIncrease [(int)GameManager.levelTalentDefFake [0]];
		armor += armorIncrease [(int)GameManager.levelTalentDefFake [1]];
		percentSpeed += percentSpeedIncrease [(int)GameManager.levelTalentDefFake [2]];
		percentAntiMagic += percentAntiMagicIncrease [(int)GameManager.levelTalentDefFake [5]];
		percentDodge += percentDodgeIncrease [(int)GameManager.levelTalentDefFake [6]];
		percentArmor += percentArmor11Increase [(int)GameManager.levelTalentDefFake [11]];
		percentHp += percentHp11Increase [(int)GameManager.levelTalentDefFake [11]];

		percentExp += percentExpIncrease [(int)GameManager.levelTalentSupportFake [0]];
		percentGold += percentGoldIncrease [(int)GameManager.levelTalentSupportFake [1]];
		timeCd += timeCdIncrease [(int)GameManager.levelTalentSupportFake [9]];

		HeroInfo _infoHr = DataController.GetHeroByID (idHr);
		HeroStat _statHr = DataController.GetStatHeroByID (idHr);
		HeroAttribute _attributeHr = DataController.GetAttributeHeroByID (idHr);
		// Adds every step of each lower quality and steps 0 to levelQuality of the current one.
		// For example, quality 1 with levelQuality 2 gives six calls for quality 0 (steps 0 to 5)
		// and three for quality 1.
		for (int i = 0; i <= (int)_infoHr.quality; i++) {
			for (int j = 0; j < levelMax[i]+1; j++) {
				if (i >= (int)_infoHr.quality) {
					if (j < (int)_infoHr.levelQuality + 1) {
						CongAwekening (idHr, i, j);
					}
				} else {
					CongAwekening (idHr, i, j);
				}
			}
		}
		curHP = _statHr.curHP;
		curAtk = _statHr.curAtk;
		curArmor = _statHr.curArmor;
		// Per-level growth comes from the attribute set of the current quality; a quality outside
		// 0 to 4 leaves the previous iHP, iAtk and iArmor in place.
		switch ((int)_infoHr.quality) {
			case 0:
			 	iHP = _attributeHr.ihp1;
				iAtk = _attributeHr.iatk1;
				iArmor = _attributeHr.iarmor1;
				break;
			case 1:
				iHP = _attributeHr.ihp2;
				iAtk = _attributeHr.iatk2;
				iArmor = _attributeHr.iarmor2;
				break;
			case 2:
				iHP = _attributeHr.ihp3;
				iAtk = _attributeHr.iatk3;
				iArmor = _attributeHr.iarmor3;
				break;
			case 3:
				iHP = _attributeHr.ihp4;
				iAtk = _attributeHr.iatk4;
				iArmor = _attributeHr.iarmor4;
				break;
			case 4:
				iHP = _attributeHr.ihp5;
				iAtk = _attributeHr.iatk5;
				iArmor = _attributeHr.iarmor5;
				break;
		}
		int _level = (int)GameManager.levelHero [idHr] ;
		// Level is clamped to at least 1, so level growth is never negative.
		if (_level < 1)
			_level = 1;
		// Level 5 with iHP 20, curHP 100 and 50 HP from gear gives 50 + 4*20 + 100 = 230; with
		// percentHp 10, sumHp becomes (int)253.
		float hpNew = hp + (_level - 1) * iHP + curHP;
		float atkNew = atk + (_level - 1) * iAtk + curAtk;
		float armorNew = armor + (_level - 1) * iArmor + curArmor;
		float speedNew = speed + _statHr.curSpeed;
		// atkSpeed from gear and talents is counted in thousandths and added to the current attack
		// speed. percentAtkSpeed scales the hero's atkSpeed stat, not this total.
		float atkSpeedNew = _statHr.curAtkSpeed + atkSpeed / 1000f;
		sumHp = (int)(hpNew + hpNew*percentHp/100f);
		sumAtk = (int)(atkNew + atkNew*percentAtk/100);
		sumArmor = (int)(armorNew + armorNew*percentArmor/100);
		// Only the bonus part is truncated, so sumSpeed can keep a fraction from the base.
		sumSpeed = speedNew + (int)(speedNew*percentSpeed/100);
		sumAtkSpeed = atkSpeedNew + _statHr.atkSpeed * percentAtkSpeed / 100f;
		sumCrit = crit + _statHr.curCrit;
		// Crit is truncated after scaling, while antiMagic and dodge below keep fractions.
		sumCrit = (int)(sumCrit + sumCrit*percentCritRate/100);
		sumAntiMagic = antiMagic + _statHr.curAntiMagic;
		sumAntiMagic = sumAntiMagic + sumAntiMagic*percentAntiMagic/100;
		sumDodge = dodge + _statHr.curDodge;
		sumDodge = sumDodge + sumDodge*percentDodge/100;
		sumTimeCd = timeCd + _statHr.curTimecd + (_level - 1) * _statHr.iTimecd;
	}
	/// <summary>
	/// Thresholds are cumulative: six pieces of one level grant combos 0, 1 and 2 together and also
	/// update the mission.
	/// </summary>
	void CalculateSet(){
		for (int i = 0; i < dem.Length; i++) {
			if (dem [i] >= 2) {
				CongSet (i, 0);
			}
			if (dem [i] >= 4) {
				CongSet (i, 1);
			}
			if (dem [i] >= 6) {
				CongSet (i, 2);
				CheckMissionSystem (i);
			}
		}
	}

	/// <summary>
	/// Raises mission 62's progress to a floor chosen by set level and never lowers it. Level 4
	/// gives at least 11; levels 9 and 10 change nothing.
	/// </summary>
	void CheckMissionSystem(int levelID){
		MissionMain _mission = DataController.GetMissionMainByID (62);
		if (levelID < 1) {
			_mission.progress = Mathf.Max (_mission.progress, 1f);
		} else if (levelID  < 3) {
			_mission.progress = Mathf.Max (_mission.progress, 6f);
		} else if (levelID  < 5) {
			_mission.progress = Mathf.Max (_mission.progress, 11f);
		} else if (levelID  < 7) {
			_mission.progress = Mathf.Max (_mission.progress, 15f);
		} else if (levelID < 9) {
			_mission.progress = Mathf.Max (_mission.progress, 20f);
		}
	}
	void CongSet(int levelID, int combo){
		// idCsSet picks which stat a set combo raises and CsSetItem gives the amount; ids outside
		// 0 to 7 add nothing.
		switch ((int)GameManager.idCsSet [levelID] [combo]) {
			/**ATK**/
			case 0:
				atk += (int)GameManager.CsSetItem [levelID] [combo];
				break;
			/**HP**/
			case 1:
				hp += GameManager.CsSetItem [levelID] [combo];
				break;
			/**Speed**/
			case 2:
				speed += GameManager.CsSetItem [levelID] [combo];
				break;
			/**Crit**/
			case 3:
				crit += GameManager.CsSetItem [levelID] [combo];
				break;
			/**Armor**/
			case 4:
				armor += GameManager.CsSetItem [levelID] [combo];
				break;
			/**Antimagic**/
			case 5:
				antiMagic += GameManager.CsSetItem [levelID] [combo];
				break;
			/**AtkSpeed**/
			case 6:
				atkSpeed += GameManager.CsSetItem [levelID] [combo];
				break;
			/**Dop**/
			case 7:
				dodge += GameManager.CsSetItem [levelID] [combo];
				break;
		}
	}
	public void ChallengeItem(){
		/**Thành thạo item level 12**/
		if ((int)GameManager.levelTalentSupportFake [12] > 0) {
			hp = (int)(hp + hp * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			atk = (int)(atk + atk * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			armor = (int)(armor + armor * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			antiMagic = (int)(antiMagic + antiMagic * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			dodge = (int)(dodge + dodge * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			speed = (int)(speed + speed * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			atkSpeed = (int)(atkSpeed + atkSpeed * percentSup12 [(int)GameManager.levelTalentSupportFake [12]] / 100f);
			crit = (int)(crit + crit * 15f/100f);
		}
		// In an item challenge, percentDesItem lowers the same stats; a value of 20 turns atk 150
		// into 120.
		if (isChallengeItem) {
			hp = (int)(hp - hp * percentDesItem/100f);
			atk = (int)(atk - atk * percentDesItem/100f);
			armor = (int)(armor - armor * percentDesItem/100f);
			antiMagic = (int)(antiMagic - antiMagic * percentDesItem/100f);
			dodge = (int)(dodge - dodge * percentDesItem/100f);
			speed = (int)(speed - speed * percentDesItem/100f);
			atkSpeed = (int)(atkSpeed - atkSpeed * percentDesItem/100f);
			crit = (int)(crit - crit * percentDesItem/100f);
		}
	}

	/// <summary>
	/// Looks up one quality step of this hero and adds its flat stats to the accumulators;
	/// antiMagic is not part of a step.
	/// </summary>
	void CongAwekening(int idHr, int _quality, int _levelquality){
		HeroQualityAttribute _itemQualityAttribute =  DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
		atk += _itemQualityAttribute.attack;
		armor += _itemQualityAttribute.armor;
		hp += _itemQualityAttribute.hp;
		atkSpeed += _itemQualityAttribute.atkSpeed;
		speed += _itemQualityAttribute.speed;
		crit += _itemQualityAttribute.crit;
		dodge += _itemQualityAttribute.dodge;
	}
	/**SetDataBot_Arena**/
	public void SetDataInfoBot(int idHr, int LevelHeroBot, TalentArena talentArena, HeroInfo InfoheroBot, List<ItemController> _listItem){
		hp = 0; atk = 0; crit = 0; critDamage = 0; armor = 0; antiMagic = 0; dodge = 0; speed = 0; atkSpeed = 0; timeCd = 0;
		percentAtk = 0; percentHp = 0; percentArmor = 0; percentCritRate = 0; percentSpeed = 0; percentAntiMagic = 0; percentDodge = 0;
		percentExp = 0; percentGold = 0; percentCDSkill = 0; percentCritDamage = 0; percentAtkAfter = 0; percentReduceTimeEff = 0; percentAtkSpeed = 0;
		for (int i = 0; i < dem.Length; i++) {
			dem [i] = 0;
		}
		// Each item is fetched again by its ItemID from the same list, so with duplicate IDs the
		// first matching entry is counted each time.
		for (int i = 0; i < _listItem.Count; i++) {
			itemAll = GetListItemByID ((int)_listItem [i].ItemID, _listItem);
			hp += (float)itemAll.HP + (float)itemAll.subHP;
			atk += (int)((float)itemAll.ATK + (int)itemAll.subATK);
			armor += (int)((float)itemAll.Armor + (int)itemAll.subArmor);
			antiMagic += (float)itemAll.AntiMagic + (float)itemAll.subAntiMagic;
			dodge += (float)itemAll.Dodge + (float)itemAll.subDodge;
			speed += (float)itemAll.Speed + (float)itemAll.subSpeed;
			atkSpeed += (float)itemAll.AtkSpeed + (float)itemAll.subAtkSpeed;
			crit += (float)itemAll.Crit + (float)itemAll.subCrit;
			critDamage += (float)itemAll.CritDamage;
			/**Xử lý chỉ số ẩn**/
			if ((int)itemAll.colour == 2) {
				switch ((int)itemAll.idSpecial) {
				/**ATK**/
					case 0:
						percentAtk += (int)itemAll.percentSpecial;
						break;
					case 1:
						percentHp += (int)itemAll.percentSpecial;
						break;
					case 2:
						percentArmor += (int)itemAll.percentSpecial;
						break;
					case 3:
						percentCritRate += (int)itemAll.percentSpecial;
						break;
					case 4:
						percentSpeed += (int)itemAll.percentSpecial;
						break;
					case 5:
						percentAntiMagic += (int)itemAll.percentSpecial;
						break;
					case 7:
						percentDodge += (int)itemAll.percentSpecial;
						break;
					case 9:
						percentExp += (int)itemAll.percentSpecial;
						break;
					case 10:
						percentGold += (int)itemAll.percentSpecial;
						break;
					case 11:
						percentCDSkill += (int)itemAll.percentSpecial;
						break;
					case 12:
						percentCritDamage += (int)itemAll.percentSpecial;
						break;
					case 13:
						percentReduceTimeEff += (int)itemAll.percentSpecial;
						break;
					case 14:
						percentAtkAfter += (int)itemAll.percentSpecial;
						break;
					case 15:
						percentAtkSpeed += (int)itemAll.percentSpecial;
						break;
				}
			}
			
			if ((int)itemAll.type > 2) {
				dem [(int)itemAll.levelID]++;
			}
		}
		// The bot path does not call ChallengeItem or add item awakening, and it reads talents
		// from talentArena instead of GameManager.
		CalculateSet ();
		/**Cộng Talent**/
		atkSpeed += atkSpeedIncrease [(int)talentArena.talentAttack [0]];
		atk += atkIncrease [(int)talentArena.talentAttack [1]];
		percentCritRate += critRateIncrease [(int)talentArena.talentAttack [6]];
		percentAtk += percentAtkIncrease [(int)talentArena.talentAttack [7]];
		percentAtkSpeed += percentAtkSpeedIncrease [(int)talentArena.talentAttack [8]];
		critDamage += percentCritDamageIncrease [(int)talentArena.talentAttack [12]] + percentCritDamage;

		hp += hpIncrease [(int)talentArena.talentDefense [0]];
		armor += armorIncrease [(int)talentArena.talentDefense [1]];
		percentSpeed += percentSpeedIncrease [(int)talentArena.talentDefense [2]];
		percentAntiMagic += percentAntiMagicIncrease [(int)talentArena.talentDefense [5]];
		percentDodge += percentDodgeIncrease [(int)talentArena.talentDefense [6]];
		percentArmor += percentArmor11Increase [(int)talentArena.talentDefense [11]];
		percentHp += percentHp11Increase [(int)talentArena.talentDefense [11]];
		// Support talent 9 is the only support talent used for bots; exp and gold talents are not
		// added.
		timeCd += timeCdIncrease [(int)talentArena.talentSupport [9]];

		// Bots apply the crit, dodge and antiMagic percents here to the flat values, so the sums
		// below add base stats without scaling them.
		crit = (int)(crit + crit*percentCritRate/100f);
		dodge = (int)(dodge + dodge*percentDodge/100f);
		antiMagic = (int)(antiMagic + antiMagic*percentAntiMagic/100f);
		HeroStat _statHr = DataController.GetStatHeroByID (idHr);

		HeroAttribute _attributeHr = DataController.GetAttributeHeroByID (idHr);
		for (int i = 0; i <= (int)InfoheroBot.quality; i++) {
			for (int j = 0; j < levelMax[i]+1; j++) {
				if (i >= (int)InfoheroBot.quality) {
					if (j < (int)InfoheroBot.levelQuality + 1) {
						CongAwekening (idHr, i, j);
					}
				} else {
					CongAwekening (idHr, i, j);
				}
			}
		}
		curHP = _statHr.curHP;
		curAtk = _statHr.curAtk;
		curArmor = _statHr.curArmor;
		switch ((int)InfoheroBot.quality) {
			case 0:
				iHP = _attributeHr.ihp1;
				iAtk = _attributeHr.iatk1;
				iArmor = _attributeHr.iarmor1;
				break;
			case 1:
				iHP = _attributeHr.ihp2;
				iAtk = _attributeHr.iatk2;
				iArmor = _attributeHr.iarmor2;
				break;
			case 2:
				iHP = _attributeHr.ihp3;
				iAtk = _attributeHr.iatk3;
				iArmor = _attributeHr.iarmor3;
				break;
			case 3:
				iHP = _attributeHr.ihp4;
				iAtk = _attributeHr.iatk4;
				iArmor = _attributeHr.iarmor4;
				break;
			case 4:
				iHP = _attributeHr.ihp5;
				iAtk = _attributeHr.iatk5;
				iArmor = _attributeHr.iarmor5;
				break;
		}
		// LevelHeroBot replaces the saved hero level, while growth values still come from this
		// hero's attribute data.
		int _level = LevelHeroBot;
		if (_level < 1)
			_level = 1;
		float hpNew = hp + (_level - 1) * iHP + curHP;
		float atkNew = atk + (_level - 1) * iAtk + curAtk;
		float armorNew = armor + (_level - 1) * iArmor + curArmor;
		float speedNew = speed + _statHr.curSpeed;
		float atkSpeedNew = _statHr.curAtkSpeed + atkSpeed / 1000f;
		sumHp = (int)(hpNew + hpNew*percentHp/100f);
		sumAtk = (int)(atkNew + atkNew*percentAtk/100f);
		sumArmor = (int)(armorNew + armorNew*percentArmor/100f);
		sumSpeed = speedNew + (int)(speedNew*percentSpeed/100f);
		sumAtkSpeed = atkSpeedNew + _statHr.atkSpeed * percentAtkSpeed / 100f;
		sumCrit = crit + _statHr.curCrit;
		sumAntiMagic = antiMagic + _statHr.curAntiMagic;
		sumDodge = dodge + _statHr.curDodge;
		sumTimeCd = timeCd + _statHr.curTimecd + (_level - 1) * _statHr.iTimecd;
	}
	/// <summary>
	/// Linear search that returns the first entry with the given ItemID, or null when none matches.
	/// </summary>
	ItemController GetListItemByID(int id, List<ItemController> _list){
		ItemController item = null;
		for (int i = 0; i < _list.Count; i++) {
			if ((int)_list [i].ItemID == id) {
				item = _list [i];
				break;
			}
		}
		return item;
	}
}
