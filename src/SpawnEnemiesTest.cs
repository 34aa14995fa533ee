/*
 * Spawns a stage's enemies wave by wave from a stage spawn record, and ends the stage once the
 * last wave is cleared. Start parses the record into a shared pool of monster ids with remaining
 * counts and into per-wave turn sizes. It then picks the difficulty's stat levels, may roll an
 * elite, and starts async prefab loading and pool warming, which fades the start panel when
 * finished. RunReadyGo or InstanceEnemy starts SpawnWave, which draws random ids from the pool and
 * places each one through InstanceChild inside the current wave's horizontal slice. The
 * "EnemyKiller" listener prunes GameManager.AllEnemies and, when none remain and the wave quota
 * was spawned, advances countWave or runs the win sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Framework;
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpawnEnemiesTest : MonoBehaviour
{
	public Image startPanel;

	/// <summary>
	/// Zero-based current wave; it selects the MonsterSpawn row, shifts spawn x and move bounds by
	/// 9.2 per wave, and is shown plus one in the wave text.
	/// </summary>
	public int countWave;

	/// <summary>
	/// Enemies with final id below 100 spawned in the current wave; EnemyDeath compares it with
	/// numberInWave, and MoveNextWave resets it.
	/// </summary>
	private int countEnemyofTurn;

	/// <summary>
	/// Block multiplier for Spawn: turns run only while currentTurn is below hsTurn * 3.
	/// </summary>
	private int hsTurn = 1;

	private int numberWave;

	/// <summary>
	/// Total enemies per wave, summed from that wave's turn sizes; "3_4_2" gives 9.
	/// </summary>
	private List<int> numberInWave = new List<int>();

	private int crrStage;

	public int Monsterlevel;

	private int MonsterlevelAP;

	private int MonsterlevelHP;

	private int MonsterlevelArmor;

	private bool isHaveElite;

	private int turnElite;

	private int currentTurn;

	public UIGamePlayTest _UIGamePlay;

	private SpawnEnemiesStg _SpawnData;

	public SetDataEnemiesGamePlay _setDataEnemies;

	private string[] MonsterSpawn3;

	private string[] IDAndQltEnemyAll;

	private string[] IDAndQltEnemy;

	/// <summary>
	/// Parallel with ListNumberMonster: index i holds an id and how many of it are left to spawn,
	/// and both entries are removed together so the lists stay aligned.
	/// </summary>
	private List<int> ListIDMonster = new List<int>();

	private List<int> ListNumberMonster = new List<int>();

	private List<string> ListStringTam = new List<string>();

	private List<string> ListStringTam2 = new List<string>();

	/// <summary>
	/// One row per wave, each row holding that wave's turn sizes as strings.
	/// </summary>
	private string[][] MonsterSpawn = new string[3][];

	public Text TextWave;

	public GameObject[] AllPrefab;

	public GameObject[] AllGhost;

	public GameObject[] AllGhostWhite;

	public GameObject[] AllHeroEnemies;

	public GameObject MonsterPig;

	public GameObject BossTut;

	public GameObject bean;

	private IEnumerator coroutine;

	private bool isHaveMonsterPig;

	private bool isStopGame;

	/// <summary>
	/// Indexed directly by monster id when loading, so AllPrefab slot n receives the prefab named
	/// at index n.
	/// </summary>
	private string[] _nameResourcePrefabs = new string[86]
	{
		"monster_00_ChoGiap", "monster_01_CanVeHauAn", "monster_02_RiuChienPhiNhieu", "monster_03_CungBungBu", "monster_04_PhapSuMepMap", "monster_05_ChuotKhoeo", "monster_06_XuongRongAmUot", "monster_07_ThanLanCucSuc", "monster_08_HoaBaDau", "monster_09_CuPhuThuy",
		"monster_10_ChuotBun", "monster_11_RuaSatThu", "monster_12_BoMongDocDuoc", "monster_13_NamMatSo", "monster_14_PhuThuyMunCoc", "monster_15_HaiCauMomBua", "monster_16_MrRoiRac", "monster_17_BoXuLong", "monster_18_ThoSanXuongCa", "monster_19_MrXuongTo",
		"monster_20_PhuThuyXuongCa", "monster_21_TacKeSacSo", "monster_22_CaoTauTau", "monster_23_ChanChuongKhongLo", "monster_24_ChonDien", "monster_25_RongDaDo", "monster_26_BoXitChayDit", "monster_27_BoHungLo", "monster_28_MagmaLady", "monster_29_ChuonChuonLua",
		"monster_30_NuChuaBoCanhCung", "monster_31_LadyNhen", "32", "33", "34", "35", "36", "37", "38", "39",
		"40", "41", "42", "43", "44", "45", "46", "47", "48", "49",
		"50", "51", "52", "53", "54", "55", "56", "57", "58", "59",
		"60", "61", "62", "63", "64", "65", "66", "67", "68", "69",
		"70", "71", "72", "73", "74", "75", "76", "77", "78", "79",
		"Boss_AnhSang", "Boss_RungRam", "Boss_DamLay", "Boss_Bang", "Boss_SaMac", "Boss_Volcano"
	};

	/// <summary>
	/// One elite prefab name per group of 12 stages, picked by crrStage / 12.
	/// </summary>
	private string[] _nameResourceElte = new string[6] { "monster_1000_Elite@RiuChienPhiNhieu", "monster_1001_Elite@ThanLanCucSuc", "monster_1002_Elite@BoMongDocDuoc", "monster_1003_Elite@MrXuongTo", "monster_1004_Elite@ChanChuongKhongLo", "monster_1005_Elite@BoHungLo" };

	private GameObject _elitePrefab;

	/// <summary>
	/// 100 plus the stage group, which sends it to the elite branch of InstanceChild (ids 100 to
	/// 179).
	/// </summary>
	private int idElite;

	private int idPosEnemy;

	private int countMonsterSpawn;

	private int countMonsterSpawn2;

	private int countTut;

	private void OnEnable()
	{
		// Every enemy death event while enabled runs EnemyDeath.
		EventManager.RegisterListener("EnemyKiller", EnemyDeath);
	}

	private void OnDisable()
	{
		EventManager.RemoveListener("EnemyKiller", EnemyDeath);
	}

	private void Start()
	{
		crrStage = (int)GameManager.stage;
		coroutine = SpawnWave();
		numberInWave.Clear();
		ListIDMonster.Clear();
		ListNumberMonster.Clear();
		ListStringTam.Clear();
		ListStringTam2.Clear();
		// A negative stage has no spawn data: only the panel fades, and the wave text is left
		// unset.
		if (crrStage >= 0)
		{
			_SpawnData = DataController.GetStageInfoSpawnByIDStage(crrStage);
			// Format is "id_count" pairs joined by commas; "5_10,7_6" flattens to [5,10,7,6], so
			// even positions give ids [5,7] and odd positions give counts [10,6].
			IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');
			for (int i = 0; i < IDAndQltEnemyAll.Length; i++)
			{
				ListStringTam.Add(IDAndQltEnemyAll[i]);
			}
			for (int j = 0; j < ListStringTam.Count; j++)
			{
				IDAndQltEnemy = ListStringTam[j].Split('_');
				for (int k = 0; k < IDAndQltEnemy.Length; k++)
				{
					ListStringTam2.Add(IDAndQltEnemy[k]);
				}
			}
			for (int l = 0; l < ListStringTam2.Count; l++)
			{
				if (l % 2 == 0)
				{
					ListIDMonster.Add(int.Parse(ListStringTam2[l]));
				}
				else
				{
					ListNumberMonster.Add(int.Parse(ListStringTam2[l]));
				}
			}
			// Loading runs as a coroutine alongside the rest of Start, which finishes in this
			// frame.
			StartCoroutine(_LoadingResource());
			// Each wave's turn sizes are split and summed; "2_3" stores ["2","3"] and adds 5 to
			// numberInWave.
			for (int m = 0; m < _SpawnData.NumberWave; m++)
			{
				numberWave = 0;
				switch (m)
				{
				case 0:
					MonsterSpawn[m] = _SpawnData.NumberSpawnWave1.Split('_');
					break;
				case 1:
					MonsterSpawn[m] = _SpawnData.NumberSpawnWave2.Split('_');
					break;
				case 2:
					MonsterSpawn[m] = _SpawnData.NumberSpawnWave3.Split('_');
					break;
				}
				for (int n = 0; n < MonsterSpawn[m].Length; n++)
				{
					numberWave += int.Parse(MonsterSpawn[m][n]);
				}
				numberInWave.Add(numberWave);
			}
			// Key 0 uses the base stat set; keys 1 and 2 use the Hard and Hell sets and may roll
			// an elite.
			switch ((int)GameManager.key_EasyHardHelll)
			{
			case 0:
				Monsterlevel = _SpawnData.Monsterlevel;
				MonsterlevelAP = _SpawnData.MonsterlevelAP;
				MonsterlevelHP = _SpawnData.MonsterlevelHP;
				MonsterlevelArmor = _SpawnData.MonsterlevelArmor;
				break;
			case 1:
				Monsterlevel = _SpawnData.MonsterlevelHard;
				MonsterlevelAP = _SpawnData.MonsterlevelAPHard;
				MonsterlevelHP = _SpawnData.MonsterlevelHPHard;
				MonsterlevelArmor = _SpawnData.MonsterlevelArmorHard;
				RandomElite();
				break;
			case 2:
				Monsterlevel = _SpawnData.MonsterlevelHell;
				MonsterlevelAP = _SpawnData.MonsterlevelAPHell;
				MonsterlevelHP = _SpawnData.MonsterlevelHPHell;
				MonsterlevelArmor = _SpawnData.MonsterlevelArmorHell;
				RandomElite();
				break;
			}
		}
		else
		{
			FadePanel();
		}
		SetTextWave();
	}

	/// <summary>
	/// Loads each pooled id's prefab one after another into the AllPrefab slot of that id. It then
	/// warms a pool for every loaded prefab whose Actor Id is in the pool, sized count / 3 with
	/// integer division (10 gives 3), and fades the panel last.
	/// </summary>
	private IEnumerator _LoadingResource()
	{
		for (int j = 0; j < ListIDMonster.Count; j++)
		{
			ResourceRequest operation = Resources.LoadAsync<GameObject>("BaseFramework/Prefabs/Monsters_Story/" + _nameResourcePrefabs[ListIDMonster[j]]);
			yield return operation;
			AllPrefab[ListIDMonster[j]] = operation.asset as GameObject;
		}
		for (int idx = 0; idx < AllPrefab.Length; idx++)
		{
			GameObject monsterPrefab = AllPrefab[idx];
			if (!(monsterPrefab != null))
			{
				continue;
			}
			Actor actor = monsterPrefab.GetComponent<Actor>();
			if (ListIDMonster.Contains(actor.Id))
			{
				// Loads the skeleton data on the prefab ahead of spawning.
				actor.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(overrideExisting: false);
				int value = ListIDMonster.IndexOf(actor.Id);
				PoolFactory.WarmPool(monsterPrefab, ListNumberMonster[value] / 3, delegate
				{
					return WarmMonsterFunc(monsterPrefab);
				});
			}
		}
		FadePanel();
	}

	/// <summary>
	/// Pool factory: instantiates the prefab and loads its skeleton data while warming.
	/// </summary>
	private GameObject WarmMonsterFunc(GameObject prefab)
	{
		GameObject gameObject = Object.Instantiate(prefab);
		gameObject.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(overrideExisting: false);
		return gameObject;
	}

	/// <summary>
	/// Shows the panel and tweens its alpha from 1 to 0 over one second.
	/// </summary>
	private void FadePanel()
	{
		startPanel.gameObject.SetActive(value: true);
		LeanTween.value(1f, 0f, 1f).setOnUpdate(delegate(float value)
		{
			Color color = startPanel.color;
			color.a = value;
			startPanel.color = color;
		});
	}

	private void SetTextWave()
	{
		if (crrStage >= 0)
		{
			// For countWave 0 of 3 waves, this shows the localized word followed by "1/3".
			TextWave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Wave") + " " + (countWave + 1) + "/" + _SpawnData.NumberWave;
		}
	}

	public void RunReadyGo()
	{
		// Ignored in tutorial 0 or after StopSpawn; otherwise the first wave starts after 2.5 s.
		if (GameManager.Tutorial != 0 && !isStopGame)
		{
			Invoke("SpawnEnemyStage", 2.5f);
		}
	}

	/// <summary>
	/// Stage group is crrStage / 12. An elite is set only if its prefab loaded, the stage is below
	/// 72, and it is not a group's last stage ((crrStage + 1) % 12 != 0, which excludes stage 11),
	/// with a 25% chance. Its wave is a random index in [0, NumberWave).
	/// </summary>
	private void RandomElite()
	{
		int num = crrStage / 12;
		_elitePrefab = Resources.Load("BaseFramework/Prefabs/Monsters_Story/" + _nameResourceElte[num]) as GameObject;
		if (_elitePrefab != null && crrStage < 72 && (crrStage + 1) % 12 != 0 && MathUtils.RandomBoolean(0.25f))
		{
			isHaveElite = true;
			idElite = 100 + num;
			turnElite = Random.Range(0, _SpawnData.NumberWave);
		}
	}

	private void SpawnEnemyStage()
	{
		// A fresh iterator is kept in coroutine so StopSpawn can stop this run.
		coroutine = SpawnWave();
		StartCoroutine(coroutine);
		SpawnElite();
	}

	public void StopSpawn()
	{
		// Later RunReadyGo and InstanceEnemy calls do nothing; the running wave and any pending
		// delayed start are cancelled.
		isStopGame = true;
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		CancelInvoke("SpawnEnemyStage");
	}

	private void SpawnElite()
	{
		// Fires once at most: only in the rolled wave, after which the flag is cleared.
		if (isHaveElite && turnElite == countWave)
		{
			if ((int)GameManager.key_EasyHardHelll == 1)
			{
				InstanceChild(idElite, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
			}
			else
			{
				InstanceChild(idElite, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
			}
			isHaveElite = false;
		}
	}

	/// <summary>
	/// Resumes turns from currentTurn, but turns at or beyond hsTurn * 3 are skipped, so each run
	/// covers at most the current block of three turns.
	/// </summary>
	private IEnumerator Spawn()
	{
		countMonsterSpawn2 = MonsterSpawn[countWave].Length;
		for (int j = currentTurn; j < MonsterSpawn[countWave].Length; j++)
		{
			if (currentTurn >= hsTurn * 3)
			{
				continue;
			}
			currentTurn++;
			countMonsterSpawn = int.Parse(MonsterSpawn[countWave][j]);
			for (int i = 0; i < int.Parse(MonsterSpawn[countWave][j]); i++)
			{
				// With an empty pool, Random.Range(0, 0) returns 0 and the count check below skips
				// the spawn.
				idPosEnemy = Random.Range(0, ListIDMonster.Count);
				if (ListNumberMonster.Count > 0)
				{
					InstanceChild(ListIDMonster[idPosEnemy], MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
					ListNumberMonster[idPosEnemy]--;
				}
				// A used-up type leaves both lists, so later draws pick only ids with counts left.
				if (ListNumberMonster.Count > 0 && ListNumberMonster[idPosEnemy] <= 0)
				{
					ListIDMonster.RemoveAt(idPosEnemy);
					ListNumberMonster.RemoveAt(idPosEnemy);
				}
			}
			// Pauses 2.5 to 4 s between turns, but not after the last turn.
			if (j < MonsterSpawn[countWave].Length - 1)
			{
				yield return new WaitForSeconds(Random.Range(2.5f, 4f));
			}
		}
	}

	/// <summary>
	/// Each turn spawns its size in enemies. Ids are drawn uniformly over distinct remaining types,
	/// not weighted by their counts, and a pause of 2.5 to 4 s follows every turn.
	/// </summary>
	private IEnumerator SpawnWave()
	{
		int numberOfTurn = MonsterSpawn[countWave].Length;
		int turnPeriod = 3;
		int turnCount = 0;
		for (int j = 0; j < numberOfTurn; j++)
		{
			turnCount++;
			int numberOfEnemy = int.Parse(MonsterSpawn[countWave][j]);
			for (int i = 0; i < numberOfEnemy; i++)
			{
				int num = Random.Range(0, ListIDMonster.Count);
				num = Mathf.Clamp(num, 0, ListIDMonster.Count);
				// Once the pool is empty, the rest of the turn spawns nothing.
				if (ListNumberMonster.Count > 0)
				{
					int id = ListIDMonster[num];
					InstanceChild(id, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
					ListNumberMonster[num]--;
					if (ListNumberMonster[num] <= 0)
					{
						ListIDMonster.RemoveAt(num);
						ListNumberMonster.RemoveAt(num);
					}
				}
			}
			if (turnCount == turnPeriod || turnCount == numberOfTurn - 1)
			{
				turnCount = 0;
			}
			yield return new WaitForSeconds(Random.Range(2.5f, 4f));
		}
	}

	/// <summary>
	/// Routes by id. Below 80 is a pooled monster; 200 is one of the first four ghosts; 300 and 302
	/// are tutorial ghosts that then take id 200 for stats; 301 is the tutorial boss, which takes
	/// id 84; 303 is the pig; 180 to 199 are hero enemies; 100 to 179 is the elite; anything else
	/// comes from AllPrefab at x 6.
	/// </summary>
	private void InstanceChild(int id, int levelAP, int levelHP, int levelArmor)
	{
		GameObject gameObject;
		int num = Random.Range(0, 2);
		if (id < 80)
		{
			if (num == 0)
			{
				// Either side of the wave slice; for countWave 1, x is 15.7 here or 2.7 below, and
				// y is in [-2.8, 1.5).
				Vector3 vector2 = new Vector3(6.5f + 9.2f * countWave, Random.Range(-2.8f, 1.5f), 0f);
				gameObject = PoolFactory.Spawn(AllPrefab[id], vector2, Quaternion.identity);
				gameObject.transform.position = vector2;
			}
			else
			{
				Vector3 vector3 = new Vector3(-6.5f + 9.2f * countWave, Random.Range(-2.8f, 1.5f), 0f);
				gameObject = PoolFactory.Spawn(AllPrefab[id], vector3, Quaternion.identity);
				gameObject.transform.position = vector3;
			}
		}
		else
		{
			switch (id)
			{
			case 200:
			{
				int num2 = Random.Range(0, 4);
				gameObject = PoolFactory.Spawn(AllGhost[num2], new Vector3(Random.Range(-5.5f + 9.2f * countWave, 5.5f + 9.2f * countWave), Random.Range(-2.8f, 1.5f), 0f), Quaternion.identity);
				break;
			}
			case 300:
			{
				float x2 = ((Random.Range(0, 2) != 0) ? 5.5f : (-5.5f));
				gameObject = Object.Instantiate(AllGhost[4], new Vector3(x2, Random.Range(-2.8f, 1.5f), 0f), Quaternion.identity);
				id = 200;
				break;
			}
			case 301:
				gameObject = PoolFactory.Spawn(BossTut, new Vector3(5.5f, -1f, 0f), Quaternion.identity);
				id = 84;
				FB.LogAppEvent("StartTutBoss");
				break;
			case 302:
			{
				float x = ((Random.Range(0, 2) != 0) ? 5.5f : (-5.5f));
				gameObject = Object.Instantiate(AllGhost[5], new Vector3(x, Random.Range(-2.8f, 1.5f), 0f), Quaternion.identity);
				id = 200;
				break;
			}
			case 303:
				gameObject = Object.Instantiate(MonsterPig, new Vector3(Random.Range(-5.5f + 9.2f * countWave, 5.5f + 9.2f * countWave), Random.Range(-2.8f, 1.5f), 0f), Quaternion.identity);
				break;
			default:
				if (id >= 180 && id < 200)
				{
					gameObject = PoolFactory.Spawn(AllHeroEnemies[id - 180], new Vector3(5.5f + 9.2f * countWave, -1f, 0f), Quaternion.identity);
				}
				else if (id >= 100 && id < 180)
				{
					gameObject = PoolFactory.Spawn(_elitePrefab, new Vector3(5.5f + 9.2f * countWave, -1f, 0f), Quaternion.identity);
				}
				else
				{
					gameObject = PoolFactory.Spawn(AllPrefab[id], new Vector3(6f, -1f, 0f), Quaternion.identity);
				}
				break;
			}
		}
		// Id 82, including any value reassigned above, also gets a bean object.
		if (id == 82)
		{
			Object.Instantiate(bean, new Vector3(5.5f, 0f, 0f), Quaternion.identity);
		}
		Actor component = gameObject.GetComponent<Actor>();
		component.ChangeTeam(ActorTeam.Enemy);
		SetMoveBound(component);
		AttributeGroup component2 = gameObject.GetComponent<AttributeGroup>();
		// The pig keeps its prefab stats. The others take stats for the id and levels, with crit,
		// evasion and antimagic turned into fractions (dodge 15 gives 0.15).
		if (id != 303)
		{
			_setDataEnemies.SetDataInfo(id, levelAP, levelHP, levelArmor);
			component2.SetBaseValue("hp", _setDataEnemies.hp);
			component2.SetBaseValue("attack", _setDataEnemies.atk);
			component2.SetBaseValue("crit", _setDataEnemies.crit / 100f);
			component2.SetBaseValue("speed", _setDataEnemies.speedTrust);
			component2.SetBaseValue("armor", _setDataEnemies.armor);
			component2.SetBaseValue("evasion", _setDataEnemies.dodge / 100f);
			component2.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f);
			component2.SetBaseValue("moving_chance", 0.5f);
			component2.SetBaseValue("dmg receive mul", 1f);
			component2.SetBaseValue("time cd", _setDataEnemies.timeAtk);
			component2.SetBaseValue("hurt chance", 0.1f);
		}
		// Hero enemies have all six upgrade levels set to 0.
		if (id >= 180 && id < 200)
		{
			BaseLevelUpgrader component3 = gameObject.GetComponent<BaseLevelUpgrader>();
			for (int i = 0; i < 6; i++)
			{
				component3.SetLevel(i, 0);
			}
		}
		// Ids below 32 are tracked for the first-sighting popup unless the game is lost.
		if (id < 32 && !GameManager.isLose)
		{
			StartCoroutine(checkNewMonster(id));
		}
		GameManager.AllEnemies.Add(gameObject);
		// Only final ids below 100 count toward the wave quota, so elites and ghosts (including
		// tutorial ghosts remapped to 200) do not, while the tutorial boss (84) does.
		if (id < 100)
		{
			countEnemyofTurn++;
		}
	}

	/// <summary>
	/// Wave slice x runs from -5.5 to 5.5, shifted 9.2 per wave (wave 2: 12.9 to 23.9); y runs from
	/// -2.8 to 1.4.
	/// </summary>
	private void SetMoveBound(Actor _ac)
	{
		float num = 5.5f + 9.2f * countWave;
		float num2 = -5.5f + 9.2f * countWave;
		_ac.MovementEngine.MovementBound.XHigh = num;
		_ac.MovementEngine.MovementBound.XLow = num2;
		_ac.MovementEngine.MovementBound.YHigh = 1.4f;
		_ac.MovementEngine.MovementBound.YLow = -2.8f;
	}

	private IEnumerator checkNewMonster(int idMonster)
	{
		// The id is recorded before the 2 s wait, so further spawns of it during the wait queue no
		// second popup.
		if (!DataController.ListNewMonster.Contains(idMonster))
		{
			DataController.ListNewMonster.Add(idMonster);
			yield return new WaitForSeconds(2f);
			_UIGamePlay.ShowNewMonster(idMonster);
		}
	}

	private void EnemyDeath(EventParam param)
	{
		// Acts only with stage data and once no enemy is left active. Before the last wave, it
		// advances once the quota is reached; in the last wave, it starts the win sequence once,
		// guarded by isWinLose.
		if (crrStage >= 0 && checkListEnemyDie())
		{
			if (countWave < _SpawnData.NumberWave - 1)
			{
				if (countEnemyofTurn >= numberInWave[countWave])
				{
					hsTurn = 1;
					currentTurn = 0;
					MoveNextWave();
				}
			}
			else if (countEnemyofTurn >= numberInWave[countWave] && !_UIGamePlay.isWinLose)
			{
				_UIGamePlay.isWinLose = true;
				_UIGamePlay.HideBtnSettingAndMission();
				StartCoroutine(WinStage());
			}
		}
	}

	/// <summary>
	/// Only when currentTurn is a multiple of three does this move to the next block and restart
	/// Spawn; with currentTurn 3 and hsTurn 1, hsTurn becomes 2, and Spawn runs turns 3 to 5.
	/// </summary>
	private void SetTurnContinue()
	{
		if (currentTurn % 3 == 0)
		{
			currentTurn = hsTurn * 3;
			hsTurn++;
			coroutine = Spawn();
			StartCoroutine(coroutine);
		}
	}

	private void LoadSceneMain()
	{
		SceneManager.LoadScene("Main");
	}

	/// <summary>
	/// Broadcasts "endwave", then after 4 s makes the heroes win, and after 2 s more shows the win
	/// UI.
	/// </summary>
	private IEnumerator WinStage()
	{
		Messenger.Broadcast("endwave", GameManager.AllHeroes);
		yield return new WaitForSeconds(4f);
		_UIGamePlay.MakeWinHeroes();
		yield return new WaitForSeconds(2f);
		_UIGamePlay.ShowUIWin();
	}

	/// <summary>
	/// Only advances state; the next wave's spawning begins when InstanceEnemy is called.
	/// </summary>
	private void MoveNextWave()
	{
		_UIGamePlay.StopPlayerCom();
		countWave++;
		countEnemyofTurn = 0;
		Messenger.Broadcast("endwave", GameManager.AllHeroes);
	}

	public void InstanceEnemy()
	{
		// Updates the text for the current countWave before spawning.
		SetTextWave();
		if (!isStopGame)
		{
			SpawnEnemyStage();
		}
	}

	public void InstanceEnemyTutorial()
	{
		InstanceChild(300, 3, 10, 3);
	}

	public void InstanceEnemyTutorialSkill()
	{
		InstanceChild(302, 0, 0, 0);
	}

	private bool checkListEnemyDie()
	{
		bool result = false;
		// Walks backward so RemoveAt keeps unvisited indices valid; destroyed or inactive enemies
		// are dropped from the shared list.
		for (int num = GameManager.AllEnemies.Count - 1; num >= 0; num--)
		{
			if (GameManager.AllEnemies[num] == null || !GameManager.AllEnemies[num].activeInHierarchy)
			{
				GameManager.AllEnemies.RemoveAt(num);
			}
		}
		if (GameManager.AllEnemies.Count == 0)
		{
			result = true;
		}
		return result;
	}

	public void InstanceGhostBlack()
	{
		InstanceChild(200, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
	}

	public void InstanceGhostWhite()
	{
		int num = Random.Range(0, 4);
		// White ghosts get only move bounds: no team change, no stats, and no AllEnemies entry, so
		// they never hold up wave completion.
		Actor actor = PoolFactory.Spawn<Actor>(AllGhostWhite[num], new Vector3(Random.Range(-5.5f + 9.2f * countWave, 5.5f + 9.2f * countWave), Random.Range(-4f, 1.5f), 0f), Quaternion.identity);
		SetMoveBound(actor);
	}

	public void InstanceBossTut()
	{
		// Sets GameManager.isStop to 1, so SpawnGhost skips its spawns while that stays at 1 or
		// above.
		GameManager.isStop = 1;
		InstanceChild(301, 3, 3, 3);
		InstanceEnemyTutorial();
		InstanceEnemyTutorial();
		InstanceEnemyTutorial();
		InstanceEnemyTutorial();
		InstanceEnemyTutorial();
		SpawnGhost();
		_UIGamePlay.SpawnTalkingTut();
		FB.LogAppEvent("InstanceBossTut");
	}

	/// <summary>
	/// Reschedules itself every 3 to 4 s whatever isStop is, and spawns a tutorial ghost only while
	/// isStop is below 1.
	/// </summary>
	private void SpawnGhost()
	{
		if (GameManager.isStop < 1)
		{
			InstanceEnemyTutorial();
		}
		Invoke("SpawnGhost", Random.Range(3f, 4f));
	}
}
