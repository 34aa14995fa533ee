/*
 * Runs a timed gold-dungeon battle. Start loads the prefabs of the chosen heroes, spawns up to
 * three of them, applies their stats and skill levels, wires up input, bars and the camera, and
 * then starts the ready-go phase. Update counts down the battle time once the two-second ready
 * phase has ended, and running out of time ends the battle as a win. The battle is lost when the
 * HeroKiller event finds GameManager.AllHeroes empty. Messenger events for damage, crits, evades
 * and health buffs spawn floating text, and isCrit carries a crit flag from the crit message to
 * the next damage message. Both ways of ending the battle spawn the clear screen after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework.Character;
using Framework.Item;
using Framework.Attributes;
using TelraNor.Util;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using static PrefabGamePlay;
using UnityEngine.Events;
using UnityEngine.UI;
using TelraNor.EventSystem;
using DG.Tweening;
using Framework.Pet;

public class UIGoldDungeon : MonoBehaviour
{
    /// <summary>
    /// Indexed by hero id and sized from GameManager.levelHero in Start. It holds prefabs loaded
    /// from Resources, not spawned instances, and ids not in battle stay null.
    /// </summary>
    public GameObject[] AllPlayer;
    public GameObject _PlayerMain;
    public GameObject textGold;
    /// <summary>
    /// Counts the heroes spawned so far. It is also the slot in _allheroes and posY that the next
    /// spawn uses.
    /// </summary>
    private int maxHeroesBattle = 0;
    public Transform pointMid;
    public Transform pointObstacle;
    public Transform pointCanvasText;
    public bool isWinLose = false;
    public bool isReadyGo = true;
    private int count = 0;
    /// <summary>
    /// Spawned hero instances in spawn order. heroesBattle may hold at most three ids other than
    /// -1, since each spawn writes the next slot here.
    /// </summary>
    private GameObject[] _allheroes = new GameObject[3];
    /// <summary>
    /// Remaining battle time in seconds. The clear screen receives it truncated to an int.
    /// </summary>
    private float curTimeBattle = 90f;
    /// <summary>
    /// Y spawn positions by spawn slot. Slot 0 spawns at x -4 and the other slots at x -5.
    /// </summary>
    private float[] posY = { -1.25f, -2.45f, 0.05f };
    /// <summary>
    /// Index in _allheroes of the hero under control. ChangeControl only ever moves it forward.
    /// </summary>
    private int idHrControl = 0;
    private int idHrUse;
    /// <summary>
    /// isCrit is set by the "crit" message and used by the next "damresult" message. isWin is read
    /// when the clear screen is built.
    /// </summary>
    private bool isCrit = false, isWin = false;
    public ETCJoystick _joystick;
    public SpawnEnemiesGoldDungeon _SpawnEnemy;
    public ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public SetTalent _setTalent;
    public PrefabGamePlay _prefab;
    public ResetStaticInGamePlay _resetStatic;
    GameObject _clearUI;
    public ShowUI _showUI;

    void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same handler and generic
        // signature, so a disabled controller receives no events.
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        Messenger.AddListener<UnityEngine.GameObject, float>("buffh", OnBuffHealth);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
    }
    void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        Messenger.RemoveListener<UnityEngine.GameObject, float>("buffh", OnBuffHealth);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
    }
    void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null) return;
        // buff hp
        Actor ac = actorGO.GetComponent<Actor>();
        if (ac != null)
        {
            // This controller's object and its instance id are passed as the source of the buff
            // status.
            ac.StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        }
        //effect
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    // Use this for initialization
    void Awake()
    {
        // Loaded once in Awake, so the prefab is ready before either end-of-battle coroutine
        // instantiates it.
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearGoldDungeon");
    }
    void Start()
    {
        // Runs before any hero is spawned and added to the GameManager lists.
        _resetStatic.ResetStatic();
        // Sized by levelHero because LoadPlayer indexes AllPlayer by hero id, not by battle slot.
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        LoadPlayer();
        // The int overload of Random.Range excludes the upper bound, so this picks 0, 1 or 2.
        switch (Random.Range(0, 3))
        {
            case 0:
                SetSound("Map0");
                break;
            case 1:
                SetSound("Map1");
                break;
            case 2:
                SetSound("Map2");
                break;
        }
        // This must run before the talent, auto-mode and skill calls below, because they read
        // _allheroes or _PlayerMain, which this call fills.
        InstancePlayerNormal();
        _setTalent.SetTalentHeroes(_allheroes);
        SetTextLevel();
        SetImageAutoModeAttack();
        SetImageAutoSkillMode();
        // Shows the skill icons for the hero id in battle slot 0.
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
        ReadyGo();
    }

    #region Set Data
    void LoadPlayer()
    {
        // heroesBattle holds one hero id per battle slot, with -1 marking an empty slot.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                string nameHr = GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]];
                AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + nameHr) as GameObject;
            }
        }
    }
    void ReadyGo()
    {
        // isReadyGo is cleared after two seconds, and only then does Update start counting down
        // the battle time.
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
        // Checks only the first playlist controller. A track that is already playing is not
        // triggered again, so it does not restart.
        if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text); //"Map0", "Map1", "Map2"
        }
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        // The timer stays frozen during the ready phase and after the battle has been won or lost.
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            // Surviving until the time runs out counts as a win. For example, with 0.01 s left and
            // a 0.02 s frame, the time drops to -0.01 and is clamped to 0. ShowUIWin then sets
            // isWinLose, so it runs only once.
            if (curTimeBattle <= 0 && !isWinLose)
            {
                curTimeBattle = 0;
                ShowUIWin();
            }
        }
    }

    #region Instance character 
    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                // set skill variation
                HeroInfo _hr = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                // The SkillVariation components are matched to heSk entries by index. A nonzero
                // heSk entry selects variation 1, and zero selects variation 0.
                SkillVariation[] _allSkillVariation = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
                for (int skillCount = 0; skillCount < _allSkillVariation.Length; skillCount++)
                {
                    if (_hr.heSk[skillCount] != 0)
                    {
                        _allSkillVariation[skillCount].CurrentVariationId = 1;
                    }
                    else
                    {
                        _allSkillVariation[skillCount].CurrentVariationId = 0;
                    }
                }
                // Instance 
                GameObject _obj = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? -4 : -5, posY[maxHeroesBattle], 0), Quaternion.identity);
                _allheroes[maxHeroesBattle] = _obj;
                Actor _ac = _obj.GetComponent<Actor>();
                PetManager.Instance.AddTeamMember(_ac);
                // Every hero is bound to the same joystick, dash, attack and three skill buttons.
                // Only the first spawned hero gets PlayerInput.Active set to true below.
                _ac.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                // Stats and skill levels are applied right after spawning, before the hero is
                // added to GameManager.AllHeroes.
                SetDataHero(_obj, GameManager.heroesBattle[i]);
                GameManager.AllHeroes.Add(_obj);
                CollectAllItems _item = _obj.GetComponent<CollectAllItems>();
                // Gives the item collector a back reference so that pickups can call into this
                // controller.
                _item._UIGoldDungeon = this;
                _ac.Health.Invincible = false;
                ItemManager.Instance.AddItem(_ac, _DataHrGP.idRedItem);
                PathFinder _pFinder = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                MovementEngine _move = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
                _move.SyncGraphicDirection(Vector3.right);
                // PathFinder is passed as a BaseMovementEngine, so both components get the same
                // movement rectangle.
                SetBoundStart(_pFinder);
                SetBoundStart(_move);

                // The first hero spawned becomes the controlled hero and the camera target.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _ac.PlayerInput.Active = true;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                else
                {
                    _ac.PlayerInput.Active = false;
                }
                maxHeroesBattle++;
                //Set hp , ulti
                _prefab._healthBars[i].Initialize(_ac);
                _prefab._statusBars[i].Initialize(_ac);

                _setSkill._actors[i] = _ac;
            }
        }
        // _PlayerMain must be set here, so heroesBattle must contain at least one id.
        PetManager.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>());
        // Set main player skill
        _setSkill.InitPlayerMain(_PlayerMain);
    }

    void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusMainHero);
        }
    }
    /// <summary>
    /// Limits movement to x in [-6.5, 6.5] and y in [-3, 2.1].
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 6.5f;
        _move.MovementBound.XLow = -6.5f;
        _move.MovementBound.YHigh = 2.1f;
        _move.MovementBound.YLow = -3;
    }

    /// <summary>
    /// Fills the hero's AttributeGroup. Values stored as percents are divided by 100, so a crit of
    /// 25 becomes 0.25. "speed" takes speedTrust, "add_speed" takes speed, and the physical and
    /// magical multipliers are fixed at 1.
    /// </summary>
    void SetDataHero(GameObject ObjHero, int idHr)
    {
        // Must run first, because it loads the _StatHr and _InfoHr values that the lines below
        // read for this id.
        _DataHrGP.SetDataInfo(idHr);
        AttributeGroup _group = ObjHero.GetComponent<AttributeGroup>();
        _group.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        _group.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        _group.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f, true);
        _group.SetBaseValue("speed", _DataHrGP.speedTrust, true);
        _group.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        _group.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        _group.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f, true);
        _group.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f, true);
        _group.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f, true);
        _group.SetBaseValue("add_speed", _DataHrGP.speed, true);
        _group.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f, true);
        _group.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f, true);
        _group.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f, true);
        _group.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f, true);
        _group.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100f, true);
        _group.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f, true);
        _group.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f, true);
        _group.SetBaseValue("physical dmg mul", 1f, true);
        _group.SetBaseValue("magical dmg mul", 1f, true);
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);
        // set skill
        for (int i = 0; i < 6; i++)
        {
            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                ISkillEngine _skillEngine = ObjHero.GetComponent<ISkillEngine>();
                if (_skillEngine != null && _skillEngine.GetSkillById(i) != null)
                {
                    _skillEngine.GetSkillById(i).IsLocked = true;
                }
            }
        }
    }

    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;
        // The flag stays set until the next OnGetHit call clears it.
        isCrit = true;
    }
    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;
        // Spawns "evade" text above the defender and "miss" text above the attacker. Each has a
        // random offset and rises 0.8 units over 0.5 s.
        GameObject obj = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        obj.transform.DOMoveY(obj.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        GameObject obj1 = PoolFactory.Spawn(_prefab.textMiss, (_attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0)), Quaternion.identity);
        obj1.transform.DOMoveY(obj1.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
    }
    /// <summary>
    /// Shows damage text only when the damage is above 1 and the defender is not invincible. Team 0
    /// uses the player style, and other teams use the crit style if isCrit is set, otherwise the
    /// normal enemy style.
    /// </summary>
    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        if (_def == null) return;

        if (dmg > 1 && !_def.Health.Invincible)
        {
            if (_def.TeamId == 0) // nguoi choi
            {
                InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
            }
            else // enemies
            {
                if (isCrit)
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
        // Cleared on every call, so a crit whose damage was not shown cannot give its style to a
        // later hit.
        isCrit = false;
    }
    void SetTextLevel()
    {
        // Loops over the level labels and uses the same index into heroesBattle, so labels line up
        // with battle slots. Each level is looked up by hero id.
        for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _prefab.TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
            }
        }
    }
    #endregion

    #region Change control player
    void ChangeControlAndLose(EventParam param)
    {
        // The event data carries the hero object that was killed. Control changes only when that
        // object is _PlayerMain. If AllHeroes is empty, the camera turns to the spawner and Lose
        // runs with a 4 s delay.
        GameObject _id = param.data as GameObject;
        if (GameManager.AllHeroes.Count > 0)
        {
            if (_id == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            isWin = false;
            Lose(4f);
        }
    }

    /// <summary>
    /// Steps idHrControl forward and recurses past null or dead entries. For example, from slot 0
    /// with slot 1 dead and slot 2 alive, it checks 1 and then settles on 2. Once the last index is
    /// reached, only the camera is moved to the spawner.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                Actor _ac = _allheroes[idHrControl].GetComponent<Actor>();
                // The actor Id, not the slot index, is what selects the skill icons.
                idHrUse = _ac.Id;
                checkWhenChangePlayer(idHrControl); // kiem tra auto
                _setSkill.SetIconSkill(idHrUse);
                // Runs after checkWhenChangePlayer has replaced _PlayerMain, so the new hero is
                // passed in.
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
        // Applies the current auto-attack and auto-skill settings to the new hero's input.
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    #endregion

    #region End game
    public void MakeWinHeroes()
    {
        // Only spawned slots are visited, and only living heroes are flagged as winners.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _objHero = _allheroes[i].GetComponent<Actor>();
                if (!_objHero.Die)
                {
                    _objHero.Win = true;
                }
            }
        }
    }

    public void ShowUIWin()
    {
        // Setting isWinLose first stops the timer in Update and makes any later Lose call do
        // nothing.
        isWinLose = true;
        isWin = true;
        // stop spawn
        _SpawnEnemy.StopSpawn();
        // win to hero
        MakeWinHeroes();
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            // disable enemy
            if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
            {
                Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                     // Disables the Actor component of each living enemy so it stops acting once
                     // the battle is won.
                     _ac.enabled = false;
                }
            }
        }
        StartCoroutine(ShowUIClear(2f));
    }

    public void Lose(float _time)
    {
        // Whichever end path runs first wins. isWin stays as set by the caller, which
        // ChangeControlAndLose sets to false.
        if (!isWinLose)
        {
            isWinLose = true;
            _SpawnEnemy.StopSpawn();
            // win all enemies
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                {
                    Actor _objHero = GameManager.AllEnemies[i].GetComponent<Actor>();
                    if (!_objHero.Die)
                    {
                        _objHero.Win = true;
                    }
                }
            }
            // lose all hero
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (GameManager.AllHeroes[i] != null)
                {
                    if (GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                    {
                        Actor _objHero = GameManager.AllHeroes[i].GetComponent<Actor>();
                        if (!_objHero.Die)
                        {
                            // Sets PlayerInput.Active back to true on each living hero.
                            _objHero.PlayerInput.Active = true;
                        }
                    }
                }
            }
            HideBtnSettingAndMission();
            StartCoroutine(ShowUIClear(_time));
        }
    }
    /// <summary>
    /// After the delay, creates the clear screen, passes it the win flag and the remaining seconds
    /// truncated (37.8 becomes 37), and centers it under pointMid.
    /// </summary>
    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stclear = Instantiate(_clearUI);
        SystemClearGoldDungeon systemclear = stclear.GetComponent<SystemClearGoldDungeon>();
        systemclear.isWin = isWin;
        systemclear._time = (int)curTimeBattle;
        SetChild(stclear);
    }
    #endregion

    #region Buff hp 
    /// <summary>
    /// Type 0 adds Hp as a flat amount. Any other type treats Hp as a percent of each living hero's
    /// max health.
    /// </summary>
    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        // type 0: normal , type 1 : percent
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _objHero = _allheroes[i].GetComponent<Actor>();
                if (!_objHero.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(_objHero, Hp, false);
                    }
                    else
                    {
                        BuffPercent(_objHero, Hp, 1);
                    }
                }
            }
        }
    }

    void BuffPercent(Actor _ac, int percent, int type)
    {
        int _hp = 0;
        // The result is truncated. For example, MaxHealth 1200 at 15 percent gives 180, and 1005
        // at 10 percent gives 100.
        _hp = (int)(_ac.Health.MaxHealth * percent / 100f);
        BuffHP(_ac, _hp, false);
    }
    /// <summary>
    /// Adds _hp to CurrentHealth, applies the buff-health status and spawns the floating health
    /// text.
    /// </summary>
    public void BuffHP(Actor _ac, int _hp, bool isSteal)
    {
        if (!isSteal)
        {
            _ac.Health.CurrentHealth += _hp;
        }
        else
        {
            _ac.Health.CurrentHealth += _hp;
        }
        //stt
        _ac.StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        // hinh anh cho 
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }
    #endregion

    #region Auto Attack and Skill
    public void OnclickPause()
    {
        // With timeScale at 0, Time.deltaTime is 0, so the battle timer in Update stops. Scaled
        // WaitForSeconds waits also stop advancing.
        Time.timeScale = 0;
        _showUI.ShowUIPauseGoldDungeon();
    }
    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoModeAttack();
    }
    /// <summary>
    /// Sprite index 0 shows auto mode as off and 1 as on. SetNativeSize resizes the image to the
    /// new sprite.
    /// </summary>
    void SetImageAutoModeAttack()
    {
        PlayerInput _plInput = _PlayerMain.GetComponent<PlayerInput>();
        // change image
        if (!GameManager.isAuto)
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[0];
        }
        else
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[1];
        }
        checkAuto(_plInput);
        _prefab.ImageAutoAttackMode.SetNativeSize();
    }
    public void OnclickAutoModeSkill()
    {
        GameManager.isAutoSkill = !GameManager.isAutoSkill;
        SetImageAutoSkillMode();
    }
    void SetImageAutoSkillMode()
    {
        PlayerInput _plInput = _PlayerMain.GetComponent<PlayerInput>();
        // change image
        if (!GameManager.isAutoSkill)
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[0];
        }
        else
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[1];
        }
        checkAuto(_plInput);
        _prefab.ImageAutoSkillMode.SetNativeSize();
    }
    /// <summary>
    /// Auto skill takes priority: Active and SemiAuto are both false. Auto attack alone sets
    /// SemiAuto true and Active false. With neither mode on, Active is true and SemiAuto is false.
    /// </summary>
    void checkAuto(PlayerInput _plInput)
    {
        if (GameManager.isAutoSkill)
        {
            _plInput.SemiAuto = false;
            _plInput.Active = false;
        }
        else
        {
            if (GameManager.isAuto)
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
    }

    /// <summary>
    /// Called only from Lose, to hide the auto toggles and the settings button once the battle is
    /// lost.
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        _prefab.btnSetting.SetActive(false);
    }
    #endregion

    #region instance item world

    /// <summary>
    /// Resets local position and scale so the clear screen sits at pointMid with unit scale.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        // Spawns the text 1.4 to 1.8 units above the target with up to 0.2 of horizontal jitter,
        // under the text canvas point. The value is rounded up, so 12.1 shows as 13.
        GameObject GO = PoolFactory.Spawn(_prefabText, (pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0)), Quaternion.identity);
        GO.transform.SetParent(pointCanvasText);
        GO.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }
    #endregion
    public void ShakeCamera(int idPreset)
    {
        //id: 0 nhe , 1 vua: 2 manh
        ShakePreset shake = ProCamera2DShake.Instance.ShakePresets[idPreset];
        // Takes the preset by index from the ProCamera2DShake singleton and plays it.
        ProCamera2DShake.Instance.Shake(shake);
    }
}
