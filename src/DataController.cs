/*
 * Holds the game's tables and the player's records as static lists shared by every scene, with
 * lookups over them. LoadGameData must run after CSVReader has filled its arrays; it rebuilds the
 * stage, spawn, stat, attribute, awakening and item-template tables. SeedNewPlayer then adds
 * whatever heroes, skins and missions the player lacks. It reads ListHeroStat for starting energy,
 * so if it runs before LoadGameData every new hero starts with 0 energy. Each Get method scans its
 * list from the start and returns the first match, or null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class DataController : MonoBehaviour
{	
	/// <summary>
	/// LoadGameData clears and refills the tables it builds, while ListHeroInfo, ListSkinHeroes and
	/// the four mission lists are only ever appended to here, by SeedNewPlayer, so existing player
	/// entries survive.
	/// </summary>
	public static List<InfoTeamSave> ListInfoSave = new List<InfoTeamSave> ();

	public static List<ItemController> Items = new List<ItemController> (); 

	public static List<ItemController> ItemBags = new List<ItemController> ();

	public static List<ItemController> ItemDropShow = new List<ItemController> ();

	public static List<HeroInfo> ListHeroInfo = new List<HeroInfo> ();

	public static List<HeroStat> ListHeroStat = new List<HeroStat> ();

	public static List<MissionMain> ListMissionSystem = new List<MissionMain> ();

	public static List<MissionMain> ListMissionDaily = new List<MissionMain> ();

	public static List<MissionMain> ListMissionEvent = new List<MissionMain> ();

	public static List<MissionMain> ListMissionSpecial = new List<MissionMain> ();

	public static List<StageInfo> ListStageInfo = new List<StageInfo> ();

	public static List<ItemsRefresh> ListItemRefresh = new List<ItemsRefresh> ();

	public static List<ItemsRefresh> ListItemChaoGate = new List<ItemsRefresh> ();

	public static List<PotionController> ListPotion = new List<PotionController> ();

	public static List<int> ListNewMonster = new List<int> ();

	public static List<SpawnEnemiesStg> ListDataSpawnEnemies = new List<SpawnEnemiesStg> ();

	public static List<EnemiesStat> ListStatEnemies = new List<EnemiesStat> ();

	public static List<HeroAttribute> ListHeroAttribute = new List<HeroAttribute> ();

	public static List<HeroQualityAttribute> ListHeroQualityAttribute = new List<HeroQualityAttribute> ();

	public static List<ItemAwakenInfo> ListItemAwaken = new List<ItemAwakenInfo> ();

	public static List<SkinHeroes> ListSkinHeroes = new List<SkinHeroes> ();

	public static List<InfoSkin> ListInfoSkin = new List<InfoSkin> ();

	public static DataUserArena _DataCompetitor;

	/// <summary>
	/// Linear scan where the first match wins; if a CSV repeats an id, later rows with that id can
	/// never be returned by this or the other lookups.
	/// </summary>
	public static EnemiesStat GetStatEnemiesByID (int id)
	{
		EnemiesStat info = null;
		for (int i = 0; i < ListStatEnemies.Count; i++) {
			if (ListStatEnemies [i].id == id) {
				info = ListStatEnemies [i];
				break;
			}
		}
		return info;
	}

	public static MissionMain GetMissionMainByID (int id)
	{
		MissionMain info = null;
		// Ids below 1000 are main missions and ids from 1000 up are daily ones. For example, 1004
		// searches ListMissionDaily for idMission 1004, because daily missions keep their full id
		// rather than an offset.
		if (id < 1000) {
			for (int i = 0; i < ListMissionSystem.Count; i++) {
				if ((int)ListMissionSystem [i].idMission == id) {
					info = ListMissionSystem [i];
					break;
				}
			}
		} else {
			for (int i = 0; i < ListMissionDaily.Count; i++) {
				if ((int)ListMissionDaily [i].idMission == id) {
					info = ListMissionDaily [i];
					break;
				}
			}
		}
		return info;
	}

	public static MissionMain GetMissionEventByID (int id)
	{
		MissionMain info = null;
		for (int i = 0; i < ListMissionEvent.Count; i++) {
			if ((int)ListMissionEvent [i].idMission == id) {
				info = ListMissionEvent [i];
				break;
			}
		}
		return info;
	}

	public static MissionMain GetMissionSpecialByID (int id)
	{
		MissionMain info = null;
		for (int i = 0; i < ListMissionSpecial.Count; i++) {
			if ((int)ListMissionSpecial [i].idMission == id) {
				info = ListMissionSpecial [i];
				break;
			}
		}
		return info;
	}

	public static SpawnEnemiesStg GetStageInfoSpawnByIDStage (int id)
	{
		SpawnEnemiesStg info = null;
		for (int i = 0; i < ListDataSpawnEnemies.Count; i++) {
			if (ListDataSpawnEnemies [i].id == id) {
				info = ListDataSpawnEnemies [i];
				break;
			}
		}
		return info;
	}

	public static StageInfo GetStageInfoByIDStage (int id)
	{
		StageInfo info = null;
		for (int i = 0; i < ListStageInfo.Count; i++) {
			if (ListStageInfo [i].idStage == id) {
				info = ListStageInfo [i];
				break;
			}
		}
		return info;
	}

	public static HeroInfo GetHeroByID (int id)
	{
		HeroInfo info = null;
		for (int i = 0; i < ListHeroInfo.Count; i++) {
			if ((int)ListHeroInfo [i].id == id) {
				info = ListHeroInfo [i];
				break;
			}
		}
		return info;
	}

	/// <summary>
	/// When a hero has several skin rows, this returns whichever comes first in ListSkinHeroes.
	/// </summary>
	public static SkinHeroes GetSkinHero (int idHr)
	{
		SkinHeroes skinUse = null;

		for (int j = 0; j < ListSkinHeroes.Count; j++) {
			if ((int)ListSkinHeroes [j].heroID == idHr) {
				skinUse = ListSkinHeroes [j];
				break;
			}
		}

		return skinUse;
	}

	public static HeroStat GetStatHeroByID (int id)
	{
		HeroStat info = null;
		for (int i = 0; i < ListHeroStat.Count; i++) {
			if (ListHeroStat [i].id == id) {
				info = ListHeroStat [i];
				break;
			}
		}
		return info;
	}

	public static HeroAttribute GetAttributeHeroByID (int id)
	{
		HeroAttribute info = null;
		for (int i = 0; i < ListHeroAttribute.Count; i++) {
			if (ListHeroAttribute [i].id == id) {
				info = ListHeroAttribute [i];
				break;
			}
		}
		return info;
	}

	public static HeroQualityAttribute GetQualityAttributeHeroByID (int id, int quality, int levelquality)
	{
		HeroQualityAttribute info = null;
		for (int i = 0; i < ListHeroQualityAttribute.Count; i++) {
			// All three keys must match: the hero id, its quality, and the level within that
			// quality.
			if (ListHeroQualityAttribute [i].id == id && ListHeroQualityAttribute [i].quality == quality && ListHeroQualityAttribute [i].levelquality == levelquality) {
				info = ListHeroQualityAttribute [i];
				break;
			}
		}
		return info;
	}


	public static ItemAwakenInfo GetListItemInfoAwaken (int levelID, int color, int levelEnhance)
	{
		ItemAwakenInfo info = null;
		for (int i = 0; i < ListItemAwaken.Count; i++) {
			if (ListItemAwaken [i].levelID == levelID && ListItemAwaken [i].color == color && ListItemAwaken [i].levelEnhance == levelEnhance) {
				info = ListItemAwaken [i];
				break;
			}
		}
		return info;
	}

	/// <summary>
	/// Searches the player's bag, ItemBags, not the item templates in Items.
	/// </summary>
	public static ItemController GetListItemByID (int id)
	{
		ItemController info = null;
		for (int i = 0; i < ItemBags.Count; i++) {
			if ((int)ItemBags [i].ItemID == id) {
				info = ItemBags [i];
				break;
			}
		}
		return info;
	}

	public static ItemController GetInfoItemBytype (int _type, int _levelID, int _color, int _heroID)
	{
		ItemController info = null;
		for (int k = 0; k < Items.Count; k++) {
			// For type 0 the hero id is part of the key, so each hero has its own template; other
			// types match on type, level and colour alone, and _heroID is ignored.
			if (_type == 0) {
				if ((int)Items [k].type == _type && (int)Items [k].levelID == _levelID && (int)Items [k].colour == _color && (int)Items [k].heroID == _heroID) {
					info = Items [k];
					break;
				}
			} else {
				if ((int)Items [k].type == _type && (int)Items [k].levelID == _levelID && (int)Items [k].colour == _color) {
					info = Items [k];
					break;
				}
			}
		}
		return info;
	}

	// The game's tables (stages, spawns, enemy and hero stats, hero attributes, awakening, item templates) come from
	// the CSV files CSVReader parsed at boot into its static arrays. Refilled whole each time, so it can run again.
	public static void LoadGameData ()
	{
		// Only dataStage is checked. The other CSVReader arrays are read without a null check, so
		// a missing one throws part way through, after the earlier tables have already been
		// refilled.
		if (CSVReader.dataStage == null) {
			Debug.Log ("DataController: CSVReader has not read the game data");
			return;
		}
		ListStageInfo.Clear ();
		for (int i = 0; i < CSVReader.dataStage.Length; i++) {
			StageData s = CSVReader.dataStage [i];
			// Stage.csv holds the energy costs only; the star rewards and cup cards grow with the stage and tier.
			ListStageInfo.Add (StageInfo.Create (s.Id, s.index, StageBonusJson (s.Id, 1), StageBonusJson (s.Id, 2), StageBonusJson (s.Id, 3),
				StageCupJson (s.Id, 1), StageCupJson (s.Id, 2), StageCupJson (s.Id, 3), s.energy, s.energyHard, s.energyHell));
		}
		ListDataSpawnEnemies.Clear ();
		for (int i = 0; i < CSVReader.dataSpawns.Length; i++) {
			SpawnEnemiesData d = CSVReader.dataSpawns [i];
			ListDataSpawnEnemies.Add (SpawnEnemiesStg.Create (d.id, d.Monsterlevel, d.MonsterlevelAP, d.MonsterlevelHP, d.MonsterlevelArmor,
				d.MonsterlevelHard, d.MonsterlevelAPHard, d.MonsterlevelHPHard, d.MonsterlevelArmorHard, d.MonsterlevelHell,
				d.MonsterlevelAPHell, d.MonsterlevelHPHell, d.MonsterlevelArmorHell, d.MonsterSpawn, d.NumberWave,
				d.NumberSpawnWave1, d.NumberSpawnWave2, d.NumberSpawnWave3));
		}
		ListStatEnemies.Clear ();
		for (int i = 0; i < CSVReader.dataStatEnemies.Length; i++) {
			StatEnemies e = CSVReader.dataStatEnemies [i];
			ListStatEnemies.Add (EnemiesStat.Create (e.id, e.curAttack, e.curHp, e.curArmor, e.curAtkSpeed, e.curSpeed, e.curCrit, e.curDodge,
				e.curArmorPene, e.curTimeCD, e.curAntiMagic, e.iAttack, e.iHp, e.iArmor, e.iAtkSpeed, e.iSpeed, e.iCrit, e.iDodge,
				e.iTimeCD, e.iAntiMagic, e.TimeAtk, e.PercentMove));
		}
		ListHeroStat.Clear ();
		for (int i = 0; i < CSVReader.dataStatHr.Length; i++) {
			StatHeroes h = CSVReader.dataStatHr [i];
			// The base stats and the current (level 1) stats start equal; recoverHP is not in the table.
			ListHeroStat.Add (HeroStat.Create (h.id, h.curattack, h.curhp, h.curarmor, h.curatkspeed, h.curspeed, h.curarmorpene, h.curcrit,
				h.curdodge, h.curtimecd, h.curantimagic, h.curattack, h.curhp, h.curarmor, h.curatkspeed, h.curspeed, h.curarmorpene,
				h.curcrit, h.curdodge, h.curtimecd, h.curantimagic, h.energy, 0, h.iattack, h.ihp, h.iarmor, h.iatkspeed, h.ispeed,
				h.icrit, h.idodge, h.itimecd, h.iantimagic, h.ienergy));
		}
		ListHeroAttribute.Clear ();
		for (int i = 0; i < CSVReader.dataAttributeHeroes.Length; i++) {
			AttributeHeroes a = CSVReader.dataAttributeHeroes [i];
			ListHeroAttribute.Add (HeroAttribute.Create (a.id, a.iatk1, a.iatk2, a.iatk3, a.iatk4, a.iatk5, a.ihp1, a.ihp2, a.ihp3, a.ihp4, a.ihp5,
				a.iarmor1, a.iarmor2, a.iarmor3, a.iarmor4, a.iarmor5));
		}
		ListHeroQualityAttribute.Clear ();
		for (int i = 0; i < CSVReader.dataQualityAttribute.Length; i++) {
			QualityAttributeHeroes q = CSVReader.dataQualityAttribute [i];
			ListHeroQualityAttribute.Add (HeroQualityAttribute.Create (q.id, q.quality, q.levelquality, q.attack, q.armor, q.hp, q.atkSpeed,
				q.speed, q.crit, q.dodge));
		}
		ListItemAwaken.Clear ();
		for (int i = 0; i < CSVReader.dataInfoItemAwaken.Length; i++) {
			InfoItemAwaken w = CSVReader.dataInfoItemAwaken [i];
			ListItemAwaken.Add (ItemAwakenInfo.Create (w.id, w.levelID, w.color, w.levelEnhance, w.expAwaken, w.goldAwaken));
		}
		Items.Clear ();
		for (int i = 0; i < CSVReader.dataItems.Length; i++) {
			Items t = CSVReader.dataItems [i];
			// A template: not upgraded (levelItem 0), worn by nobody (isUse -1), no sub stat rolled yet (-1).
			Items.Add (ItemController.Create (t.id, t.itemType, t.level, t.color, t.heroID, 0, t.levelWear, -1, 0, t.nameImage,
				t.hp, t.attack, t.armor, t.antimagic, t.speed, t.atkspeed, t.dodge, t.crit, t.critdamage,
				0f, 0, 0, 0f, 0f, 0f, 0f, 0f,
				t.hpSub, t.attackSub, t.armorSub, t.antimagicSub, t.speedSub, t.atkSpeedSub, t.dodgeSub, t.critSub,
				t.upgradeCost, t.upgradeGem, t.priceSell, -1, -1, -1, 0, t.idMaterial, t.numberMaterial, t.priceCraft, 0f, 0, 0));
		}
	}

	// BonusData JSON of a stage tier (1 easy, 2 hard, 3 hell): gold and soul stones for 1 to 5 stars.
	static string StageBonusJson (int idStage, int tier)
	{
		BonusData data = new BonusData ();
		data.bonus = new BonusInfo[5];
		for (int star = 1; star <= 5; star++) {
			BonusInfo info = new BonusInfo ();
			// Rewards scale linearly with stage, star and tier. For example, stage 2, hell tier 3,
			// 4 stars gives gold 100*3*4*3 = 3600 and soul 5*3*4*3 = 180.
			info.gold = 100 * (idStage + 1) * star * tier;
			info.soul = 5 * (idStage + 1) * star * tier;
			data.bonus [star - 1] = info;
		}
		return JsonUtility.ToJson (data);
	}

	// CupData JSON of a stage tier: the cards of the 5-star cup (types 0 gold, 1 gem, 2 energy, 3 soul stone).
	static string StageCupJson (int idStage, int tier)
	{
		CupData data = new CupData ();
		data.cup = new CupInfo[4];
		// For stage 2 the base values are 1500 gold, 10 gems, 5 energy and 150 soul stones; tier 2
		// doubles them to 3000, 20, 10 and 300. Each card's id and type both equal its index.
		int[] values = { 500 * (idStage + 1), 10, 5, 50 * (idStage + 1) };
		for (int i = 0; i < data.cup.Length; i++) {
			CupInfo info = new CupInfo ();
			info.id = i;
			info.type = i;
			info.value = values [i] * tier;
			data.cup [i] = info;
		}
		return JsonUtility.ToJson (data);
	}

	// What a new player starts with, added where it is missing (a save from an older version keeps what it has):
	// a HeroInfo for every hero at full energy (one not yet owned as at level 1, ready for a summon), the skins, and
	// every mission the game counts (main missions by id 0.., daily ones 1000.., the event and the special missions).
	public static void SeedNewPlayer ()
	{
		// Heroes are numbered 0 to levelHero.Length - 1, and each starts at the level stored for
		// it in levelHero.
		for (int id = 0; id < GameManager.levelHero.Length; id++) {
			if (GetHeroByID (id) == null) {
				int level = GameManager.levelHero [id];
				HeroStat stat = GetStatHeroByID (id);
				float energy = 0f;
				if (stat != null) {
					// Energy grows by iEnergy per level above 1. For example, curEnergy 10,
					// iEnergy 2 and level 3 give 10 + 2*2 = 14; level 0 or 1 gives curEnergy, and
					// a hero with no stat row gets 0.
					energy = stat.curEnergy + stat.iEnergy * Mathf.Max (0, level - 1);
				}
				ListHeroInfo.Add (HeroInfo.Create (id, level, energy, 0, 0, 0, new int[6], new int[6], new int[3], new int[3], new int[3], 0));
			}
		}
		if (CSVReader.dataSkin != null) {
			for (int i = 0; i < CSVReader.dataSkin.Length; i++) {
				SkinData skin = CSVReader.dataSkin [i];
				bool known = false;
				for (int j = 0; j < ListSkinHeroes.Count; j++) {
					// Skins are matched by skin id. Because new rows join ListSkinHeroes inside
					// this loop, a skin id repeated in dataSkin is added only once.
					if ((int)ListSkinHeroes [j].skinID == (int)skin.idskin) {
						known = true;
						break;
					}
				}
				if (!known) {
					ListSkinHeroes.Add (SkinHeroes.Create (skin.idskin, 0, skin.heroID, skin.type));
				}
			}
		}
		SeedMissions (ListMissionSystem, 0, CountMissionSystem, 0);
		SeedMissions (ListMissionDaily, 1000, CountMissionDaily, 1);
		// The event mission count is the length of maxprogressEvent, so one mission is seeded per
		// entry there.
		SeedMissions (ListMissionEvent, 0, GameManager.maxprogressEvent.Length, 2);
		SeedMissions (ListMissionSpecial, 0, CountMissionSpecial, 3);
	}

	// Main missions are read by index = id (MissionSystem), daily ones by index = id - 1000 (MissionDaily).
	public const int CountMissionSystem = 78;
	public const int CountMissionDaily = 15;
	public const int CountMissionSpecial = 14;

	static void SeedMissions (List<MissionMain> list, int firstId, int count, int typeMission)
	{
		// Only the tail is filled, from the list's current count upward. For example, 10 daily
		// missions with count 15 adds ids 1010 to 1014, and a list already at or above count gains
		// nothing.
		for (int i = list.Count; i < count; i++) {
			list.Add (MissionMain.Create (firstId + i, typeMission, 0, 0, 0));
		}
	}
}
