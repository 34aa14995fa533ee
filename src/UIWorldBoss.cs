/*
 * Runs a timed world boss fight with a single controlled hero. Start loads and spawns that hero,
 * places the boss background and starts a ready-go intro that holds the countdown for two seconds.
 * Listeners registered in OnEnable turn hit, crit, evade and heal messages into floating numbers
 * while summing damage dealt to defenders with Id 1000 or more. Lose, reached from the timer or an
 * empty hero list, acts once and later shows the clear screen with remaining time and that damage
 * total. Hero id, boss id, hero list and auto flags come from GameManager statics.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Facebook.Unity;
using Firebase.Analytics;
using Framework;
using Framework.Attributes;
using Framework.Character;
using Framework.Item;
using Framework.PathFinding;
using Framework.UI;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Framework.Pet;

public class UIWorldBoss : MonoBehaviour
{
    #region Parameter
    [HideInInspector]
    public GameObject[] AllPlayer;
    [HideInInspector]
    public GameObject _PlayerMain;
    int maxHeroesBattle;
    int count;
    /// <summary>
    /// Battle slots for spawned heroes; only slot 0 is filled here, so ChangeControl finds slots 1
    /// and 2 null.
    /// </summary>
    GameObject[] _allheroes = new GameObject[3];
    /// <summary>
    /// Remaining battle time in seconds; Update counts it down and calls Lose at 0, and ShowUIClear
    /// reports it truncated to whole seconds.
    /// </summary>
    float curTimeBattle = 300;
    /// <summary>
    /// idHrControl is the _allheroes index currently controlled, starting at 0; ChangeControl only
    /// moves it forward.
    /// </summary>
    int idHrControl, idHrUse;
    [HideInInspector]
    public Transform pointMid, pointObstacle, pointCanvasText;
    /// <summary>
    /// Vertical spawn lanes; InstancePlayerNormal places the hero at posY[0], giving a start point
    /// of (-5, -1.25).
    /// </summary>
    float[] posY = new float[] { -1.25f, -2.45f, 0.05f };
    public bool isWinLose;
    /// <summary>
    /// Set by the crit message and consumed by the next damage result, so a crit message must
    /// arrive before its damresult for the crit text to be picked.
    /// </summary>
    bool isCrit;
    public ETCJoystick _joystick;
    public SpawnEnemiesWorldBoss _SpawnEnemy;
    public ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public SetTalent _setTalent;
    public PrefabGamePlay _prefab;
    public ResetStaticInGamePlay _resetStatic;
    public Transform pointBG;
    /// <summary>
    /// Total damage shown against defenders with Id 1000 or more, passed to the clear screen as the
    /// boss damage.
    /// </summary>
    float dmgBoss = 0;
    GameObject _clearUI;
    public ShowUI _showUI;
    /// <summary>
    /// Stays true for two seconds after ReadyGo; while true, Update does not count the timer down.
    /// </summary>
    public bool isReadyGo = true;
    #endregion
    #region MonoBehaviour
    /// <summary>
    /// Every listener added here is removed with the same handler in OnDisable, so the static buses
    /// keep no handlers of a disabled instance.
    /// </summary>
    void OnEnable()
    {
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }

    void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }
    /// <summary>
    /// Shows the heal amount at the object even when it has no Actor component; only the buff
    /// status needs the Actor.
    /// </summary>
    private void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null)
        {
            return;
        }
        Actor _ac = actorGO.GetComponent<Actor>();
        if (_ac != null)
        {
            _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        }
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    /// <summary>
    /// Order matters: LoadPlayer fills AllPlayer before InstancePlayerNormal spawns from it, and
    /// the auto-mode image setters read _PlayerMain, which InstancePlayerNormal assigns. The clear
    /// UI prefab is loaded last, as it is used only after Lose's delay.
    /// </summary>
    void Start()
    {
        dmgBoss = 0;
        _resetStatic.ResetStatic();
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        LoadPlayer();
        SetSound("Map2");
        InstanceBG();
        InstancePlayerNormal();

        _setTalent.SetTalentHeroes(_allheroes);

        SetTextLevel();
        SetImageAutoModeAttack();
        SetImageAutoSkillMode();
        _setSkill.SetIconSkill((int)GameManager.idHrOtherMode);
        ReadyGo();
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearWorldBoss");
        
    }
    void LoadPlayer() //loai nvat can load
    {

        // Only the chosen hero's slot is filled; every other AllPlayer entry stays null.
        if (GameManager.idHrOtherMode != -1)
        {
            AllPlayer[(int)GameManager.idHrOtherMode] = Resources.Load(string.Format("BaseFramework/Prefabs/Heroes-Fixed/{0}", GameManager.nameLoadResourceHeroes[(int)GameManager.idHrOtherMode])) as GameObject;
        }
    }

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
        // Checks the first playlist controller so the track is not restarted when it is already
        // playing.
        if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }
    void Update()
    {

        // Time.deltaTime is 0 while OnclickPause holds timeScale at 0, so the countdown stops
        // during pause.
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            // Clamps to 0 so the clear screen reports 0 seconds rather than a negative value; Lose
            // sets isWinLose, so this branch runs once.
            if (curTimeBattle <= 0 && !isWinLose)
            {
                curTimeBattle = 0;
                Lose(1.0f);
            }
        }
    }


    void InstanceBG()
    {
        GameObject textcopy;
        // Boss 0 and 1 get their own backgrounds; any other id, including values outside 0 to 2,
        // uses the third.
        if ((int)GameManager.idWorldBoss == 0)
        {
            textcopy = Instantiate(Resources.Load<GameObject>("BgGP/59"), pointBG.position, Quaternion.identity);
        }
        else if ((int)GameManager.idWorldBoss == 1)
        {
            textcopy = Instantiate(Resources.Load<GameObject>("BgGP/11"), pointBG.position, Quaternion.identity);
        }
        else
        {
            textcopy = Instantiate(Resources.Load<GameObject>("BgGP/35"), pointBG.position, Quaternion.identity);
        }
        textcopy.transform.SetParent(pointBG);
        textcopy.transform.localPosition = new Vector3(-1f, -1.5f, 0);
        textcopy.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        GridManager.Instance.InitializeObstacles();
    }

    void InstancePlayerNormal()
    {
        if (GameManager.idHrOtherMode != -1)
        {
            HeroInfo _info = DataController.GetHeroByID((int)GameManager.idHrOtherMode);
            // Skill variations are set on the loaded prefab's components before spawning; a
            // nonzero heSk[i] selects variation 1 and zero selects 0, so heSk needs at least as
            // many entries as there are SkillVariation components.
            Framework.Character.SkillVariation[] _sk = AllPlayer[(int)GameManager.idHrOtherMode].GetComponentsInChildren<Framework.Character.SkillVariation>();
            for (int i = 0; i < _sk.Length; i++)
            {
                if ((int)_info.heSk[i] != 0)
                {
                    _sk[i].CurrentVariationId = 1;
                }
                else
                {
                    _sk[i].CurrentVariationId = 0;
                }
            }
            GameObject hero = PoolFactory.Spawn(AllPlayer[(int)GameManager.idHrOtherMode], new Vector3(-5f, posY[0], 0), Quaternion.identity);
            _allheroes[0] = hero;
            Actor actor = hero.GetComponent<Actor>();
            PetManager.Instance.AddTeamMember(actor, 0);
            actor.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);

            SetDataHero(hero, (int)GameManager.idHrOtherMode);
            // ChangeControlAndLose treats an empty GameManager.AllHeroes as the team being gone,
            // so the hero must be listed here.
            GameManager.AllHeroes.Add(hero);
            actor.Health.Invincible = false;
            ItemManager.Instance.AddItem(actor, _DataHrGP.idRedItem);
            PathFinder _pathfind = _allheroes[0].GetComponent<PathFinder>();
            MovementEngine _move = _allheroes[0].GetComponent<MovementEngine>();
            // The same bounds go to both the path finder and the movement engine, so both limit
            // the hero to one area.
            SetBoundStart(_pathfind);
            SetBoundStart(_move);
            _PlayerMain = _allheroes[0];
            actor.PlayerInput.Active = true;
            SetEffMainHero();
            _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
            _prefab._healthBars[0].Initialize(actor);
            _prefab._statusBars[0].Initialize(actor);
            _setSkill._actors[0] = actor;
            PetManager.Instance.SpawnPet((int)GameManager.idPet, actor, 0);
            _setSkill.InitPlayerMain(_PlayerMain);
        }
        // Set to 1 even when no hero was spawned, so BuffHpAllHeroBuffHpAllHero only visits slot
        // 0.
        maxHeroesBattle = 1;
    }

    private void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusMainHero);
        }
    }

    /// <summary>
    /// Keeps the hero in x from -6.5 to 4.2, or to 6.5 on boss 2, and y from -3.6 to 1.8.
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        if ((int)GameManager.idWorldBoss == 2)
        {
            _move.MovementBound.XHigh = 6.5f;
        }
        else
        {
            _move.MovementBound.XHigh = 4.2f;
        }
        _move.MovementBound.XLow = -6.5f;
        _move.MovementBound.YHigh = 1.8f;
        _move.MovementBound.YLow = -3.6f;
    }

    void SetDataHero(GameObject ObjHero, int idHr)
    {
        // SetDataInfo loads the hero's stats and info into _DataHrGP, which the following lines
        // read.
        _DataHrGP.SetDataInfo(idHr);
        AttributeGroup _attributeGr = ObjHero.GetComponent<AttributeGroup>();
        _attributeGr.SetBaseValue("hp", _DataHrGP._StatHr.hp);
        _attributeGr.SetBaseValue("attack", _DataHrGP._StatHr.attack);
        _attributeGr.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100);
        _attributeGr.SetBaseValue("speed", _DataHrGP.speedTrust);
        _attributeGr.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed);
        _attributeGr.SetBaseValue("armor", _DataHrGP._StatHr.armor);
        _attributeGr.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100);
        _attributeGr.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100);
        _attributeGr.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100);
        _attributeGr.SetBaseValue("add_speed", _DataHrGP.speed);
        // The (float) casts force fractional division, so a percentLifeSteal of 15 becomes 0.15
        // instead of 0 when the field is an integer.
        _attributeGr.SetBaseValue("backstab mul", (float)_DataHrGP.percentAtkAfter / 100);
        _attributeGr.SetBaseValue("life steal", (float)_DataHrGP.percentLifeSteal / 100);
        _attributeGr.SetBaseValue("dmg receive mul", (float)_DataHrGP.percentReceive / 100);
        _attributeGr.SetBaseValue("crit mul", (float)_DataHrGP.critDamage / 100);
        _attributeGr.SetBaseValue("hurt chance", (float)_DataHrGP.percentHurt / 100);
        _attributeGr.SetBaseValue("boss dmg receive mul", (float)_DataHrGP.percentReduceBossDmg / 100);
        _attributeGr.SetBaseValue("crit dmg receive mul", (float)_DataHrGP.percentReduceCritDmg / 100);
        _attributeGr.SetBaseValue("physical dmg mul", 1);
        _attributeGr.SetBaseValue("magical dmg mul", 1);
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        // Six skill slots: a level above 0 is set zero-based, so lvlSk[2] of 3 calls SetLevel(2,
        // 2); a level of 0 locks that skill when the engine has it.
        for (int i = 0; i < 6; i++)
        {
            if ((int)_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                ISkillEngine skillE = ObjHero.GetComponent<ISkillEngine>();

                if (skillE != null && skillE.GetSkillById(i) != null)
                {
                    skillE.GetSkillById(i).IsLocked = true;
                }
            }
        }
    }

    #endregion
    #region Hit
    /// <summary>
    /// Only raises the flag; OnGetHit chooses the crit text from it and clears it.
    /// </summary>
    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
        {
            return;
        }
        isCrit = true;
    }
    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
        {
            return;
        }
        // Two rising texts: evade over the defender and miss over the attacker, each moving up 0.8
        // units over half a second.
        GameObject textcopy1 = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        textcopy1.transform.DOMoveY(textcopy1.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        GameObject textcopy2 = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        textcopy2.transform.DOMoveY(textcopy2.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
    }
    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        if (_def == null)
        {
            return;
        }
        // Damage of 1 or less, or any hit on an invincible defender, shows no text and adds
        // nothing to the boss total.
        if (dmg > 1)
        {

            bool isImmortal = _def.Health.Invincible;

            if (!isImmortal)
            {
                // Team 0 is the player side and gets the player damage text; every other team gets
                // enemy text, crit or normal.
                if (_def.TeamId == 0)
                {
                    InstanceText(_def.CachedTransform, _prefab.textDmgPlayerFly, dmg);
                }
                else
                {
                    if (isCrit)
                    {
                        InstanceText(_def.CachedTransform, _prefab.textDmgEnemiesCritFly, dmg);
                        isCrit = false;
                    }
                    else
                    {
                        InstanceText(_def.CachedTransform, _prefab.textDmgEnemiesFly, dmg);
                    }
                    if (_def.Id >= 1000)
                    {
                        dmgBoss += dmg;
                    }
                }
            }
        }
        // Cleared after every damage result, even skipped ones, so a crit never carries over to a
        // later hit.
        isCrit = false;
    }

    #endregion
    #region function
    void SetTextLevel()
    {
        _prefab.TextLevelHero[0].text = GameManager.levelHero[(int)GameManager.idHrOtherMode].ToString();
    }
    //test change control when death
    void ChangeControlAndLose(EventParam param)
    {
        // param.data carries the hero that died; control moves only when that was the controlled
        // hero, and an empty AllHeroes ends the fight with a four-second delay.
        GameObject PlayerKiller = param.data as GameObject;
        if (GameManager.AllHeroes.Count > 0)
        {
            if (PlayerKiller == _PlayerMain)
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
    /// Steps idHrControl forward, recursing past null or dead slots; with only slot 0 filled, a
    /// call from 0 goes to 1, then 2, and ends by aiming the camera at the spawner. Recursion depth
    /// is bounded by the three slots.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                Actor _act = _allheroes[idHrControl].GetComponent<Actor>();
                idHrUse = _act.Id;
                checkWhenChangePlayer(idHrControl);
                _setSkill.SetIconSkill(idHrUse);
                // Runs after checkWhenChangePlayer so it receives the new _PlayerMain.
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
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    public void Lose(float _time)
    {
        // Guarded by isWinLose, so only the first call acts; setting it also stops Update's
        // countdown.
        if (!isWinLose)
        {
            isWinLose = true;
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                {
                    Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                    if (!_ac.Die)
                    {
                        _ac.Win = true;
                    }
                }
            }
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (GameManager.AllHeroes[i] != null && GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                {
                    Actor _ac = GameManager.AllHeroes[i].GetComponent<Actor>();
                    if (!_ac.Die)
                    {
                        _ac.PlayerInput.Active = true;
                    }
                }
            }
            HideBtnSettingAndMission();
            // The delay is 1 second from the timer and 4 seconds when the team is gone.
            StartCoroutine(ShowUIClear(_time));

        }
    }
    IEnumerator ShowUIClear(float _Time)
    {
        // WaitForSeconds uses scaled time, so a pause with timeScale 0 also holds this delay.
        yield return new WaitForSeconds(_Time);
        GameObject stclear = Instantiate(_clearUI);
        SystemClearWorldBoss systemclear = stclear.GetComponent<SystemClearWorldBoss>();
        // Both values are read when the screen appears, after the delay, and truncated to int.
        systemclear._time = (int)curTimeBattle;
        systemclear.damage = (int)dmgBoss;
        systemclear.pointParent = pointMid;
        SetChild(stclear);
    }
    public void BuffHpAllHeroBuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        Actor _ac;
        // Only the first maxHeroesBattle slots are buffed, and dead heroes are skipped; type 0
        // adds Hp as a flat amount, any other type treats it as a percent of max health.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(_ac, Hp);
                    }
                    else
                    {
                        BuffPercent(_ac, Hp, 1);
                    }
                }
            }
        }
    }
    void BuffPercent(Actor _ac, int percent, int type)
    {
        int vl = 0;
        // For example, MaxHealth 2000 with percent 10 gives 200; the int cast drops any fraction.
        vl = (int)(_ac.Health.MaxHealth * percent / 100);
        BuffHP(_ac, vl);
    }
    /// <summary>
    /// Adds _hp to current health, then applies the heal status and shows the amount as floating
    /// text.
    /// </summary>
    public void BuffHP(Actor _ac, int _hp, bool isSteal = false)
    {
        if (!isSteal)
        {
            _ac.Health.CurrentHealth += _hp;
        }
        else
        {
            _ac.Health.CurrentHealth += _hp;
        }
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        InstanceText(_ac.CachedTransform, _prefab.textHpFly, _hp);
    }

    public void OnclickPause()
    {
        // Freezes scaled time, which stops both the countdown and pending WaitForSeconds delays
        // until it is restored.
        Time.timeScale = 0;
        _showUI.ShowUIPauseWorldBoss();
    }
    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoModeAttack();

    }
    void SetImageAutoModeAttack()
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
    void SetImageAutoSkillMode()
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
    /// Auto skill takes precedence over auto attack: auto skill sets Active and SemiAuto both
    /// false, auto attack alone sets SemiAuto with Active false, and neither flag leaves manual
    /// input with Active true.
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
    public void HideBtnSettingAndMission()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        _prefab.btnSetting.SetActive(false);
    }
    void SetChild(GameObject child)
    {
        // Resets local position and scale after parenting so the clear screen sits at pointMid at
        // unit scale.
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        // The text spawns 1.4 to 1.8 units above the target with up to 0.2 units of horizontal
        // jitter; CeilToInt rounds the value up, so 12.1 shows as 13.
        GameObject InsTT = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        InsTT.transform.SetParent(pointCanvasText);
        InsTT.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }
    public void ShakeCamera(int idPreset)
    {
        ShakePreset _shake = ProCamera2DShake.Instance.ShakePresets[idPreset];
        ProCamera2DShake.Instance.Shake(_shake);
    }
    #endregion
}
