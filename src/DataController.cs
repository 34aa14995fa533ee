using UnityEngine;
using System.Collections.Generic;
using ProgressBar;
using CodeStage.AntiCheat.ObscuredTypes;


public class DataController : MonoBehaviour
{	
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
}
