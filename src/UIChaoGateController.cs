/*
 * Runs one battle scene from setup to result screen. Start loads the chosen hero prefabs and
 * spawns up to three heroes. It sets each hero's stats, input, bounds and UI bars, adds the
 * background and the pet, then starts a two second countdown. After that, Update counts battle
 * time and now and then rolls for an extra enemy. Listeners added in OnEnable turn crit, hit,
 * evade, heal and rune events into floating text and status effects. A hero death either moves
 * control to the next living hero or, once GameManager.AllHeroes is empty, calls Lose, which
 * freezes the fight and later shows a result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Framework.Attributes;
using Framework.Character;
using Framework.Item;
using Framework.PathFinding;
using Framework.Pet;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UtilityAI;
using Random = UnityEngine.Random;

public class UIChaoGateController : MonoBehaviour
{
    /// <summary>
    /// Indexed by hero id and sized in Start to GameManager.levelHero.Length; only ids listed in
    /// GameManager.heroesBattle get a prefab, the rest stay null.
    /// </summary>
    public GameObject[] AllPlayer;
    public GameObject _PlayerMain;
    private GameObject _Pet;
    /// <summary>
    /// Spawned heroes in spawn order, so empty selection slots are skipped; maxHeroesBattle tells
    /// how many of the three entries are filled.
    /// </summary>
    private GameObject[] _allheroes = new GameObject[3];

    /// <summary>
    /// maxHeroesBattle is both the spawn counter and the next free index into _allheroes and posY
    /// while heroes are spawned.
    /// </summary>
    private int maxHeroesBattle, count;
    /// <summary>
    /// idHrControl is the _allheroes index of the controlled hero and only ever grows; idHrUse is
    /// the Actor.Id taken on a switch, -1 before any switch.
    /// </summary>
    private int idHrControl = 0, idHrUse = -1;
    /// <summary>
    /// Start Y per spawn index; index 0 stands at x 0 and the others at x -1.
    /// </summary>
    private float[] posY = new float[] { -1.25f, -2.45f, 0.05f };
    /// <summary>
    /// Holds gameplay during the countdown; EndReadyGo clears it two seconds after ReadyGo, and
    /// Update does nothing while it is true.
    /// </summary>
    public bool isReadyGo = true;
    private float timeGhostBlack = 0;
    public Transform pointMid;
    public Transform pointBG;
    public Transform pointObstacle;
    public Transform pointCanvasText;
    public Text TextStage;

    /// <summary>
    /// Set once by Lose; it blocks a second Lose and stops the timer and ghost rolls in Update.
    /// </summary>
    public bool isWinLose = false;
    
    /// <summary>
    /// Set by OnCrit and read and cleared by the next OnGetHit, so a crit event must arrive just
    /// before the damage event of the same hit.
    /// </summary>
    private bool isCrit;

    public ETCJoystick _joystick;
    public SpawnEnemiesChaoGate _SpawnEnemy;
    public ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public ResetStaticInGamePlay _resetStatic;
    public SetTalent _setTalent;
    public PrefabGamePlay _prefab;
    private float curTimeBattle = 0;
    private List<Actor> _listObstacle;
    /// <summary>
    /// Result panel prefab, loaded in Awake and instantiated by ShowUIClear.
    /// </summary>
    private GameObject _clearUI;
    public ShowUI _showUI;

    /// <summary>
    /// Each registration here has a matching removal in OnDisable, so handlers do not stay
    /// subscribed to the global event systems after the controller is disabled.
    /// </summary>
    private void OnEnable()
    {
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        EventManager.RegisterListener("EatRune", BuffRune);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        EventManager.RemoveListener("EatRune", BuffRune);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }
    
    /// <summary>
    /// Handles the "buffh" message. The buff status needs an Actor, but the heal text is shown for
    /// any non-null object.
    /// </summary>
    private void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null) return;
        var actor = actorGO.GetComponent<Actor>();
        if (actor != null)
        {
            actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        }
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    
    void Awake()
    {
        // Loaded in Awake, so the panel prefab is ready before any Lose can run.
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearChaoGate");
    }

    // Use this for initialization
    void Start()
    {
        // Order matters. AllPlayer must be sized before LoadPlayer fills it. InstancePlayerNormal
        // must run before the talent, auto-mode and skill-icon calls, because they read _allheroes
        // and _PlayerMain. ReadyGo comes last.
        _resetStatic.ResetStatic();
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        LoadPlayer();
        SetSound("Map0");
        InstanceBg();
        InstancePlayerNormal();
        _setTalent.SetTalentHeroes(_allheroes);
        SetTextLevel();
        SetImageAutoModeAttack();
        SetImageAutoSkillMode();
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
        ReadyGo();
    }
    

    private void LoadPlayer()
    {
        // heroesBattle holds hero ids with -1 for an empty slot; each id indexes both AllPlayer
        // and nameLoadResourceHeroes.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
                AllPlayer[GameManager.heroesBattle[i]] =
                    Resources.Load(
                        "BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
        }
    }

    private void ReadyGo()
    {
        // The unlock timer runs on its own, so play starts two seconds after this call whatever
        // the countdown animation does.
        StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
        _SpawnEnemy.RunReadyGo();
    }

    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2f);
        isReadyGo = false;
    }

    private void SetSound(string _text)
    {
        // The clip is only triggered when it is not already playing, so an active track is not
        // restarted.
        if (!PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }

    // Update is called once per frame

    void Update()
    {
        // Time.deltaTime is zero while OnclickPause holds timeScale at 0, so the battle clock and
        // the ghost timer both stop during pause.
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle += Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            InstanceGhost();
        }
    }

    private void InstanceGhost()
    {
        timeGhostBlack += Time.deltaTime;
        // After each 40 seconds of active play the timer resets, whether or not a ghost spawns.
        // Random.Range(0, 100) returns 0 to 99, so "< 50" gives a 50 in 100 chance.
        if (timeGhostBlack > 40)
        {
            timeGhostBlack = 0;
            int _random = Random.Range(0, 100);
            if (_random < 50)
            {
                _SpawnEnemy.InstanceGhostBlack();
            }
        }
    }

    private void InstancePlayerNormal()
    {
        // Heroes are placed by spawn count, but their bars and skill actors use the selection
        // index i. Example: heroesBattle {5, -1, 2} puts hero 5 at _allheroes[0], (0, -1.25). Hero
        // 2 goes to _allheroes[1] at (-1, -2.45), yet it uses _healthBars[2].
        for (var i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _heroId = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                // Variations are set on the loaded prefab before it is spawned. Skill j uses
                // variation 1 when the hero's tier for that skill is not Comum, otherwise
                // variation 0.
                var _seVariant = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
                for (var j = 0; j < _seVariant.Length; j++)
                {
                    if (_heroId.heSk[j] != Tier.Comum)
                    {
                        _seVariant[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        _seVariant[j].CurrentVariationId = 0;
                    }
                }
                GameObject _hr = PoolFactory.Spawn(
                    AllPlayer[GameManager.heroesBattle[i]],
                    new Vector3(maxHeroesBattle == 0 ? 0f : -1f, posY[maxHeroesBattle], 0f),
                    Quaternion.identity
                );
                _allheroes[maxHeroesBattle] = _hr;
                var _actor = _hr.GetComponent<Actor>();
                // Team 0 is the hero side; OnGetHit uses TeamId 0 to choose the player damage
                // text.
                SingletonMonoBehaviour<PetManager>.Instance.AddTeamMember(_actor, 0);

                _actor.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack,
                    _setSkill._allBtnSkill[0],
                    _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                // Stats are set after the spawn, on the spawned object, not on the prefab.
                SetDataHero(_hr, GameManager.heroesBattle[i]);

                GameManager.AllHeroes.Add(_hr);

                _actor.Health.Invincible = false;
                SingletonMonoBehaviour<ItemManager>.Instance.AddItem(_actor, _DataHrGP.idRedItem);
                var _pathFind = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                var _moveEng = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
                // PathFinder and MovementEngine are both passed as BaseMovementEngine, so path
                // planning and movement share the same box.
                SetBoundStart(_pathFind);
                SetBoundStart(_moveEng);
                // Only the first spawned hero is controlled by the player; the others start with
                // input off.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _actor.PlayerInput.Active = true;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                else
                {
                    _actor.PlayerInput.Active = false;
                }

                maxHeroesBattle++;
                _prefab._healthBars[i].Initialize(_actor);
                _prefab._statusBars[i].Initialize(_actor);
                _setSkill._actors[i] = _actor;
            }
        }
        // Runs after the loop, so the pet follows whichever hero ended up in spawn slot 0.
        SingletonMonoBehaviour<PetManager>.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>(), 0);
        _setSkill.InitPlayerMain(_PlayerMain);
    }

    private void SetEffMainHero()
    {
        if (_PlayerMain != null)
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(),
                _prefab.StatusMainHero, false);
    }

    /// <summary>
    /// Sets a movement box of x from -5.5 to 5.5 and y from -4.4 to 1.4.
    /// </summary>
    private void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 5.5f;
        _move.MovementBound.XLow = -5.5f;
        _move.MovementBound.YHigh = 1.4f;
        _move.MovementBound.YLow = -4.4f;
    }

    /// <summary>
    /// SetDataInfo fills _StatHr and _InfoHr for this id, so it must run before any read below.
    /// Percent stats are divided by 100, for example crit 25 becomes 0.25. Speed comes from
    /// speedTrust and add_speed from speed.
    /// </summary>
    private void SetDataHero(GameObject ObjHero, int idHr)
    {
        _DataHrGP.SetDataInfo(idHr);
        AttributeGroup _attr = ObjHero.GetComponent<AttributeGroup>();
        _attr.SetBaseValue("hp", _DataHrGP._StatHr.hp);
        _attr.SetBaseValue("attack", _DataHrGP._StatHr.attack);
        _attr.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f);
        _attr.SetBaseValue("speed", _DataHrGP.speedTrust);
        _attr.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed);
        _attr.SetBaseValue("armor", _DataHrGP._StatHr.armor);
        _attr.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f);
        _attr.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f);
        _attr.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f);
        _attr.SetBaseValue("add_speed", _DataHrGP.speed);
        _attr.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f);
        _attr.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f);
        _attr.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f);
        _attr.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f);
        _attr.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100f);
        _attr.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f);
        _attr.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f);
        _attr.SetBaseValue("physical dmg mul", 1);
        _attr.SetBaseValue("magical dmg mul", 1);
        // The EquipmentController is looked up on the hero's first child, so the prefab's child
        // order matters.
        var _getEquip = ObjHero.transform.GetChild(0).GetComponent<EquipmentController>();
        _getEquip.Apply(_DataHrGP.idChangeSkin);
        // Six skill slots. A level above zero is passed to the upgrader as a zero-based level
        // (level 3 becomes 2). A level of 0 locks that skill if the skill engine has it.
        for (var i = 0; i < 6; i++)
        {
            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                var _skillEng = ObjHero.GetComponent<ISkillEngine>();
                if (_skillEng != null)
                    if (_skillEng.GetSkillById(i) != null)
                        _skillEng.GetSkillById(i).IsLocked = true;
            }
        }
    }

    public void InstanceBg()
    {
        // Always loads background "BgGP/0" under pointBG. The obstacle grid is built only after
        // the background is in the scene.
        var _bGStage = Instantiate(Resources.Load<GameObject>("BgGP/" + 0), pointBG.position, Quaternion.identity);
        _bGStage.transform.SetParent(pointBG);
        _bGStage.transform.localScale = Vector3.one;
        SingletonMonoBehaviour<GridManager>.Instance.InitializeObstacles();
    }

    /// <summary>
    /// Only records the crit; the text choice is made in OnGetHit.
    /// </summary>
    private void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
        {
            return;
        }

        isCrit = true;
    }

    /// <summary>
    /// Spawns an evade label over the defender and a miss label over the attacker. Each gets a
    /// small random offset and rises 0.8 units over 0.5 seconds.
    /// </summary>
    private void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
        {
            return;
        }

        var evade = PoolFactory.Spawn(_prefab.textEvade,
            _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0f),
            Quaternion.identity);
        evade.transform.DOMoveY(evade.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        var textmiss = PoolFactory.Spawn(_prefab.textMiss,
            _attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0f), Quaternion.identity);
        textmiss.transform.DOMoveY(textmiss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// The crit flag is copied and cleared before any early return, so a crit never carries past
    /// one damage event, even one that shows nothing.
    /// </summary>
    private void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        var crit = isCrit;
        isCrit = false;
        if (_def == null)
        {
            return;
        }

        // Damage of 1 or less, and any hit on an invincible actor, shows no text.
        if (dmg > 1)
        {
            if (!_def.Health.Invincible)
            {
                // Hits on heroes use one text style whether or not they crit; only enemies get a
                // separate crit text.
                if (_def.TeamId == 0)
                {
                    InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
                }
                else
                {
                    if (crit)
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
    }


    /// <summary>
    /// Labels follow the selection index, like the bars. Each label shows levelHero for that slot's
    /// hero id and is left as is for empty slots.
    /// </summary>
    private void SetTextLevel()
    {
        for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _prefab.TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]]
                    .ToString();
            }
        }
    }

    /// <summary>
    /// param.data is the hero that was killed. With heroes left, control moves only if the dead
    /// hero was the controlled one. With none left, the camera turns to the spawner and Lose shows
    /// the panel after 4 seconds.
    /// </summary>
    private void ChangeControlAndLose(EventParam param)
    {
        GameObject _player = param.data as GameObject;
        if (GameManager.AllHeroes.Count > 0)
        {
            if (_player == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            Lose(4f);
        }
    }

    /// <summary>
    /// Walks forward through _allheroes and recurses past null or dead entries. Example: slot 1
    /// dead and slot 2 alive, so the first call moves to 1, recurses and takes 2. At the last slot
    /// it only turns the camera to the spawner, and since idHrControl never goes back, earlier
    /// heroes are never picked again.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                Actor _actor = _allheroes[idHrControl].GetComponent<Actor>();
                idHrUse = _actor.Id;
                checkWhenChangePlayer(idHrControl);
                _setSkill.SetIconSkill(idHrUse);
                // Called after checkWhenChangePlayer, so the skill bar receives the new
                // _PlayerMain.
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

    /// <summary>
    /// Applies the current auto settings to the new main hero, gives it the main-hero status and
    /// points the camera at it; the old hero's input is not touched here.
    /// </summary>
    private void checkWhenChangePlayer(int number)
    {
        _PlayerMain = _allheroes[number];
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    /// <summary>
    /// Stops spawning, sets PlayerInput.Active on every living hero and marks every living enemy as
    /// a winner. It then hides the auto and settings buttons and shows the panel after _time
    /// seconds.
    /// </summary>
    public void Lose(float _time)
    {
        if (!isWinLose)
        {
            isWinLose = true;
            _SpawnEnemy.StopSpawn();
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (GameManager.AllHeroes[i] != null)
                {
                    if (GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                    {
                        Actor _actor = GameManager.AllHeroes[i].GetComponent<Actor>();
                        if (!_actor.Die)
                        {
                            _actor.PlayerInput.Active = true;
                        }
                    }
                }
            }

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
            HideBtnSettingAndMission();
            StartCoroutine(ShowUIClear(_time));
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause in this window also delays the panel. Battle
    /// time is cut to whole seconds, for example 83.7 becomes 83.
    /// </summary>
    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stClear = Instantiate(_clearUI);
        SystemClearChaoGate systemClear = stClear.GetComponent<SystemClearChaoGate>();
        if (systemClear != null)
        {
            if (_SpawnEnemy != null)
            {
                systemClear.numberRound = _SpawnEnemy.countWave;
            }
            systemClear.Time = (int) curTimeBattle;
            systemClear._UIGamePlay = this;
        }
        SetChild(stClear);
    }

    /// <summary>
    /// Type 0 adds Hp as a flat amount to each living spawned hero; any other type treats Hp as a
    /// percent of max health.
    /// </summary>
    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _actor = _allheroes[i].GetComponent<Actor>();
                if (!_actor.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(_actor, Hp, false);
                    }
                    else
                    {
                        BuffPercent(_actor, Hp, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a percent of max health, cast down to an int, for example 20 percent of 1250 gives
    /// 250.
    /// </summary>
    private void BuffPercent(Actor _ac, int percent, int type)
    {
        int Hp = 0;
        Hp = (int) ((_ac.Health.MaxHealth * percent) / 100.0f);
        BuffHP(_ac, Hp, false);
    }

    /// <summary>
    /// Adds straight to CurrentHealth, then applies the buff status and shows the amount as
    /// floating text.
    /// </summary>
    public void BuffHP(Actor _ac, int _hp, bool isSteal)
    {
        _ac.Health.CurrentHealth += _hp;
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }

    /// <summary>
    /// A zero timeScale stops deltaTime-driven code and scaled waits such as EndReadyGo and
    /// ShowUIClear.
    /// </summary>
    public void OnclickPause()
    {
        Time.timeScale = 0f;
        _showUI.ShowUIPauseChaoGate();
    }

    /// <summary>
    /// The flag is global in GameManager, so the choice carries over to later battles.
    /// </summary>
    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoModeAttack();
    }

    /// <summary>
    /// Sprite 0 is the off state and 1 the on state; the input mode is applied again so the icon
    /// and the behaviour stay in step.
    /// </summary>
    private void SetImageAutoModeAttack()
    {
        PlayerInput _plInput = _PlayerMain.GetComponent<PlayerInput>();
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

    private void SetImageAutoSkillMode()
    {
        PlayerInput _plInput = _PlayerMain.GetComponent<PlayerInput>();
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
    /// Auto skill wins over auto attack. With auto skill on, both manual and semi-auto are off.
    /// With only auto attack, semi-auto is on. With neither, manual input is on.
    /// </summary>
    private void checkAuto(PlayerInput _plInput)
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
    /// Only ImageAutoAttackMode and btnSetting are null-checked; ImageAutoSkillMode is hidden on
    /// the same condition.
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        if (_prefab.ImageAutoAttackMode != null && _prefab.btnSetting != null)
        {
            _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
            _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
            _prefab.btnSetting.SetActive(false);
        }
    }
    
    /// <summary>
    /// Centres the panel under pointMid at unit scale, which needs a RectTransform on it, then
    /// shows it.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    /// <summary>
    /// Spawns the text 1.4 to 1.8 units above the target with a small random x offset, parents it
    /// to the text canvas, and shows the value rounded up (12.2 shows 13).
    /// </summary>
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        var _effText = PoolFactory.Spawn(_prefabText,
            pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0f), Quaternion.identity);
        _effText.transform.SetParent(pointCanvasText);
        _effText.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    /// <summary>
    /// For each living spawned hero, a rune with an effect plays that effect on the hero and starts
    /// a delayed status. A rune without one heals 20 percent of max health at once.
    /// </summary>
    public void BuffRune(EventParam param)
    {
        RuneController _rune = param.data as RuneController;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _actor = _allheroes[i].GetComponent<Actor>();
                if (!_actor.Die)
                {
                    if (_rune.EffRune != null)
                    {
                        GameObject eff = Instantiate(_rune.EffRune);
                        eff.transform.SetParent(_actor.transform);
                        eff.transform.localPosition = new Vector3(0, 0, -0.3f);
                        StartCoroutine(AfterEffRune(_actor, _rune));
                    }
                    else
                    {
                        BuffPercent(_actor, 20, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 1.6 seconds it shows the rune's text with value 0, applies the rune's status with the
    /// rune as source and destroys the rune object; one coroutine runs per buffed hero.
    /// </summary>
    IEnumerator AfterEffRune(Actor _ac, RuneController _Rune)
    {
        yield return new WaitForSeconds(1.6f);
        InstanceText(_ac.transform, _Rune.textRune, 0f);
        _ac.StatusEngine.AddStatus(_Rune.gameObject, _Rune.GetInstanceID(), _Rune.Status, false);
        Destroy(_Rune.gameObject);
    }

    /// <summary>
    /// idPreset indexes the ProCamera2DShake preset list.
    /// </summary>
    public void ShakeCamera(int idPreset)
    {
        ShakePreset shakePreset = ProCamera2DShake.Instance.ShakePresets[idPreset];
        ProCamera2DShake.Instance.Shake(shakePreset);
    }
}

/// <summary>
/// Holds an id and five values each for attack, hp and armor; the constructor copies every argument
/// into its property.
/// </summary>
public class AttributeHeroes
{
    public int id { get; set; }
    public float iatk1 { get; set; }
    public float iatk2 { get; set; }
    public float iatk3 { get; set; }
    public float iatk4 { get; set; }
    public float iatk5 { get; set; }
    public float ihp1 { get; set; }
    public float ihp2 { get; set; }
    public float ihp3 { get; set; }
    public float ihp4 { get; set; }
    public float ihp5 { get; set; }
    public float iarmor1 { get; set; }
    public float iarmor2 { get; set; }
    public float iarmor3 { get; set; }
    public float iarmor4 { get; set; }
    public float iarmor5 { get; set; }

    public AttributeHeroes(int id, float iatk1, float iatk2, float iatk3, float iatk4, float iatk5, float ihp1,
        float ihp2, float ihp3, float ihp4, float ihp5, float iarmor1, float iarmor2, float iarmor3, float iarmor4,
        float iarmor5)
    {
        this.id = id;
        this.iatk1 = iatk1;
        this.iatk2 = iatk2;
        this.iatk3 = iatk3;
        this.iatk4 = iatk4;
        this.iatk5 = iatk5;
        this.ihp1 = ihp1;
        this.ihp2 = ihp2;
        this.ihp3 = ihp3;
        this.ihp4 = ihp4;
        this.ihp5 = ihp5;
        this.iarmor1 = iarmor1;
        this.iarmor2 = iarmor2;
        this.iarmor3 = iarmor3;
        this.iarmor4 = iarmor4;
        this.iarmor5 = iarmor5;
    }
}

/// <summary>
/// Serializable so Unity can fill it from data. A chapter holds waves, and each wave holds its
/// Children entries.
/// </summary>
[System.Serializable]
public class Chapter
{
    public Waves[] waves;
}

[System.Serializable]
public class Waves
{
    public Children[] children;
}

[System.Serializable]
public class Children
{
    public int Lv;
    public bool isHard;
    public int id;
    public int y;
    public int x;
    public float time;
}
