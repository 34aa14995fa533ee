/*
 * Runs one timed Dead City battle in which up to three heroes defend a tower. Start resets static
 * state, loads and spawns the heroes chosen in GameManager.heroesBattle, applies their stats and
 * sets the tower's hp from the difficulty. Update counts down a 120-second timer once the
 * two-second ready-go delay ends, spawns an elite at 40 seconds and calls ShowUIWin at zero.
 * Listeners registered in OnEnable show floating damage, evade and heal text, pass control to the
 * next living hero when the main hero is killed, and call Lose when the tower's health hits zero
 * or no heroes remain. Either ending sets isWinLose, which stops the countdown and makes later
 * Lose calls do nothing, and then shows the clear screen after a delay.
 */
using System;
using DG.Tweening;
using UnityEngine;
using DarkTonic.MasterAudio;
using Com.LuisPedroFonseca.ProCamera2D;
using TelraNor.Util;
using Framework.Pet;
using Framework.Item;
using Framework.Character;
using Framework.Attributes;
using System.Collections;
using TelraNor.EventSystem;

public class DeadCityGamePlay : MonoBehaviour
{
	/// <summary>
	/// Indexed by hero id, not by battle slot, and sized to GameManager.levelHero.Length; it holds
	/// loaded prefabs, while the spawned heroes live in _allheroes.
	/// </summary>
	public GameObject[] AllPlayer;
	public GameObject _PlayerMain;

	//hero info
	private int maxHeroesBattle = 0;
	private int count;
	/// <summary>
	/// Slot in _allheroes of the hero under control; ChangeControl only ever moves it forward.
	/// </summary>
	private int idHrControl = 0;
	private int idHrUse = 0;
	/// <summary>
	/// Spawned heroes in spawn order, so slot 0 is the first main hero; its length of three caps
	/// the team.
	/// </summary>
	private GameObject[] _allheroes = new GameObject[3];
	/// <summary>
	/// Seconds left in the battle; ShowUIClear passes its whole-second part to the clear screen.
	/// </summary>
	private float curTimeBattle = 120;
	/// <summary>
	/// Spawn y per spawn slot; slot 0 spawns at x 0 and later slots at x -1.
	/// </summary>
	private float[] posY = new float[3]{ -1.25f,-2.45f, 0.05f};

	[Header("Point")]
	public Transform pointMid;
	public Transform pointObstacle;
	public Transform pointCanvasText;
	[Header("Other")]
	public bool isWinLose = false;
	private bool isCrit = false;
	public ETCJoystick _joystick;
	public bool isReadyGo = true;
	public SpawnEnemiesDeadCity _SpawnEnemy;
	public ProCamera2D _cam1;
	public SetDataHeroesGamePlay _DataHrGP;
	public RunReadyGo _RunReadyGo;
	public SetSkillGamePlay _setSkill;
	public SetTextTimeBattle _setText;
	public SetTalent _setTalent;
	public PrefabGamePlay _prefab;
	public ResetStaticInGamePlay _resetStatic;
	public GameObject tower;
	float hpTower = 0;
	// battle Elite
	bool isInstanceElite = false;
	/// <summary>
	/// Passed to the clear screen; ShowUIWin sets it true and both lose paths set it false only
	/// while no result has been decided.
	/// </summary>
	bool isWin = false;
	private GameObject _clearUI;
	public ShowUI _showUI;

	void OnEnable()
	{
		EventManager.RegisterListener("HeroKiller", new UnityEngine.Events.UnityAction<EventParam>(ChangeControlAndLose));
		// The int carried by "hzero" is compared with the tower's instance id in HealthZero.
		Messenger.AddListener<int>("hzero", HealthZero);
		Messenger.AddListener<Actor, Actor>("evade", OnEvade);
		Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
		Messenger.AddListener<Actor, Actor>("crit", OnCrit);
		Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
	}

	void OnDisable()
	{
		EventManager.RemoveListener("HeroKiller", new UnityEngine.Events.UnityAction<EventParam>(ChangeControlAndLose));
		Messenger.RemoveListener<int>("hzero", HealthZero);
		Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
		Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
		Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
		Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
	}

