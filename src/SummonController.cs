/*
 * Runs a hero summon screen with a one-pull button and a paid ten-pull; the one-pull is free on a
 * 48-hour cooldown and otherwise costs gems. A click charges or verifies the pull, then
 * AfterClickSummon rolls every result into idStone and idHero and applies the rewards to the hero
 * data at once, before any animation. The rest is presentation: the Spine map animation's "end"
 * event spawns a stone, and a chain of tweens and Invoke calls reveals results one at a time.
 * countSummon is the shared cursor into the result arrays, and ShowBonus decides whether to reveal
 * the next result or show all cards. Tutorial steps in GameManager.Tutorial override some results
 * and add guide overlays.
 */
using CodeStage.AntiCheat.Detectors;
using DarkTonic.MasterAudio;
using DG.Tweening;
using TelraNor.Util;
using I2.Loc;
using Spine.Unity;
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SummonController : MonoBehaviour
{
    /// <summary>
    /// Index of the event image shown in front of the _allImageEvent carousel; it wraps in both
    /// directions.
    /// </summary>
    private int _countEvent;
    /// <summary>
    /// numberSummon is the batch size (1 or 10) and countSummon is the cursor of the next result to
    /// reveal; both are reset on each paid or free pull.
    /// </summary>
    private int numberSummon, countSummon;

    public Transform[] _allImageEvent;
    public SkeletonGraphic _mapHide;

    public Transform bgCircleBig, bgCircleSmall;
    public Transform pointStone, pointEff, pointParent;
    public Transform[] PointMidEff, PointEndEff;
    public Transform SourcePointInstanceCard;

    public Transform StoneSoul;
    public Transform pointBtnOneTime, pointBack;

    public GameObject btnOneTime;
    private GameObject _stoneBAS;
    public GameObject _all, stoneSpecial, _effLightCard;

    private GameObject _stoneA;

    public GameObject[] allStone;

    public GameObject summonChance;
    public GameObject LightSummon;
    public GameObject CardAnim;
    public GameObject CardAnimSmall;

    public GameObject CardSummon;
    private GameObject _cardSum, _cardAnim;

    public GameObject AllCard, btnSkip, BtnConfirm;

    private GameObject _lightToStoneSoul;

    public GameObject textOneFree, textOnePrice, textGemOneTime;

    public GameObject[] _effectBGSummon;
    public GameObject _bgAllCard, _effectCardConfirm;

    public Image SoulHero;
    /// <summary>
    /// True when the one-pull is free; set when the cooldown reaches zero or by tutorial step 20,
    /// and cleared after a free pull.
    /// </summary>
    private bool isFreeOneTime;
    public CardSummon[] _allCardEnd;
    public MainController _Main;
    public Text textTime, _textSoulHero, textCoin, textGem, textSoul;

    private GameObject tu;
    private DateTime Timenow;
    private bool isTimeCheating;

    private GameObject _tut;
    private int crrCount;
    /// <summary>
    /// Guards the free pull while its cheat-check coroutine runs, so repeated taps start only one
    /// check.
    /// </summary>
    private bool isWheel;
    /// <summary>
    /// Counts how many of the four summon lights have finished their path for the current result;
    /// it is also their index in _lightSummon.
    /// </summary>
    private int countLight;
    private float maxSummon;
    private GameObject Noti;

    /// <summary>
    /// Seconds left until the next free pull; 172800 is 48 hours.
    /// </summary>
    private int timeCD = 172800;

    /// <summary>
    /// Results of the current batch: idHero[i] is the hero and idStone[i] the stone tier (0 to 2)
    /// of pull i; size 10 fits the ten-pull.
    /// </summary>
    private int[] idHero = new int[10];
    private int[] idStone = new int[10];

    private GameObject[] _lightSummon = new GameObject[4], _cardAnimSmall = new GameObject[10];

    [NonSerialized] public GameObject pointRedAwaken;
    /// <summary>
    /// Gem prices for one pull and ten pulls; ten pulls cost nine times one pull.
    /// </summary>
    readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] priceSummon = { 150, 1350 };
    /// <summary>
    /// Snapshot of hero levels taken before rewards are applied, so the reveal can tell a new hero
    /// from a duplicate. Entries are set to 1 as heroes are shown, so a second copy in the same
    /// batch reveals as a duplicate.
    /// </summary>
    private readonly int[] levelAllHero = new int[GameManager.levelHero.Length];
    private readonly Vector3[] pointPath = new Vector3[3],
        pointPathTower = new Vector3[3], pointPathToStoneSoul = new Vector3[2];

    /// <summary>
    /// Base weights per roll index: RandomHero maps 0-10 to stone 0, 11-16 to stone 1 and 17-20 to
    /// stone 2. The groups sum to 910, 80 and 10, for 1000 in all.
    /// </summary>
    private readonly float[] pointsHero = { 110f, 110f, 110f, 60f, 80f, 100f, 40f, 80f, 60f, 80f, 80f, 7, 18, 15, 15, 13, 12, 4, 1, 3, 2 };
    /// <summary>
    /// Working copy of pointsHero, rebuilt by CheckPercentTrust before each batch with locked
    /// heroes and gated tiers set to zero.
    /// </summary>
    private readonly float[] percentHeroTrust = new float[21];

    private void Awake()
    {
        Settext();
    }

    private void Settext()
    {
        // The German culture groups thousands with periods, so 1234567 shows as 1.234.567.
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }

    private void OnEnable()
    {
        Timenow = DateTime.Now;
        DateTime Oldtime = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeSummon));
        TimeSpan span = Timenow - Oldtime;
        // Elapsed time since the stored free-pull timestamp is turned into whole seconds and
        // subtracted from 48 hours. Example: 1 day 2 h 3 min 4 s elapsed gives 172800 - 4 - 180 -
        // 7200 - 86400 = 79016 seconds left. A span over 48 hours gives a negative value, which
        // the first timer tick turns into a free pull.
        timeCD = 172800 - span.Seconds - (60 * span.Minutes) - (3600 * span.Hours) - (86400 * span.Days);
        RunTimeInvoke();
    }

    private void Start()
    {
        RunBGCricle();
        AllCard.SetActive(false);

        // Subscribes to the Spine map's completion and event callbacks that drive the reveal;
        // OnDisable removes them.
        _mapHide.AnimationState.Complete += AnimationComplete;
        _mapHide.AnimationState.Event += ActiveSkill;

        // Tutorial step 20 makes the first pull free and points the guide hand at the one-pull
        // button.
        if (GameManager.Tutorial == 20)
        {
            isFreeOneTime = true;
            SetFreeOneTime();
            TutorialSummon();
        }
    }

    private void Tuttext(int idtext, int idImage = -1)
    {
        // Spawns the tutorial text panel under pointParent; callers read _tut right after this to
        // rewire its parts.
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
    }

    private void TutorialSummon()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = btnOneTime.transform.position;
        var trl = tu.GetComponent<TutorialController>();
        trl._Object = gameObject;
        trl.Image.gameObject.SetActive(false);

        // The button is moved inside the tutorial overlay so it stays usable above it;
        // TutorialOneTimeBack returns it to pointBtnOneTime.
        btnOneTime.transform.SetParent(tu.transform);
        btnOneTime.transform.SetSiblingIndex(1);
        // An extra listener advances the tutorial hand whenever the button is tapped; the null
        // checks cover the overlay having been destroyed already.
        btnOneTime.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (tu != null && tu.GetComponent<TutorialController>() != null)
            {
                tu.GetComponent<TutorialController>().OnclickHandTutorial();
            }
        });

        Tuttext(45);
        var textT = _tut.GetComponent<TutorialText>();
        textT._Object = tu;
        textT.HideText.transform.SetParent(tu.transform);
        textT.HideText.transform.SetSiblingIndex(3);
        textT.Condition.transform.SetParent(tu.transform);
        textT.Condition.transform.SetSiblingIndex(1);
        textT.Condition.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, textT.Condition.GetComponent<RectTransform>().anchoredPosition.y);
    }

    private void TutorialQuit()
    {
        // Same overlay setup as TutorialSummon, but aimed at the back button with type 1 and text
        // 12; OnclickConfirm calls it at tutorial step 23.
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = pointBack.position;
        var trl = tu.GetComponent<TutorialController>();
        trl._Object = gameObject;
        trl.Image.gameObject.SetActive(false);
        trl.type = 1;

        pointBack.transform.SetParent(tu.transform);
        pointBack.transform.SetSiblingIndex(1);

        Tuttext(12);
        var textT = _tut.GetComponent<TutorialText>();
        textT._Object = tu;
        textT.Condition.transform.SetParent(tu.transform);
        textT.Condition.transform.SetSiblingIndex(1);
    }

    public void TutorialOneTimeBack()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnOneTime.transform.SetParent(pointBtnOneTime);
    }

    private void OnDisable()
    {
        _mapHide.AnimationState.Complete -= AnimationComplete;
        _mapHide.AnimationState.Event -= ActiveSkill;
    }

    private void RunBGCricle()
    {
        // Two endless linear loops turning in opposite directions, each making a full turn every
        // 25 seconds.
        bgCircleBig.DORotate(new Vector3(0, 0, 359f), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        bgCircleSmall.DORotate(new Vector3(0, 0, -359f), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void OnclickTop()
    {
        _countEvent++;
        if (_countEvent >= _allImageEvent.Length)
        {
            _countEvent = 0;
        }

        // Type 0 makes the next image the neighbour that animates in behind the front one.
        SetImageEvent(0);
    }

    public void OnclickBot()
    {
        _countEvent--;
        if (_countEvent < 0)
        {
            _countEvent = _allImageEvent.Length - 1;
        }

        SetImageEvent(1);
    }

    private void SetImageEvent(int type)
    {
        // The front image slides to y 0 at full scale and is drawn last. The next image (type 0)
        // or the previous one (type 1) animates to y -100 at 0.95 scale, and all others snap to y
        // -120. Example with 3 images: Top from index 0 sets _countEvent to 1 with type 0, so
        // crrCount is 2.
        for (int i = 0; i < _allImageEvent.Length; i++)
        {
            if (i == _countEvent)
            {
                _allImageEvent[i].GetComponent<RectTransform>().DOAnchorPosY(0, .5f).SetEase(Ease.Linear);
                _allImageEvent[i].DOScale(1, .5f).SetEase(Ease.Linear);
                _allImageEvent[i].SetAsLastSibling();
            }
            else
            {
                if (type == 1)
                {
                    crrCount = _countEvent - 1;
                    if (crrCount < 0)
                    {
                        crrCount = _allImageEvent.Length - 1;
                    }
                }
                else
                {
                    crrCount = _countEvent + 1;
                    if (crrCount >= _allImageEvent.Length)
                    {
                        crrCount = 0;
                    }
                }

                if (i == crrCount)
                {
                    _allImageEvent[i].GetComponent<RectTransform>().DOAnchorPosY(-100, .5f).SetEase(Ease.Linear);
                    _allImageEvent[i].DOScale(.95f, .5f).SetEase(Ease.Linear);
                }
                else
                {
                    _allImageEvent[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -120f);
                }
            }
        }
    }

    private void SetLevelHeroStatic()
    {
        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {
            levelAllHero[i] = GameManager.levelHero[i];
        }
    }

    public void OnclickSummonHeroOne()
    {
        // The snapshot must be taken before AfterClickSummon writes new heroes into
        // GameManager.levelHero.
        SetLevelHeroStatic();
        if (!isFreeOneTime)
        {
            // Gems are deducted and counted toward the gem-spend event before the roll.
            if (GameManager.totalGem >= priceSummon[0])
            {
                GameManager.totalGem = GameManager.totalGem - priceSummon[0];
                GameManager.progressSpendGemEvent = GameManager.progressSpendGemEvent + priceSummon[0];
                Settext();
                countSummon = 0;
                numberSummon = 1;
                AfterClickSummon();
            }
            else
            {
                // Toast type 13 is shown when gems are short, and no pull happens.
                ShowNotifice(13);
            }
        }
        else
        {
            if (!isWheel)
            {
                isWheel = true;
                StartCoroutine(CheckCheatSummonOne());
            }
        }
    }

    private IEnumerator CheckCheatSummonOne()
    {
        // Waits for the anti-cheat time check; at tutorial step 21 its result is ignored, so the
        // tutorial pull always goes ahead.
        yield return CheckTimeCheat();
        if (GameManager.Tutorial == 21)
        {
            isTimeCheating = false;
        }

        if (isTimeCheating == false)
        {
            // AfterClickSummon runs before the free flag is cleared. After it, the timestamp is
            // saved, the button switches back to the priced look and the 48-hour countdown
            // restarts.
            countSummon = 0;
            numberSummon = 1;
            AfterClickSummon();
            isFreeOneTime = false;
            AfterOpenOneTimeFree();
            SetFreeOneTime();
            RunTimeInvoke();
        }
        else
        {
            // A failed check gives no pull and leaves the free pull available.
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/CannotToSever"), 1, 0, transform);
        }

        isWheel = false;
    }

    private IEnumerator CheckTimeCheat()
    {
        // The check runs only when a detector exists and is idle; otherwise isTimeCheating keeps
        // its previous value, which is false unless an earlier check set it. A detector that
        // disappears during the check counts as cheating.
        if (TimeCheatingDetector.Instance != null && !TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            yield return TimeCheatingDetector.Instance.ForceCheckEnumerator();
            if (TimeCheatingDetector.Instance != null)
            {
                if (TimeCheatingDetector.Instance.LastError != TimeCheatingDetector.ErrorKind.NoError)
                {
                    isTimeCheating = true;
                }
                else
                {
                    isTimeCheating = false;
                }
            }
            else
            {
                isTimeCheating = true;
            }
        }
    }

    public void OnclickSummonHeroTen()
    {
        SetLevelHeroStatic();
        if (GameManager.totalGem >= priceSummon[1])
        {
            GameManager.totalGem = GameManager.totalGem - priceSummon[1];
            GameManager.progressSpendGemEvent = GameManager.progressSpendGemEvent + priceSummon[1];
            Settext();
            countSummon = 0;
            numberSummon = 10;
            AfterClickSummon();
        }
        else
        {
            ShowNotifice(13);
        }
    }

    private void AfterClickSummon()
    {
        // Weights are built once per batch, so the thresholds below use GameManager.countSummon as
        // it stood before the first pull.
        CheckPercentTrust();
        // Tutorial step 21 forces a stone-0 roll of hero 2 and skips mission and event progress.
        if (GameManager.Tutorial == 21)
        {
            idStone[0] = 0;
            idHero[0] = 2;
            bonusQualityHero(idStone[0], idHero[0]);
            GameManager.Tutorial = 22;
        }
        else
        {
            EventManager.TriggerEvent("MissionEvent", 10, numberSummon);
            EventManager.TriggerEvent("MissionSystem", 63, numberSummon);
            EventManager.TriggerEvent("MissionSystem", 1008, numberSummon);


            GameManager.progressSummonEvent = GameManager.progressSummonEvent + numberSummon;

            for (int i = 0; i < numberSummon; i++)
            {
                // GameManager.countSummon acts as a pity counter: once it reaches 300, the next
                // pull is a guaranteed stone-2 hero and the counter restarts at 0.
                if (GameManager.countSummon < 300)
                {
                    if (numberSummon == 1)
                    {
                        // Tutorial step 24 on a single pull forces stone 1 with hero 5.
                        if (GameManager.Tutorial == 24)
                        {
                            idStone[0] = 1;
                            idHero[0] = 5;
                            bonusQualityHero(idStone[0], idHero[0]);
                            GameManager.Tutorial = 25;
                        }
                        else
                        {
                            RandomHero(i);
                        }
                    }
                    else
                    {
                        RandomHero(i);
                    }
                }
                else
                {
                    SureHeroThreeStar(i);
                    GameManager.countSummon = 0;
                }
            }
        }

        // Results are already applied, and from here on only the animation runs; the main panel
        // stays hidden until EndSummon.
        _all.SetActive(false);
        pointPathTower[2] = new Vector3(0f, -720f);
        pointPathTower[1] = new Vector3(645f, -880f);
        pointPathTower[0] = new Vector3(980f, -720f);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "stoneMap");

        RunBoomAnim();

        // SaveGameController.UpdateUserData is called right after the roll whenever one exists in
        // the scene, before the reveal ends.
        if (FindObjectOfType<SaveGameController>() != null) FindObjectOfType<SaveGameController>().UpdateUserData();
    }

    private void SetAnimMap(string name, bool loop)
    {
        // Switches only when the track is playing a different animation, so repeated calls don't
        // restart it; track 0 must have a current entry.
        if (_mapHide.AnimationState.GetCurrent(0).animation.name != name)
        {
            _mapHide.AnimationState.SetAnimation(0, name, loop);
        }
    }

    private void RunBoomAnim()
    {
        BoomAnim();
    }

    private void BoomAnim()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "mapExplosion");
        SetAnimMap("bombom", false);
    }

    private void AnimationComplete(Spine.TrackEntry entry)
    {
        // After the explosion the map loops its idle animation and moves to x 2476; EndSummon puts
        // it back at x 476.
        if (entry.animation.name == "bombom")
        {
            SetAnimMap("idle2", true);
            _mapHide.GetComponent<RectTransform>().anchoredPosition = new Vector2(2476f, -720f);
        }
    }

    private void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        // The Spine event named "end" starts the reveal: the hidden final cards get their data and
        // the first stone appears.
        if (e.Data.name == "end")
        {
            ShowCardSummon();
            InstanceStoneSpecial();
        }
    }

    private void ShowCardSummon()
    {
        for (int i = 0; i < _allCardEnd.Length; i++)
        {
            // Cards beyond the batch size are hidden. Shown cards start at scale zero, and
            // DeleteAndOpenCard scales each one up later.
            if (i < numberSummon)
            {
                _allCardEnd[i].gameObject.SetActive(true);
                _allCardEnd[i].gameObject.transform.localScale = Vector3.zero;

                _allCardEnd[i].SetCard(idStone[i], idHero[i]);
            }
            else
            {
                _allCardEnd[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reveals result countSummon. Its stone-tier prefab appears, and four lights fly from
    /// PointMidEff through PointEndEff back to this object over 1.2 s. After 2 s, InstanceCardAnim
    /// continues the chain.
    /// </summary>
    public void InstanceStoneAndCardHero()
    {
        _stoneBAS = Instantiate(allStone[idStone[countSummon]], transform.position, Quaternion.identity);
        SetChild(_stoneBAS, pointStone);

        for (int i = 0; i < 4; i++)
        {
            _lightSummon[i] = Instantiate(LightSummon, transform.position, Quaternion.identity);
            SetChild(_lightSummon[i], pointEff);

            pointPath[2] = transform.position;
            pointPath[1] = PointEndEff[i].position;
            pointPath[0] = PointMidEff[i].position;

            // Each finished light calls InstanceEffectCard, which destroys the lights in order
            // using countLight.
            _lightSummon[i].transform.DOPath(pointPath, 1.2f, PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.Linear).OnComplete(InstanceEffectCard);
        }

        Invoke("InstanceCardAnim", 2f);
    }

    private void InstanceEffectCard()
    {
        // Only the first light to arrive spawns the burst effect and removes the stone.
        if (countLight == 0)
        {
            var eff = Instantiate(_effLightCard, transform);
            eff.transform.localPosition = Vector3.zero;
            eff.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            eff.transform.localScale = new Vector3(.7f, .7f, .7f);
            Destroy(eff, 3f);
            if (_stoneBAS != null) Destroy(_stoneBAS);
        }

        Destroy(_lightSummon[countLight]);
        countLight++;
    }

    private void InstanceCardAnim()
    {
        // By the 2 s mark all four 1.2 s light paths have ended, so countLight is reset for the
        // next result.
        countLight = 0;
        _cardAnim = Instantiate(CardAnim, transform.position, Quaternion.identity);
        _cardAnim.transform.SetParent(pointStone);
        _cardAnim.transform.localScale = new Vector3(.5f, .5f, .5f);
        // After 1.15 s, the card animation is replaced by the hero card.
        Invoke("InstanceCardHero", 1.15f);
    }

    private void InstanceCardHero()
    {
        if (_cardAnim != null) Destroy(_cardAnim);

        _cardSum = Instantiate(CardSummon, transform.position, Quaternion.identity);
        _cardSum.GetComponent<CardSummon>().SetCard(idStone[countSummon], idHero[countSummon]);

        _cardSum.transform.SetParent(pointStone);
        _cardSum.transform.localScale = new Vector3(.5f, .5f, .5f);
        _cardSum.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // A hero owned before this batch, or already revealed earlier in it, counts as a
        // duplicate. A light flies to StoneSoul, which shows 2, 10 or 50 soul by stone tier, the
        // same amounts bonusQualityHero uses. Otherwise the hero is marked as seen, and ShowBonus
        // follows after 2 s.
        if (levelAllHero[idHero[countSummon]] > 0)
        {
            InstanceLightToStoneSoul();

            Sprite sprite = Resources.Load<Sprite>("ImageSoulHeroes/" + idHero[countSummon]);

            SoulHero.sprite = sprite;
            SoulHero.SetNativeSize();

            switch (idStone[countSummon])
            {
                case 0:
                    _textSoulHero.text = "x 2";
                    break;
                case 1:
                    _textSoulHero.text = "x 10";
                    break;
                case 2:
                    _textSoulHero.text = "x 50";
                    break;
            }
        }
        else
        {
            levelAllHero[idHero[countSummon]] = 1;
            Invoke("ShowBonus", 2f);
        }

        // Advances the cursor; ShowBonus compares it with numberSummon to decide what comes next.
        countSummon++;
    }

    private void InstanceLightToStoneSoul()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "lightSummonFly");
        _lightToStoneSoul = Instantiate(LightSummon, transform.position, Quaternion.identity);
        SetChild(_lightToStoneSoul, pointEff);

        pointPathToStoneSoul[1] = StoneSoul.position;
        // The bend point is offset randomly by up to 200 sideways and 100 vertically, so the path
        // curves differently each time.
        pointPathToStoneSoul[0] = _lightToStoneSoul.transform.position + new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-100, 100));

        // SetSpeedBased makes 450 a speed rather than a duration, so the flight time depends on
        // the distance.
        _lightToStoneSoul.transform.DOPath(pointPathToStoneSoul, 450f, PathType.CatmullRom, PathMode.TopDown2D).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(AfterToStoneSoul);
    }

    private void AfterToStoneSoul()
    {
        // StoneSoul pops from half size to 1.6, and ShowBonus hides it again 2 s later.
        StoneSoul.transform.localScale = new Vector3(.5f, .5f, .5f);
        StoneSoul.gameObject.SetActive(true);
        StoneSoul.transform.DOScale(1.6f, .5f).SetEase(Ease.OutBack);

        DestroyLightToStoneSoul();
        Invoke("ShowBonus", 2f);
    }

    private void DestroyLightToStoneSoul()
    {
        if (_lightToStoneSoul != null) Destroy(_lightToStoneSoul);
    }

    private void DestroyLight()
    {
        for (int i = 0; i < 4; i++)
        {
            if (_lightSummon[i] != null) Destroy(_lightSummon[i]);
        }
    }

    public void OnclickLibrary()
    {
        GameObject _lib = Instantiate(Resources.Load("SelectMap/SystemAwekening")) as GameObject;
        LibraryHeroes lib = _lib.GetComponent<LibraryHeroes>();
        lib.pointParent = pointParent;
        SetChild(_lib, pointParent);
    }

    public void OnclickSummonChance()
    {
        GameObject _lib = Instantiate(summonChance);
        SetChild(_lib, pointParent);
    }

    public void OnclickConfirm()
    {
        _effectCardConfirm.SetActive(false);
        AllCard.SetActive(false);
        BtnConfirm.SetActive(false);
        // EndSummon restores the main panel and the map position.
        EndSummon();

        if (GameManager.Tutorial == 23)
        {
            TutorialQuit();
        }
    }

    public void OnclickBack()
    {
        // Back at tutorial step 23 removes the guide overlay and advances the tutorial before the
        // screen closes.
        if (GameManager.Tutorial == 23)
        {
            if (tu != null) Destroy(tu);

            if (_Main != null)
            {
                _Main.ProgressTutorial();
            }
        }

        if (_Main != null)
        {
            _Main.SetMissionHaveHeroes();
        }

        // The whole summon screen is destroyed, not just hidden.
        Destroy(gameObject);
    }

    public void OnclickSkipTenTime()
    {
        // Cancels the pending timed steps of the reveal chain and destroys its in-flight objects,
        // then jumps straight to the full card grid. Rewards are unaffected because they were
        // applied at roll time.
        CancelInvoke("ShowBonus");
        CancelInvoke("DestroyLight");
        CancelInvoke("InstanceCardHero");
        CancelInvoke("InstanceCardAnim");

        DestroyStoneBAS();
        DestroyLightToStoneSoul();
        if (_stoneA != null) Destroy(_stoneA);
        DestroyLight();

        StoneSoul.gameObject.SetActive(false);
        btnSkip.SetActive(false);

        AllCard.SetActive(true);
        StartCoroutine(ShowAllCard());
    }

    private void SureHeroTwoStar(int id)
    {
        idStone[id] = 1;
        float RanStar = UnityEngine.Random.Range(0f, 100f);
        if (RanStar < 20)
        {
            idHero[id] = 3;
        }
        else if (RanStar < 40)
        {
            idHero[id] = 4;
        }
        else if (RanStar < 60)
        {
            idHero[id] = 5;
        }
        else if (RanStar < 80)
        {
            idHero[id] = 8;
        }
        else
        {
            idHero[id] = 10;
        }

        bonusQualityHero(idStone[id], idHero[id]);
    }

    private void SureHeroThreeStar(int id)
    {
        idStone[id] = 2;
        // Weights for heroes 6, 9, 13 and 14; 13 and 14 are zeroed while the player doesn't own
        // them. Example: owning neither leaves only indexes 0 and 1, with weights 1 and 4.
        float[] point = { 1, 4, 3, 2 };

        if (GameManager.levelHero[13] <= 0)
        {
            point[2] = 0;
        }

        if (GameManager.levelHero[14] <= 0)
        {
            point[3] = 0;
        }

        int RanStar = MathUtils.RandomCollectionIndexByChance(point);
        switch (RanStar)
        {
            case 0:
                idHero[id] = 6;
                break;
            case 1:
                idHero[id] = 9;
                break;
            case 2:
                idHero[id] = 13;
                break;
            case 3:
                idHero[id] = 14;
                break;
        }

        bonusQualityHero(idStone[id], idHero[id]);
    }

    private void CheckPercentTrust()
    {
        for (int i = 0; i < percentHeroTrust.Length; i++)
        {
            percentHeroTrust[i] = pointsHero[i];
        }

        // Roll indexes of unowned heroes are zeroed: hero 7 at index 6, hero 12 at 10 and 16, hero
        // 13 at 19 and hero 14 at 20, matching the mapping in RandomHero.
        if (GameManager.levelHero[7] == 0)
        {
            percentHeroTrust[6] = 0f;
        }

        if (GameManager.levelHero[12] == 0)
        {
            percentHeroTrust[10] = 0;
            percentHeroTrust[16] = 0;
        }

        if (GameManager.levelHero[13] == 0)
        {
            percentHeroTrust[19] = 0;
        }

        if (GameManager.levelHero[14] == 0)
        {
            percentHeroTrust[20] = 0;
        }

        // Pity gating: below 10 there are no stone-1 rolls, and at 30 or less there are no stone-2
        // rolls. Example: a counter of 15 allows stone 1 but not stone 2.
        if (GameManager.countSummon < 10)
        {
            for (int t = 11; t < 17; t++)
            {
                percentHeroTrust[t] = 0;
            }
        }

        if (GameManager.countSummon <= 30)
        {
            for (int t = 17; t < 21; t++)
            {
                percentHeroTrust[t] = 0;
            }
        }
    }

    private void RandomHero(int id)
    {
        int RanStar = MathUtils.RandomCollectionIndexByChance(percentHeroTrust);
        // The stone tier follows the roll index. Stone 0 adds 1 to the pity counter. Stone 1 adds
        // 3 and removes further stone-1 rolls for the rest of this batch. Stone 2 sets the counter
        // to 9 - id, for example 9 on the first pull of a batch and 0 on the tenth.
        if (RanStar < 11)
        {
            idStone[id] = 0;
            GameManager.countSummon = GameManager.countSummon + 1;
        }
        else if (RanStar < 17)
        {
            idStone[id] = 1;
            GameManager.countSummon = GameManager.countSummon + 3;
            for (int t = 11; t < 17; t++)
            {
                percentHeroTrust[t] = 0;
            }
        }
        else
        {
            idStone[id] = 2;
            GameManager.countSummon = 9 - id;
        }

        // Maps roll index to hero. Several heroes appear in more than one tier, for example hero 3
        // at index 3 (stone 0) and at index 11 (stone 1).
        switch (RanStar)
        {
            //1 Sao
            case 0:
                idHero[id] = 0;
                break;
            case 1:
                idHero[id] = 1;
                break;
            case 2:
                idHero[id] = 2;
                break;
            case 3:
                idHero[id] = 3;
                break;
            case 4:
                idHero[id] = 4;
                break;
            case 5:
                idHero[id] = 5;
                break;
            case 6:
                idHero[id] = 7;
                break;
            case 7:
                idHero[id] = 8;
                break;
            case 8:
                idHero[id] = 10;
                break;
            case 9:
                idHero[id] = 11;
                break;
            case 10:
                idHero[id] = 12;
                break;
            //2 Sao
            case 11:
                idHero[id] = 3;
                break;
            case 12:
                idHero[id] = 4;
                break;
            case 13:
                idHero[id] = 5;
                break;
            case 14:
                idHero[id] = 8;
                break;
            case 15:
                idHero[id] = 10;
                break;
            case 16:
                idHero[id] = 12;
                break;
            //3 Sao
            case 17:
                idHero[id] = 9;
                break;
            case 18:
                idHero[id] = 6;
                break;
            case 19:
                idHero[id] = 13;
                break;
            case 20:
                idHero[id] = 14;
                break;
        }

        bonusQualityHero(idStone[id], idHero[id]);
    }

    private void bonusQualityHero(int _idStone, int _idHero)
    {
        // In weekly event type 1, pulling the featured hero sets the event bonus flag.
        if (GameManager.typeEventWeek == 1)
        {
            if (_idHero == GameManager.idHeroSummonEvent) GameManager.BonusHeroSummonEvent = 1;
        }

        HeroInfo hero = DataController.GetHeroByID(_idHero);

        // A stone tier higher than the hero's quality upgrades it and resets levelQuality, with no
        // soul. Otherwise an already owned hero gains 2, 10 or 50 soul for stone 0, 1 or 2. A
        // first copy whose quality isn't raised gets neither.
        if (hero.quality < _idStone)
        {
            hero.quality = _idStone;
            hero.levelQuality = 0;
        }
        else if (GameManager.levelHero[_idHero] > 0)
        {
            switch (_idStone)
            {
                case 0:
                    hero.soul = hero.soul + 2;
                    break;
                case 1:
                    hero.soul = hero.soul + 10;
                    break;
                case 2:
                    hero.soul = hero.soul + 50;
                    break;
            }
        }

        // A first copy unlocks the hero at level 1. Talent support 11 at level 1, 2 or 3 grants 2,
        // 3 or 5 extra pointLevel.
        if (GameManager.levelHero[_idHero] <= 0)
        {
            GameManager.levelHero[_idHero] = 1;

            if (GameManager.levelTalentSupport[11] > 0)
            {
                switch (GameManager.levelTalentSupport[11])
                {
                    case 1:
                        hero.pointLevel = hero.pointLevel + 2;
                        break;
                    case 2:
                        hero.pointLevel = hero.pointLevel + 3;
                        break;
                    case 3:
                        hero.pointLevel = hero.pointLevel + 5;
                        break;
                }
            }
        }
    }

    private void InstanceStoneSpecial()
    {
        var _stone = Instantiate(stoneSpecial);
        SetChild(_stone, pointStone);
        // The stone gets a reference back to this controller.
        _stone.GetComponent<StoneSpecial>()._SummonCon = GetComponent<SummonController>();

        // Tutorial step 22 with TutorialNoSave 10 puts the guide hand on the stone and moves the
        // tutorial to step 23.
        if (GameManager.Tutorial == 22 && GameManager.TutorialNoSave == 10)
        {
            TutChiCho(_stone);
            GameManager.Tutorial = 23;
        }
    }

    private void TutChiCho(GameObject _st)
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = _st.transform.position;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        tu.GetComponent<TutorialController>().BgMO.gameObject.SetActive(false);


        _st.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (tu != null && tu.GetComponent<TutorialController>() != null)
            {
                tu.GetComponent<TutorialController>().OnclickHandTutorial();
            }
        });
    }

    private void InstanceStoneSpecialContinue()
    {
        // For the next result, the old stone slides out to x -1500 and is destroyed, and the shown
        // card is removed. A new stone then slides in from x 1500 to the centre over 0.5 s.
        if (_stoneBAS != null)
        {
            _stoneBAS.GetComponent<RectTransform>().DOAnchorPosX(-1500, .5f).SetEase(Ease.Linear).OnComplete(DestroyStoneBAS);
        }
        if (_cardSum != null) Destroy(_cardSum);

        _stoneA = Instantiate(stoneSpecial);
        _stoneA.transform.SetParent(pointParent);
        _stoneA.transform.localScale = Vector3.one;
        _stoneA.GetComponent<RectTransform>().anchoredPosition = new Vector2(1500, 0f);
        _stoneA.GetComponent<RectTransform>().DOAnchorPosX(0, .5f).SetEase(Ease.Linear);

        _stoneA.GetComponent<StoneSpecial>()._SummonCon = GetComponent<SummonController>();
    }

    private void ShowBonus()
    {
        // If results remain, the skip button appears and the next stone comes in; otherwise the
        // stage is cleared and the card grid opens.
        if (countSummon < numberSummon)
        {
            btnSkip.SetActive(true);
            InstanceStoneSpecialContinue();
        }
        else
        {
            DestroyStoneBAS();

            btnSkip.SetActive(false);

            AllCard.SetActive(true);
            StartCoroutine(ShowAllCard());
        }

        StoneSoul.gameObject.SetActive(false);
    }

    private void EndSummon()
    {
        _all.SetActive(true);
        _mapHide.GetComponent<RectTransform>().anchoredPosition = new Vector2(476f, -720f);
    }

    private void DestroyStoneBAS()
    {
        if (_stoneBAS != null) Destroy(_stoneBAS);
        if (_cardSum != null) Destroy(_cardSum);
        if (_cardAnim != null) Destroy(_cardAnim);
    }

    private void SetChild(GameObject _child, Transform _pointParent)
    {
        // Reparents a spawned UI object, resets its scale and position, and activates it.
        _child.transform.SetParent(_pointParent);
        _child.transform.localScale = Vector3.one;
        _child.transform.localPosition = Vector3.zero;
        _child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _child.SetActive(true);
    }

    private IEnumerator ShowAllCard()
    {
        // Cards are launched 0.1 s apart, one per result.
        for (int i = 0; i < numberSummon; i++)
        {
            InstanceCardAnimSmall(i);
            yield return new WaitForSeconds(.1f);
        }
    }

    private void InstanceCardAnimSmall(int id)
    {
        _cardAnimSmall[id] = Instantiate(CardAnimSmall, SourcePointInstanceCard.position, Quaternion.identity);
        _cardAnimSmall[id].transform.SetParent(SourcePointInstanceCard);
        _cardAnimSmall[id].transform.localScale = new Vector3(.35f, .35f, .35f);
        // The first five cards start at y -200 and the rest at y -500 under
        // SourcePointInstanceCard.
        if (id < 5)
            _cardAnimSmall[id].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
        else
            _cardAnimSmall[id].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -500);


        // In a ten-pull each card flies to its slot in _allCardEnd; a single card goes back to the
        // spawn point.
        if (numberSummon != 1)
        {
            _cardAnimSmall[id].transform.DOMove(_allCardEnd[id].transform.position, .8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                DeleteAndOpenCard(id);
            });
        }
        else
        {
            _cardAnimSmall[id].transform.DOMove(SourcePointInstanceCard.position, .8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                DeleteAndOpenCard(id);
            });
        }
    }

    public void ActiveEffectBGSummon()
    {
        foreach (var VARIABLE in _effectBGSummon)
        {
            VARIABLE.SetActive(true);
        }
    }

    public void DeActiveEffectBGSummon()
    {
        foreach (var VARIABLE in _effectBGSummon)
        {
            VARIABLE.SetActive(false);
        }
    }

    private void DeleteAndOpenCard(int id)
    {
        // The confirm button appears with the only card, or when card 9, the last of ten, lands.
        if (numberSummon == 1) //1 card
        {
            BtnConfirm.SetActive(true);
        }
        else if (id == 9)
        {
            BtnConfirm.SetActive(true);
        }

        _effectCardConfirm.SetActive(true);

        // Opening a card scales the hidden result card to full size and removes the flying copy.
        _allCardEnd[id].transform.localScale = Vector3.one;
        Destroy(_cardAnimSmall[id]);
    }

    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time; a new one replaces the old.
        if (Noti != null) Destroy(Noti);
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    private void AfterOpenOneTimeFree()
    {
        timeCD = 172800;
        // The pull time is stored as DateTime binary text, which OnEnable reads back.
        GameManager._saveTimeSummon = DateTime.Now.ToBinary().ToString();
    }

    private void RunTimeInvoke()
    {
        // Cancelling first keeps a single repeating timer running; the first tick fires at once.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0, 1);
    }

    private void RunTimeSingle()
    {
        timeCD--;
        // At zero the pull becomes free, the button switches to the free look and the timer stops.
        if (timeCD <= 0)
        {
            isFreeOneTime = true;
            SetFreeOneTime();
            CancelInvoke("RunTimeSingle");
        }
        else
        {
            SetTextTimeItem();
        }
    }

    private void SetTextTimeItem()
    {
        // Example: 79016 s gives 21 h, 56 min and 56 s, shown as 21:56:56; hours are not capped at
        // 24.
        int _s = (timeCD % 60);
        int _m = ((timeCD / 60) % 60);
        int _h = (timeCD / 3600);

        textTime.text = string.Format("{0:0}:{1:00}:{2:00}", _h, _m, _s);
    }

    private void SetFreeOneTime()
    {
        // The free state shows only the free label; the priced state shows the countdown, the
        // price and the gem label.
        if (isFreeOneTime)
        {
            textTime.gameObject.SetActive(false);
            textOneFree.SetActive(true);
            textOnePrice.SetActive(false);
            textGemOneTime.SetActive(false);
        }
        else
        {
            textTime.gameObject.SetActive(true);
            textOneFree.SetActive(false);
            textOnePrice.SetActive(true);
            textGemOneTime.SetActive(true);
        }
    }
}
