using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Firebase.Analytics;
using Framework.Attributes;
using Framework.Character;
using Framework.Item;
using Framework.Pet;
using Framework.Skill;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIArena of gameplay arena
/// </summary>
public class UIArena : MonoBehaviour
{

    /// <summary>
    /// Image of the start panel that fades out when the battle begins
    /// </summary>
    [SerializeField]
    private Image startPanel;

    /// <summary>
    /// Sprite of the red hp bar
    /// </summary>
    [SerializeField]
    private Sprite _redHPBar;


    /// <summary>
    /// Array of GameObjects of all the heroes
    /// </summary>
    public GameObject[] AllPlayer;

    /// <summary>
    /// GameObject of the main hero
    /// </summary>
    public GameObject _PlayerMain;


    // holds array of all heroes in the game
    private GameObject[] _allheroes = new GameObject[3];

    // max number of heroes in the battle
    private int maxHeroesBattle;

    // current time in battle
    private float curTimeBattle = 90;

    // int count for tweening
    private int count;

    // id of hero who player wants to control this time
    private int idHrControl;

    // hero who player uses now
    private int idHrUse;

    /// <summary>
    /// Array of the y positions of heroes' spawned position
    /// </summary>
    private float[] posY = new float[] { -1.25f, -3.25f, 0.75f };

    /// <summary>
    /// Transform that is in the middle position of the screen
    /// </summary>
    public Transform pointMid;

    /// <summary>
    /// Transform that will contain the spawned obstacles
    /// </summary>
    public Transform pointObstacle;

    /// <summary>
    /// Transform that will contain the spawned texts like floating number, evade text, miss text, etc...
    /// </summary>
    public Transform pointCanvasText;

    /// <summary>
    /// Is the game end
    /// </summary>
    public bool isWinLose;

    /// <summary>
    /// Is a hit leading to critical damage
    /// </summary>
    private bool isCrit;


    /// <summary>
    /// Is game in ready go mode
    /// </summary>
    public bool isReadyGo = true;


    /// <summary>
    /// Joystick GameObject
    /// </summary>
    public ETCJoystick _joystick;

    /// <summary>
    /// The camera reference
    /// </summary>
    public ProCamera2D _cam1;

    /// <summary>
    /// Control all data of the heroes in the gameplay
    /// </summary>
    public SetDataHeroesGamePlay _DataHrGP;

    /// <summary>
    /// Control the ready go in the middle the screen
    /// </summary>
    public RunReadyGo _RunReadyGo;

    /// <summary>
    /// Control skill prefabs and skill cd
    /// </summary>
    public SetSkillGamePlay _setSkill;

    /// <summary>
    /// Control talent in the gameplay
    /// </summary>
    public SetTalent _setTalent;

    /// <summary>
    /// Control the timer text in the battle
    /// </summary>
    public SetTextTimeBattle _setText;

    /// <summary>
    /// Control all static variables to default in this class
    /// </summary>
    public ResetStaticInGamePlay _resetStatic;

    /// <summary>
    /// Control all gameplay prefabs in the battle (hp bar, stun bar, freeze bar, etc)
    /// </summary>
    public PrefabGamePlay _prefab;

    /// <summary>
    /// Array of enemies in the arena
    /// </summary>
    private Actor[] _enemyActors;

    /// <summary>
    /// Data of the competitor
    /// </summary>
    private DataUserArena _dataCompetitor;

    /// <summary>
    /// Team info of the competitor
    /// </summary>
    private InfoTeamArena _teamInfoArena;

    /// <summary>
    /// Talent of the competitor
    /// </summary>
    private TalentArena _talentArena;


    /// <summary>
    /// Is the player win in the battle
    /// </summary>
    private bool isWin;

    /// <summary>
    /// GameObject will be spawned to clear the UI after a battle
    /// </summary>
    private GameObject _clearUI;

    /// <summary>
    /// The UI Show button
    /// </summary>
    public ShowUI _showUI;

    /// <summary>
    /// The starting cooldown percentage
    /// </summary>
    [SerializeField, Range(0, 1)]
    private float _startingCooldownPercentage = 0.5f;