	private void HealthZero( int id){
		// Ids of other objects are ignored here; only the tower reaching zero health ends the
		// battle.
		if(tower.GetInstanceID() == id){
			if (!isWinLose)
				isWin = false;
			Lose(4);
		}
	}
		
	private void OnBuffHealth(GameObject actorGO, float diff)
	{
		if (actorGO == null)
			return;

		Actor actor = actorGO.GetComponent<Actor>();
		if (actor != null)
		{
			// The buff status is added with this object as its source.
			actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
		}
		InstanceText(actorGO.transform , _prefab.textHpFly ,diff);
	}
	void Awake()
	{
		// Loaded once; ShowUIClear creates a copy of it when the battle ends.
		_clearUI = Resources.Load<GameObject>("UIGP/systemClearDeadCity");
	}

	// Use this for initialization
	void Start()
	{
		// Order matters: AllPlayer must be sized and filled before InstancePlayerNormal reads the
		// prefabs, and _PlayerMain must exist before the two SetImage calls, which read its
		// PlayerInput.
		_resetStatic.ResetStatic();
		AllPlayer = new GameObject[GameManager.levelHero.Length]; 
		LoadPlayer(); //load player
		SetSound("Map2");
		InstancePlayerNormal();
		_setTalent.SetTalentHeroes(_allheroes);
		SetTextLevel();
		SetImageAutoModeAttack();
		SetImageAutoSkillMode();
		// Uses the hero id in the first selection slot for the initial skill icons.
		_setSkill.SetIconSkill(GameManager.heroesBattle[0]);
		ReadyGo();
		SetHpTower();
	}

	void SetHpTower(){
		// Difficulty 0, 1 and 2 give 4500, 12000 and 25000 hp; any other value leaves hpTower at
		// 0.
		switch ((int)GameManager.key_EasyHardHelllOtherMode) {
		case 0:
			hpTower = 4500;
			break;
		case 1:
			hpTower = 12000;
			break;
		case 2:
			hpTower = 25000;
			break;
		}
		var group = tower.GetComponent<AttributeGroup>();
		group.SetBaseValue("hp", hpTower, true);
	}

