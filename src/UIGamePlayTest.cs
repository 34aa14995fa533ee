/*
 * Runs one battle scene. On Start it loads the chosen hero prefabs, applies the stage's challenge
 * modifiers, builds the background and obstacles, spawns the team (plus the slot-4 support hero,
 * or a companion team on negative tutorial stages) and walks the heroes to the start line before a
 * ready-go countdown starts the fight. Waves follow a fixed cycle: a cleared wave shows the go
 * prompt, MovePlayer runs every living hero 9.2 units right while the camera bounds slide the same
 * distance, and the shared count counter releases the next wave only after every runner and the
 * camera slide have finished. Global messages for hits, crits, evades, casts, runes and fruit
 * drive floating text, healing and mission events, and kill experience is tweened onto the level
 * bars and can level a hero up mid-battle. Update runs the battle timer and a single ghost spawn;
 * a timeout or the last hero dying ends in Lose, while MakeWinHeroes and ShowUIWin handle victory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Character;
using TelraNor.EventSystem;
using DarkTonic.MasterAudio;
using Framework.Pet;
using Framework.Util;
using Framework.PathFinding;
using Framework.Item;
using Framework.Skill;
using Framework.Attributes;

/// <summary>
/// Scene controller for the battle's heroes, wave flow, tutorial steps and end screens. Most
/// methods read or write static GameManager state, so the order of steps in Start matters:
/// challenges are set before heroes spawn, and heroes must exist before the auto-mode images are
/// refreshed, because those methods read _PlayerMain.
/// </summary>
public class UIGamePlayTest : MonoBehaviour
{
    /// <summary>
    /// Indexed by hero id, not by team slot. Start sizes it to GameManager.levelHero.Length, and
    /// the entries for heroes not taking part stay null.
    /// </summary>
    public GameObject [] AllPlayer;
    public GameObject[] bgIconHero, textGoldGemSoul;
    /// <summary>
    /// Team slots 0..2 in spawn order, with slot 0 controlled at the start. maxHeroesBattle is the
    /// next free slot, so it also counts how many slots have been filled.
    /// </summary>
    public GameObject[] _allheroes = new GameObject[3];
    public GameObject LetGo,TimeMission,_PlayerMain;
	public GameObject HandMove;
	public GameObject _MissionGP;

    /// <summary>
    /// Per mission slot: 1 once completed and 0 after a failure. Both the win screen and the lose
    /// screen copy these values.
    /// </summary>
    public int[] isFinishMission = new int[3];
    /// <summary>
    /// Progress value per mission slot, written by the mission callbacks and by checkHealthLeader.
    /// </summary>
    public int[] progressMissionGP = new int[3];
	public GameObject bgTimeBattle,bgTutorial;
	GameObject tu;
	public Button BtnMission;
    public Image[] clipExpHero;
    public Sprite[] spriteAvarBoss;
    int maxHeroesBattle;
	public int crrStage;

    [HideInInspector]
    public bool isChallengeItem,isChallengeSkillPassive,isChallengeHp,isChallengeAtkSpd,isChallengeAtk,isChallengeSpd,isChallengeCrit,isChallengeArmor,isChallengeDodge;
    [HideInInspector]
    public int percentDesItem,percentDesHp,percentDesAtkSpd,percentDesAtk,percentDesSpd,percentDesCrit,percentDesArmor,percentDesDodge,percentHurt;
    /// <summary>
    /// count is shared by the intro run and the wave-change run: it is set to the number of heroes
    /// running and decremented as each one arrives (see CompleteStart and InstanceWave).
    /// idHrControl is the team slot currently under control and only moves forward.
    /// </summary>
    int count,idHrControl,idHrUse,countHr,perHP;
    /// <summary>
    /// _maxHpDie adds up the max HP of heroes that died, so the team health percentage in
    /// checkEventStage still counts them in its denominator.
    /// </summary>
    float maxHpAll,curHpall,_maxHpDie;
    /// <summary>
    /// NextWave is set while heroes walk to the next arena, and EndWaitNextWave ignores calls while
    /// it is set. isCrit carries a crit from OnCrit to the next OnGetHit.
    /// </summary>
    bool isStop,isChallengeCDSkill,isSkill2Assassin,isDesHpPerWave, NotRecoverHpWave,NextWave,isCrit;
    public bool isWinLose,isNotGhost;
    /// <summary>
    /// Stays true until the ready-go coroutine finishes. While it is set, Update neither runs the
    /// battle timer nor spawns ghosts.
    /// </summary>
    bool isReadyGo = true;
    /// <summary>
    /// Battle length in seconds. curTimeBattle counts down from it in Update, and reaching 0 loses
    /// the stage.
    /// </summary>
    public float curTimeBattle,timeBattle=300;
	/// <summary>
	/// a is the black overlay alpha used by FadeUp and FadeDown. timeSilent stays -1 unless a
	/// Silent challenge stores a duration, which Start then re-applies once heroes exist.
	/// </summary>
	float timeGhostBlack,timeGhostWhite,a=1,timeSilent=-1;
    public Transform pointMid,pointBG,Land,pointObstacle,pointCanvasText,BgTime,pointUpperLeft,pointTop,bgInfoStage,LowerRight;
    Transform Middle,After;
    StageInfo _stageInfo;
   
    public Text TextNameMap,TextStage;
    public ETCJoystick _joystick;
    public SpawnEnemiesTest _SpawnEnemy;
    public ProCamera2D _cam1;
    public ProCamera2DRooms _camRooms;
    public SetDataHeroesGamePlay _DataHrGP;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public SetTalent _setTalent;
    public PrefabGamePlay _prefab;
    public ResetStaticInGamePlay _resetStatic;
    Actor _dragon;
    GameObject _tut,_tutTalkingPrefab,_tutPrefab,_bgTut;
    bool isHaveGhost;
    List<Actor> _listObstacle;
    /// <summary>
    /// Run targets: posX is indexed by wave number and posY by team slot or runner order. Both
    /// arrays accept indexes 0..2 only.
    /// </summary>
    float[] posX = new float[] { -1f, 9f, 17.1f }, posY = new float[] { -0.3f, -1.5f, 0.9f };
    public RunReadyGo _RunReadyGo;
    /// <summary>
    /// Extra percent of max HP healed between waves, indexed by the support talent level at index 7
    /// (0..3). For example, level 2 adds 3 to the base 8, for 11% in total.
    /// </summary>
    int[] percentBuffTalent = new int[] { 0, 1, 3, 7 };
    float _posx;
    bool isComplete;

    Actor _actor;
    int countDieDie;

    GameObject _levelUpPrefab;
    /// <summary>
    /// Parity decides what the mission button does: an even count opens the panel and an odd count
    /// closes it.
    /// </summary>
    int countShowMis;
    public ShowUI _showUI;
    int energyStg;
    /// <summary>
    /// Current notification toast. While it exists, ShowNotifice ignores new requests.
    /// </summary>
    GameObject Noti;

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable. Adding a handler in one method
    /// without the other would leave a listener pointing at a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
		EventManager.RegisterListener("HeroKiller",ChangeControlAndLose);
		EventManager.RegisterListener("EatRune",BuffRune);
		EventManager.RegisterListener("EatFruit",EatFruit);
		EventManager.RegisterListener("NotificeItemsFull",FullItems);
		MissionGamePlayController.OnMissionCompleted += OnMissionCompleted;
		MissionGamePlayController.OnMissionFailed += OnMissionFailed;
		Messenger.AddListener<Actor,Framework.Skill.BaseSkill>("cast",OnCastSkill);
		Messenger.AddListener<Actor,Actor>("evade",OnEvade);
		Messenger.AddListener<Actor,Actor,float,int>("damresult",OnGetHit);
		Messenger.AddListener<Actor,Actor>("crit",OnCrit);
		Messenger.AddListener<GameObject,float>("buffh", OnBuffHealth);
		Messenger.AddListener<float>("pibh", OnPiwiBuff);
		Messenger.AddListener<Actor,bool>("lucr", OnLuckySkillDice);
    }
    void OnDisable()
    {
		EventManager.RemoveListener("HeroKiller",ChangeControlAndLose);
		EventManager.RemoveListener("EatRune",BuffRune);
		EventManager.RemoveListener("EatFruit",EatFruit);
		EventManager.RemoveListener("NotificeItemsFull",FullItems);	
		MissionGamePlayController.OnMissionCompleted -= OnMissionCompleted;
		MissionGamePlayController.OnMissionFailed -= OnMissionFailed;
		Messenger.RemoveListener<Actor,Framework.Skill.BaseSkill>("cast",OnCastSkill);
		Messenger.RemoveListener<Actor,Actor>("evade",OnEvade);
		Messenger.RemoveListener<Actor,Actor,float,int>("damresult",OnGetHit);
		Messenger.RemoveListener<Actor,Actor>("crit",OnCrit);
		Messenger.RemoveListener<GameObject,float>("buffh", OnBuffHealth);
		Messenger.RemoveListener<float>("pibh", OnPiwiBuff);
		Messenger.RemoveListener<Actor,bool>("lucr", OnLuckySkillDice);
    }
	/// <summary>
	/// GameManager.AllEnemies and AllHeroes are static, so they are emptied here and the next scene
	/// does not see this battle's objects.
	/// </summary>
	void OnDestroy() {
		GameManager.AllEnemies.Clear();
		GameManager.AllHeroes.Clear();
	}
	/// <summary>
	/// Handles the "buffh" message: it marks the actor with the HP-buff status, floats the healed
	/// amount and re-evaluates the HP missions. A null actor is ignored.
	/// </summary>
	void OnBuffHealth(GameObject actorGO, float diff) {
		if(actorGO==null) {
			return;
		}
		actorGO.GetComponent<Actor>().StatusEngine.AddStatus(gameObject,gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
		
		InstanceText(actorGO.transform,_prefab.textHpFly,diff);
		checkMissionHp();
	}
    /// <summary>
    /// Setup order: reset statics, load hero prefabs, read stage info and challenges, pick music,
    /// build the background, spawn heroes and the optional support hero. Then it starts either the
    /// stage timer and intro run (crrStage &gt;= 0) or the tutorial boss fight (negative stage).
    /// </summary>
    void Start()
    {
        _resetStatic.ResetStatic();
        AllPlayer = new GameObject[GameManager.levelHero.Length];
        // Before tutorial step 8 the first five prefabs are loaded by hero id, whatever the team
        // is, so the tutorial can spawn companions and the support hero by fixed ids.
        if (GameManager.Tutorial < 8)
        {
            _prefab.btnSetting.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                AllPlayer[i] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/"+GameManager.nameLoadResourceHeroes[i]) as GameObject;
            }
        }
        else
        {
            for (int i = 0; i < GameManager.heroesBattle.Length; i++)
            {
                if (GameManager.heroesBattle[i] != -1)
                {
                    AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/"+GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
                }
            }
            // The prefab at id 4 is also loaded for the support hero, which checkTutorialDragon
            // spawns while _saveSupportStartGame is below 2.
            if (GameManager._saveSupportStartGame < 2)
                AllPlayer[4] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/"+GameManager.nameLoadResourceHeroes[4]) as GameObject;
        }
		
		crrStage = (int)GameManager.stage;
		
		// _stageInfo is later handed to the win screen. checkEnergyListHero replaces it with the
		// info of whatever stage it checks.
		_stageInfo = DataController.GetStageInfoByIDStage(crrStage);
		SetChallenge();
		
		// Music is chosen per block of 12 stages. Stage 25 gives 25 / 12 = 2, so "Map2_N" plays.
		// Stages 60 and above, and stage -12 or below, fall to the default "Map0". Tutorial stages
		// -1..-11 truncate to 0 and get "Map0_N".
		switch ((int)crrStage / 12)
		{
			case 0:
				SetSound("Map0_N");
				break;
			case 1:
				SetSound("Map1_N");
				break;
			case 2:
				SetSound("Map2_N");
				break;
			case 3:
				SetSound("Map3_N");
				break;
			case 4:
				SetSound("Map4_N");
				break;
			default:
				SetSound("Map0");
				break;
		}
		InstanceBg();
		InstancePlayerNormal();
		checkTutorialDragon();
		// SetChallenge ran before any hero existed, so a Silent challenge reached no one then and
		// is re-applied now that the team is spawned.
		if(timeSilent>=0)
			Silent(timeSilent);
		_setTalent.SetTalentHeroes(_allheroes);
		
		// Non-negative stages are real battles. Negative ones are the tutorial, which has no timer
		// or mission display.
		if(crrStage>=0) {
			
			curTimeBattle = timeBattle;
			SetValueSkillTreeFake(false);
			SetTextMapAndStage();
			// Spins the timer background linearly without end. SetUpdate(true) keeps it turning
			// while Time.timeScale is 0.
			BgTime.DORotate(new Vector3(0,0,359f),5f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(true).SetLoops(-1,LoopType.Restart);
			
		}
		else
		{
			bgTimeBattle.SetActive(false);
			TimeMission.SetActive(false);
			Tutorial1();
		}
		SetTextLevel();
		SetClipExp();
        SetImageAutoModeAttack();
        SetImageAutoSkillMode();
        // The auto buttons stay hidden until EndReadyGo shows them after the countdown.
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        if (crrStage >= 0)
            MovePlayerStart();
        // At tutorial step 5 the support hero is spawned beside the team and its talk sequence
        // starts.
        if (GameManager.Tutorial == 5)
        {
            InstanceDragon(new Vector3(1f, -1.25f, 0f));
            TutorialTalkDragon();
        }
        // Skill icons start with the first team hero.
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
    }

    /// <summary>
    /// Places the support hero in the first free slot at the left start line, on that slot's row
    /// height. It spawns only after tutorial step 5, when _saveSupportStartGame is 0 or 1.
    /// </summary>
    void checkTutorialDragon()
    {
        if (GameManager.Tutorial > 5)
        {
            if (GameManager._saveSupportStartGame == 0)
            {
                InstanceDragon(new Vector3(-5.5f, posY[maxHeroesBattle], 0));
            }
            else if (GameManager._saveSupportStartGame == 1)
            {
                InstanceDragon(new Vector3(-5.5f, posY[maxHeroesBattle], 0));

            }
        }
    }
	
    /// <summary>
    /// Per-frame battle clock. It is idle during the countdown, after a win or loss, and in
    /// tutorial stages.
    /// </summary>
    void Update()
    {
        if (!isWinLose && !isReadyGo&&crrStage>=0)
        {
            curTimeBattle -= Time.deltaTime;
            // Reaching zero loses at once with no delay. Lose also sets isWinLose, so later frames
            // do not call it again.
            if (curTimeBattle <= 0 && !isWinLose )
            {
                curTimeBattle = 0;
                Lose(0f);
                isWinLose = true;
            }
            _setText.SetTextTime(curTimeBattle);
            
            // During combat a ghost may spawn. Between waves the heroes wait, and the wave starts
            // early once the controlled hero walks past the next arena's edge. For example,
            // countWave 2 gives 5 + 9.2 * 1 = 14.2.
            if (!GameManager.NextWave)
            {
                InstanceGhost();
            }
            else
            {
              

                if(_PlayerMain!=null)
                {
                    if (_PlayerMain.transform.position.x >=  5 +  9.2f * (_SpawnEnemy.countWave-1))
                    {
                        EndWaitNextWave();
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Skips retriggering when the track is already playing, so the music carries on unbroken
	/// across stages that share a map.
	/// </summary>
	void SetSound(string nameSound){
		if (!PlaylistController.Instances[0].IsSongPlaying(nameSound)){
			MasterAudio.TriggerPlaylistClip(nameSound);
		}
	}
    void Tutorial1()
    {
        TutorialKillBigBoss();
        Facebook.Unity.FB.LogAppEvent("StartTutorial");
    }

    void TutorialTalkDragon()
    {
        TuttextTalking(12, 6);
    }
    void TutorialTalkDragonAfter()
    {
        TuttextTalking(27, 6);
    }
    /// <summary>
    /// Unlocks the support hero's skill 7 and turns off its movement bound, then casts the skill.
    /// When the skill exits, EndPostionDragon finishes the exit. Without a support hero the
    /// countdown starts directly.
    /// </summary>
    public void TutorialDragonGoAway()
    {
        if (_dragon != null)
        {
            _dragon.MovementEngine.UsingMovementBound = false;
            _dragon.SkillEngine.GetSkillById(7).IsLocked = false;
            _dragon.SkillEngine.GetSkillById(7).OnExitEvent.AddListener(() =>
            {
                EndPostionDragon(_dragon);

            });
            _dragon.SkillEngine.CastSkillById(7);
        }
        else
        {
            RdGo();
        }
    }
    /// <summary>
    /// Zeroes the support hero's health, then shows icons only for the slots before its own
    /// (maxHeroesBattle - 1 of them) and starts the countdown. For example, with two heroes plus
    /// the support hero, slots 0 and 1 are shown.
    /// </summary>
    void EndPostionDragon(Actor _act)
    {
        _act.Health.CurrentHealth = 0;
        for (int i = 0; i < 3; i++)
        {
            if (i < maxHeroesBattle - 1)
            {
                bgIconHero[i].SetActive(true);

            }
            else
            {
                bgIconHero[i].SetActive(false);

            }
        }
        RdGo();
    }
    /// <summary>
    /// Shows the icon frame for the slot the support hero is about to take and sets that icon to
    /// hero id 4.
    /// </summary>
    void OpenBgHero()
    {
        bgIconHero[maxHeroesBattle].SetActive(true);
        bgIconHero[maxHeroesBattle].GetComponent<BgHeroesGamePlay>().SetIconHeroesFollowId(4);
    }
    /// <summary>
    /// Spawns the support hero from AllPlayer[4] into the next free slot. It gets the shared
    /// buttons, its stats with every skill at level index 3, gold collection and the start bounds,
    /// but its player input stays off. It is then registered, its bars are bound, and
    /// maxHeroesBattle moves on.
    /// </summary>
    void InstanceDragon(Vector3 pos)
    {
        OpenBgHero();
        _allheroes[maxHeroesBattle] = Instantiate(AllPlayer[4], pos, Quaternion.identity) as GameObject;
        Actor _ac = _allheroes[maxHeroesBattle].GetComponent<Actor>();
        _dragon = _ac;
        _ac.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1],_setSkill._allBtnSkill[2]);
        SetDataHero(_allheroes[maxHeroesBattle], 4, true);
        GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
        CollectAllItems _c = _allheroes[maxHeroesBattle].GetComponent<CollectAllItems>();
        _c._UIGamePlay = GetComponent<UIGamePlayTest>();
        _c.percentGold = _DataHrGP.percentGold;
        _allheroes[maxHeroesBattle].GetComponent<Health>().Invincible = false;
        PathFinder _move = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
        MovementEngine _speed = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
        PlayerInput _plInput = _allheroes[maxHeroesBattle].GetComponent<PlayerInput>();
        SetBoundStart(_move);
        SetBoundStart(_speed);
        _allheroes[maxHeroesBattle].transform.SetParent(Land);

        _plInput.Active = false;

        _prefab._healthBars[maxHeroesBattle].Initialize(_ac);
        _prefab._statusBars[maxHeroesBattle].Initialize(_ac);

        maxHeroesBattle++;
    }
    /// <summary>
    /// Waits frame by frame until the controlled hero uses the joystick, then moves the tutorial on
    /// to the attack step.
    /// </summary>
    IEnumerator EndMove()
    {
        Actor _ac = _PlayerMain.GetComponent<Actor>();
        while (!_ac.PlayerInput.IsUsingJoystick)
        {
            yield return null;
        }
        changeTutAttack();
        yield return 0;
    }

	
    /// <summary>
    /// Acts only at step 0 with TutorialNoSave 0, and the increment stops a second call. The hand
    /// hint fades out over 0.5 s, and then the attack tutorial is built.
    /// </summary>
    void changeTutAttack()
    {
		
        if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0)
        {
			bgTutorial.SetActive(false);  
			HandMove.GetComponent<Image>().DOFade(0,0.5f).SetEase(Ease.Linear).OnComplete(TutorialAttack);
			GameManager.TutorialNoSave++;
        }
    }
    /// <summary>
    /// Creates the tutorial text panel and keeps it in _tut, which TutorialAttack, TutorialSkill
    /// and AfterTutSkill later reparent or change.
    /// </summary>
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointMid);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition =  Vector3.zero;
    }
    public void TutorialKillBigBoss()
    {
        
        InstanceTwoCom();
    }
    /// <summary>
    /// Tutorial setup: fills team slots 1 and 2 with heroes 1 and 2 at x 5.5. Their skill 6 stays
    /// locked until RunNextWave unlocks it on arrival, and after one second the team runs to wave
    /// position 0.
    /// </summary>
    void InstanceTwoCom()
    {
        NextWave = true;
        for (int i = 1; i < 3; i++)
        {
            // heroesBattle is overwritten so slots 1 and 2 hold heroes 1 and 2 for the tutorial.
            GameManager.heroesBattle[i] = i;
            _allheroes[maxHeroesBattle] = Instantiate(AllPlayer[GameManager.heroesBattle[i]], new Vector3(5.5f, posY[maxHeroesBattle], 0), Quaternion.identity) as GameObject;
            Actor _ac = _allheroes[maxHeroesBattle].GetComponent<Actor>();
            _ac.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1],_setSkill._allBtnSkill[2]);
            SetDataHero(_allheroes[maxHeroesBattle], GameManager.heroesBattle[i], false);
            GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
            CollectAllItems _c = _allheroes[maxHeroesBattle].GetComponent<CollectAllItems>();
            _c._UIGamePlay = GetComponent<UIGamePlayTest>();
            _c.percentGold = _DataHrGP.percentGold;
            _allheroes[maxHeroesBattle].GetComponent<Health>().Invincible = false;
            PathFinder _move = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
            MovementEngine _speed = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
            PlayerInput _plInput = _allheroes[maxHeroesBattle].GetComponent<PlayerInput>();
            SetBoundStart(_move);
            SetBoundStart(_speed);
            _allheroes[maxHeroesBattle].transform.SetParent(Land);

            _plInput.Active = false;

            maxHeroesBattle++;

            // Not every hero has a skill 6, hence the null check before locking it.
            if (_ac.SkillEngine.GetSkillById(6) != null)
                _ac.SkillEngine.GetSkillById(6).IsLocked = true;

            _prefab._healthBars[i].Initialize(_ac);
            _prefab._statusBars[i].Initialize(_ac);
        }
        SetIconHero();
        SetTextLevel();
        count = 2;
        isComplete = true;
        Invoke("Run", 1);
    }
    void Run()
    {
        MovePlayer(0);
    }
    /// <summary>
    /// Resumes the tutorial fight after a talk. Enemy AI is switched back on, slot 0 goes back
    /// under player input, companions return to AI, and movement is unblocked for every hero.
    /// </summary>
    public void ContinueBattleTut()
    {
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                if (_ac)
                {
                    _ac.EnableAI = true;
                }
            }
        }

        for (int i = 0; i < _allheroes.Length; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if (_ac)
                {
                    if (i == 0)
                        _ac.PlayerInput.Active = true;
                    else
                        _ac.EnableAI = true;

                    _ac.MovementEngine.BlockMovement = false;
                }
            }
        }
        
    }
    /// <summary>
    /// Freezes the fight for a talk: it shows text 0, turns off AI for every enemy and hero,
    /// interrupts enemy skills and idles everyone. Slot 0 also loses player input.
    /// </summary>
    public void SpawnTalkingTut()
    {
        TuttextTalking(0, 1);
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                if (_ac)
                {
                    _ac.EnableAI = false;
                    _ac.SkillEngine.InterrupAllSkills();
                    _ac.ChangeState<ActorIdleState>();
                }
            }
        }

        for (int i = 0; i < _allheroes.Length; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if (_ac)
                {
                    if (i == 0)
                        _ac.PlayerInput.Active = false;
                    _ac.EnableAI = false;
                    _ac.ChangeState<ActorIdleState>();
                }
            }
        }
    }
        
    /// <summary>
    /// The loaded prefab is cached, and _UIGamePlay is set on the prefab itself, so each later
    /// instance already carries the reference.
    /// </summary>
    void TuttextTalking(int idtext, int idImage)
    {
        if (_tutTalkingPrefab == null)
        {
            _tutTalkingPrefab = Resources.Load<GameObject>("TutorialTalking");
            _tutTalkingPrefab.GetComponent<TutorialTalking>()._UIGamePlay = gameObject;
        }
        GameObject tutorialTalk = Instantiate(_tutTalkingPrefab) as GameObject;
        tutorialTalk.GetComponent<TutorialTalking>().SettextTalking(idtext, idImage);
        tutorialTalk.transform.SetParent(pointMid);
        tutorialTalk.transform.localScale = Vector3.one;
        tutorialTalk.GetComponent<RectTransform>().anchoredPosition =  Vector3.zero;
    }
    /// <summary>
    /// Builds the attack-button step. A Tutorial overlay sized to the attack button is placed on
    /// it, and the real button is reparented into the overlay at sibling index 1. Text 1 goes into
    /// the same overlay, and any earlier text panel is removed first.
    /// </summary>
    void TutorialAttack()
    {
        if (_tutPrefab == null)
        {
            _tutPrefab = Resources.Load<GameObject>("Tutorial");

        }
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        tu = Instantiate(_tutPrefab) as GameObject;
        tu.transform.SetParent(pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = _setSkill._btnAttack.transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.GetComponent<RectTransform>().sizeDelta = _setSkill._btnAttack.GetComponent<RectTransform>().sizeDelta;
        _setSkill._btnAttack.transform.SetParent(tu.transform);
        _setSkill._btnAttack.transform.SetSiblingIndex(1);
        Tuttext(1, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Called when the tutorial boss fight is lost. It resets the team to hero 0 at level 1 with
    /// slots 1 and 2 empty and zeroes all six skill levels of heroes 0..2. It then advances the
    /// tutorial step and starts the black fade.
    /// </summary>
    public void TutorialSweatSay()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                GameManager.heroesBattle[i] = 0;
                GameManager.levelHero[i] = 1;
            }
            else
            {
                GameManager.levelHero[i] = 0;
                GameManager.heroesBattle[i] = -1;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            HeroInfo _h = DataController.GetHeroByID(i);
            _h.lvlSk[0] = 0;
            _h.lvlSk[1] = 0;
            _h.lvlSk[2] = 0;
            _h.lvlSk[3] = 0;
            _h.lvlSk[4] = 0;
            _h.lvlSk[5] = 0;
        }
        GameManager.Tutorial++;
        InstanceBgBlackTut();
        Facebook.Unity.FB.LogAppEvent("EndTutBoss");
    }

    /// <summary>
    /// Adds a black overlay and fades it in from alpha 0. FadeUp, FadeBg and FadeDown then run in
    /// that sequence.
    /// </summary>
    void InstanceBgBlackTut()
    {
        _bgTut = Instantiate(Resources.Load("BgTut")) as GameObject;
        _bgTut.transform.SetParent(pointMid);
        _bgTut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        a = 0;
        FadeUp();
        
    }
    /// <summary>
    /// Raises alpha by 0.05 every 0.1 s, so the fade-in takes about 20 steps, roughly 2 seconds. At
    /// full black it hands over to FadeBg.
    /// </summary>
    void FadeUp()
    {
        a += 0.05f;
        if (a < 1)
        {
            _bgTut.GetComponent<Image>().color = new Color(0, 0, 0, a);
            // Invoke reschedules this method by name until alpha reaches 1.
            Invoke("FadeUp", 0.1f);
        }
        else
        {
            a = 1;
            FadeBg();
            CancelInvoke("FadeUp");
        }
    }
    void FadeDown()
    {
        // Mirror of FadeUp: alpha falls 0.05 every 0.1 s, and once it reaches 0 the overlay is
        // destroyed.
        a -= 0.05f;
        if (a > 0)
        {
            _bgTut.GetComponent<Image>().color = new Color(0, 0, 0, a);
            Invoke("FadeDown", 0.1f);
        }
        else
        {
            DestroyBGTUt();
            CancelInvoke("FadeDown");
        }
    }
    /// <summary>
    /// Runs while the screen is black. It destroys every enemy, then every object with a 2D
    /// collider within 15 units of the origin. It sets the global stop state to 2, spawns the sword
    /// object below the origin and points the camera at it before fading back.
    /// </summary>
    void FadeBg()
    {
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
                Destroy(GameManager.AllEnemies[i]);
        }
        GameManager.AllEnemies.Clear();
        Collider2D[] cols = Physics2D.OverlapCircleAll(Vector2.zero, 15);
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] != null)
                Destroy(cols[i].gameObject);
        }
        GameManager.isStop = 2;
        var ob = Instantiate(Resources.Load("PlayerGP/Sword"), new Vector3(0, -2, 0), Quaternion.identity) as GameObject;
        _cam1.CameraTargets[0].TargetTransform = ob.transform;
        FadeDown();

    }
    /// <summary>
    /// After the fade-out the overlay is removed and talk text 7 is shown.
    /// </summary>
    void DestroyBGTUt()
    {
        if (_bgTut != null)
            Destroy(_bgTut);

        TuttextTalking(7,0);
    }
    /// <summary>
    /// Shows the skill tutorial, then after 1.5 s AfterTutSkill enables the step.
    /// </summary>
    public void TutorialSkillReady()
    {
        TutorialSkill();
        Invoke("AfterTutSkill", 1.5f);
    }

    /// <summary>
    /// Sets TutorialNoSave to 2, the value TutorialCastSkill waits for, and resets cooldowns so the
    /// skill can be cast. It moves skill button 0 into the overlay at sibling index 2 before
    /// showing the hand.
    /// </summary>
    void AfterTutSkill()
    {
        GameManager.TutorialNoSave = 2;
        _setSkill.ResetCoolDown();
        _setSkill._allBtnSkill[0].transform.SetParent(tu.transform);
        _setSkill._allBtnSkill[0].transform.SetSiblingIndex(2);
        _tut.GetComponent<TutorialText>().Condition.SetActive(true);
        tu.GetComponent<TutorialController>().ShowHand();
    }
    /// <summary>
    /// Creates a second Tutorial overlay over skill button 0 with the hand and image hidden. It
    /// replaces tu and adds text 19, whose condition stays hidden until AfterTutSkill turns it on.
    /// </summary>
    public void TutorialSkill()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = _setSkill._allBtnSkill[0].transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().HideHand();
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        Tuttext(19, -1);
        _tut.GetComponent<TutorialText>().Condition.SetActive(false);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Returns the attack button from the tutorial overlay to the lower-right anchor.
    /// </summary>
    public void BtnAttackComeBack()
    {
        _setSkill._btnAttack.transform.SetParent(LowerRight);
    }
    public void BtnSkillComback()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        _setSkill._allBtnSkill[0].transform.SetParent(LowerRight);
    }
    /// <summary>
    /// Ends the skill step on the first cast at step 2. Setting step 10 makes later casts skip
    /// this, and the button returns before the overlay is removed.
    /// </summary>
    void TutorialCastSkill()
    {
        if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave = 10;
            BtnSkillComback();
            if (tu != null)
                Destroy(tu);
        }
    }
    /// <summary>
    /// timeGhostBlack accumulates only while a wave is active. After 40 s a single ghost spawns,
    /// since only this method sets isHaveGhost. Random.Range(0,100) is the int overload and gives
    /// 0..99, so 95 of 100 values spawn a black ghost and 5 a white one.
    /// </summary>
    void InstanceGhost()
    {
        timeGhostBlack += Time.deltaTime;
        if (timeGhostBlack > 40 && !isHaveGhost )
        {
            isHaveGhost = true;

            float _r = UnityEngine.Random.Range(0,100);
            if(_r< 95) {
				_SpawnEnemy.InstanceGhostBlack();
			}
			else {
				_SpawnEnemy.InstanceGhostWhite();
			}
        }
    }
    /// <summary>
    /// Spawns each chosen hero in team order through the pool, wires input, stats, items and
    /// bounds, and fills the next slot. The controlled hero, pet and skill panel are set up from
    /// the first slot.
    /// </summary>
    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _Hinfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);

                // SkillVariation components on the prefab are matched to heSk by index: variation
                // 1 where the entry is non-zero, else 0. They are set before spawning, so the new
                // copy starts with them.
                var _objSkill = AllPlayer[GameManager.heroesBattle[i]].GetComponentsInChildren<SkillVariation>();
                for (int j = 0; j < _objSkill.Length; j++)
                {
                    if (_Hinfo.heSk[j] != 0)
                    {
                        _objSkill[j].CurrentVariationId = 1;
                    }
                    else
                    {
                        _objSkill[j].CurrentVariationId = 0;
                    }
                }

                // New heroes stand at x -5.5 on the row of their slot; for example, the second
                // spawned hero stands at y -1.5.
                GameObject _playerMain = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(-5.5f, posY[maxHeroesBattle], 0), Quaternion.identity);
                _allheroes[maxHeroesBattle] = _playerMain;
                Actor _ac = _playerMain.GetComponent<Actor>();
                PetManager.Instance.AddTeamMember(_ac);
                _ac.PlayerInput.SetButtons(_joystick, _prefab._btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1],_setSkill._allBtnSkill[2]);

                SetDataHero(_playerMain, GameManager.heroesBattle[i], false);
                GameManager.AllHeroes.Add(_playerMain);
                CollectAllItems _c = _playerMain.GetComponent<CollectAllItems>();
                _c._UIGamePlay = this;
                _c.percentGold = _DataHrGP.percentGold;
                _ac.Health.Invincible = false;

                // Gives each hero the red item chosen in _DataHrGP.
                ItemManager.Instance.AddItem(_ac,_DataHrGP.idRedItem);

                PathFinder _move = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                MovementEngine _speed = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
                SetBoundStart(_move);
                SetBoundStart(_speed);
                _allheroes[maxHeroesBattle].transform.SetParent(Land);

                // The first hero spawned becomes the controlled hero and the camera target. The
                // rest start with player input off.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _ac.PlayerInput.Active = true;
					SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform= _PlayerMain.transform;
                }
                else
                {
                    _ac.PlayerInput.Active = false;
                }
                maxHeroesBattle++;
                // Bars and _setSkill._actors use the heroesBattle index i.
                _prefab._healthBars[i].Initialize(_ac);
                _prefab._statusBars[i].Initialize(_ac);
                _setSkill._actors[i] = _ac;

            }
        }
        // The pet follows the controlled hero. This needs at least one hero in heroesBattle, since
        // _PlayerMain is otherwise null.
        PetManager.Instance.SpawnPet((int)GameManager.idPet, _PlayerMain.GetComponent<Actor>());
        _setSkill.InitPlayerMain(_PlayerMain);
    }
	/// <summary>
	/// Marks the controlled hero with the main-hero status, with this component's instance id as
	/// the source.
	/// </summary>
	void SetEffMainHero() {
		if(_PlayerMain!=null) {
			_PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject,gameObject.GetInstanceID(),_prefab.StatusMainHero,false);
		}
	}
    /// <summary>
    /// Start arena bounds: x -5.5 to 5.5 and y -2.8 to 1.4. Each later wave shifts x by 9.2 through
    /// SetBound.
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 5.5f;
        _move.MovementBound.XLow = -5.5f;
        
        _move.MovementBound.YHigh = 1.4f;
        _move.MovementBound.YLow = -2.8f;
    }
    /// <summary>
    /// Loads the stats for idHr into _DataHrGP and writes them as base attributes. Percent stats
    /// are divided by 100, so crit 15 becomes 0.15. With isCheck false, each of the six skills gets
    /// level lvlSk - 1, or is locked when lvlSk is 0. With isCheck true all six are set to level 3.
    /// Level-ups call this again to refresh stats.
    /// </summary>
    void SetDataHero(GameObject ObjHero, int idHr, bool isCheck)
    {
        _DataHrGP.SetDataInfo(idHr);
        AttributeGroup _AG = ObjHero.GetComponent<AttributeGroup>();
        _AG.SetBaseValue("hp", _DataHrGP._StatHr.hp, true);
        _AG.SetBaseValue("attack", _DataHrGP._StatHr.attack, true);
        _AG.SetBaseValue("crit", _DataHrGP._StatHr.crit/100f, true);
        _AG.SetBaseValue("speed", (float)_DataHrGP.speedTrust, true);
        _AG.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed, true);
        _AG.SetBaseValue("armor", _DataHrGP._StatHr.armor, true);
        _AG.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f, true);
        _AG.SetBaseValue("antimagic", (float)_DataHrGP._StatHr.antiMagic /100, true);
        _AG.SetBaseValue("cd mod", (float)_DataHrGP._StatHr.timecd/100, true);

        _AG.SetBaseValue("add_speed", (float)_DataHrGP.speed, true);
        _AG.SetBaseValue("backstab mul", (float)_DataHrGP.percentAtkAfter/100, true);
        _AG.SetBaseValue("life steal", (float)_DataHrGP.percentLifeSteal/100, true);
        _AG.SetBaseValue("dmg receive mul", (float)_DataHrGP.percentReceive/100, true);
        _AG.SetBaseValue("crit mul", (float)_DataHrGP.critDamage/100, true);
        _AG.SetBaseValue("hurt chance", (float)_DataHrGP.percentHurt/100, true);
        _AG.SetBaseValue("hurt chance", 0.3f, true);

        _AG.SetBaseValue("boss dmg receive mul", (float)_DataHrGP.percentReduceBossDmg / 100, true);
        _AG.SetBaseValue("crit dmg receive mul", (float)_DataHrGP.percentReduceCritDmg / 100, true);
        _AG.SetBaseValue("melee dmg receive mul", (float)_DataHrGP.percentReduceMeleeDmg / 100, true);
        _AG.SetBaseValue("range dmg receive mul", (float)_DataHrGP.percentReduceRangeDmg / 100, true);


        _AG.SetBaseValue("physical dmg mul", 1, true);
        _AG.SetBaseValue("magical dmg mul", 1, true);
        // Real stages apply the saved skin id, while the tutorial always applies skin 3.
        if (crrStage >= 0)
        {
            
            ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);
        }
        else
        {   
            ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(3);
        }
        
        for (int sk = 0; sk < 6; sk++)
        {
            if (!isCheck)
            {
                if (_DataHrGP._InfoHr.lvlSk[sk] > 0)
                {

                    ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(sk, _DataHrGP._InfoHr.lvlSk[sk] - 1);
                }
                else
                {
                    ISkillEngine _ise = ObjHero.GetComponent<ISkillEngine>();
                    if (_ise != null && _ise.GetSkillById(sk)!=null )
                    {
                        _ise.GetSkillById(sk).IsLocked = true;
                    }
                }
            }
            else
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(sk, 3);

            }
        }
    }
    /// <summary>
    /// Loads the background prefab named after the stage: stages 60 and up share BgGP/60, and the
    /// tutorial uses BgGP/0. It takes the layer transforms and moves the obstacles under
    /// pointObstacle.
    /// </summary>
    public void InstanceBg()
    {
		GameObject bg;
		if(crrStage>=0) {
			if(crrStage<60)
				bg = Instantiate(Resources.Load<GameObject>("BgGP/" + crrStage), pointBG.position, Quaternion.identity) as GameObject;
			else
				bg = Instantiate(Resources.Load<GameObject>("BgGP/" + 60), pointBG.position, Quaternion.identity) as GameObject;
		}
		else {
			bg = Instantiate(Resources.Load<GameObject>("BgGP/" + 0), pointBG.position, Quaternion.identity) as GameObject;
		}
        bg.transform.SetParent(pointBG);
        bg.transform.localScale = Vector3.one;
       	BackgroundGP _bGP = bg.GetComponent<BackgroundGP>();
        Land = _bGP._Land;
        Middle = _bGP._Middle;
        After = _bGP._After;

        _listObstacle = new List<Actor>();
        if (_bGP._Obstacle != null)
        {
            _bGP._Obstacle.transform.SetParent(pointObstacle);
            // Blockable obstacles are registered with the grid before InitializeObstacles runs
            // below. Obstacles that are actors are kept for CheckBoundListObstacle.
            foreach (Transform ob in _bGP._Obstacle.transform)
            {
                Blockable _bl = ob.GetComponentInChildren<Blockable>();
                var _at = ob.GetComponentInChildren<AutoSortingLayer>();
                if (_bl != null)
                {
                    GridManager.Instance.AddObstacle(_bl);
                    _at.Refresh();
                }
                if (ob.GetComponentInChildren<Actor>() != null)
                {
                    _listObstacle.Add(ob.GetComponentInChildren<Actor>());
                }
            }
        }
        GridManager.Instance.InitializeObstacles();
        CheckBoundListObstacle();
               
    }
    /// <summary>
    /// Keeps movable obstacles inside the current arena. For example, countWave 1 gives x 3.7 to
    /// 14.7 and y -2.8 to 1.4. It runs again each time a wave spawns.
    /// </summary>
    void CheckBoundListObstacle()
    {
        for (int i = 0; i < _listObstacle.Count; i++)
        {
            if (_listObstacle != null)
            {
                _listObstacle[i].MovementEngine.MovementBound.XHigh = 5.5f + _SpawnEnemy.countWave * 9.2f;
                _listObstacle[i].MovementEngine.MovementBound.XLow = -5.5f + _SpawnEnemy.countWave * 9.2f;
                _listObstacle[i].MovementEngine.MovementBound.YHigh = 1.4f;
                _listObstacle[i].MovementEngine.MovementBound.YLow = -2.8f;
            }
        }
    }
    /// <summary>
    /// Called by each RunStart arrival. When count falls to 0, every hero is in place: living
    /// heroes are unlocked and the controlled hero's auto mode is applied. Then, unless the
    /// tutorial step is 5, the support hero's talk runs once (save value 1 becomes 2) or the
    /// countdown starts. At step 5 neither runs here.
    /// </summary>
    public void CompleteStart()
    {
        count--;
        if (count <= 0)
        {
            for (int i = 0; i < maxHeroesBattle; i++)
            {
                if (_allheroes[i] != null)
                {
                    _actor = _allheroes[i].GetComponent<Actor>();
                    if (_allheroes[i] == _PlayerMain)
                    {
                        checkAuto(_allheroes[i].GetComponent<PlayerInput>());
                    }
                    if (!_actor.Die)
                    {
                        _actor.PlayerInput.Lock = false;
                    }
                }
            }
            if (GameManager.Tutorial != 5)
            if (GameManager._saveSupportStartGame == 1)
            {
                    TutorialTalkDragonAfter();
                    GameManager._saveSupportStartGame = 2;
            }
            else
                RdGo();
        }
    }
	
    /// <summary>
    /// Starts the countdown visuals and tells the spawner. EndReadyGo then starts the battle clock.
    /// </summary>
    public void RdGo()
    {
        StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
        _SpawnEnemy.RunReadyGo();
    }
    /// <summary>
    /// Plays "ready" now and "go" 1.2 s later. After 2 s the auto buttons appear and isReadyGo
    /// clears, so Update starts the timer.
    /// </summary>
    IEnumerator EndReadyGo()
    {
		MasterAudio.PlaySound("GamePlaySFX",1,null,0f,"ready");
		MasterAudio.PlaySound("GamePlaySFX",1,null,1.2f,"go");
        yield return new WaitForSeconds(2f);
        _prefab.ImageAutoAttackMode.gameObject.SetActive(true);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(true);
        isReadyGo = false;
		
    }
	
    /// <summary>
    /// Intro run: every living hero is locked and set running to the start line. The first runs to
    /// x 0 (posX[0] + 1) and the others to x -1, one row per runner. count records the runners so
    /// CompleteStart knows when the last one arrives.
    /// </summary>
    public void MovePlayerStart()
    {
        count = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    _ac.LockStateTransitions = true;
                    _ac.PlayerInput.Lock = true;
                    _ac.PlayerInput.Active = false;
                    _ac.MovementEngine.BlockMovement = false;
                    _ac.AnimationEngine.ChangeAnimation("run", true);
                    if (count == 0)
                    {
                        StartCoroutine(RunStart(_ac, new Vector3(posX[0] + 1f, posY[count])));
                    }
                    else
                    {
                        StartCoroutine(RunStart(_ac, new Vector3(posX[0], posY[count])));
                    }
                    count++;
                }
            }
        }
    }
    /// <summary>
    /// Moves only once the run animation is confirmed set, at 1.2 times the hero's speed. It stops
    /// when Compare reports the hero within 0.0001 of the target, then unlocks state changes, idles
    /// the hero and reports to CompleteStart.
    /// </summary>
    IEnumerator RunStart(Actor _ac, Vector3 _pos)
    {
        while (true)
        {
            if (_ac.AnimationEngine.EnsureSetAnimation("run", true))
            {
                _ac.MovementEngine.MoveTo(_pos, _ac.MovementEngine.Speed * 1.2f);
                if (ExtensionVector3.Compare(_pos, _ac.CachedTransform.position, 0.0001))
                {
                    _ac.LockStateTransitions = false;
                    _ac.ChangeState<ActorIdleState>();
                    CompleteStart();
                    yield break;
                }
            }
            yield return null;
        }
    }
	
    /// <summary>
    /// Mission controller callbacks store the result and the progress per mission slot idPos.
    /// idMission is not read.
    /// </summary>
    void OnMissionCompleted(int idMission, int idPos, int cnt) {
        isFinishMission[idPos] = 1;
        progressMissionGP[idPos] = cnt;
    }

    void OnMissionFailed(int idMission, int idPos, int cnt) {
        isFinishMission[idPos] = 0;
        progressMissionGP[idPos] = cnt;
    }
    /// <summary>
    /// Only casts by the hero in heroesBattle[0] count. Skills 0..2 fire UseSkill and may finish
    /// the skill tutorial, and skill 6 fires NeverBlink with 0. With a special mission active, each
    /// listed hero id reports its single tracked skill with an amount of 1.
    /// </summary>
    void OnCastSkill(Actor _act,Framework.Skill.BaseSkill _baseSkill) {
		if(_act==null)
			return;
		
		if (_act.TeamId==0 && _act.Id == GameManager.heroesBattle[0]) {
			if(_baseSkill.Id<3 && _baseSkill.Id>-1) {
				EventManager.TriggerEvent("UseSkill");
                TutorialCastSkill();
			}
			if(_baseSkill.Id==6)
				EventManager.TriggerEvent("NeverBlink",0);
			
            if (GameManager.idMissionSpecial != -1)
            {
                switch (GameManager.heroesBattle[0])
                {
                    case 4:
                        if (_baseSkill.Id == 2)
                            EventManager.TriggerEvent("MissionSpecial", 4,1);
                        break;
                    case 6:
                        if (_baseSkill.Id ==  0)
                            EventManager.TriggerEvent("MissionSpecial", 6, 1);
                        break;
                    case 7:
                        if (_baseSkill.Id == 2)
                            EventManager.TriggerEvent("MissionSpecial", 7, 1);
                        break;
                    case 8:
                        if (_baseSkill.Id == 0)
                            EventManager.TriggerEvent("MissionSpecial", 8, 1);
                        break;
                    case 10:
                        if (_baseSkill.Id == 2)
                            EventManager.TriggerEvent("MissionSpecial", 10, 1);
                        break;
                    case 12:
                        if (_baseSkill.Id == 0)
                            EventManager.TriggerEvent("MissionSpecial", 12, 1);
                        break;
                    default: break;
                }
            }
		}
	}

    /// <summary>
    /// Only records that a crit happened. OnGetHit reads the flag and clears it.
    /// </summary>
    void OnCrit(Actor _attacker, Actor _def) {
        if(_def==null || _attacker==null) {
            return;
        }
        isCrit = true;
    }

    /// <summary>
    /// Floats an evade text above the defender and a miss text above the attacker. Each starts from
    /// a small random offset and rises 0.8 units over 0.5 s.
    /// </summary>
    void OnEvade(Actor _attacker, Actor _def) {
        if(_def==null || _attacker==null) {
            return;
        }
        GameObject evade = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(UnityEngine.Random.Range(-0.2f,0.2f), UnityEngine.Random.Range(0.5F, 0.8F), 0), Quaternion.identity);
        evade.transform.DOMoveY(evade.transform.position.y + 0.8f, 0.5f, false).SetEase(Ease.Linear);

        GameObject miss = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f,0.2f), UnityEngine.Random.Range(0.5F, 0.8F), 0), Quaternion.identity);
        miss.transform.DOMoveY(miss.transform.position.y + 0.8f, 0.5f, false).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Hits of 1 or less and hits on invincible targets show no text. Damage to heroes uses the
    /// player text and refreshes the HP missions. Damage to enemies uses the crit text when OnCrit
    /// flagged it. isCrit is cleared on every call, so an unshown crit does not carry into the next
    /// hit.
    /// </summary>
    void OnGetHit(Actor _attacker,Actor _def, float dmg, int idSkill) {
        if(_def==null) {
            return;
        }
        if (dmg > 1 && _def.Health.Invincible == false) {
			if(_def.TeamId==0) {
				 InstanceText(_def.transform,_prefab.textDmgPlayerFly,dmg);
				 
				 // Only when the hero in heroesBattle[0] is hit by attacker id 26: skills 0, 1 and
				 // 2 each fire their own event.
				 if(_def.Id == GameManager.heroesBattle[0] && _attacker!=null)
				 switch (_attacker.Id)
				 {
					case 26:
						 if(idSkill==0)
							EventManager.TriggerEvent("Cheese");
						else if (idSkill==1)
							EventManager.TriggerEvent("NoHitDonus",0);
						else if (idSkill==2)
							EventManager.TriggerEvent("NoHitExplode",0);
						break;
				}
				// During tutorial steps 1..7 a hero below 40% of max HP is healed by 1000. For
				// example, with MaxHealth 2000 the heal triggers below 800.
				if(GameManager.Tutorial < 8 && GameManager.Tutorial > 0)
				{
				if(_def.Health.CurrentHealth < _def.Health.MaxHealth * 2/5)
				BuffHP(_def,1000,false);
				}
				checkMissionHp();
			}					
			else {
				if(isCrit) {
					InstanceText(_def.transform,_prefab.textDmgEnemiesCritFly,dmg);
					isCrit = false;
				}
				else {
					InstanceText(_def.transform,_prefab.textDmgEnemiesFly,dmg);
				}
			}
		}		
        isCrit = false;
    }
	/// <summary>
	/// Reports the heal amount, truncated to int, to the special mission when hero 5 leads.
	/// </summary>
	void OnPiwiBuff(float _hpBuff) {
		if (GameManager.idMissionSpecial != -1 && GameManager.heroesBattle[0] == 5)
			EventManager.TriggerEvent("MissionSpecial", 5, (int)_hpBuff);
	}
	void OnLuckySkillDice(Actor _caster, bool _smile) {
		if (GameManager.idMissionSpecial != -1 && GameManager.heroesBattle[0] == 9) {	// Skills for heroes id = 9
			if(_smile)
				EventManager.TriggerEvent("MissionSpecial", 9, 1);
		}
	}
    /// <summary>
    /// Fill is current exp over the requirement for the current level, read from
    /// maxExpLevelHero[level - 1]. For example, 30 exp at level 5 with a requirement of 120 gives
    /// 0.25. Levels 0 and 40 and above show a full bar.
    /// </summary>
    void SetClipExp()
    {
        for (int i = 0; i < _allheroes.Length; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if (GameManager.levelHero[_ac.Id] < 40 && GameManager.levelHero[_ac.Id]>0)
                {
                    clipExpHero[i].fillAmount = (int)GameManager.expHero[_ac.Id] / (float)GameManager.maxExpLevelHero[GameManager.levelHero[_ac.Id] - 1];
                }
                else
                {
                    clipExpHero[i].fillAmount = 1;
                }
            }
        }
    }
    /// <summary>
    /// Label i shows the level of the hero in team slot i, and empty slots show 1.
    /// </summary>
    void SetTextLevel()
    {
        for (int i = 0; i < _prefab.TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _prefab.TextLevelHero[i].text = "" + GameManager.levelHero[GameManager.heroesBattle[i]];
            }
            else
            {
                _prefab.TextLevelHero[i].text = "" + 1;
            }
        }
    }
    /// <summary>
    /// The map name comes from crrStage / 12, with six names covering stages 0..71, and the stage
    /// number within the map runs 1..12. Stage 11 gives 12 % 12 = 0, shown as 12, and stage 12
    /// shows 1.
    /// </summary>
    void SetTextMapAndStage()
    {
        string[] _nameMap = { "txt_AUI_MapLightka", "txt_AUI_MapForest", "txt_AUI_MapSwamp","txt_AUI_MapIce","txt_AUI_MapDesert","txt_AUI_MapVolcano"};
        int _id = (int)crrStage / 12;
        TextNameMap.text = I2.Loc.ScriptLocalization.Get("UIText/" + _nameMap[_id]);
		TextStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Stage")+" "+ ((crrStage+1)%12==0?12:(crrStage + 1) % 12)+":";
        
		// Slides the stage panel to local x -150 over 1 s.
		bgInfoStage.DOLocalMoveX(-150, 1f).SetEase(Ease.Linear);
        TextMissionGamePlay _textMiss = _MissionGP.GetComponent<TextMissionGamePlay>();
        _textMiss.SetNameMission(crrStage);
        _textMiss.SetTextChallenge(crrStage, true);
    }
    /// <summary>
    /// Difficulty 1 applies the stage's first challenge. Difficulty 2 applies the second and then
    /// the first, and difficulty 0 applies none.
    /// </summary>
    void SetChallenge()
    {
        if ((int)GameManager.key_EasyHardHelll == 1)
        {
            Challenge(0);
        }
        if ((int)GameManager.key_EasyHardHelll == 2)
        {
            Challenge(1);
            Challenge(0);
        }
    }
    /// <summary>
    /// Maps a stage condition to its effect. Some conditions only set a flag read elsewhere, the
    /// rest pass the stage's condition value and a challenge type to DesChallenge, and unlisted
    /// conditions do nothing.
    /// </summary>
    void Challenge(int HardHell)
    {
        switch (GameManager.idChallenge[crrStage][HardHell])
        {
            case (int)Condition.LoseHPMax:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Hp);
                break;
            case (int)Condition.KillNumberGhost:
                isNotGhost = true;
                break;
            case (int)Condition.BuffMaxHP:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.AtkSpd);
                break;
            case (int)Condition.BuffATK:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Atk);
                break;
            case (int)Condition.BuffSpeed:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Spd);
                break;
            case (int)Condition.SkillReady:
                isChallengeCDSkill = true;
                break;
            case (int)Condition.RecoverHPWave:
                NotRecoverHpWave = true;
                break;
            case (int)Condition.LoseHPWave:
                isDesHpPerWave = true;
                break;
            case (int)Condition.Silent:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Silent);
                break;
            case (int)Condition.SkillTree:
				SetValueSkillTreeFake(true);
                break;
            case (int)Condition.HitPercent:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Percent);
                break;
            case (int)Condition.ItemReady:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Item);
                break;
            case (int)Condition.NotUsePassive:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Passive);
                break;
            case (int)Condition.LoseCritChance:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Crit);
                break;
            case (int)Condition.HigherPhysicReduc:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Armor);
                break;
            case (int)Condition.NotDodge:
                DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], (int)TypeChallenge.Dodge);
                break;
        }
    }
    /// <summary>
    /// Stores the percent for each type along with its flag. Silent treats the value as a duration
    /// and applies it at once, Percent ignores the value and sets percentHurt to 100, and Passive
    /// only sets its flag.
    /// </summary>
    public void DesChallenge(int percentDes, int type)
    {
        switch (type)
        {
            case (int)TypeChallenge.Hp:
                isChallengeHp = true;
                percentDesHp = percentDes;
                break;
            case (int)TypeChallenge.AtkSpd:
                isChallengeAtkSpd = true;
			   percentDesAtkSpd = percentDes;
                break;
            case (int)TypeChallenge.Atk:
                isChallengeAtk = true;
                percentDesAtk = percentDes;
                break;
            case (int)TypeChallenge.Spd:
                isChallengeSpd = true;
                percentDesSpd = percentDes;
                break;
            case (int)TypeChallenge.Silent:
                timeSilent = percentDes;
                Silent(percentDes);
                break;
            case (int)TypeChallenge.Percent:
                percentHurt = 100;
                break;
            case (int)TypeChallenge.Item:
			   isChallengeItem = true;
               percentDesItem = percentDes;
                break;
            case (int)TypeChallenge.Passive:
                isChallengeSkillPassive = true;
                break;
            case (int)TypeChallenge.Crit:
                isChallengeCrit = true;
			   percentDesCrit = percentDes;
                break;
            case (int)TypeChallenge.Armor:
                isChallengeArmor = true;
			   percentDesArmor = percentDes;
                break;
            case (int)TypeChallenge.Dodge:
                isChallengeDodge = true;
			   percentDesDodge = percentDes;
                break;
        }
    }
    /// <summary>
    /// Fills the Fake talent arrays used in battle, either with copies of the saved talent levels
    /// or with zeros under the skill-tree challenge. BuffHpAllHero reads levelTalentSupportFake[7].
    /// </summary>
    void SetValueSkillTreeFake (bool isChallenge) {
        if (!isChallenge)
        {
            for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
            {
                GameManager.levelTalentAtkFake[i] = GameManager.levelTalentAtk[i];
            }
            for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
            {
                GameManager.levelTalentDefFake[i] = GameManager.levelTalentDef[i];
            }
            for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
            {
                GameManager.levelTalentSupportFake[i] = GameManager.levelTalentSupport[i];
            }
        }
        else
        {
            for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
            {
                GameManager.levelTalentAtkFake[i] = 0;
            }
            for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
            {
                GameManager.levelTalentDefFake[i] = 0;
            }
            for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
            {
                GameManager.levelTalentSupportFake[i] = 0;
            }
        }

    }
    /// <summary>
    /// Gives the silent status to each living hero in the team. With no heroes spawned yet the loop
    /// does nothing. _time is not read.
    /// </summary>
    void Silent(float _time)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusSilent, false);
                }
            }
        }
    }
    /// <summary>
    /// Called when a wave is cleared: it shows the go prompt, stops horizontal camera follow and
    /// schedules the move to the next arena after 4 s.
    /// </summary>
    public void StopPlayerCom()
    {
        ShowLetGo();
        _cam1.GetComponent<ProCamera2D>().FollowHorizontal = false;
        Invoke("WaitNextWave", 4);
    }
    void WaitNextWave()
    {
        NextWave = true;
        MovePlayer(_SpawnEnemy.countWave);
    }
    /// <summary>
    /// Lets the move start early and cancels the timed call so WaitNextWave does not run twice. It
    /// is ignored once NextWave is set.
    /// </summary>
    public void EndWaitNextWave()
    {
        if (!NextWave)
        {
            CancelInvoke("WaitNextWave");
            WaitNextWave();
        }
    }

    /// <summary>
    /// GameManager.NextWave switches Update from ghost timing to the walk-ahead check.
    /// </summary>
    void ShowLetGo()
    {
        GameManager.NextWave = true;
        _prefab.ImageAutoAttackMode.gameObject.SetActive(false);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(false);
        LetGo.SetActive(true);
    }
    void HideLetGo()
    {
        _prefab.ImageAutoAttackMode.gameObject.SetActive(true);
        _prefab.ImageAutoSkillMode.gameObject.SetActive(true);
        LetGo.SetActive(false);
    }
    /// <summary>
    /// Slides the camera's numeric boundaries and the room width 9.2 units right over 3 s, the same
    /// shift SetBound gives hero bounds, then calls CompleteRunBG. Tutorial stages skip the slide
    /// and complete at once.
    /// </summary>
    void AfterMove()
    {
        isComplete = false;

        if (crrStage >= 0)
        {
            var _cam = _cam1.GetComponent<ProCamera2D>();
            _cam.FollowHorizontal = false;

            float currentRoomX = _camRooms.Rooms[0].Dimensions.x;
            var BoundaryScript = _cam1.GetComponent<ProCamera2DNumericBoundaries>();
            float currentRightBound = BoundaryScript.RightBoundary;
            float currentLeftBound = BoundaryScript.LeftBoundary;


            // The starting bounds and room width are captured first, so each update sets start +
            // value rather than adding to the previous frame's value.
            LeanTween.value(0, 9.2f, 3f).setOnUpdate((float value) =>
            {
                BoundaryScript.RightBoundary = currentRightBound + value;
                BoundaryScript.LeftBoundary = currentLeftBound + value;
                this._camRooms.Rooms[0].Dimensions.x = currentRoomX + value;
            }).setOnComplete(CompleteRunBG);
        }
        else
        {
            CompleteRunBG();
        }
    }
    /// <summary>
    /// Setting this also writes the width of the first camera room.
    /// </summary>
    public float SizeCamera
    {
        get{return _posx;}
        set
        {
            _posx = value;
            _camRooms.Rooms[0].Dimensions.x = _posx;
        }
    }
    /// <summary>
    /// Restores horizontal follow and counts as one finished mover in InstanceWave.
    /// </summary>
    void CompleteRunBG()
    {
        if (_cam1 != null)
        {
            var _cam = _cam1.GetComponent<ProCamera2D>();
            if(_cam!=null)
                _cam.FollowHorizontal = true;
        }
        isComplete = true;
        InstanceWave();
    }
    /// <summary>
    /// The next wave starts only when count reaches -1 and isComplete is set. count starts at the
    /// number of runners, and each arrival plus the camera completion subtract one; with 3 runners,
    /// 3 arrivals and 1 camera completion reach -1. Then the flags clear, heroes unlock, and either
    /// the next wave with obstacle bounds (real stage) or the tutorial boss spawns.
    /// </summary>
    public void InstanceWave()
    {
        count--;
        if (count <= -1 && isComplete)
        {
            GameManager.NextWave = false;
            NextWave = false;
            for (int i = 0; i < maxHeroesBattle; i++)
            {
                if (_allheroes[i] != null)
                {
                    _actor = _allheroes[i].GetComponent<Actor>();
                    if (_allheroes[i] == _PlayerMain)
                    {
                        checkAuto(_allheroes[i].GetComponent<PlayerInput>());
                    }
                    if (!_actor.Die)
                    {
                        _actor.PlayerInput.Lock = false;
                    }
                }
            }
            if (crrStage >= 0)
            {
                HideLetGo();
                _SpawnEnemy.InstanceEnemy();
                CheckBoundListObstacle();
            }
            else
            {
                _prefab.ImageAutoAttackMode.gameObject.SetActive(true);
                _prefab.ImageAutoSkillMode.gameObject.SetActive(true);
                _SpawnEnemy.InstanceBossTut();
            }
        }
    }
    /// <summary>
    /// Offsets the shake origin to the arena of the given wave, 9.2 units per wave.
    /// </summary>
    void ChangeViewCameraShake(int _countWave)
    {
       
        var _cams = _cam1.GetComponent<ProCamera2DShake>();
       
        _cams.SetValuePosCam(new Vector3(9.2f * _countWave,0));
    }
    /// <summary>
    /// Moves the living team to the arena at countWave, with the first runner going 1 unit further
    /// right. The camera slide starts after the runs are launched, and on real stages heroes then
    /// heal for the new wave.
    /// </summary>
    public void MovePlayer(int countWave)
    {
        count = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _actor = _allheroes[i].GetComponent<Actor>();
                if (!_actor.Die)
                {
                    // Ends looting, state and skills, then locks input, so nothing from the old
                    // arena continues during the run.
                    _actor.GetState<ActorLootState>().IsLooting = false;
                    _actor.ChangeToEmptyState();
                    _actor.SkillEngine.InterrupAllSkills();
                    _actor.LockStateTransitions = true;
                    _actor.PlayerInput.Lock = true;
                    _actor.PlayerInput.Active = false;
                    _actor.MovementEngine.BlockMovement = false;
                    PathFinder _move = _actor.GetComponent<PathFinder>();
                    MovementEngine _speed = _actor.GetComponent<MovementEngine>();
                    if (crrStage >= 0)
                    {
                        SetBound(_move);
                        SetBound(_speed);
                    }
                    // The pathfinder bound is off during the run and RunNextWave turns the bound
                    // back on at arrival.
                    _move.UsingMovementBound = false;
                    _actor.AnimationEngine.ChangeAnimation("run", true);
                    if (count == 0)
                    {
                        StartCoroutine(RunNextWave(_actor, new Vector3(posX[countWave] + 1f, posY[count])));
                    }
                    else
                    {
                        StartCoroutine(RunNextWave(_actor, new Vector3(posX[countWave], posY[count])));
                    }
                    count++;
                }
            }
        }
        AfterMove();
        if (crrStage >= 0)
        {
            BuffHpAllHero(0, 0, true);
        }
    }
    /// <summary>
    /// Shifts a movement bound one arena, 9.2 units, to the right.
    /// </summary>
    void SetBound(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh += 9.2f;
        _move.MovementBound.XLow += 9.2f;
    }

    /// <summary>
    /// Announces "smnw" with the runner, then moves it each frame at 1.2 times its speed until it
    /// is within 0.0001 of the target. On arrival it unlocks skill 6, re-enables the bound, idles
    /// facing right and reports to InstanceWave.
    /// </summary>
    IEnumerator RunNextWave(Actor _ac, Vector3 _pos)
    {
        Messenger.Broadcast<Actor>("smnw", _ac);
        while (true)
        {
            _ac.AnimationEngine.ChangeAnimation("run", true);
            _ac.MovementEngine.MoveTo(_pos, _ac.MovementEngine.Speed * 1.2f);
            if (ExtensionVector3.Compare(_pos, _ac.CachedTransform.position, 0.0001))
            {
                _ac.SkillEngine.GetSkillById(6).IsLocked = false;
                _ac.MovementEngine.UsingMovementBound = true;
                _ac.LockStateTransitions = false;
                _ac.ChangeState<ActorIdleState>();
                _ac.GetComponent<MovementEngine>().SyncGraphicDirection(Vector3.right);
                InstanceWave();
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Kill reward before sharing: Monsterlevel 10 gives (int)15.0 = 15 exp.
    /// </summary>
    public void DeathEatExp()
    {
        countDieDie++;
        SetExpAllHeroes((int)(_SpawnEnemy.Monsterlevel * 1.5f));

    }
    /// <summary>
    /// Shares exp by the number of filled slots, dead heroes included. One hero takes all, two take
    /// 4/5 each, and three take 7/10 each with integer math, so 50 exp gives 35. Only living heroes
    /// receive it.
    /// </summary>
    public void SetExpAllHeroes(int expEnemy)
    {
        int _count = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _count++;
            }
        }
        int _exp = 0;
        switch (_count)
        {
            case 1:
                _exp = expEnemy;
                break;
            case 2:
                _exp = expEnemy * 4 / 5;
                break;
            case 3:
                _exp = expEnemy * 7 / 10;

                break;
        }
		
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if(_allheroes[i] != null)
            {
				Actor _ac = _allheroes[i].GetComponent<Actor>();
				if(!_ac.Die) {
					SetExpKillEnemy(_ac,_exp,i);
				}
            }
        }
        
    }

    /// <summary>
    /// Heroes at level 40 or above gain nothing, and a share below 1 is raised to 1. The bar tweens
    /// from the old total to the new one while the new total is saved at once, and "gexp" carries
    /// the amount gained.
    /// </summary>
    void SetExpKillEnemy(Actor _ac, int exp, int idPos)
    {
        if (GameManager.levelHero[_ac.Id] < 40)
        {
            if(exp<1) {
                exp = 1;
            }
            // Hero id 4 gains exp only once _saveSupportStartGame reaches 2. Every other hero
            // gains at any value.
            if(GameManager._saveSupportStartGame<2 && _ac.Id!=4 
                || GameManager._saveSupportStartGame >=2)
            {
                SetClipDotween(clipExpHero[idPos], (int)GameManager.expHero[_ac.Id], (int)GameManager.expHero[_ac.Id] + exp, _ac);
                GameManager.expHero[_ac.Id] += exp;
                Messenger.Broadcast<int, int>("gexp", _ac.gameObject.GetInstanceID(), exp);
            }
        }
    }
    /// <summary>
    /// Animates the bar over 0.3 s against the current level requirement, then checks for a
    /// level-up when the tween is done.
    /// </summary>
    void SetClipDotween(Image clip, float start, float end, Actor _ac)
    {
        DOTween.To(value => {
            clip.fillAmount = value / GameManager.maxExpLevelHero[GameManager.levelHero[_ac.Id] - 1];
        }

        , start, end, 0.3f).SetEase(Ease.Linear).OnComplete(() => {
            CheckLevel(_ac);
        });
    }
    /// <summary>
    /// On reaching the requirement, exp resets to 0 with any surplus dropped, so one call raises at
    /// most one level. A 1.2 s effect plays, stats are reapplied and health is filled. The hero
    /// gains a point, and its energy becomes curEnergy + iEnergy * (level - 1).
    /// </summary>
    void CheckLevel(Actor _ac)
    {
        if (GameManager.expHero[_ac.Id] >= GameManager.maxExpLevelHero[GameManager.levelHero[_ac.Id] - 1])
        {
            GameManager.expHero[_ac.Id] = (int)0;
            GameManager.levelHero[_ac.Id]++;
            //Instance level Up
            if (_levelUpPrefab == null)
            {
                _levelUpPrefab = Resources.Load<GameObject>("UIGP/LevelUp");
            }
            GameObject _level = Instantiate(_levelUpPrefab, _ac.transform.position, Quaternion.identity) as GameObject;
            _level.transform.SetParent(_ac.transform);
            Destroy(_level, 1.2f);

            SetDataHero(_ac.gameObject, _ac.Id, false);
            _ac.Health.CurrentHealth = _ac.Health.MaxHealth;
            HeroInfo _h = DataController.GetHeroByID(_ac.Id);
            HeroStat _stat = DataController.GetStatHeroByID(_ac.Id);
            _h.pointLevel++;
            _h.energy = _stat.curEnergy + _stat.iEnergy*(GameManager.levelHero[_ac.Id]-1);
            checkMissionHp();
            SetTextLevel();
            // Levels 3, 5 and 7, and every third level from 10 to 40, send a reward mail.
            if (GameManager.levelHero[_ac.Id] == 3 || GameManager.levelHero[_ac.Id] == 5 || GameManager.levelHero[_ac.Id] == 7 || GameManager.levelHero[_ac.Id] == 10 || GameManager.levelHero[_ac.Id] == 13 || GameManager.levelHero[_ac.Id] == 16 || GameManager.levelHero[_ac.Id] == 19 || GameManager.levelHero[_ac.Id] == 22 || GameManager.levelHero[_ac.Id] == 25 || GameManager.levelHero[_ac.Id] == 28 || GameManager.levelHero[_ac.Id] == 31 || GameManager.levelHero[_ac.Id] == 34 || GameManager.levelHero[_ac.Id] == 37 || GameManager.levelHero[_ac.Id] == 40)
            {
                
                // Gift ids and amounts are added in pairs, so index k of both lists belongs
                // together.
                List<int> _allGift = new List<int>();
                List<int> _allGiftNumber = new List<int>();
                 switch (GameManager.levelHero[_ac.Id])
                 {
                    
                    case 3:
                        _allGift.Add(0);
                        _allGiftNumber.Add(50);
                        _allGift.Add(2);
                        _allGiftNumber.Add(5);
                        _allGift.Add(5);
                        _allGiftNumber.Add(1);
                        break;
                    case 5:
                        _allGift.Add(0);
                        _allGiftNumber.Add(100);
                        _allGift.Add(2);
                        _allGiftNumber.Add(5);
                        _allGift.Add(5);
                        _allGiftNumber.Add(1);
                        _allGift.Add(100);
                        _allGiftNumber.Add(1);
                        break;
                    case 7:
                        _allGift.Add(0);
                        _allGiftNumber.Add(200);
                        _allGift.Add(2);
                        _allGiftNumber.Add(5);
                         _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(101);
                        _allGiftNumber.Add(1);
                        break;
                     case 10:
                        _allGift.Add(1);
                        _allGiftNumber.Add(10);
                        _allGift.Add(2);
                        _allGiftNumber.Add(7);
                         _allGift.Add(6);
                        _allGiftNumber.Add(1);
                        _allGift.Add(102);
                        _allGiftNumber.Add(1);
                        break;
                      case 13:
                        _allGift.Add(0);
                        _allGiftNumber.Add(250);
                        _allGift.Add(2);
                        _allGiftNumber.Add(7);
                         _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(100);
                        _allGiftNumber.Add(2);
                        break;
                    case 16:
                        _allGift.Add(0);
                        _allGiftNumber.Add(300);
                        _allGift.Add(2);
                        _allGiftNumber.Add(7);
                        _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(101);
                        _allGiftNumber.Add(2);
                        break;
                    case 19:
                        _allGift.Add(1);
                        _allGiftNumber.Add(20);
                        _allGift.Add(2);
                        _allGiftNumber.Add(7);
                          _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(102);
                        _allGiftNumber.Add(2);
                        break;
                    case 22:
                        _allGift.Add(0);
                        _allGiftNumber.Add(300);
                        _allGift.Add(2);
                        _allGiftNumber.Add(10);
                        _allGift.Add(6);
                        _allGiftNumber.Add(1);
                        _allGift.Add(103);
                        _allGiftNumber.Add(1);
                        break;
                    case 25:
                        _allGift.Add(0);
                        _allGiftNumber.Add(450);
                        _allGift.Add(2);
                        _allGiftNumber.Add(10);
                        _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(104);
                        _allGiftNumber.Add(1);
                        break;
                    case 28:
                         _allGift.Add(0);
                        _allGiftNumber.Add(450);
                        _allGift.Add(2);
                        _allGiftNumber.Add(10);
                         _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(105);
                        _allGiftNumber.Add(1);
                        break;
                    case 31:
                        _allGift.Add(1);
                        _allGiftNumber.Add(30);
                        _allGift.Add(2);
                        _allGiftNumber.Add(10);
                        _allGift.Add(5);
                        _allGiftNumber.Add(2);
                        _allGift.Add(103);
                        _allGiftNumber.Add(2);
                        break;
                    case 34:
                        _allGift.Add(0);
                        _allGiftNumber.Add(500);
                        _allGift.Add(2);
                        _allGiftNumber.Add(15);
                        _allGift.Add(6);
                        _allGiftNumber.Add(2);
                        _allGift.Add(104);
                        _allGiftNumber.Add(2);
                        break;
                    case 37:
                        _allGift.Add(0);
                        _allGiftNumber.Add(750);
                        _allGift.Add(2);
                        _allGiftNumber.Add(20);
                         _allGift.Add(5);
                        _allGiftNumber.Add(4);   
                        _allGift.Add(105);
                        _allGiftNumber.Add(2);
                        break;
                    case 40:
                        _allGift.Add(1);
                        _allGiftNumber.Add(50);
                        _allGift.Add(2);
                        _allGiftNumber.Add(50);
                         _allGift.Add(6);
                        _allGiftNumber.Add(2);
                        _allGift.Add(0);
                        _allGiftNumber.Add(1000);
                        break;
                    default:
                        break;
                }
                // The mail id is the current mail count, and the mail is stamped with today's date
                // formatted month-day-year.
                MailSystem _MailSystem = new MailSystem(SystemMailController.listMail.Count, 0,
                        I2.Loc.ScriptLocalization.Get("UIText/txt_Hero_UpgradeLevel"),
                        System.DateTime.Now.ToString("MM-dd-yyyy"),
                        string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_Mail_DesHeroUp"), GameManager.levelHero[_ac.Id]),
                        _allGift.ToArray(),
                        _allGiftNumber.ToArray(),
                        0);
                SystemMailController.listMail.Add(_MailSystem);
            }

        }

        SetClipExp();
    }
    /// <summary>
    /// Handles a hero death. data2 holds the dead hero's max HP, which is added to _maxHpDie. If
    /// heroes remain and the dead one was controlled, control moves on. With none left, the camera
    /// turns to the spawner and the loss screen follows after 4 s.
    /// </summary>
    void ChangeControlAndLose(EventParam param)
    {
        AddHpMax(float.Parse(param.data2.ToString()));
        GameObject _obj = param.data as GameObject;
        if (GameManager.AllHeroes.Count > 0)
        {
            if(_obj== _PlayerMain)
            ChangeControl();
        }
        else
        {

            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            Lose(4f);
        }
    }
    /// <summary>
    /// Steps idHrControl to the next slot, recursing past empty or dead slots. Past the last slot
    /// it only retargets the camera.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                Actor _ac = _allheroes[idHrControl].GetComponent<Actor>();
                idHrUse = _ac.Id;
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

    /// <summary>
    /// Makes the hero in that slot the controlled one: applies the auto mode, adds the main-hero
    /// status and moves the camera onto it.
    /// </summary>
    void checkWhenChangePlayer(int number) {
        _PlayerMain = _allheroes[number];
        checkAuto(_PlayerMain.GetComponent<PlayerInput>());
		SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform= _PlayerMain.transform;
    }
    void SetIconHero()
    {
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                bgIconHero[i].SetActive(true);
                bgIconHero[i].GetComponent<BgHeroesGamePlay>().SetIconHeroes();
            }
            else
            {
                bgIconHero[i].SetActive(false);
            }
        }
    }
	
	/// <summary>
	/// Pauses the game with timeScale 0 to show a new monster, unless the game is lost.
	/// </summary>
	public void ShowNewMonster(int idMonster){
		if(!GameManager.isLose){
			Time.timeScale = 0;
			_showUI.ShowNewMonster(idMonster);
		}
	}
	
    /// <summary>
    /// isStop makes this run once. It broadcasts a win and marks living heroes as winners.
    /// </summary>
    public void MakeWinHeroes()
    {
        if (!isStop)
        {
            Messenger.Broadcast<bool>("result",true);
            isStop = true;
            for (int i = 0; i < maxHeroesBattle; i++)
            {
                if (_allheroes[i] != null)
                {
                    Actor _ac = _allheroes[i].GetComponent<Actor>();
                    if(!_ac.Die)
                    _ac.Win = true;
                }
            }
            
        }

    }
    /// <summary>
    /// Sends the stage events, then builds the win screen and hands it the stage, this controller
    /// and the mission results.
    /// </summary>
    public void ShowUIWin()
    {	
		checkEventStage();
        GameObject obj = Instantiate(Resources.Load("UIGP/systemWin")) as GameObject;
        SystemWinController _systemWin = obj.GetComponent<SystemWinController>();
        _systemWin.curStage = crrStage;
        _systemWin._UIGamePlay = this;
        _systemWin._stageInfo = _stageInfo;
        for (int i = 0; i < 3; i++)
        {
            _systemWin.isCompleteMission[i] = isFinishMission[i];
        }
		
        SetChild(obj);
    }
    /// <summary>
    /// isStop and isWinLose make this run once. It stops spawning, marks living enemies as winners,
    /// reactivates input for living heroes and hides the menu buttons. At tutorial step 0 it goes
    /// to the post-boss story instead of the loss screen; otherwise stage events fire and the
    /// screen shows after _time seconds.
    /// </summary>
    public void Lose(float _time)
    {
        
        
        
        if (!isStop && !isWinLose)
        {
            Messenger.Broadcast<bool>("result",false);
            isStop = true;
            isWinLose = true;
            _SpawnEnemy.StopSpawn();
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                
                if (GameManager.AllEnemies[i] != null)
                {
                    if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                    {
                        Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                        if(!_ac.Die)
                        _ac.Win = true;
                    }
                }
            }
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (GameManager.AllHeroes[i] != null)
                {
                    if (GameManager.AllHeroes[i].GetComponent<Actor>() != null)
                    {
                        Actor _ac = GameManager.AllHeroes[i].GetComponent<Actor>();
                        if(!_ac.Die)
                        _ac.PlayerInput.Active = true;
                    }
                }
            }
            HideBtnSettingAndMission();

            if (GameManager.Tutorial == 0)
            {
                TutorialSweatSay();
            }
            else
            {
		        checkEventStage();
                StartCoroutine(ShowUILose(_time));

            }
        }
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so a paused game delays the screen.
    /// </summary>
    IEnumerator ShowUILose(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stLose = Instantiate(Resources.Load("UIGP/systemLose")) as GameObject;
        SystemLoseController _systemLose = stLose.GetComponent<SystemLoseController>();
        _systemLose.curStage = crrStage;
        _systemLose._UIGamePlay = GetComponent<UIGamePlayTest>();
        for (int i = 0; i < 3; i++)
        {
            _systemLose.isCompleteMission[i] = isFinishMission[i];
        }
        SetChild(stLose);
		EventMissionLose();
        
    }
    public void AddHpMax(float hpmax)
    {
        _maxHpDie += hpmax;
    }

    /// <summary>
    /// Sets the threshold percent used by checkMissionHp and marks that mission slot's progress as
    /// 100.
    /// </summary>
    public void checkHealthLeader(int percent,int idPos)
    {
        perHP = percent;
        progressMissionGP[idPos] = 100;
    }
    public void checkCompleteMission(int idPos)
    {
        isFinishMission[idPos] = 1;
        
    }
    /// <summary>
    /// For the hero in heroesBattle[0], HealthHero reports 0 when below perHP and 1 otherwise, and
    /// HealthHero2 reports 0 when above perHP and 1 otherwise, each with the current percent. Every
    /// hero in the team also sends ManyHeroesUnderHealth.
    /// </summary>
    public void checkMissionHp()
    {
        for (int i = 0; i < _allheroes.Length; i++)
        {
            if (_allheroes[i] != null)
            {
                if (_allheroes[i].GetComponent<Actor>() != null)
                {
                    Actor _ac = _allheroes[i].GetComponent<Actor>();
                    if (_ac.Id == GameManager.heroesBattle[0])
                    {
                        if (_ac.Health.CurrentHealthPercentage * 100 < perHP)
                        {
                            EventManager.TriggerEvent("HealthHero", 0,(int) (_ac.Health.CurrentHealthPercentage * 100));
                        }
                        else
                        {
                            EventManager.TriggerEvent("HealthHero", 1,(int)(_ac.Health.CurrentHealthPercentage * 100));
                        }

                        if (_ac.Health.CurrentHealthPercentage * 100 > perHP)
                        {
                            EventManager.TriggerEvent("HealthHero2", 0, (int)(_ac.Health.CurrentHealthPercentage * 100));
                        }
                        else
                        {
                            EventManager.TriggerEvent("HealthHero2", 1, (int)(_ac.Health.CurrentHealthPercentage * 100));
                        }
                        EventManager.TriggerEvent("LeaderUnderHealth",(int) (_ac.Health.CurrentHealthPercentage * 100));
                    }
                    EventManager.TriggerEvent("ManyHeroesUnderHealth", (int)(_ac.Health.CurrentHealthPercentage * 100));
                }
            }
        }
    }
    /// <summary>
    /// Team health counts living heroes' health against living max HP plus the max HP of the dead.
    /// For example, 600 of 1000 alive plus a dead 500 gives 600 / 1500 = 40. NeverDie gets 0 when
    /// fewer heroes are alive than were spawned.
    /// </summary>
    void checkEventStage()
    {
        countHr = 0;
        curHpall = 0;
        maxHpAll = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                if (_allheroes[i].GetComponent<Actor>() != null)
                {
                    Actor _ac = _allheroes[i].GetComponent<Actor>();
                    if(!_ac.Die) {
						curHpall += _ac.Health.CurrentHealth;
						maxHpAll += _ac.Health.MaxHealth;
						countHr += 1;
					}
                }
            }
        }
        maxHpAll += _maxHpDie;
        checkMissionHp();
        EventManager.TriggerEvent("HealthTeam", (int)(curHpall / maxHpAll * 100));
        EventManager.TriggerEvent("UseLeader");
        EventManager.TriggerEvent("UseHeroInBattle");
        EventManager.TriggerEvent("UseOneHero");
        EventManager.TriggerEvent("FinishStageWithTime");
        EventManager.TriggerEvent("HeroesBattle");
       if(countHr< maxHeroesBattle)
        EventManager.TriggerEvent("NeverDie",0);
       else
        EventManager.TriggerEvent("NeverDie", 1);
    }
	void EventMissionLose() {
        EventManager.TriggerEvent("MissionSystem", 45, 1);
	}

    /// <summary>
    /// With isNextWave, each living hero heals 8% plus the support talent bonus, unless the
    /// no-recover challenge is on. Otherwise type 0 heals Hp as a flat amount and any other type
    /// heals Hp percent.
    /// </summary>
    public void BuffHpAllHero(int type,int Hp,bool isNextWave)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _ac = _allheroes[i].GetComponent<Actor>();
                if(!_ac.Die)
                {
                    if (isNextWave)
                    {
                        if(!NotRecoverHpWave)
                            BuffPercent(_ac, 8 + percentBuffTalent[GameManager.levelTalentSupportFake[7]],0);
                    }
                    else
                    {
                        if(type==0)
                        {
                           BuffHP(_ac,Hp,false);
                        }
                        else
                        {
                            BuffPercent(_ac,Hp,1);
                        }
                    }
                }
            }
        }
    }
    void BuffPercent(Actor _ac,int percent,int type)
    {
        int _hp=0;

        // With MaxHealth 1200 at 11%, this gives (int)132.0 = 132. type is not read.
        _hp = (int)(_ac.Health.MaxHealth*percent/100);
        BuffHP(_ac,_hp,false);
        
    }
    /// <summary>
    /// Adds the health, shows the buff status and the amount, then refreshes the HP missions.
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
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        InstanceText(_ac.transform,_prefab.textHpFly,_hp);
        checkMissionHp();
    }
    public void OpenBox()
    {
        BtnMission.interactable = true;
    }
    /// <summary>
    /// Each press toggles the panel. Opening pauses with timeScale 0 and moves the timer to the top
    /// anchor, and closing resumes. The button is disabled here until OpenBox enables it again.
    /// </summary>
    public void OnclickShowMission()
    {
		checkEventStage();
        BtnMission.interactable = false;
        if (countShowMis % 2 == 0)
        {
            _MissionGP.SetActive(true);
            _MissionGP.GetComponent<UIMissionChallenge>().OpenUI();
            TimeMission.transform.SetParent(pointTop);
            Time.timeScale = 0;
        }
        else
        {
            _MissionGP.GetComponent<UIMissionChallenge>().CloseUI();
            TimeMission.transform.SetParent(pointUpperLeft);
            Time.timeScale = 1;
        }
        countShowMis++;
    }
    public void OnclickPause()
    {
        Time.timeScale = 0;
        _showUI.ShowUIPauseGamePlay();
    }
    /// <summary>
    /// Flips auto attack. During tutorial step 0 the change is logged as a Facebook app event.
    /// </summary>
    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoModeAttack();
        if (GameManager.Tutorial == 0)
        {
            if (GameManager.isAuto == true)
            {
                Facebook.Unity.FB.LogAppEvent("Enable Auto Boss");
            }
            else
            {
                Facebook.Unity.FB.LogAppEvent("Disable Auto Boss");
            }
        }
    }
    /// <summary>
    /// Needs _PlayerMain, so it can only run after the heroes have spawned.
    /// </summary>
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
    /// Auto skill takes priority, with input off and no semi-auto. Otherwise auto attack gives
    /// semi-auto with input off, and manual play turns input on.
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
        _prefab.btnSetting.SetActive(false);
        BtnMission.gameObject.SetActive(false);
    }
    /// <summary>
    /// Picks the energy cost by difficulty. Returns true when any team hero has less energy than
    /// the cost, and then takes nothing; only when every hero can pay is the cost subtracted from
    /// each. With a cost of 6 and energies 10 and 5, it returns true and changes nothing.
    /// </summary>
    public bool checkEnergyListHero(int _curStg)
    {
        _stageInfo = DataController.GetStageInfoByIDStage(_curStg);
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                energyStg = _stageInfo.energy;
                break;
            case 1:
                energyStg = _stageInfo.energyHard;
                break;
            case 2:
                energyStg = _stageInfo.energyHell;
                break;
        }
        bool hasEnergy = false;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _h = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                if (_h.energy < energyStg)
                {
                    hasEnergy = true;
                    break;
                }
            }
        }
        if (!hasEnergy)
        {
            ReducEnergy();
        }
        return hasEnergy;
    }
    void ReducEnergy()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _h = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                _h.energy -= energyStg;
            }
        }
    }
	
	public void FullItems(EventParam param){
		ShowNotifice(14);
	}
	/// <summary>
	/// Shows at most one toast at a time; while the last one still exists, further calls return.
	/// </summary>
	public void ShowNotifice(int _type){
		if(Noti != null)
			return;

		Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        SetChild(Noti);
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,200,0);
        Noti.GetComponent<NotificeController>().typeNotifice = _type;
	}
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Spawns pooled floating text near the target, up to 0.2 units either side and 1.4 to 1.8
    /// above, with the value rounded up, so 12.3 shows 13.
    /// </summary>
    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        GameObject _dmg = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(UnityEngine.Random.Range(-0.2f,0.2f), UnityEngine.Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        _dmg.transform.SetParent(pointCanvasText);
        _dmg.GetComponent<TextmeshBlood>().SetValue(((int)Mathf.Ceil(value)));
    }

    /// <summary>
    /// Each living hero gets the rune effect and, 1.6 s later, its text and status. A rune without
    /// an effect heals 20% of max HP instead.
    /// </summary>
    public void BuffRune(EventParam param)
    {
        Actor _ac;
        RuneController _Rune = param.data as RuneController;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    if (_Rune.EffRune != null)
                    {
                        GameObject _obj = Instantiate(_Rune.EffRune) as GameObject;
                        _obj.transform.SetParent(_ac.transform);
                        _obj.transform.localPosition = new Vector3(0, 0, -0.3f);
                        StartCoroutine(AfterEffRune(_ac, _Rune));
                    }
                    else
                    {
                        BuffPercent(_ac, 20, 0);
                    }

                }

            }
        }
    }
    /// <summary>
    /// Each hero's coroutine destroys the rune after applying its status.
    /// </summary>
    IEnumerator AfterEffRune(Actor _ac, RuneController _Rune)
    {
        yield return new WaitForSeconds(1.6f);
        InstanceText(_ac.transform, _Rune.textRune, 0);
        _ac.StatusEngine.AddStatus(_Rune.gameObject, _Rune.GetInstanceID(), _Rune.Status, false);
        Destroy(_Rune.gameObject);
    }

	/// <summary>
	/// Heals the hero who ate the fruit by 2% of max HP.
	/// </summary>
	void EatFruit(EventParam param){
		Actor _ac = param.data as Actor;
		BuffPercent(_ac,2,1);
	}
	/// <summary>
	/// Plays the camera shake preset at the given index.
	/// </summary>
	public void ShakeCamera(int idPreset){
		var _cams = ProCamera2DShake.Instance;
        var _ShakePreset = _cams.ShakePresets[idPreset];
        _cams.Shake(_ShakePreset);
	}
	
}