    /// <summary>
    /// The maximum starting cooldown
    /// </summary>
    [SerializeField, Range(0, 100)]
    private float _maxStartingCooldown = 20;

    #region RegisterCallback 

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
    #endregion

    #region Awake/Start/Update
    void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null)
        {
            return;
        }

        Actor actor = actorGO.GetComponent<Actor>();
        if (actor != null)
        {
            actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        }

        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }
    void Awake()
    {
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearArena");
        _enemyActors = new Actor[3];
        _dataCompetitor = DataController._DataCompetitor;
        _teamInfoArena = JsonUtility.FromJson<InfoTeamArena>(_dataCompetitor.teamInfo);
        _talentArena = JsonUtility.FromJson<TalentArena>(_dataCompetitor.talent);
    }
    void Start()
    {
        _resetStatic.ResetStatic();
        int num = Random.Range(0, 3);
        switch (num)
        {
            // Background0
            case 0:
                SetSound("Map0");
                break;
            // Background1
            case 1:
                SetSound("Map1");
                break;
            // Background2
            case 2:
                SetSound("Map2");
                break;

        }
        InstancePlayerNormal();
        SetTextLevel();
        InstanceEnemy();

        SetImageAutoAttackMode();
        SetImageAutoSkillMode();
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);

        ReadyGo();

        startPanel.gameObject.SetActive(true);
        LeanTween.value(1, 0, 1).setOnUpdate(((value) =>
        {
            Color color = startPanel.color;
            color.a = value;
            startPanel.color = color;
        }));
    }
    /// <summary>
    /// Call function CoundownReadyGo and run Readygo
    /// </summary>
    void ReadyGo()
    {
        StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
    }

    /// <summary>
    /// The ready to go arena battle
    /// </summary>
    /// <returns>Wait for 2 seconds in ready go scene to start the gameplay battle</returns>
    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2f);
        isReadyGo = false;
        // swap to the defined enemies
        for (int i = 0; i < _enemyActors.Length; i++)
        {
            if (_enemyActors[i] != null)
            {
                _enemyActors[i].SwapTeam();
            }
        }
        // set talent for the player
        _setTalent.SetTalentHeroesArena(_talentArena.talentAttack, _talentArena.talentDefense, _talentArena.talentSupport);
    }

    /// <summary>
    /// Set the sound for battle
    /// </summary>
    /// <param name="_text">Clip name</param>
    void SetSound(string _text)
    {
        if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }

    // Update is called once per frame
    // Control the timer in the battle
    void Update()
    {
        if ((!isWinLose) && (!isReadyGo))
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            if (curTimeBattle <= 0 && (!isWinLose))
            {
                curTimeBattle = 0;
                Lose(1f);
            }
        }
    }
    #endregion

    #region SpawnedGameObject
    /// <summary>
    /// Instance player in the battle
    /// </summary>
    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo heroinfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                SkillVariation[] skillVariation = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
                for (int j = 0; j < skillVariation.Length; j++)
                {
                    if (heroinfo.heSk[j] != SkillTypeU.Normal)
                    {
                        skillVariation[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        skillVariation[j].CurrentVariationId = 0;
                    }
                }

                Vector3 spawnPosition = new Vector3(maxHeroesBattle == 0 ? -4 : -5, posY[maxHeroesBattle], 0);
                GameObject hr = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], spawnPosition, Quaternion.identity);
                _allheroes[maxHeroesBattle] = hr;
                Actor player = hr.GetComponent<Actor>();

                player.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                SetDataHero(hr, GameManager.heroesBattle[i]);
                GameManager.AllHeroes.Add(hr);

                PetManager.Instance.AddTeamMember(player, 0);

                player.Health.Invincible = false;

                PathFinder path = hr.GetComponent<PathFinder>();
                MovementEngine move = hr.GetComponent<MovementEngine>();
                move.SyncGraphicDirection(Vector3.right);

                // Bound
                SetBoundStart(path);
                SetBoundStart(move);

                player.PlayerInput.Active = false;

                ItemManager.Instance.AddItem(player, _DataHrGP.idRedItem);
                // set to designated position, swap player control to the targeted heroes
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = hr;
                    player.PlayerInput.Active = true;

                    SetEffMainHero();

                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }

                if (player.SkillEngine.GetSkillById(6) != null)
                {
                    player.SkillEngine.GetSkillById(6).Cooldown = 5;
                }

                for (int j = 0; j <= 2; j++)
                {
                    var skill = player.SkillEngine.GetSkillById(j);
                    skill.StartingCooldown = Mathf.Clamp(skill.Cooldown * _startingCooldownPercentage, 0, _maxStartingCooldown);
                }

                maxHeroesBattle++;
                _prefab._healthBars[i].Initialize(player);
                _prefab._statusBars[i].Initialize(player);
                _setSkill._actors[i] = player;
            }
        }
        PetManager.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>(), 0);

        _setSkill.InitPlayerMain(_PlayerMain);
    }

    /// <summary>
    /// Instance enemies in the battle
    /// </summary>
    void InstanceEnemy()
    {

        for (int i = 0; i < _teamInfoArena.heroesBattle.Length; i++)
        {
            if (_teamInfoArena.heroesBattle[i] != -1)
            {
                SkillVariation[] skillVariation = AllPlayer[_teamInfoArena.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();

                for (int j = 0; j < skillVariation.Length; j++)
                {
                    if (_teamInfoArena.InfoHero[i].heroInfo.heSk[j] != SkillTypeU.Normal)
                    {
                        skillVariation[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        skillVariation[j].CurrentVariationId = 0;
                    }
                }

                Vector3 spawnPosition = new Vector3(i == 0 ? 4 : 5, posY[i], 0);
                GameObject hr = PoolFactory.Spawn(AllPlayer[_teamInfoArena.heroesBattle[i]], spawnPosition, Quaternion.identity);
                Actor actor = hr.GetComponent<Actor>();
                _enemyActors[i] = actor;
                actor.SetHPBarSprite(_redHPBar);

                actor.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);

                SetDataHeroCompetitor(hr, _teamInfoArena.heroesBattle[i], _teamInfoArena.InfoHero[i].levelHero, _talentArena,
                    HeroInfo.Create(_teamInfoArena.InfoHero[i].heroInfo), ItemController.CreateList(_teamInfoArena.InfoHero[i].listItem));
                GameManager.AllEnemies.Add(hr);

                PetManager.Instance.AddTeamMember(actor, 1);

                actor.Health.Invincible = false;

                ItemManager.Instance.AddItem(actor, _DataHrGP.idRedItem);

                PathFinder path = hr.GetComponent<PathFinder>();
                MovementEngine move = hr.GetComponent<MovementEngine>();
                path.SyncGraphicDirection(Vector3.left);

                SetBoundStart(path);
                SetBoundStart(move);

                actor.PlayerInput.Active = false;

                if (actor.SkillEngine.GetSkillById(6) != null)
                {
                    actor.SkillEngine.GetSkillById(6).Cooldown = 5;
                }

                for (int j = 0; j <= 2; j++)
                {
                    var skill = actor.SkillEngine.GetSkillById(j);
                    skill.StartingCooldown = Mathf.Clamp(skill.Cooldown * _startingCooldownPercentage, 0, _maxStartingCooldown);
                }

            }
        }
        PetManager.Instance.SpawnPet(_teamInfoArena.idPet, _enemyActors[0], 1);
    }
    #endregion

    #region Set Data Gameplay

    /// <summary>
    /// Set effect of the main hero
    /// </summary>
    void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(
                this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusMainHero, false);
        }
    }

    /// <summary>
    /// Set player bound in gameplay
    /// </summary>
    /// <param name="_move">Move of the player</param>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 6;
        _move.MovementBound.XLow = -6;
        _move.MovementBound.YHigh = 2.2f;
        _move.MovementBound.YLow = -4.4f;
    }

    /// <summary>
    /// Set all data for the player
    /// </summary>
    /// <param name="ObjHero">Hero GameObject which will be controlled</param>
    /// <param name="idHr">Id hero in the game</param>
    void SetDataHero(GameObject ObjHero, int idHr)
    {
        _DataHrGP.SetDataInfo(idHr);

        StatusEngine se = ObjHero.GetComponent<StatusEngine>();
        se.NegativeStatusDurationMul = 0.5f; // 50% status resistance
        AttributeGroup group = ObjHero.GetComponent<AttributeGroup>();

        group.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        group.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        group.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f, true);
        group.SetBaseValue("speed", _DataHrGP.speedTrust, true);
        group.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        group.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        group.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f, true);
        group.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f + 0.3f, true);
        group.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f, true);
        group.SetBaseValue("add_speed", _DataHrGP.speed, true);
        group.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f, true);
        group.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f, true);
        group.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f - 0.6f, true);
        group.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f, true);
        group.SetBaseValue("hurt chance", 0.15f, true);
        group.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f, true);
        group.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f, true);
        group.SetBaseValue("physical dmg mul", 1.0f, true);
        group.SetBaseValue("magical dmg mul", 1.0f, true);

        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        for (int i = 0; i < 6; i++)
        {
            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                ISkillEngine skillEngine = ObjHero.GetComponent<ISkillEngine>();
                if (skillEngine != null && skillEngine.GetSkillById(i) != null)
                {
                    skillEngine.GetSkillById(i).IsLocked = true;
                }
            }
        }
    }

    /// <summary>
    /// Set all data for the competitor
    /// </summary>
    /// <param name="ObjHero">Hero GameObject which will be controlled</param>
    /// <param name="idHrBot">Id hero in the game</param>
    /// <param name="levelHeroBot">Level hero in the game</param>
    /// <param name="_talentBot">Talent of the competitor</param>
    /// <param name="_hrInfoBot">Info of the hero</param>
    /// <param name="_listItemBot">Items which will be used in the battle</param>
    void SetDataHeroCompetitor(GameObject ObjHero, int idHrBot, int levelHeroBot,
        TalentArena _talentBot, HeroInfo _hrInfoBot, List<ItemController> _listItemBot)
    {
        _DataHrGP.SetDataCompetitor(idHrBot, levelHeroBot, _talentBot, _hrInfoBot, _listItemBot);

        StatusEngine se = ObjHero.GetComponent<StatusEngine>();
        se.NegativeStatusDurationMul = 0.5f; // 50% status resistance
        AttributeGroup group = ObjHero.GetComponent<AttributeGroup>();

        group.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        group.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        group.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f, true);
        group.SetBaseValue("speed", _DataHrGP.speedTrust, true);
        group.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        group.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        group.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f, true);
        group.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f + 0.3f, true);
        group.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f, true);
        group.SetBaseValue("add_speed", _DataHrGP.speed, true);
        group.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f, true);
        group.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f, true);
        group.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f - 0.6f, true);
        group.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f, true);
        group.SetBaseValue("hurt chance", 0.15f, true);
        group.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f, true);
        group.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f, true);
        group.SetBaseValue("physical dmg mul", 1.0f, true);
        group.SetBaseValue("magical dmg mul", 1.0f, true);


        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        for (int i = 0; i < 6; i++)
        {
            if (_hrInfoBot.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _hrInfoBot.lvlSk[i] - 1);
            }
            else
            {
                ISkillEngine skillEngine = ObjHero.GetComponent<ISkillEngine>();
                if (skillEngine != null && skillEngine.GetSkillById(i) != null)
                {
                    skillEngine.GetSkillById(i).IsLocked = true;
                }
            }
        }
    }
    #endregion


    #region CallBackMess
    /// <summary>
    /// Control when an attack is crit
    /// </summary>
    /// <param name="_attacker">Attacker</param>
    /// <param name="_def">Who defends</param>
    void OnCrit(Actor _attacker, Actor _def)
    {
        if ((_def == null) || (_attacker == null))
        {
            return;
        }
        isCrit = true;
    }

    /// <summary>
    /// Control when an attack is evasion
    /// </summary>
    /// <param name="_attacker">Attacker</param>
    /// <param name="_def">Who defends</param>
    void OnEvade(Actor _attacker, Actor _def)
    {
        if ((_def == null) || (_attacker == null))
        {
            return;
        }
        GameObject ghost = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        ghost.transform.DOMoveY(ghost.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);

        GameObject miss = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        miss.transform.DOMoveY(miss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);

    }

    /// <summary>
    /// Control when a attack is dealt
    /// </summary>
    /// <param name="_attacker">Attacker</param>
    /// <param name="_def">Who defends</param>
    /// <param name="dmg">Damage</param>
    /// <param name="idSkill">Skill id</param>
    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        if (_def == null)
        {
            return;
        }

        if ((dmg > 1) && (!_def.Health.Invincible))
        {
            // player got hit
            if (_def.TeamId == 0)
            {
                InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);

            }
            // enemy got hit
            else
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
        isCrit = false;
    }
    #endregion

    #region Gameplay Controller

    /// <summary>
    /// Set the level hero text
    /// </summary>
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

    /// <summary>
    /// Control the player and end game
    /// </summary>
    void ChangeControlAndLose(EventParam param)
    {
        GameObject ObjectControl = param.data as GameObject;

        if (GameManager.AllHeroes.Count > 0)
        {
            if (ObjectControl == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            // don't let the character moves to the found hero animation to irrirate player when they lose
            _cam1.CameraTargets[0].TargetTransform = this.transform;

            if (!isWinLose)
                isWin = false;
            Lose(4f);
        }
    }

    /// <summary>
    /// Change the control in the battle arena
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
    /// Control hero when change character control in battle
    /// </summary>
    /// <param name="number">The number of hero in the array hero control</param>
    void checkWhenChangePlayer(int number)
    {
        _PlayerMain = this._allheroes[number];
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }

    /// <summary>
    /// Make the actor game objects to win when all enemies die and all player characters still alive
    /// </summary>
    public void MakeWinHeroes()
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor actor = _allheroes[i].GetComponent<Actor>();
                if (!actor.Die)
                {
                    actor.Win = true;
                }
            }
        }
    }

    /// <summary>
    /// Show UI win the battle
    /// </summary>
    public void ShowUIWin()
    {
        if (!isWinLose)
        {
            isWinLose = true;
            isWin = true;
            MakeWinHeroes();
            StartCoroutine(ShowUIClear(2f));
        }
    }

    /// <summary>
    /// Check wether a competitor's character is dead
    /// </summary>
    /// <returns>true if and only if all enemies is dead, false otherwise</returns>
    bool checkListEnemyDie()
    {
        bool check = false;
        for (int k = GameManager.AllEnemies.Count - 1; k >= 0; --k)
        {
            if (GameManager.AllEnemies[k] == null || (!GameManager.AllEnemies[k].activeInHierarchy))
            {
                GameManager.AllEnemies.RemoveAt(k);
            }
        }
        if (GameManager.AllEnemies.Count == 0)
        {
            check = true;
        }
        return check;
    }

    /// <summary>
    /// Control when a competitor's hero dies
    /// </summary>
    /// <param name="param">Event data</param>
    void CompetitorDeath(EventParam param)
    {
        if (checkListEnemyDie())
        {
            ShowUIWin();
        }
    }
    #endregion

    /// <summary>
    /// Win/Lose of the game
    /// </summary>
    /// <param name="_time">Delay before showing the clear UI</param>
    public void Lose(float _time)
    {
        if (!isWinLose)
        {
            isWinLose = true;
            isWin = false;
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                if (GameManager.AllEnemies[i] != null && GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                {
                    Actor actor = GameManager.AllEnemies[i].GetComponent<Actor>();
                    if (!actor.Die)
                    {
                        actor.Win = true;
                    }
                }
            }
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (GameManager.AllHeroes[i] != null && GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                {
                    Actor actor = GameManager.AllHeroes[i].GetComponent<Actor>();
                    if (!actor.Die)
                    {
                        actor.PlayerInput.Active = true;
                    }
                }
            }
            HideBtnSettingAndMission();
            StartCoroutine(ShowUIClear(_time));
        }
    }

    /// <summary>
    /// Show the UIClear after current battle end
    /// </summary>
    /// <param name="_Time">Time to spawn the UIclear</param>
    /// <returns></returns>
    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stclear = Instantiate(_clearUI);
        SystemClearArena systemclear = stclear.GetComponent<SystemClearArena>();
        systemclear.pointParent = pointMid;
        systemclear.isWin = isWin;
        SetChild(stclear);
    }

    /// <summary>
    /// Buff the hp of the player before battle with a certain value
    /// </summary>
    /// <param name="type">Type of buff</param>
    /// <param name="Hp">Value of hp buffed</param>
    /// <param name="isNextWave">Is next wave mode</param>
    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor actor = _allheroes[i].GetComponent<Actor>();
                if (!actor.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(actor, Hp, false);
                    }
                    else
                    {
                        BuffPercent(actor, Hp, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Buff the hp of the player before battle with a percentage
    /// </summary>
    /// <param name="_ac">Actor is buffed</param>
    /// <param name="percent">Percent to buff</param>
    /// <param name="type">Type of buff</param>
    void BuffPercent(Actor _ac, int percent, int type)
    {
        int valueBuff = 0;
        valueBuff = (int)(_ac.Health.MaxHealth * percent / 100f);
        BuffHP(_ac, valueBuff, false);
    }

    /// <summary>
    /// Buff hp for player
    /// </summary>
    /// <param name="_ac">Actor is buffed</param>
    /// <param name="_hp">Hp to buff</param>
    /// <param name="isSteal">Is life steal</param>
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

        _ac.StatusEngine.AddStatus(this.gameObject, this.gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);

        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }

    /// <summary>
    /// Set pause button in the middle of battle
    /// </summary>
    public void OnclickPause()
    {
        Time.timeScale = 0;
        _showUI.ShowUIPauseArena();
    }

    /// <summary>
    /// Control the auto attack mode
    /// </summary>
    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoAttackMode();
    }

    /// <summary>
    /// Set image auto attack mode in battle
    /// </summary>
    void SetImageAutoAttackMode()
    {
        PlayerInput player = _PlayerMain.GetComponent<PlayerInput>();
        if (!GameManager.isAuto)
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[0];
        }
        else
        {
            _prefab.ImageAutoAttackMode.sprite = _prefab.spriteAutoModeAttack[1];
        }
        checkAuto(player);
        _prefab.ImageAutoAttackMode.SetNativeSize();
    }
    /// <summary>
    /// Control the auto skill mode
    /// </summary>
    public void OnclickAutoModeSkill()
    {
        GameManager.isAutoSkill = !GameManager.isAutoSkill;
        SetImageAutoSkillMode();
    }

    /// <summary>
    /// Set image auto skill mode in battle
    /// </summary>
    void SetImageAutoSkillMode()
    {
        PlayerInput player = _PlayerMain.GetComponent<PlayerInput>();
        if (!GameManager.isAutoSkill)
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[0];
        }
        else
        {
            _prefab.ImageAutoSkillMode.sprite = _prefab.spriteAutoModeSkill[1];
        }
        checkAuto(player);
        _prefab.ImageAutoSkillMode.SetNativeSize();
    }

    /// <summary>
    /// Check when change the mode of player
    /// </summary>
    /// <param name="_plInput">Player in battle</param>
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
    /// Deactive btn setting and mission
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        _prefab.btnSetting.SetActive(false);
    }

    /// <summary>
    /// Set the child for UI arena
    /// </summary>
    /// <param name="child">UIArena GameObject</param>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

    #region FloatNumDamage
    /// <summary>
    /// Instance text when combat in the gameplay battle
    /// </summary>
    /// <param name="pos">Layout that will contain the spawned text</param>
    /// <param name="_prefabText">Text prefab which will be spawned</param>
    /// <param name="value">Value will be set in the spawned text</param>
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        GameObject ghost = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        ghost.transform.SetParent(pointCanvasText);
        ghost.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    /// <summary>
    /// Shake the camera when player's skills attack the enemies
    /// </summary>
    /// <param name="idPreset">Camera preset's id</param>
    public void ShakeCamera(int idPreset)
    {
        ShakePreset shake = ProCamera2DShake.Instance.ShakePresets[idPreset];
        ProCamera2DShake.Instance.Shake(shake);
    }

    #endregion

}
