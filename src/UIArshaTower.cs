/*
 * Runs one timed tower battle. Start resets static state, loads and spawns the chosen heroes from
 * GameManager, applies their stats, skill levels and talents, then waits out a two-second ready
 * phase before the battle clock ticks. During play, message listeners spawn floating numbers for
 * hits, crits, evades and heals, and a hero-death event hands control to the next living hero. The
 * battle ends through Lose (on timeout or when no heroes remain) or through ShowUIWin, which this
 * class exposes but never calls itself; both set isWinLose and, after a delay, open the clear
 * screen with the result and the remaining seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Framework.Character;
using Framework.Pet;
using Framework.UI;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;
using Framework.Attributes;
using Framework.Item;

public class UIArshaTower : MonoBehaviour {
    /// <summary>
    /// Start replaces this with an array sized by GameManager.levelHero and indexed by hero id, not
    /// by battle slot; only ids listed in heroesBattle get a loaded prefab.
    /// </summary>
    public GameObject[] AllPlayer; //binding array prefab hero vao day    
    /// <summary>
    /// Spawned heroes by battle slot, filled in heroesBattle order while skipping -1 entries; there
    /// are only three slots, matching the three posY values.
    /// </summary>
    GameObject[] _allheroes = new GameObject[3];
    public GameObject _PlayerMain;
    /// <summary>
    /// Number of heroes spawned so far; while spawning it is also the next free slot in _allheroes
    /// and posY.
    /// </summary>
    [SerializeField] private int maxHeroesBattle;
    /// <summary>
    /// Slot of the hero under control; ChangeControl only moves it forward.
    /// </summary>
    [SerializeField] private int idHrControl;
    /// <summary>
    /// Actor.Id of the hero taken over in the last switch, used to pick skill icons.
    /// </summary>
    [SerializeField] private int idHrUse;

    /// <summary>
    /// Seconds left; counted down in Update and handed, truncated, to the clear screen.
    /// </summary>
    [SerializeField] float curTimeBattle = 90; //thoi gian danh
    public Transform pointMid;
    public Transform pointObstacle;
    public Transform pointCanvasText;
    /// <summary>
    /// Spawn Y per slot: slot 0 stands at (-3, -1.25), slot 1 at (-4, -2.45) and slot 2 at (-4,
    /// 0.05).
    /// </summary>
    [SerializeField] float[] posY = { -1.25f, -2.45f, 0.05f };

    /// <summary>
    /// Once true, the clock stops and the timer cannot call Lose a second time.
    /// </summary>
    public bool isWinLose = false;
    /// <summary>
    /// Set by the crit message and consumed by the next damresult, so a crit must be reported
    /// before its damage.
    /// </summary>
    private bool isCrit = false;

    //class
    public bool isReadyGo = true; // ReadyGo
    public ETCJoystick _joystick;
    public SpawnEnemiesArshaTower _SpawnEnemy;
    public Com.LuisPedroFonseca.ProCamera2D.ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public SetTalent _setTalent;
    public PrefabGamePlay _prefab;
    public ResetStaticInGamePlay _resetStatic;

    private bool isInstanceElite;
    /// <summary>
    /// Result passed to the clear screen; only ShowUIWin sets it true.
    /// </summary>
    private bool isWin = false;

    GameObject _clearUI;
    public ShowUI _showUI;

    /// <summary>
    /// Each registration here has a matching removal in OnDisable, so the handlers stop firing
    /// while the object is disabled.
    /// </summary>
    private void OnEnable()
    {
        //Chet
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }
    private void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }
    /// <summary>
    /// Heal feedback: the buff status needs an Actor, but the amount text is shown for any non-null
    /// object.
    /// </summary>
    void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null)
            return;

        Actor ac = actorGO.GetComponent<Actor>();
        if (ac != null)
        {
            ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        }
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    private void Awake()
    {
        // Loaded in Awake so the prefab is ready whenever ShowUIClear runs.
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearArshaTower");
    }

    /// <summary>
    /// Order matters: AllPlayer must be sized and filled before InstancePlayerNormal indexes it,
    /// and InstancePlayerNormal sets _PlayerMain and _allheroes, which the talent and auto-mode
    /// calls after it dereference.
    /// </summary>
    void Start()
    {
        _resetStatic.ResetStatic();
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        LoadPlayer();
        SetSound("Map2");
        InstancePlayerNormal();
        _setTalent.SetTalentHeroes(_allheroes);
        SetTextLevel();

        SetImageAutoAttackMode();
        SetImageAutoSkillMode();
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
        ReadyGo();
    }

    void LoadPlayer()
    {
        // An entry of -1 marks an empty team slot; the prefab path comes from the name table at
        // that hero id.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
            }
        }
    }

    /// <summary>
    /// Starts the two-second unlock, the ready animation and the enemy spawner together; the unlock
    /// timer does not wait for the animation.
    /// </summary>
    void ReadyGo()
    {
        StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
        _SpawnEnemy.RunReadyGo();
    }

    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2f);
        isReadyGo = false;
    }

    void SetSound(string _text)
    {
        // Triggers the clip only when it is not already playing, so a running track is not
        // restarted.
        if (!PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }

    /// <summary>
    /// Example: with 90 s, the clock starts only after the ready phase; when it reaches zero it is
    /// clamped and Lose(2) sets isWinLose, so the branch runs once.
    /// </summary>
    void Update()
    {
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            if (curTimeBattle <= 0 && !isWinLose)
            {
                curTimeBattle = 0;
                Lose(2f);
            }
        }
    }

    #region KHOI TAO NHAN VAT,VI TRI VA SPAWN QUAI
    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo hrInfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                SkillVariation[] svArray = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();

                // A non-zero heSk[j] selects variation 1 for skill j, otherwise 0; heSk needs at
                // least as many entries as there are SkillVariation components.
                for (int j = 0; j < svArray.Length; j++)
                {
                    if (hrInfo.heSk[j] != 0)
                    {
                        svArray[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        svArray[j].CurrentVariationId = 0;
                    }
                }

                // Slot 0 spawns at x = -3 and later slots at x = -4, with Y taken from posY for
                // that slot.
                GameObject playerGO = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? -3 : -4, posY[maxHeroesBattle]), Quaternion.identity);
                _allheroes[maxHeroesBattle] = playerGO;
                Actor _player = playerGO.GetComponent<Actor>();
                // Team 0 is also what OnGetHit checks to pick the player damage text.
                PetManager.Instance.AddTeamMember(_player, 0);

                // Every hero is wired to the same joystick and buttons; PlayerInput.Active decides
                // which one responds.
                _player.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack,
              _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);

                SetDataHero(playerGO, GameManager.heroesBattle[i]);
                GameManager.AllHeroes.Add(playerGO);
                _player.Health.Invincible = false;

                // Read after SetDataHero ran SetDataInfo for this hero, so the item id comes from
                // this hero's data.
                ItemManager.Instance.AddItem(_player, _DataHrGP.idRedItem); //them skill red
                PathFinder playerPath = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                MovementEngine _move = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();

                SetBoundStart(playerPath);
                SetBoundStart(_move);

                // The first spawned hero becomes the main one: it gets input, the main-hero status
                // and the camera.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _player.PlayerInput.Active = true;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                else
                {
                    _player.PlayerInput.Active = false;
                }

                maxHeroesBattle++;

                // Bars and skill actors use i, the position in heroesBattle, not the slot; with
                // heroesBattle {-1, 5, 7}, hero 5 is slot 0 but uses bar 1.
                _prefab._healthBars[i].Initialize(_player); //Khoi tao thong tin thanh hp
                _prefab._statusBars[i].Initialize(_player);
                _setSkill._actors[i] = _player;
            }
        }

        // Needs _PlayerMain, so heroesBattle must hold at least one hero other than -1.
        PetManager.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>(), 0);
        _setSkill.InitPlayerMain(_PlayerMain);
    }
    void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusMainHero, false);
        }
    }

    /// <summary>
    /// Limits movement to x -6.5..6.5 and y -3.8..2.2; it is applied to both the PathFinder and the
    /// MovementEngine.
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 6.5f;
        _move.MovementBound.XLow = -6.5f;
        _move.MovementBound.YHigh = 2.2f;
        _move.MovementBound.YLow = -3.8f;
    }
    /// <summary>
    /// Loads the hero's stats through _DataHrGP and writes them as base attributes; percentages
    /// become fractions, so crit 25 is stored as 0.25.
    /// </summary>
    void SetDataHero(GameObject ObjHero, int idHr)
    {
        _DataHrGP.SetDataInfo(idHr); //Set Info hero trong bang 
        var attHr = ObjHero.GetComponent<AttributeGroup>(); //set chi so hero trong Stat controller va khoi tao
        attHr.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        attHr.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        attHr.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f, true);
        // Base speed comes from speedTrust, while add_speed below takes the separate speed value.
        attHr.SetBaseValue("speed", _DataHrGP.speedTrust, true);
        attHr.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        attHr.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        attHr.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f, true);
        attHr.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f, true);
        attHr.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f, true);
        attHr.SetBaseValue("add_speed", _DataHrGP.speed, true);
        attHr.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f, true);
        attHr.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f, true);
        attHr.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f, true);
        attHr.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f, true);
        attHr.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100f, true);
        attHr.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f, true);
        attHr.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f, true);
        // Physical and magical damage multipliers always start at 1, whatever the hero data holds.
        attHr.SetBaseValue("physical dmg mul", 1, true);
        attHr.SetBaseValue("magical dmg mul", 1, true);

        // The skin is applied through the EquipmentController on the hero's first child.
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        // Six skill slots: a saved level of 3 becomes SetLevel(j, 2), since the upgrader counts
        // from zero; level 0 locks the skill if the engine has one with that id.
        for (int j = 0; j < 6; j++) //upskill
        {
            if (_DataHrGP._InfoHr.lvlSk[j] > 0)
            {
                BaseLevelUpgrader _up = ObjHero.GetComponent<BaseLevelUpgrader>();
                _up.SetLevel(j, _DataHrGP._InfoHr.lvlSk[j] - 1);
            }
            else
            {
                ISkillEngine sill = ObjHero.GetComponent<ISkillEngine>();
                if ((sill != null) && (sill.GetSkillById(j) != null))
                {
                    sill.GetSkillById(j).IsLocked = true;
                }
            }
        }
    }

    #endregion
    #region CRIT EVADE OnGetHit
    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
            return;

        isCrit = true;
    }

    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
            return;

        // Shows two texts: textEvade rises over the defender and textMiss over the attacker, each
        // moving up 0.8 units in 0.5 s.
        GameObject miss = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f),
            Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        miss.transform.DOMoveY(miss.transform.position.y + 0.8f, 0.5f).SetEase(DG.Tweening.Ease.Linear);
        GameObject evade = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f),
            Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        evade.transform.DOMoveY(evade.transform.position.y + 0.8f, 0.5f).SetEase(DG.Tweening.Ease.Linear);
    }

    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill) //idSkill acho test
    {
        // The flag is read and cleared before the null check, so a crit never carries over to a
        // later hit.
        bool crit = isCrit;
        isCrit = false;
        if (_def == null)
            return;

        // Damage of 1 or less, and hits on invincible actors, show no number.
        if (dmg > 1)
        {
            if (!_def.Health.Invincible) //bat tat giao dien hp textbar
            {
                // Heroes (team 0) get the player text; others get the crit or normal enemy text.
                if (_def.TeamId == 0)
                    InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
                else
                {
                    if (crit)
                    { InstanceText(_def.transform, _prefab.textDmgEnemiesCritFly, dmg); isCrit = false; }
                    else
                        InstanceText(_def.transform, _prefab.textDmgEnemiesFly, dmg);
                }
            }
        }
    }
    #endregion

    void SetTextLevel()
    {
        // Walks the level labels by team position and reads each hero's level by hero id, leaving
        // labels for -1 slots untouched.
        for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
                _prefab.TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
        }
    }

    #region Lose_change ControllPlayer

    /// <summary>
    /// While GameManager.AllHeroes is not empty, only the death of the main hero moves control;
    /// once it is empty, the camera turns to the spawner and Lose runs after 4 s.
    /// </summary>
    void ChangeControlAndLose(EventParam param)
    {
        GameObject Player = (param.data as GameObject);

        if (GameManager.AllHeroes.Count > 0)
        {
            if (Player == _PlayerMain)
                ChangeControl();
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            isWin = false;
            Lose(4f);
        }
    }

    /// <summary>
    /// Moves forward and skips null or dead slots by recursing; it never wraps back. Example:
    /// controlling slot 0 with slot 1 dead takes slot 2, and past the last slot only the camera
    /// moves to the spawner.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                Actor _plTemp = _allheroes[idHrControl].GetComponent<Actor>();
                idHrUse = _plTemp.Id;
                checkWhenChangePlayer(idHrControl);
                _setSkill.SetIconSkill(idHrUse);
                _setSkill.InitPlayerMain(_PlayerMain);
            }
            else
                ChangeControl();
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
        }
    }

    /// <summary>
    /// Applies the current auto settings to the new main hero's input before adding the marker and
    /// retargeting the camera.
    /// </summary>
    void checkWhenChangePlayer(int number)
    {
        _PlayerMain = _allheroes[number];
        PlayerInput _plInput = _PlayerMain.GetComponent<PlayerInput>();
        checkAuto(_plInput);
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    public void MakeWinHeroes()
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _pr = _allheroes[i].GetComponent<Actor>();
                if (!_pr.Die)
                {
                    _pr.Win = true;
                }
            }
        }
    }

    /// <summary>
    /// Living heroes are marked as winners and living enemies have their Actor disabled before the
    /// clear screen opens after 2 s.
    /// </summary>
    public void ShowUIWin()
    {
        isWinLose = true;
        isWin = true;
        MakeWinHeroes();
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
            {
                Actor _actor = GameManager.AllEnemies[i].GetComponent<Actor>();
                if (!_actor.Die)
                {
                    _actor.enabled = false;
                }
            }
        }
        StartCoroutine(ShowUIClear(2));
    }

    /// <summary>
    /// Living enemies are marked as winners and living heroes get input back; isWin keeps its
    /// value, which stays false unless ShowUIWin ran.
    /// </summary>
    public void Lose(float _time)
    {
        isWinLose = true;

        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
            {
                Actor _actor = GameManager.AllEnemies[i].GetComponent<Actor>();
                if (!_actor.Die)
                {
                    _actor.Win = true;
                }
            }
        }

        for (int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            if (GameManager.AllHeroes[i] != null && GameManager.AllHeroes[i].GetComponent<Actor>() != null)
            {
                Actor _hr = GameManager.AllHeroes[i].GetComponent<Actor>();
                if (!_hr.Die)
                    _hr.PlayerInput.Active = true;
            }
        }

        HideBtnSettingAndMission();
        StartCoroutine(ShowUIClear(_time));
    }

    /// <summary>
    /// Example: with 37.8 s left, the screen receives 37; it is parented under pointMid.
    /// </summary>
    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stclear = Instantiate(_clearUI);
        SystemClearArshaTower systemclear = stclear.GetComponent<SystemClearArshaTower>();
        systemclear.isWin = isWin;
        systemclear._time = (int)curTimeBattle;
        SetChild(stclear);
    }
    #endregion
    #region hp, Buff,Support
    /// <summary>
    /// Type 0 adds Hp as a flat amount; any other type treats Hp as a percent of max health, for
    /// living heroes only.
    /// </summary>
    public void BuffHpAllHeroBuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _acHero = _allheroes[i].GetComponent<Actor>();
                if (!_acHero.Die)
                {
                    if (type == 0)
                        BuffHP(_acHero, Hp, false);
                    else
                        BuffPercent(_acHero, Hp, 1);
                }
            }
        }
    }

    void BuffPercent(Actor _ac, int percent, int type)
    {
        int hpToBuff = 0;
        // Example: MaxHealth 1200 and percent 15 give 180.
        hpToBuff = (int)(_ac.Health.MaxHealth * percent / 100f);
        BuffHP(_ac, hpToBuff, false);
    }

    public void BuffHP(Actor _ac, int _hp, bool isSteal)
    {
        if (!isSteal)
            _ac.Health.CurrentHealth += _hp;
        else
            _ac.Health.CurrentHealth += _hp;

        // Shows the requested amount, with the same status and text as OnBuffHealth.
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }
    #endregion

    #region Pause Auto Set effect
    public void OnclickPause()
    {
        // A time scale of 0 also stops Update's countdown and the WaitForSeconds coroutines; this
        // method does not undo it.
        Time.timeScale = 0f;
        _showUI.ShowUIPauseArshaTower();
    }

    public void OnclickAutoMode()
    {
        // The flag is global, so checkAuto applies it again to each hero taken over later.
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoAttackMode();
    }

    void SetImageAutoAttackMode()
    {
        PlayerInput _pls = _PlayerMain.GetComponent<PlayerInput>();
        if (!GameManager.isAuto)
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[0];
        }
        else
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[1];
        }
        checkAuto(_pls);
        _prefab.ImageAutoAttackMode.SetNativeSize();
    }

    public void OnclickAutoModeSkill()
    {
        GameManager.isAutoSkill = !GameManager.isAutoSkill;
        SetImageAutoSkillMode();
    }

    void SetImageAutoSkillMode()
    {
        PlayerInput _pls = _PlayerMain.GetComponent<PlayerInput>();
        if (!GameManager.isAutoSkill)
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[0];
        }
        else
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[1];
        }
        checkAuto(_pls);
        _prefab.ImageAutoSkillMode.SetNativeSize();
    }

    /// <summary>
    /// Auto-skill takes precedence: full AI with input off; auto-attack alone turns on SemiAuto;
    /// with neither, manual input is active.
    /// </summary>
    void checkAuto(PlayerInput _plInput)
    {
        if (GameManager.isAutoSkill)
        {
            _plInput.SemiAuto = false;
            _plInput.Active = false;
        }
        else if (GameManager.isAuto)
        {
            _plInput.SemiAuto = true;
            _plInput.Active = false;
        }
        else
        {
            _plInput.Active = true;
            _plInput.SemiAuto = false;
        }

    }
    /// <summary>
    /// Called from Lose so the toggles and the settings button cannot be used once the battle ends.
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        _prefab.btnSetting.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Resets local position and scale after parenting so the screen sits centred at its prefab
    /// size.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        // Offsets up to 0.2 units sideways and 1.4–1.8 units above the target, then parents to the
        // text canvas.
        GameObject textHp = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        textHp.transform.SetParent(pointCanvasText);
        // Rounds up, so 12.1 damage shows as 13.
        textHp.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    public void ShakeCamera(int idPreset)
    {
        // idPreset indexes the presets configured on the ProCamera2DShake instance.
        Com.LuisPedroFonseca.ProCamera2D.ShakePreset sp = Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.ShakePresets[idPreset];
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(sp);
    }
}
