/*
 * Runs a timed boss-event battle. Awake picks the boss's hero id and stats from per-level tables
 * chosen by the current event type and level. Start loads and spawns the selected heroes and the
 * boss, wires their input and HUD, and after a two-second ready-go delay lets Update count the
 * timer down. Combat messages arrive through EventManager and Messenger listeners and drive
 * floating text; a crit message sets a flag that the next damage message reads. Killing the boss
 * leads to ShowUIWin, while losing every hero or running out of time leads to Lose, which writes
 * the boss's remaining health back into GameManager so the next attempt resumes from it. Both end
 * paths set isWinLose once and later instantiate the clear screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework.Attributes;
using Framework.Character;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using ProCamera2D = Com.LuisPedroFonseca.ProCamera2D;
using Framework;
using TelraNor.Util;
using Framework.Pet;
using TelraNor.EventSystem;
using Framework.Status;
using Framework.Item;
using DarkTonic.MasterAudio;

/// <summary>
/// Awake must run before Start, because Start loads and spawns the boss using the idHr and stats
/// that SetDataEnemies picks in Awake.
/// </summary>
public class UIBossEvent : MonoBehaviour
{
    [SerializeField] Image startPanel;
    [SerializeField] Sprite _redHPBar;
    /// <summary>
    /// Indexed by hero id, not by slot. Start resizes it to GameManager.levelHero.Length, and only
    /// the ids listed in GameManager.heroesBattle get a prefab.
    /// </summary>
    public GameObject[] AllPlayer; // luu tru prefab nhan vat
    /// <summary>
    /// Filled in spawn order, so the index is the slot and not the hero id. ChangeControl walks
    /// forward through it using idHrControl.
    /// </summary>
    GameObject[] _allheroes = new GameObject[3]; // luu tru nhan vat
    /// <summary>
    /// Indexed by the boss's hero id; LoadPlayer fills only entry idHr, so the array must be longer
    /// than the largest id in the idhr tables (14).
    /// </summary>
    public GameObject[] BossEventHr;
    public GameObject _PlayerMain; // nhan vat duoc chinh
    /// <summary>
    /// Counts the heroes spawned so far and is the slot index of the next one. It also indexes
    /// posY, which caps the team at three.
    /// </summary>
    int maxHeroesBattle; // so nhan vat
    int count;
    /// <summary>
    /// Seconds left in the fight. It only ticks after ready-go and before the end, and it is passed
    /// to the clear screen truncated to an int.
    /// </summary>
    float curTimeBattle = 120;


    /// <summary>
    /// Vertical spawn position per slot. Slot 0 spawns at x -4 and the others at x -5; the boss
    /// reuses posY[0] at x 5.
    /// </summary>
    float[] posY = new float[3] { -1.25f, -3.25f, 0.75f };

    public Transform pointMid;
    public Transform pointObstacle;
    public Transform pointCanvasText;
    /// <summary>
    /// Set once by ShowUIWin or Lose; every later call to either is ignored, and Update stops the
    /// timer.
    /// </summary>
    public bool isWinLose = false; // trang thai end game
    public bool isReadyGo = true; // waitgo animation
    /// <summary>
    /// idHrControl is the slot in _allheroes currently controlled and starts at 0; idHrUse is that
    /// hero's Actor Id, used for the skill icons.
    /// </summary>
    int idHrControl, idHrUse;
    /// <summary>
    /// Boss health at the start of this attempt, truncated from the saved value; damage dealt is
    /// measured against it.
    /// </summary>
    int hpStart;
    /// <summary>
    /// Set by OnCrit and read then cleared by the next OnGetHit, so a crit message must arrive
    /// before its damage message to colour that hit.
    /// </summary>
    bool isCrit = false;
    /// <summary>
    /// Each stat table has five entries indexed by boss level 0 to 4, so any other level throws
    /// IndexOutOfRangeException. Crit, dodge and antiMagic are percentages divided by 100 in
    /// SetDataHeroCompetitor; armor is used as is.
    /// </summary>
    float[] hpMaxBoss = new float[] { 1700000, 4500000, 9000000, 15000000, 30000000 };
    int[] damageBossEvent = new int[] { 280, 440, 690, 855, 987 };
    float[] armorBossEvent = new float[5] { 200, 300, 400, 500, 600 };
    float[] dodgeBossEvent = new float[5] { 10, 12, 14, 16, 20 };
    float[] antiMagicBossEvent = new float[5] { 10, 15, 20, 30, 40 };
    float[] critBossEvent = new float[5] { 10, 15, 20, 25, 30 };

    /// <summary>
    /// Map the boss level to a boss hero id, one table per event type; for example, type 1 at level
    /// 2 gives id 3.
    /// </summary>
    int[] idhr1 = new int[] { 5, 4, 11,0,1 };
    int[] idhr2 = new int[] { 8, 12, 3, 10,2 };
    int[] idhr3 = new int[] { 7, 13, 9,14,6 };
    public ETCJoystick _joystick;
    public ProCamera2D.ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTalent _setTalent;
    public SetTextTimeBattle _setText;
    public ResetStaticInGamePlay _resetStatic;
    public PrefabGamePlay _prefab;
    /// <summary>
    /// One slot, holding the boss spawned by InstanceEnemy; Lose and EndReadyGo read slot 0
    /// directly.
    /// </summary>
    Actor[] _enemyActors;
    bool isWin = false;
    [Range(0f, 1f)]
    [SerializeField] float _startingCooldownPercentage = 0.5f;

    [Range(0f, 100)]
    [SerializeField] float _maxStartingCooldown = 20;
    /// <summary>
    /// Boss stats filled by SetDataEnemies. Hp is the saved remaining health, while Hpmax is the
    /// full health for the level.
    /// </summary>
    private int dmg;
    private float dodge;
    private float armor;
    private float crit;
    private float antiMagic;
    private float Hp;
    private float Hpmax;
    private float spd;
    private int idHr;
    int hpCurrent;
    /// <summary>
    /// Damage reported on the clear screen: the whole hpStart on a win, the health removed on a
    /// loss.
    /// </summary>
    int dmgLost = 0;
    GameObject _clearUI;
    public ShowUI _showUI;
    /// <summary>
    /// Each registration here has a matching removal in OnDisable with the same handler, so the
    /// handlers are never left attached after the object is disabled.
    /// </summary>
    void OnEnable()
    {

        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        EventManager.RegisterListener("EnemyKiller", CompetitorDeath);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }

    void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        EventManager.RemoveListener("EnemyKiller", CompetitorDeath);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }
    /// <summary>
    /// Loads a hero prefab by name for each used team slot (-1 marks an empty slot), and the boss
    /// prefab with a "Boss_" prefix from the same name table at idHr. AllPlayer must already be
    /// sized and idHr already set.
    /// </summary>
    void LoadPlayer()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
            }
        }
        BossEventHr[idHr] = Resources.Load("BaseFramework/Prefabs/BossEvent/Boss_" + GameManager.nameLoadResourceHeroes[idHr]) as GameObject;
    }

    /// <summary>
    /// The buff status is added with this object as its source, and the heal text is shown even
    /// when the object has no Actor.
    /// </summary>
    void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null) return;
        var actor = actorGO.GetComponent<Actor>();
        if (actor != null)
        {
            actor.StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        }
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    /// <summary>
    /// The boss stats are picked here, before Start, so LoadPlayer and InstanceEnemy can rely on
    /// idHr.
    /// </summary>
    void Awake()
    {
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearBossEvent");
        _enemyActors = new Actor[1];
        SetDataEnemies();
    }

    void Start()
    {
        _resetStatic.ResetStatic();
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        LoadPlayer();

        // The integer Random.Range excludes the upper bound, so this picks one of the three map
        // playlists with equal chance.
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
        // Heroes must spawn first because the auto-mode setters below read _PlayerMain's
        // PlayerInput; the skill icons assume heroesBattle[0] holds the main hero's id.
        InstancePlayerNormal();
        SetTextLevel();
        InstanceEnemy();
        SetImageAutoAttackMode();
        SetImageAutoSkillMode();
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
        ReadyGo();
        startPanel.gameObject.SetActive(true);
        // Fades the start panel's alpha from 1 to 0 over one second; the panel stays active, only
        // transparent.
        LeanTween.value(1, 0, 1).setOnUpdate((float value) =>
        {
            Color tempcolor = startPanel.color;
            tempcolor.a = value;
            startPanel.color = tempcolor;
        });
    }

    /// <summary>
    /// The event type selects both the level counter and the id table. A type other than 0 to 2
    /// leaves every field at its default, including idHr 0. For example, type 0 at level 2 gives
    /// idHr 11, Hpmax 9,000,000, dmg 690, armor 400, dodge 14, antiMagic 20, crit 20, and Hp from
    /// the saved table.
    /// </summary>
    void SetDataEnemies()
    {
        switch ((int)GameManager.typeBossEvent)
        {
            case 0:
                idHr = idhr1[(int)GameManager.levelBossEvent1];
                Hpmax = hpMaxBoss[(int)GameManager.levelBossEvent1];
                Hp = GameManager.HPBossEvent1[(int)GameManager.levelBossEvent1];
                dmg = damageBossEvent[(int)GameManager.levelBossEvent1];
                dodge = dodgeBossEvent[(int)GameManager.levelBossEvent1];
                armor = armorBossEvent[(int)GameManager.levelBossEvent1];
                crit = critBossEvent[(int)GameManager.levelBossEvent1];
                antiMagic = antiMagicBossEvent[(int)GameManager.levelBossEvent1];
                break;
            case 1:
                idHr = idhr2[(int)GameManager.levelBossEvent2];
                Hpmax = hpMaxBoss[(int)GameManager.levelBossEvent2];
                Hp = GameManager.HPBossEvent2[(int)GameManager.levelBossEvent2];
                dmg = damageBossEvent[(int)GameManager.levelBossEvent2];
                dodge = dodgeBossEvent[(int)GameManager.levelBossEvent2];
                armor = armorBossEvent[(int)GameManager.levelBossEvent2];
                crit = critBossEvent[(int)GameManager.levelBossEvent2];
                antiMagic = antiMagicBossEvent[(int)GameManager.levelBossEvent2];

                break;
            case 2:
                idHr = idhr3[(int)GameManager.levelBossEvent3];
                Hpmax = hpMaxBoss[(int)GameManager.levelBossEvent3];
                Hp = GameManager.HPBossEvent3[(int)GameManager.levelBossEvent3];
                dmg = damageBossEvent[(int)GameManager.levelBossEvent3];
                dodge = dodgeBossEvent[(int)GameManager.levelBossEvent3];
                armor = armorBossEvent[(int)GameManager.levelBossEvent3];
                crit = critBossEvent[(int)GameManager.levelBossEvent3];
                antiMagic = antiMagicBossEvent[(int)GameManager.levelBossEvent3];

                break;
        }
        HeroStat statEnemy = DataController.GetStatHeroByID(idHr);
        // Scales the table speed down; for example, curSpeed 180 gives 2.
        spd = statEnemy.curSpeed / 90f;
        hpStart = (int)Hp;
    }

    /// <summary>
    /// The coroutine and the ready-go animation start together; the coroutine alone is what ends
    /// the isReadyGo wait.
    /// </summary>
    void ReadyGo()
    {
        this.StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
    }

    /// <summary>
    /// After two seconds this unblocks the timer, swaps each boss's team, and sets the boss's
    /// current health to the saved value. The boss therefore resumes the attempt damaged, even
    /// though its hp attribute holds the full Hpmax.
    /// </summary>
    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2);
        isReadyGo = false;
        foreach(var enemy in _enemyActors)
        {
            if (enemy != null)
            {
                enemy.SwapTeam();
            }
        }
        _enemyActors[0].Health.CurrentHealth = hpStart;
    }

    /// <summary>
    /// Only starts the clip when it isn't already playing on the first playlist controller, so a
    /// replay doesn't restart the music.
    /// </summary>
    void SetSound(string _text)
    {
        if (!PlaylistController.Instances[0].IsSongPlaying(_text))
            MasterAudio.TriggerPlaylistClip(_text);
    }
    // Dung death thi game end
    void Update()
    {
        // When time runs out, the timer is clamped to 0 and the fight counts as a loss shown after
        // one second; isWinLose then stops further ticks.
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            if (curTimeBattle <= 0 && !isWinLose)
            {
                curTimeBattle = 0;
                Lose(1f);
            }
        }
    }
    /// <summary>
    /// For each used slot, this sets the prefab's skill variations from the hero's data, spawns the
    /// hero, applies its stats and HUD, and makes the first spawned hero the controlled one.
    /// </summary>
    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if(GameManager.heroesBattle[i] != -1)
            {
                HeroInfo infoHr = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                var skillVariation = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
                for (int j = 0; j < skillVariation.Length; j++)
                {
                    // A nonzero heSk entry selects variation 1 for that skill, and zero selects
                    // variation 0. This is set on the prefab's components before spawning.
                    if (infoHr.heSk[j] != 0)
                    {
                        skillVariation[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        skillVariation[j].CurrentVariationId = 0;
                    }
                }
                GameObject hero = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? -4.0f : -5f, posY[maxHeroesBattle], 0), Quaternion.identity);
                _allheroes[maxHeroesBattle] = hero;
                var _acHero = hero.GetComponent<Actor>();
                // Every hero gets the same joystick and buttons; only the hero whose PlayerInput
                // is active responds to them.
                _acHero.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                SetDataHero(hero, GameManager.heroesBattle[i]);
                GameManager.AllHeroes.Add(hero);
                PetManager.Instance.AddTeamMember(_acHero, 0);
                
                _acHero.Health.Invincible = false;
                var _ptfhr = hero.GetComponent<PathFinder>();
                var _movehr = hero.GetComponent<MovementEngine>();
                _movehr.SyncGraphicDirection(Vector3.right);
                SetBoundStart(_ptfhr);
                SetBoundStart(_movehr);
                // Input starts off for every hero and is turned back on below only for the first
                // spawned hero.
                _acHero.PlayerInput.Active = false;
                ItemManager.Instance.AddItem(_acHero, _DataHrGP.idRedItem);
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = hero;
                    _acHero.PlayerInput.Active = true;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                // Skill id 6, when present, gets a five-second cooldown on heroes and on the boss
                // alike.
                if (_acHero.SkillEngine.GetSkillById(6) != null)
                {
                    _acHero.SkillEngine.GetSkillById(6).Cooldown = 5;
                }
                maxHeroesBattle++;

                // The HUD bars are indexed by the heroesBattle position i, while _allheroes uses
                // the spawn slot; the two differ when an earlier position is -1.
                _prefab._healthBars[i].Initialize(_acHero);
                _prefab._statusBars[i].Initialize(_acHero);
                _setSkill._actors[i] = _acHero;
            }


        }

        // Needs at least one spawned hero, since the pet is given to _PlayerMain.
        PetManager.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>(), 0);
        _setSkill.InitPlayerMain(_PlayerMain);

    }

    /// <summary>
    /// Sets every boss skill to variation 1, spawns the boss at x 5 facing left, and applies the
    /// table stats. Input starts inactive, and it stays on its team until EndReadyGo swaps it.
    /// </summary>
    void InstanceEnemy()
    {
        var skillVariation = BossEventHr[idHr].GetComponentsInChildren<SkillVariation>();
        for (int j = 0; j < skillVariation.Length; j++)
        {
            
            skillVariation[j].CurrentVariationId = 1;
            
        }
        GameObject hero = PoolFactory.Spawn(BossEventHr[idHr], new Vector3(5, posY[0], 0), Quaternion.identity);
        var _acHero = hero.GetComponent<Actor>();

        _enemyActors[0] = _acHero;

        _acHero.SetHPBarSprite(_redHPBar);
        _acHero.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
        SetDataHeroCompetitor(hero,Hp,dmg,crit,spd,armor,antiMagic,dodge);
        GameManager.AllEnemies.Add(hero);
        _acHero.Health.Invincible = false;
        var _ptfhr = hero.GetComponent<PathFinder>();
        var _movehr = hero.GetComponent<MovementEngine>();
        _ptfhr.SyncGraphicDirection(Vector3.left);
        SetBoundStart(_ptfhr);
        SetBoundStart(_movehr);
        _acHero.PlayerInput.Active = false;
        if (_acHero.SkillEngine.GetSkillById(6) != null)
        {
            _acHero.SkillEngine.GetSkillById(6).Cooldown = 5;
        }
    }

    void SetEffMainHero()
    {
        if(_PlayerMain != null)
        {
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusMainHero, false);
        }
    }

    /// <summary>
    /// Keeps movement inside x -6 to 6 and y -4.4 to 2.2 for both the path finder and the movement
    /// engine.
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 6;
        _move.MovementBound.XLow = -6;
        _move.MovementBound.YHigh = 2.2f;
        _move.MovementBound.YLow = -4.4f;
    }
    /// <summary>
    /// Copies the hero's stats from _DataHrGP into its attributes, turning percentages into
    /// fractions; for example, percentLifeSteal 12 becomes 0.12 thanks to the float cast. Negative
    /// status durations are halved.
    /// </summary>
    void SetDataHero(GameObject ObjHero, int idHr)
    {
        _DataHrGP.SetDataInfo(idHr); // them chi so vao HrGp
        ObjHero.GetComponent<StatusEngine>().NegativeStatusDurationMul = 0.5f;
        var _attrGr = ObjHero.GetComponent<AttributeGroup>();

        _attrGr.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        _attrGr.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        _attrGr.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100, true);
        _attrGr.SetBaseValue("speed", _DataHrGP.speedTrust, true); // Clean Speed
        _attrGr.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        _attrGr.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        _attrGr.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100, true);
        _attrGr.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100, true);
        _attrGr.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100, true);
        _attrGr.SetBaseValue("add_speed", _DataHrGP.speed, true);
        _attrGr.SetBaseValue("backstab mul", (float)_DataHrGP.percentAtkAfter / 100, true);

        _attrGr.SetBaseValue("life steal", (float)_DataHrGP.percentLifeSteal / 100, true);
        _attrGr.SetBaseValue("dmg receive mul", (float)_DataHrGP.percentReceive / 100, true);
        _attrGr.SetBaseValue("crit mul", (float)_DataHrGP.critDamage / 100, true);
        _attrGr.SetBaseValue("hurt chance", 0.15f, true);
        _attrGr.SetBaseValue("boss dmg receive mul", (float)_DataHrGP.percentReduceBossDmg / 100, true);
        _attrGr.SetBaseValue("crit dmg receive mul", (float)_DataHrGP.percentReduceCritDmg / 100, true);
        _attrGr.SetBaseValue("physical dmg mul", 1, true);
        _attrGr.SetBaseValue("magical dmg mul", 1, true);

        // them chi so theo mau so 
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        // Covers six skills. lvlSk is 1-based while SetLevel is 0-based, so lvlSk 3 sets level 2;
        // a 0 locks the skill instead.
        for (int i = 0; i < 6; i++)
        {
            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                ISkillEngine _isk = ObjHero.GetComponent<ISkillEngine>();
                if (_isk != null && _isk.GetSkillById(i) != null)
                    _isk.GetSkillById(i).IsLocked = true;
            }
        }
    }

    /// <summary>
    /// Sets the boss's hp attribute to Hpmax; the saved remaining health is applied later in
    /// EndReadyGo. The boss gets skin 3, add_speed 100, a hurt chance of 0.05 against the heroes'
    /// 0.15, and level 5 on all six skills.
    /// </summary>
    void SetDataHeroCompetitor(GameObject ObjHero, float Hp, int atk, float crit, float spd, float armor, float antiMagic, float dodge)
    {
        ObjHero.GetComponent<StatusEngine>().NegativeStatusDurationMul = 0.5f;
        var _attrGr = ObjHero.GetComponent<AttributeGroup>();

        _attrGr.SetBaseValue("hp", Hpmax, true);
        _attrGr.SetBaseValue("attack", atk, true);
        _attrGr.SetBaseValue("crit", crit / 100, true);
        _attrGr.SetBaseValue("speed", spd, true); // Clean Speed
        _attrGr.SetBaseValue("armor", armor, true);
        _attrGr.SetBaseValue("evasion", dodge / 100, true);
        _attrGr.SetBaseValue("antimagic", antiMagic / 100, true);
        _attrGr.SetBaseValue("cd mod", 0, true);
        _attrGr.SetBaseValue("add_speed", 100 , true);
        _attrGr.SetBaseValue("hurt chance", 0.05f, true);
        _attrGr.SetBaseValue("physical dmg mul", 1, true);
        _attrGr.SetBaseValue("magical dmg mul", 1, true);
        // them chi so theo mau so 
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(3);
        for (int i = 0; i < 6; i++)
        {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, 5);
        }
    }

    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;

        isCrit = true;
    }
    /// <summary>
    /// Spawns an evade text above the defender and a miss text above the attacker, each with a
    /// small random offset and rising 0.8 units over 0.5 seconds.
    /// </summary>
    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;

        GameObject _objectEvade = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0), Quaternion.identity);

        _objectEvade.transform.DOMoveY(_objectEvade.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear); // toa do + 0.8f, 0.5f time thuc thi
        GameObject _objectMiss = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0), Quaternion.identity);

        _objectMiss.transform.DOMoveY(_objectMiss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear); // toa do + 0.8f, 0.5f time thuc thi

    }

    /// <summary>
    /// The crit flag is read and cleared before any check, so even an ignored hit (null defender,
    /// damage of 1 or less, or an invincible defender) uses it up. Team 0 shows player damage text;
    /// every other team shows crit or normal enemy text.
    /// </summary>
    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        bool wasCrit = isCrit;
        isCrit = false;
        if (_def == null) return;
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
                }
                else
                {
                    InstanceText(_def.transform, _prefab.textDmgEnemiesFly, dmg);
                }
            }
        }

    }

    /// <summary>
    /// Loops over the label count and indexes heroesBattle by the same i, so heroesBattle needs at
    /// least as many entries as there are labels.
    /// </summary>
    void SetTextLevel()
    {
        for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
        {
            if(GameManager.heroesBattle[i] != -1)
            {
                _prefab.TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
            }
        }
    }

    /// <summary>
    /// While GameManager.AllHeroes has entries, only the controlled hero's death moves control to
    /// another hero. When it is empty, the camera falls back to this object and the loss screen
    /// follows after four seconds.
    /// </summary>
    void ChangeControlAndLose(EventParam param)
    {
        GameObject ObjectAc = param.data as GameObject;
        if(GameManager.AllHeroes.Count > 0)
        {
            if (ObjectAc == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = this.transform;
            isWin = false;
            Lose(4f);
        }

    }

    /// <summary>
    /// Advances idHrControl and recurses past null or dead slots; for example, from slot 0 with
    /// slot 1 dead it moves to slot 2. It never goes back, and past the last slot it only moves the
    /// camera to this object.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                idHrUse = _allheroes[idHrControl].GetComponent<Actor>().Id;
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
            _cam1.CameraTargets[0].TargetTransform = this.transform;

        }
    }

    /// <summary>
    /// Applies the current auto settings, the main-hero status and the camera to the new hero; the
    /// previous hero's input is not changed here.
    /// </summary>
    void checkWhenChangePlayer(int number)
    {
        // ngan player xuat hien
        _PlayerMain = _allheroes[number];
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    void CompetitorDeath(EventParam param)
    {
        if (checkListEnemyDie())
        {
            ShowUIWin();
        }
    }

    /// <summary>
    /// Walks backwards so that RemoveAt doesn't skip the next entry, dropping null or inactive
    /// enemies; it returns true once none are left.
    /// </summary>
    bool checkListEnemyDie()
    {
        bool a = false;
        for (int i = GameManager.AllEnemies.Count - 1; i >= 0; i--)
        {
            if (GameManager.AllEnemies[i] == null || GameManager.AllEnemies[i].activeInHierarchy == false)
            {
                GameManager.AllEnemies.RemoveAt(i);
            }
        }

        if (GameManager.AllEnemies.Count == 0)
        {
            a = true;
        }
        return a;
    }

    public void MakeWinHeroes()
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _acl = _allheroes[i].GetComponent<Actor>();
                if (!_acl.Die)
                {
                    _acl.Win = true;
                }
            }
        }
    }

    /// <summary>
    /// A win reports the whole starting health as damage and leaves the saved HP table unchanged;
    /// the clear screen follows after two seconds.
    /// </summary>
    public void ShowUIWin()
    {
        if (!isWinLose)
        {
            isWinLose = true;
            isWin = true;
            dmgLost = hpStart;
            MakeWinHeroes();
            StartCoroutine(ShowUIClear(2));
        }
    }

    /// <summary>
    /// Stores the boss's current health in the table for this type and level so the next attempt
    /// resumes from it. For example, hpStart 9,000,000 with 6,500,000 left reports 2,500,000.
    /// Surviving enemies are marked Win and surviving heroes get their input back.
    /// </summary>
    public void Lose(float _time)
    {
        if (!isWinLose)
        {
            isWinLose = true;
            isWin = false;
            hpCurrent = (int)_enemyActors[0].Health.CurrentHealth;
            switch ((int)GameManager.typeBossEvent)
            {
                case 0:
                    GameManager.HPBossEvent1[(int)GameManager.levelBossEvent1] = hpCurrent;
                    break;
                case 1:
                    GameManager.HPBossEvent2[(int)GameManager.levelBossEvent2] = hpCurrent;
                    break;
                case 2:
                    GameManager.HPBossEvent3[(int)GameManager.levelBossEvent3] = hpCurrent;
                    break;
            }

            dmgLost = hpStart - hpCurrent;

            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                if (GameManager.AllEnemies[i] != null && GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                {
                    Actor _acl = GameManager.AllEnemies[i].GetComponent<Actor>();
                    if (!_acl.Die)
                    {
                        _acl.Win = true;
                    }
                }

            }

            for (int i = 0; i < GameManager.AllHeroes.Count; i++) // active con cac nhan vat khac
            {
                if (GameManager.AllHeroes[i] != null && GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                {
                    Actor _acOther = GameManager.AllHeroes[i].GetComponent<Actor>();
                    if (!_acOther.Die)
                    {
                        _acOther.PlayerInput.Active = true;
                    }

                }
            }

            HideBtnSettingAndMission();

            StartCoroutine(ShowUIClear(_time));
        }

    }

    /// <summary>
    /// Waits with scaled time, then builds the clear screen under pointMid with the result, the
    /// damage and the remaining whole seconds.
    /// </summary>
    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        var stclear = Instantiate(_clearUI);
        var systemclear = stclear.GetComponent<SystemClearBossEvent>();
        systemclear.pointParent = this.pointMid;
        systemclear.isWin = isWin;
        systemclear.damage = dmgLost;
        systemclear._time = (int)curTimeBattle;
        SetChild(stclear);
    }

    /// <summary>
    /// Type 0 adds Hp as flat health to every living hero; any other type treats Hp as a percent of
    /// each hero's max health.
    /// </summary>
    public void BuffHpAllHero(int type,int Hp,bool isNextWave)
    {
        Actor _ac;
        for (int i = 0; i < maxHeroesBattle; i++) // active con cac nhan vat khac
        {
            if (_allheroes[i] != null)
            {
                _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    if(type == 0)
                    {
                        BuffHP(_ac, Hp, false);
                    }
                    else
                    {
                        BuffPercent(_ac, Hp, 1);
                    }
                    
                }
            }
        }
    }

    void BuffPercent(Actor _ac, int percent,int type)
    {
        int valueHealth = 0;
        // For example, a max health of 5000 and percent 20 gives 1000; the result is truncated by
        // the int cast.
        valueHealth = (int)(_ac.Health.MaxHealth * percent / 100);
        BuffHP(_ac, valueHealth, false);
    }

    /// <summary>
    /// Adds the health, then shows the buff status and a heal text for the same amount.
    /// </summary>
    public void BuffHP(Actor _ac, int _hp,bool isSteal)
    {
        if(!isSteal)
        {
            _ac.Health.CurrentHealth += _hp;
        }
        else
        {
            _ac.Health.CurrentHealth += _hp;
        }
        _ac.StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }

    /// <summary>
    /// Setting timeScale to 0 also stops the timer, because Update subtracts the scaled deltaTime.
    /// </summary>
    public void OnclickPause()
    {
        Time.timeScale = 0;
        _showUI.ShowUIPauseBossEvent();
    }

    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoAttackMode();
    }

    /// <summary>
    /// Sprite index 0 shows auto attack off and index 1 shows it on; the input mode is then
    /// reapplied to the controlled hero.
    /// </summary>
    void SetImageAutoAttackMode()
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
    /// Auto skill takes priority and turns off both manual and semi-auto input. Otherwise auto
    /// attack gives semi-auto, and with neither mode the hero is fully manual.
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
    /// Hides the auto toggles and the settings button once the fight has ended in a loss.
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        _prefab.btnSetting.SetActive(false);
    }

    /// <summary>
    /// Resets local position and scale after parenting, so the clear screen sits centred on
    /// pointMid at its prefab size.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Spawns the text with a random offset above the target and shows the value rounded up, so
    /// 12.1 displays as 13.
    /// </summary>
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        var text = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        text.transform.SetParent(pointCanvasText);
        text.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    /// <summary>
    /// idPreset indexes the shake presets list directly; an index outside that list throws.
    /// </summary>
    public void ShakeCamera(int idPreset)
    {
        var preset = ProCamera2D.ProCamera2DShake.Instance.ShakePresets[idPreset];
        ProCamera2D.ProCamera2DShake.Instance.Shake(preset);
    }
}