	//load player
	void LoadPlayer()
	{

		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			// A value of -1 marks an empty selection slot.
			if (GameManager.heroesBattle[i] != -1)
			{
				AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
			}
		}
	}

	//start Readygo
	void ReadyGo()
	{
		// isReadyGo clears after two seconds, and only then does Update start the countdown.
		StartCoroutine(EndReadyGo());
		_RunReadyGo.StartRunReadyGo();
		_SpawnEnemy.RunReadyGo();
	}

	private IEnumerator EndReadyGo()
	{
		yield return new WaitForSeconds(2);
		isReadyGo = false;
	}

	void SetSound(string _text)
	{
		// Avoids restarting the clip when the first playlist controller is already playing it.
		if (!PlaylistController.Instances[0].IsSongPlaying(_text))
		{
			MasterAudio.TriggerPlaylistClip(_text);
		}
	}

	void Update()
	{
		if (!isWinLose && !isReadyGo)
		{
			// At 60 fps each frame removes about 0.0167 s, so starting from 120 the elite check
			// fires after about 80 seconds of play.
			curTimeBattle -= Time.deltaTime;
			_setText.SetTextTime(curTimeBattle);
			if (curTimeBattle <= 0 && !isWinLose)
			{
				curTimeBattle = 0;
				ShowUIWin();
			}

			if (curTimeBattle <= 40 && !isInstanceElite)
			{
				_SpawnEnemy.SpawnElite();
				isInstanceElite = true;
			}
		}
	}

	void InstancePlayerNormal()
	{

		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				HeroInfo hr = DataController.GetHeroByID(GameManager.heroesBattle[i]);
				// Skill variations are matched by index to hr.heSk; a nonzero entry selects
				// variation 1, zero selects 0.
				SkillVariation[] skillVars = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
				for (int j = 0; j < skillVars.Length; j++)
				{
					if (hr.heSk[j] != 0)
					{
						skillVars[j].CurrentVariationId = 1;
					}
					else
					{
						skillVars[j].CurrentVariationId = 0;
					}
				}

				// maxHeroesBattle counts spawned heroes separately from the slot index i, so empty
				// slots leave no gaps: with heroesBattle {5, -1, 2}, hero 5 spawns at (0, -1.25)
				// and hero 2 at (-1, -2.45).
				GameObject _newhero = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? 0f : -1f, posY[maxHeroesBattle],0), Quaternion.identity);
				_allheroes[maxHeroesBattle] = _newhero;
				Actor _SetDataPlayer = _newhero.GetComponent<Actor>();
				// Heroes join team 0, which OnGetHit uses to choose the player damage text.
				SingletonMonoBehaviour<PetManager>.Instance.AddTeamMember(_SetDataPlayer, 0);
				_SetDataPlayer.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack,
					_setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]
				);

				SetDataHero(_newhero,GameManager.heroesBattle[i]);
				GameManager.AllHeroes.Add(_newhero);
				CollectAllItems _GetPerG= _newhero.GetComponent<CollectAllItems>();
				_GetPerG._UIGamePlay = GetComponent<UIGamePlayTest>();
				_GetPerG.percentGold = _DataHrGP.percentGold;
				_SetDataPlayer.Health.Invincible = false;
				SingletonMonoBehaviour<ItemManager>.Instance.AddItem(_SetDataPlayer, _DataHrGP.idRedItem);
				PathFinder _GetCountObs =  _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
				MovementEngine _GetMove =  _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
				SetBoundStart(_GetCountObs);
				SetBoundStart(_GetMove);
				//set first hero
				if (maxHeroesBattle == 0)
				{
					_PlayerMain = _allheroes[0];
					_SetDataPlayer.PlayerInput.Active = true;
					SetEffMainHero();

					_cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
				}
				else
				{

					// Other heroes start without manual input until ChangeControl hands them
					// control.
					_SetDataPlayer.PlayerInput.Active = false;
				}
				maxHeroesBattle++;
				// Health bars, status bars and _setSkill._actors are indexed by the selection slot
				// i, not by the spawn count.
				_prefab._healthBars[i].Initialize(_SetDataPlayer);

				_prefab._statusBars[i].Initialize(_SetDataPlayer);
				_setSkill._actors[i] = _SetDataPlayer;
			}
		}
		// The pet is attached to the first main hero.
		SingletonMonoBehaviour<PetManager>.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>(), 0);
		_setSkill.InitPlayerMain(_PlayerMain);
	}

	void SetEffMainHero()
	{
		if (_PlayerMain != null)
		{
			_PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusMainHero);
		}
	}
	/// <summary>
	/// Limits movement to x from -6.5 to 6.5 and y from -4.4 to 3.
	/// </summary>
	void SetBoundStart(BaseMovementEngine _move)
	{
		_move.MovementBound.XHigh = 6.5f;
		_move.MovementBound.XLow = -6.5f;
		_move.MovementBound.YHigh = 3f;
		_move.MovementBound.YLow = -4.4f;
	}

	void SetDataHero(GameObject ObjHero, int idHr)
	{
		// Fills _StatHr and _InfoHr for this hero id; every read below depends on it running
		// first.
		_DataHrGP.SetDataInfo(idHr);
		AttributeGroup _GetGroup = ObjHero.GetComponent<AttributeGroup>();
		_GetGroup.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
		_GetGroup.SetBaseValue("attack", (_DataHrGP._StatHr.attack), true);
		// Percent values are stored as fractions, so a crit of 25 becomes 0.25.
		_GetGroup.SetBaseValue("crit", (_DataHrGP._StatHr.crit / 100f), true);
		_GetGroup.SetBaseValue("speed", _DataHrGP.speedTrust, true);
		_GetGroup.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
		_GetGroup.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
		_GetGroup.SetBaseValue("evasion", (_DataHrGP._StatHr.dodge / 100f), true);
		_GetGroup.SetBaseValue("antimagic", (_DataHrGP._StatHr.antiMagic / 100f), true);
		_GetGroup.SetBaseValue("cd mod", (_DataHrGP._StatHr.timecd / 100f), true);
		_GetGroup.SetBaseValue("add_speed", _DataHrGP.speed, true);
		_GetGroup.SetBaseValue("backstab mul", (_DataHrGP.percentAtkAfter/ 100f), true);
		_GetGroup.SetBaseValue("life steal", (_DataHrGP.percentLifeSteal/ 100f), true);
		_GetGroup.SetBaseValue("dmg receive mul", (_DataHrGP.percentReceive/ 100f), true);
		_GetGroup.SetBaseValue("crit mul", (_DataHrGP.critDamage/ 100f), true);
		_GetGroup.SetBaseValue("hurt chance", (_DataHrGP.percentHurt/ 100f), true);
		_GetGroup.SetBaseValue("boss dmg receive mul", (_DataHrGP.percentReduceBossDmg/ 100f), true);
		_GetGroup.SetBaseValue("crit dmg receive mul", (_DataHrGP.percentReduceCritDmg/ 100f), true);
		// Damage multipliers start at 1 for every hero.
		_GetGroup.SetBaseValue("physical dmg mul", 1f, true);
		_GetGroup.SetBaseValue("magical dmg mul", 1f, true);

		ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

		// Stored skill levels are 1-based and SetLevel takes 0-based levels, so lvlSk 3 gives
		// SetLevel(i, 2); level 0 locks the skill instead.
		for (int i = 0; i < 6; i++)
		{
			if (_DataHrGP._InfoHr.lvlSk[i] > 0)
			{
				ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
			}
			else
			{
				var skillEngine = ObjHero.GetComponent<ISkillEngine>();
				if (skillEngine != null && skillEngine.GetSkillById(i) != null)
				{
					skillEngine.GetSkillById(i).IsLocked = true;
				}
			}
		}

	}

	void OnCrit(Actor _attacker, Actor _def)
	{
		if (_def == null || _attacker == null)
			return;

		// The flag is read and cleared by the next "damresult", so it marks that hit only when
		// "crit" is sent before it.
		isCrit = true;
	}

	void OnEvade(Actor _attacker, Actor _def)
	{
		if (_def == null || _attacker == null)
			return;

		// Two texts appear: the evade text above the defender and the miss text above the
		// attacker, each rising 0.8 units over 0.5 s.
		GameObject textEvade = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
		textEvade.transform.DOMoveY(textEvade.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
		GameObject _miss = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
		_miss.transform.DOMoveY(_miss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
	}

	void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
	{
		// The flag is cleared before the null check so a crit never carries over to a later hit.
		bool wasCrit = isCrit;
		isCrit = false;
		if (_def == null)
			return;

		// Damage of 1 or less, or damage to an invincible target, shows no text.
		if (dmg > 1 && !_def.Health.Invincible)
		{
			if (_def.TeamId == 0)
			{
				InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
			}
			else
			{
				if (wasCrit)
				{
					InstanceText(_def.transform, _prefab.textDmgEnemiesCritFly, dmg);
					isCrit = false;
				}
				else
				{
					InstanceText(_def.transform, _prefab.textDmgEnemiesFly, dmg);
				}
			}
		}
	}

	void SetTextLevel()
	{
		for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				_prefab.TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
			}
		}
	}

	//-----RegisterListener----/
	void ChangeControlAndLose(EventParam param)
	{
		// The event data is the hero that was killed.
		GameObject _a = (param.data) as GameObject;
		// While heroes remain, control moves on only when the killed hero was the main one.
		if (GameManager.AllHeroes.Count > 0)
		{
			if (_a == _PlayerMain)
			{
				ChangeControl();
			}
		}
		else
		{
			_cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
			if (!isWinLose)
				isWin = false;
			Lose(4);
		}
	}

	public void ChangeControl()
	{
		// Steps forward and recurses past empty or dead slots; with control at slot 0, a dead hero
		// in slot 1 and a live one in slot 2, it lands on slot 2. Past the last slot, the camera
		// falls back to the enemy spawner.
		if (idHrControl < _allheroes.Length - 1)
		{
			idHrControl++;
			if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
			{
				Actor _GetId = _allheroes[idHrControl].GetComponent<Actor>();
				// The actor Id, not the slot, drives the skill icons.
				idHrUse = _GetId.Id;
				checkWhenChangePlayer(idHrControl);
				_setSkill.SetIconSkill(idHrUse);
				_setSkill.InitPlayerMain(_PlayerMain);
			}
			else
			{
				ChangeControl();
			}
		}
		else
		{
			_cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
		}
	}

	void checkWhenChangePlayer(int number)
	{
		_PlayerMain = _allheroes[number];
		// Applies the current auto modes to the new main hero.
		checkAuto(_PlayerMain.GetComponent<PlayerInput>());
		SetEffMainHero();
		_cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
	}

	public void MakeWinHeroes()
	{
		// Only slots that were actually spawned are visited.
		for (int i = 0; i < maxHeroesBattle; i++)
		{
			if (_allheroes[i] != null)
			{
				Actor _getdata = _allheroes[i].GetComponent<Actor>();
				if (!_getdata.Die)
				{
					_getdata.Win = true;
				}
			}
		}
	}

	public void ShowUIWin()
	{
		// Setting this first stops the Update countdown and blocks Lose.
		isWinLose = true;
		isWin = true;
		_SpawnEnemy.StopSpawn();
		//Make win hero
		MakeWinHeroes();
		// Surviving enemies have their Actor component disabled rather than being flagged as
		// winners.
		for (int i = 0; i < GameManager.AllEnemies.Count; i++)
		{
			if(GameManager.AllEnemies[i].GetComponent<Actor>() != null){
				Actor _victoryEnemies = GameManager.AllEnemies[i].GetComponent<Actor>();
				if(!_victoryEnemies.Die){
					_victoryEnemies.enabled = false;
				}
			}
		}
		StartCoroutine(ShowUIClear(2));
	}


	/// <summary>
	/// _time is the delay before the clear screen; this file calls it with 4.
	/// </summary>
	public void Lose(float _time)
	{
		if (!isWinLose)
		{
			isWinLose = true;
			_SpawnEnemy.StopSpawn();
			for (int i = 0; i < GameManager.AllEnemies.Count; i++)
			{
				if(GameManager.AllEnemies[i].GetComponent<Actor>() != null){
					Actor _victoryEnemies = GameManager.AllEnemies[i].GetComponent<Actor>();
					if(!_victoryEnemies.Die){
						// Surviving enemies are flagged as winners and surviving heroes get their
						// input re-enabled.
						_victoryEnemies.Win = true;
					}
				}
			}
				for (int i = 0; i < GameManager.AllHeroes.Count; i++)
				{
					if(GameManager.AllHeroes[i] != null && GameManager.AllHeroes[i].GetComponent<Actor>() != null){
						Actor _victoryEnemies = GameManager.AllHeroes[i].GetComponent<Actor>();
						if(!_victoryEnemies.Die){
							_victoryEnemies.PlayerInput.Active = true;
						}
					}
				}
			HideBtnSettingAndMission();
			StartCoroutine(ShowUIClear(_time));
		}
	}

	private IEnumerator ShowUIClear(float _Time)
	{
		yield return new WaitForSeconds(_Time);
		// The clear screen receives the result and the seconds left, truncated.
		GameObject stclear = Instantiate(_clearUI);
		SystemClearDeadCity systemclear = stclear.GetComponent<SystemClearDeadCity>();
		systemclear.isWin = isWin;
		systemclear._time = (int)curTimeBattle;
		SetChild(stclear);
	}
	//------buffs
	public void BuffHpAllHeroBuffHpAllHero(int type, int Hp, bool isNextWave)
	{
		for (int i = 0; i < maxHeroesBattle; i++)
		{
			if (_allheroes[i] != null)
			{
				Actor _SetHp = _allheroes[i].GetComponent<Actor>();
				if (!_SetHp.Die)
				{
					if (type == 0)
					{
						BuffHP(_SetHp, Hp , false);
					}
					else
					{
						BuffPercent(_SetHp, Hp, 1);
					}

				}
			}
		}
	}

	void BuffPercent(Actor _ac, int percent, int type)
	{
		int _getByPercent = 0;
		// With MaxHealth 2000 and percent 15 this gives 300; fractions are truncated.
		_getByPercent = (int)(_ac.Health.MaxHealth * percent / 100f);
		BuffHP(_ac, _getByPercent, false);
	}

	public void BuffHP(Actor _ac, int _hp , bool isSteal)
	{
		if(!isSteal)
		{
			_ac.Health.CurrentHealth += _hp;
		}
		else
		{
			_ac.Health.CurrentHealth += _hp;
		}
		_ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
		InstanceText(_ac.transform,_prefab.textHpFly,_hp);
	}
	//-------others
	public void OnclickPause()
	{
		// A time scale of 0 freezes the deltaTime countdown and any pending WaitForSeconds.
		Time.timeScale = 0;
		_showUI.ShowUIPauseDeadCity();
	}

	public void OnclickAutoMode()
	{
		GameManager.isAuto = !GameManager.isAuto;
		SetImageAutoModeAttack();
	}

	void SetImageAutoModeAttack()
	{
		// Reads _PlayerMain, so it must be set before this runs.
		PlayerInput _getPlayer = _PlayerMain.GetComponent<PlayerInput>();
		if (!GameManager.isAuto)
		{
			_prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[0];
		}
		else
		{
			_prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[1];
		}
		checkAuto(_getPlayer);
		_prefab.ImageAutoAttackMode.SetNativeSize();
	}

	public void OnclickAutoModeSkill()
	{
		GameManager.isAutoSkill = !GameManager.isAutoSkill;
		SetImageAutoSkillMode();
	}
	void SetImageAutoSkillMode()
	{
		PlayerInput _getPlayer = _PlayerMain.GetComponent<PlayerInput>();
		if (!GameManager.isAutoSkill)
		{
			_prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[0];
		}
		else
		{
			_prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[1];
		}
		checkAuto(_getPlayer);
		_prefab.ImageAutoSkillMode.SetNativeSize();

	}
	void checkAuto(PlayerInput _plInput)
	{
		// Auto skill takes priority and turns off both manual and semi-auto input; auto attack
		// alone gives semi-auto; with neither, input is manual.
		if (GameManager.isAutoSkill)
		{
			_plInput.SemiAuto = false;
			_plInput.Active = false;
		}else if(GameManager.isAuto)
		{
			_plInput.SemiAuto = true;
			_plInput.Active = false;
		}else{
			_plInput.Active = true;
			_plInput.SemiAuto = false;
		}
	}
	public void HideBtnSettingAndMission(){
		// Hides the mode toggles and the settings button once the battle is lost.
		_prefab.ImageAutoAttackMode.gameObject.SetActive(false);
		_prefab.ImageAutoSkillMode.gameObject.SetActive(false);
		_prefab.btnSetting.SetActive(false);
	}

	void SetChild(GameObject child)
    {
        // Centres the clear screen under pointMid at unit scale.
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

	public void InstanceText(Transform pos, GameObject _prefabText, float value)
	{
		// Text spawns 1.4 to 1.8 units above the target with a small random x offset, and the
		// value is rounded up, so 12.2 shows as 13.
		GameObject obj = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(1.4f, 1.8f), 0), Quaternion.identity) as GameObject;
		obj.transform.SetParent(pointCanvasText);
		obj.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
	}

	public void ShakeCamera(int idPreset)
	{
		// idPreset indexes the shake presets set up on ProCamera2DShake.
		ShakePreset preset = ProCamera2DShake.Instance.ShakePresets[idPreset];
		ProCamera2DShake.Instance.Shake(preset);

	}

}
