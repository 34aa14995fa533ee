/*
 * Runs the stage-select window for one map (idMap): it builds twelve stage buttons, tracks the
 * difficulty mode held in GameManager.key_EasyHardHelll (0, 1 or 2), and picks the current global
 * stage, where global index = 12 * idMap + local index. Start picks a mode, and the mode change
 * flows through AfterClickMode into SetStartTextMission, which sets the stage, energy cost and
 * mission text. The InstanceStage coroutine then builds the buttons and launches any tutorial
 * step. Hero energy comes back one point per five minutes, measured against the saved time string
 * in GameManager._saveTime and ticked by a once-a-second invoke. Start and Raid spend energy from
 * every hero in GameManager.heroesBattle, and tutorial steps move UI pieces into an overlay that
 * later calls move back.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class WindowStageController : MonoBehaviour
{
    public int idMap;
    /// <summary>
    /// Copy of GameManager.stage taken in SetStartTextMission; InstanceStage reads it to choose
    /// which button to highlight and where to scroll.
    /// </summary>
    private int curKeyStageAll;
    /// <summary>
    /// Energy cost of the current stage for the active mode, set in SetTextMissionAndEnergy;
    /// checkEnergyListHero compares heroes against it and ReducEnergy subtracts it.
    /// </summary>
    private int energyStg;
    /// <summary>
    /// Backing value for Size; the Size setter divides it by 6 to get a scroll position.
    /// </summary>
    private float count;
    private float a;
    public Transform content;
    public Transform pointParent;
    public SelectMapController _selectMap;
    public GameObject board, board2, board3, board4, btnStart, EnergyOfHero, bottleEnergy, Collect, NotCollect, CupWin, BGChe,boardMode;
    private GameObject tu;
    public GameObject[] systemMain, DesMissChallenge;
    public InfoStage _infoStage;
    public PickHero _pickhero;
    public Transform posCollect;
    public TextMissionGamePlay textMission;
    public Text textNameMap,textNumberEnergy, textTimeEnergy,textTicketRaid;
    public ScrollRect scrollHr, screoll;
    public Material _Gray;
    public Sprite[] arrowStages,spriteMap,spriteBtn;
    public Image ImageMap,arrowStageUp, arrowStageDown, clipCDEnergy;
    public Image[]TitleMissChallenge;
    public GameObject[] Mode;
    /// <summary>
    /// Seconds left until the next energy point, on a 300-second cycle; CheckEnergyCountDown
    /// overwrites the 180 default once the tutorial is past step 5.
    /// </summary>
    private int timeCDEnergy = 180;
    private bool isStart;
    private StageInfo _stageInfo;
    private DateTime Timenow;
    /// <summary>
    /// Filled by InstanceStage; changeStage dereferences all twelve entries, so it must only run
    /// after the coroutine has finished. Entries destroyed by DeleteChildContent compare equal to
    /// null under Unity's rules until they are replaced.
    /// </summary>
    private GameObject[] arrStage = new GameObject[12];
    private GameObject Noti, _tut;
    /// <summary>
    /// Handle to the running InstanceStage, so a fast second mode change can stop the first build
    /// before it adds more buttons.
    /// </summary>
    private Coroutine instanceStageRoutine;
    /// <summary>
    /// Kept so TutorialStart can remove the listener it added on an earlier call; without this,
    /// each call would stack another click handler on btnStart.
    /// </summary>
    private UnityAction btnStartTutListener;
    /// <summary>
    /// numberStart is 0 until the first Start click slides in the hero panel; idHeroNotEnoughEnergy
    /// is written by checkEnergyListHero for the first team hero below the cost.
    /// </summary>
    private int numberStart, idHeroNotEnoughEnergy;
    public GameObject NotiShop;
    public PotionSupport _potionSup;
    

    void OnEnable()
    {
        // Energy earned while the window was closed is applied each time it becomes active, not
        // only on the first open.
        CheckEnergyCountDown();
    }

    void CheckEnergyCountDown()
    {
        // Offline recovery and the countdown start only after tutorial step 5; before that the
        // stored time is left untouched.
        if (GameManager.Tutorial > 5)
        {
            Timenow = System.DateTime.Now;
            // _saveTime holds a DateTime.ToBinary value as a string, so it is parsed back to a
            // long before conversion.
            DateTime beforeTime = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTime));
            TimeSpan subtractTime = Timenow - beforeTime;

            // One point per full five minutes. Example: 1 day 2 h 13 min 40 s gives 13/5 = 2, plus
            // 2*12 = 24, plus 288, for 314 points. CDEnergyHero then moves _saveTime forward by
            // 314*5 minutes, so the leftover 3 min 40 s carries over.
            int energyOnline = subtractTime.Minutes / 5 + subtractTime.Hours * 12 + subtractTime.Days * 12 * 24;
            TimeSpan timeEnergy = TimeSpan.FromMinutes(energyOnline * 5);
            CDEnergyHero(energyOnline);

            // Seconds left in the interval that is only partly done. With the same elapsed time:
            // 300 - 40 - 60*(13 % 5) = 300 - 40 - 180 = 80.
            timeCDEnergy = 300 - subtractTime.Seconds - 60 * (subtractTime.Minutes % 5);
            SetTextTimeCDEnergy();
        }
    }

    //if CheatTime = null do nothing
    IEnumerator CheckTimeCheat()
    {
        // Checks only when a detector exists and no check is already running; otherwise
        // isCheatTime keeps its previous value.
        if (TimeCheatingDetector.Instance != null && !TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            yield return TimeCheatingDetector.Instance.ForceCheckEnumerator();
            // If the detector vanished during the wait, the result counts as cheating.
            if (TimeCheatingDetector.Instance != null)
            {
                if (TimeCheatingDetector.Instance.LastError != TimeCheatingDetector.ErrorKind.NoError)
                {
                    DetectedCheatController.isCheatTime = true;
                }
                else
                {
                    DetectedCheatController.isCheatTime = false;
                }
            }
            else
            {
                DetectedCheatController.isCheatTime = true;
            }
        }
    }

    void Start()
    {
        // Setting count to 6 makes Size read as 6, which maps to normalized position 1, the top of
        // the list.
        count = 6;
        isStart = true;

        AnimWhenStart();
        SetTextNameMap();
        SetTextTicketRaid();

        // A non-negative indexPickStage means a specific stage was picked before this window
        // opened. Its mode is reopened first, because SetStartTextMission reads indexPickStage
        // synchronously inside OnclickChangeMode; resetting it to -1 must come after that call.
        if (GameManager.indexPickStage >= 0)
        {
            OnclickChangeMode(GameManager.key_EasyHardHelll);
            GameManager.indexPickStage = -1;
        }
        else
            OnclickChangeMode(0);
    }

    void SetTextNameMap()
    {
        // idMap indexes both this key list and spriteMap, so it has to be in 0..5 to match the six
        // keys.
        string[] arrStr = { "txt_AUI_MapLightka", "txt_AUI_MapForest", "txt_AUI_MapSwamp", "txt_AUI_MapIce", "txt_AUI_MapDesert", "txt_AUI_MapVolcano" };
        textNameMap.text = ScriptLocalization.Get("UIText/" + arrStr[idMap]);
        ImageMap.sprite = spriteMap[idMap];
    }

    void checkModeStart()
    {
        // While isStart is still true, a locked mode request falls back to mode 0 once, so the
        // window never opens with no stages built. Once the flag is cleared, a locked choice only
        // shows the notice and keeps the current mode.
        if (isStart)
        {
            OnclickChangeMode(0);
            isStart = false;
        }
    }

    public void OnclickChangeMode(int modeID)
    {
        boardMode.SetActive(false);
        switch (modeID)
        {
            case 0:
                GameManager.key_EasyHardHelll = 0;
                AfterClickMode();
                break;
            case 1:
                // Hard requires every easy stage of this map to be cleared, and the hard progress
                // to have reached this map's first stage. Example: idMap 1 needs key_stageEasy >=
                // 24 and key_stageHard >= 12. Hell follows the same pattern using the hard and
                // hell keys.
                if (GameManager.key_stageEasy >= 12 * (idMap + 1))
                {
                    if (GameManager.key_stageHard < 12 * idMap)
                    {
                        ShowNotifice(10, 1);
                        checkModeStart();
                    }
                    else
                    {
                        GameManager.key_EasyHardHelll = 1;
                        AfterClickMode();
                    }
                }
                else
                {
                    ShowNotifice(0, 1);
                    checkModeStart();
                }
                break;
            case 2:
                if (GameManager.key_stageHard >= 12 * (idMap + 1))
                {
                    if (GameManager.key_stageHell < 12 * idMap)
                    {
                        ShowNotifice(10, 1);
                        checkModeStart();
                    }
                    else
                    {
                        GameManager.key_EasyHardHelll = 2;
                        AfterClickMode();
                    }
                }
                else
                {
                    ShowNotifice(1, 1);
                    checkModeStart();
                }
                break;
        }
        // The mission tab and mode icons refresh even when the requested mode was refused.
        OnclickMissChallenge(0);
        SetImageMode();
    }

    void SetImageMode()
    {
        for (int i = 0; i < Mode.Length; i++)
        {
            // Exactly one mode icon is active: the one whose index equals the current mode.
            if (i == GameManager.key_EasyHardHelll)
                Mode[i].SetActive(true);
            else
                Mode[i].SetActive(false);
        }
    }

    public void OnclickBattle()
    {
        board3.SetActive(true);
    }

    public void OnPickMode()
    {
        boardMode.SetActive(true);
    }

    public void ShowNotifice(int type, int typeNoti)
    {
        // Only one notice lives at a time; any earlier one is destroyed before the new one is
        // created.
        if (Noti != null)
            Destroy(Noti);

        if (typeNoti == 0)
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        else
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;

        SetChild(Noti);
        // The toast offset must come after SetChild, because SetChild resets anchoredPosition to
        // zero.
        if (typeNoti == 0)
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    /// <summary>
    /// Builds the twelve buttons one every 0.05 s, about 0.6 s in total, so the list fills in
    /// visibly.
    /// </summary>
    IEnumerator InstanceStage()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject stg = Instantiate(Resources.Load("SelectMap/Stage")) as GameObject;
            arrStage[i] = stg;
            stg.transform.SetParent(content);
            stg.transform.localPosition = Vector3.zero;
            StageController _stageCon = stg.GetComponent<StageController>();
            _stageCon._window = gameObject;
            _stageCon.idStage = i;
            _stageCon.idMap = idMap;
            // While the current stage is inside this map and the tutorial is not at step 4, the
            // local index of the current stage is highlighted. Example: idMap 2 with
            // curKeyStageAll 27 highlights local stage 3. A completed map, or tutorial step 4,
            // highlights stage 0.
            if (curKeyStageAll < 12 * (idMap + 1) && GameManager.Tutorial != 4)
            {
                if (i == curKeyStageAll - 12 * idMap)
                {
                    _stageCon.change();
                }
                else
                    _stageCon.SetStage();
            }
            else if (i == 0)
            {
                _stageCon.change();
            }
            else
                _stageCon.SetStage();

            yield return new WaitForSeconds(0.05f);
        }

        // A current stage at local index 6..11 scrolls the list to the bottom so it is visible.
        if (curKeyStageAll >= 6 + 12 * idMap && curKeyStageAll < 12 * (idMap + 1))
        {
            screoll.verticalNormalizedPosition = 0f;
        }
        BGChe.SetActive(false);
        // Tutorial steps run only after all twelve buttons exist, because TutorialCup calls
        // changeStage, which touches every arrStage entry.
        progressTutorial();
    }

    void AfterClickMode()
    {
        // Destroy is deferred to the end of the frame, so the old buttons are still present while
        // the new stage values are computed.
        DeleteChildContent();
        SetStartTextMission();
        SetBonusStage();
        if (instanceStageRoutine != null)
            StopCoroutine(instanceStageRoutine);
        instanceStageRoutine = StartCoroutine(InstanceStage());
    }

    void DeleteChildContent()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }

    void SetStartTextMission()
    {
        // The separate < 0 test is needed because C# integer division truncates toward zero, so -1
        // / 12 is 0 and would otherwise match map 0.
        int idMapPick = GameManager.indexPickStage / 12;
        if (GameManager.indexPickStage < 0 || idMapPick != idMap)
        {
            switch (GameManager.key_EasyHardHelll)
            {
                case 0:
                    // Progress that has not passed this map becomes the current stage; a completed
                    // map starts at its first stage. Example: idMap 1 with key_stageEasy 30 gives
                    // stage 30, and with 40 gives stage 12.
                    if (GameManager.key_stageEasy < 12 * (idMap + 1))
                        GameManager.stage = GameManager.key_stageEasy;
                    else
                        GameManager.stage = 12 * idMap;
                    break;
                case 1:
                    if (GameManager.key_stageHard < 12 * (idMap + 1))
                        GameManager.stage = GameManager.key_stageHard;
                    else
                        GameManager.stage = 12 * idMap;
                    break;

                case 2:
                    if (GameManager.key_stageHell < 12 * (idMap + 1))
                        GameManager.stage = GameManager.key_stageHell;
                    else
                        GameManager.stage = 12 * idMap;
                    break;
            }
        }
        else
            GameManager.stage = GameManager.indexPickStage;
        // From here, GameManager.stage and curKeyStageAll agree until changeStage or another mode
        // change.
        curKeyStageAll = GameManager.stage;
        SetTextMissionAndEnergy();
    }
    void SetTextTicketRaid()
    {
        textTicketRaid.text = GameManager.totalTicketRaid.ToString();
    }
    void SetTextMissionAndEnergy()
    {
        int curstage = GameManager.stage;
        textMission.SetNameMission(curstage);
        textMission.SetTextChallenge(curstage,false);
        _stageInfo = DataController.GetStageInfoByIDStage(curstage);
		
        // The cost shown and later spent comes from the field that matches the active mode.
        switch (GameManager.key_EasyHardHelll)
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
        textNumberEnergy.text = energyStg.ToString();

        SetInfoStage(curstage);
    }

    /// <summary>
    /// Walks the hierarchy depth first and resizes every Image named "imgMode" to its sprite's
    /// native size.
    /// </summary>
    void ChangeNativeSizeRecursively(Transform trans)
    {
        if (trans.name.Equals("imgMode"))
            trans.GetComponent<Image>().SetNativeSize();
        foreach (Transform trans2 in trans)
        {
            ChangeNativeSizeRecursively(trans2);
        }
    }

    void AnimWhenStart()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openDialog");

        // Slides the two main boards and the Start button to their on-screen positions with a
        // slight overshoot.
        board.transform.DOLocalMoveX(-400, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board2.transform.DOLocalMoveX(540, 0.5f).SetEase(Ease.OutBack, 0.8f);
        btnStart.transform.DOLocalMoveY(-462, 0.55f).SetEase(Ease.OutBack, 0.8f);
    }

    void AnimEnd()
    {
        board.transform.DOLocalMoveX(-1600, 0.25f).SetEase(Ease.Linear);
        board2.transform.DOLocalMoveX(1800, 0.25f).SetEase(Ease.Linear);
        // The window destroys itself only when the Start button tween completes, so the exit
        // animation plays out first.
        btnStart.transform.DOLocalMoveY(-766, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }

    void AnimWhenClickOn()
    {
        // Moves the map boards off screen and brings board3 and board4 in; AnimWhenClickOut
        // reverses every position.
        board.transform.DOLocalMoveX(-1600, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board2.transform.DOLocalMoveX(1600, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board3.transform.DOLocalMoveX(-350, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board4.transform.DOLocalMoveX(570, 0.5f).SetEase(Ease.OutBack, 0.8f);
    }
    void AnimWhenClickOut()
    {
        board.transform.DOLocalMoveX(-400, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board2.transform.DOLocalMoveX(540, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board3.transform.DOLocalMoveX(-2000, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board4.transform.DOLocalMoveX(1400, 0.5f).SetEase(Ease.OutBack, 0.8f);
    }

    void progressTutorial()
    {
        // Steps 1, 5 and 6 point at the Start button, and step 4 points at cup collection; any
        // other step does nothing here.
        if (GameManager.Tutorial == 1 || GameManager.Tutorial == 5 || GameManager.Tutorial == 6)
            TutorialStart();
        else if (GameManager.Tutorial == 4)
        {
            TutorialCup();
        }
    }

    /// <summary>
    /// Creates the tutorial text panel in _tut; the third argument sets the anchored x, with y kept
    /// at 0.
    /// </summary>
    void Tuttext(int idtext, int idImage, float y)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(y, 0);
    }

    public void BtnCollectAndCupBack()
    {
        // Undoes TutorialCup: selects local stage 1 and returns Collect and CupWin to posCollect
        // at the sibling slots they had before.
        changeStage(1);
        Collect.transform.SetParent(posCollect);
        Collect.transform.SetSiblingIndex(0);
        CupWin.transform.SetParent(posCollect);
        CupWin.transform.SetSiblingIndex(2);
    }

    public void TutorialStart()
    {
        // Earlier text and overlay objects are cleared first, so repeated calls do not stack
        // overlays.
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        if (tu != null)
            Destroy(tu);
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = btnStart.transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        // btnStart now lives inside the overlay at sibling index 1 until BtnStartComback moves it
        // back under this window.
        btnStart.transform.SetParent(tu.transform);
        btnStart.transform.SetSiblingIndex(1);

        if (btnStartTutListener != null)
            btnStart.GetComponent<Button>().onClick.RemoveListener(btnStartTutListener);
        btnStartTutListener = () =>
        {
            // The null check keeps a click after the overlay is destroyed from throwing.
            if (tu != null)
                tu.GetComponent<TutorialController>().OnclickHandTutorial();
        };
        btnStart.GetComponent<Button>().onClick.AddListener(btnStartTutListener);
        // Step 1 hides the hand and moves the text panel's HideText and Condition objects into the
        // overlay. Other steps move the whole text panel into the overlay instead.
        if (GameManager.Tutorial == 1)
        {
            tu.GetComponent<TutorialController>().HideHand();
            Tuttext(5, 2, 0);
            TutorialText tc = _tut.GetComponent<TutorialText>();
            tc._Object = tu;

            tc.HideText.transform.SetParent(tu.transform);
            tc.HideText.transform.SetSiblingIndex(3);
            tc.Condition.transform.SetParent(tu.transform);
            tc.Condition.transform.SetSiblingIndex(1);
        }
        else
        {
            Tuttext(5, -1, 0);
            _tut.transform.SetParent(tu.transform);
            _tut.transform.SetSiblingIndex(1);
        }
    }

    public void TutorialCup()
    {
        // Selects local stage 0 first so the bonus cup shown belongs to the first stage.
        changeStage(0);
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = Collect.transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        Collect.transform.SetParent(tu.transform);
        Collect.transform.SetSiblingIndex(1);
        // This anonymous listener is not stored, so nothing here can remove it later.
        Collect.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        CupWin.transform.SetParent(tu.transform);
        CupWin.transform.SetSiblingIndex(2);

        tu.GetComponent<TutorialController>().HideHand();
        Tuttext(10, 2, 80);
        TutorialText tc = _tut.GetComponent<TutorialText>();
        tc._Object = tu;
        tc.HideText.transform.SetParent(tu.transform);
        tc.HideText.transform.SetSiblingIndex(3);
        tc.Condition.transform.SetParent(tu.transform);
        tc.Condition.transform.SetSiblingIndex(1);
    }

    public void TutorialEnergy()
    {
        board.transform.DOLocalMoveX(-1600, 0.5f).SetEase(Ease.OutBack, 0.8f);
        board2.transform.DOLocalMoveX(1600, 0.5f).SetEase(Ease.OutBack, 0.8f);
        // board3 is snapped into place instead of tweened, so the energy display is in position
        // right away.
        board3.GetComponent<RectTransform>().anchoredPosition = new Vector2(-350, board3.GetComponent<RectTransform>().anchoredPosition.y);

        // Horizontal scrolling stays off for the rest of this tutorial step.
        scrollHr.horizontal = false;
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        tu.GetComponent<TutorialController>().HideHand();
        Tuttext(38, 0, 0);
        TutorialText tc = _tut.GetComponent<TutorialText>();
        tc._Object = tu;

        // EnergyOfHero is lifted into the overlay; EnergyComeBack returns it to board3.
        EnergyOfHero.transform.SetParent(tu.transform);
        EnergyOfHero.transform.SetSiblingIndex(3);
        tc.HideText.transform.SetParent(tu.transform);
        tc.HideText.transform.SetSiblingIndex(3);
        tc.Condition.transform.SetParent(tu.transform);
        tc.Condition.transform.SetSiblingIndex(1);
        tc._windowStage = gameObject;
    }

    /// <summary>
    /// Uses tu, so it relies on TutorialEnergy having created the overlay first. It hands the
    /// overlay over to bottleEnergy and starts the energy countdown.
    /// </summary>
    public void EnergyComeBack()
    {
        EnergyOfHero.transform.SetParent(board3.transform);
        EnergyOfHero.transform.SetSiblingIndex(0);
        bottleEnergy.transform.SetParent(tu.transform);
        bottleEnergy.transform.SetSiblingIndex(5);

        RunTimeInvokeEnergy();
    }

    public void PotionEnergyComeBack()
    {
        bottleEnergy.transform.SetParent(transform);
    }

    public void BtnStartComback()
    {
        btnStart.transform.SetParent(transform);
    }

    public void OnValueScrollChange(Vector2 valueChange)
    {
        // A normalized y of 1 is the top and 0 is the bottom; each arrow shows sprite 0 when its
        // end is reached and sprite 1 otherwise.
        if (valueChange.y >= 1)
        {
            arrowStageUp.sprite = arrowStages[0];
        }
        else
        {
            arrowStageUp.sprite = arrowStages[1];
        }

        if (valueChange.y <= 0)
        {
            arrowStageDown.sprite = arrowStages[0];
        }
        else
        {
            arrowStageDown.sprite = arrowStages[1];
        }
    }

    public void OnValueScrollHeroChange(Vector2 valueChange)
    {
    }

    /// <summary>
    /// Maps count on a 0..6 scale to the list's normalized position. Example: 3 sets
    /// verticalNormalizedPosition to 0.5.
    /// </summary>
    public float Size
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            screoll.verticalNormalizedPosition = count / 6f;
        }
    }

    public void OnclickReceiveBonusStage()
    {
        boardMode.SetActive(false);
        // Hands the current stage and its cached StageInfo to the collect prefab, and hides CupWin
        // while that prefab is shown.
        int curstage = GameManager.stage;
        GameObject collect = Instantiate(Resources.Load("SelectMap/CollectCup")) as GameObject;

        SetChild(collect);
        CupWin.SetActive(false);
        CollectCup _clCup = collect.GetComponent<CollectCup>();
        _clCup._WindowStage = gameObject;
        _clCup.curstage = curstage;
        _clCup._stageInfo = _stageInfo;
    }

    /// <summary>
    /// Refreshes cup state, fires the mission event and updates badges on every stage button; at
    /// tutorial step 5 it goes on to the energy step.
    /// </summary>
    public void AfterCollectBonus()
    {
        SetBonusStage();
        SetMissionSystem();
        SetNotiCup();

        if (GameManager.Tutorial == 5)
        {
            TutorialEnergy();
        }
    }

    void SetNotiCup()
    {
        for (int i = 0; i < 12; i++)
        {
            // Skips slots that were never filled or whose buttons have been destroyed.
            if (arrStage[i] != null)
                arrStage[i].GetComponent<StageController>().SetNotiCup();
        }
    }

    void SetMissionSystem()
    {
        EventManager.TriggerEvent("MissionSystem", 49, 1);
    }

    public void OnclickBack()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openDialog");

        // Re-enables clicks on the map selector, if one was assigned, before the exit animation
        // starts.
        if (_selectMap != null)
            _selectMap.CanClick();
        AnimEnd();
    }

    public void OnclickClosePickHero()
    {
        // Resetting numberStart makes the next Start click slide the hero panel in again instead
        // of launching.
        numberStart = 0;
        AnimWhenClickOut();
    }
    public void OnclickStart()
    {
        // Global stage indices of 72 or more show notice 2 instead of starting a battle.
        if (GameManager.stage < 72)
        {
            boardMode.SetActive(false);
            // After the tutorial (step 8 or later), the first click only opens the hero panel;
            // during the tutorial, play starts directly.
            if (numberStart != 0 || GameManager.Tutorial < 8)
            {
                if (checkListHero() == 0)
                {
                    _pickhero.OnclickHero(0);
                }
                else if (checkEnergyListHero())
                {
                    HeroInfo _hrInfo = DataController.GetHeroByID(idHeroNotEnoughEnergy);
                    HeroStat _hrStat = DataController.GetStatHeroByID(idHeroNotEnoughEnergy);
                    // Energy missing from the hero's cap, rounded up to thirds. Example: cap 20
                    // and energy 3 give a = 17 and a1 = 5 + 1 = 6.
                    int a = (int)(_hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[idHeroNotEnoughEnergy] - 1) - _hrInfo.energy);
                    int a1 = a / 3 + (a % 3 > 0 ? 1 : 0);
                    if (GameManager.totalEnergy > 0)
                    {
                        ShowUIQuestionEnergy(_hrInfo, _hrStat, a1);
                    }
                    else
                        ShowNotificeShop();
                }
                else
                {
                    // Energy and potions are deducted before the scene change; indexLoading 1
                    // tells the Loading scene what to open.
                    ReducEnergy();

                    GameManager.indexLoading = 1;
                    SceneManager.LoadScene("Loading");
                }
            }
            else
            {
                ClickStartFirstTime();
            }
        }
        else
        {
            ShowNotifice(2, 1);
        }
    }

    void ClickStartFirstTime()
    {
        numberStart = 1;
        AnimWhenClickOn();
    }

    void ShowUIQuestionEnergy(HeroInfo _hrI, HeroStat _hrS, int numberBottle)
    {
        // This local _tut shadows the field, so the tutorial text reference is left untouched.
        GameObject _tut = Instantiate(Resources.Load("SelectMap/NotificeEnergy")) as GameObject;
        NotificeEnergy _not = _tut.GetComponent<NotificeEnergy>();
        _not.windowStageCon = GetComponent<WindowStageController>();
        _not.idHr = idHeroNotEnoughEnergy;
        _not.numberBottle = numberBottle;
        _not._hrInfo = _hrI;
        _not._hrStat = _hrS;
        SetChild(_tut);
    }

    void ShowShop()
    {
        GameObject shop = Instantiate(Resources.Load("SelectMap/systemShop")) as GameObject;
        SystemShopController systemCon = shop.GetComponent<SystemShopController>();
        systemCon.pointParent = pointParent;
        // SetChild parents the shop under pointParent, the same root used for the other pop-ups.
        systemCon.typeClickShop = 4;
        SetChild(shop);
    }

    public void OnclickMissChallenge(int idMC)
    {
        bool checkCanShow = false;
        // In mode 0, tab 1 only shows a toast and leaves the tab states as they were.
        if (idMC == 1 && GameManager.key_EasyHardHelll == 0)
        {
            checkCanShow = true;
            ShowNotifice(19, 0);
        }
        if (!checkCanShow)
            for (int i = 0; i < TitleMissChallenge.Length; i++)
            {
                if (i == idMC)
                {
                    // The selected tab is not a raycast target, so clicking it again does nothing.
                    // DesMissChallenge must have at least as many entries as TitleMissChallenge.
                    TitleMissChallenge[i].raycastTarget = false;
                    TitleMissChallenge[i].sprite = spriteBtn[0];
                    DesMissChallenge[i].SetActive(true);
                    TitleMissChallenge[i].SetNativeSize();
                }
                else
                {
                    TitleMissChallenge[i].raycastTarget = true;
                    TitleMissChallenge[i].sprite = spriteBtn[1];
                    DesMissChallenge[i].SetActive(false);
                    TitleMissChallenge[i].SetNativeSize();
                }    
            }
    }

    void SetBonusStage()
    {
        int curstage = GameManager.stage;

        // In every mode, fewer than 5 stars shows NotCollect. Otherwise the cup is shown: a bonus
        // flag of 1 hides Collect and lowers the cup to y 40; any other value shows Collect and
        // places the cup at y 100. The arrays are indexed by global stage.
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                if (GameManager.key_starEasy[curstage] < 5)
                {
                    NotCollect.SetActive(true);
                    Collect.SetActive(false);
                    CupWin.SetActive(false);
                }
                else
                {
                    CupWin.SetActive(true);
                    if (GameManager.bonusEasy[curstage] == 1)
                    {
                        Collect.SetActive(false);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
                    }
                    else
                    {
                        Collect.SetActive(true);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
                    }
                    NotCollect.SetActive(false);
                }
                break;
            case 1:
                if (GameManager.key_starHard[curstage] < 5)
                {
                    NotCollect.SetActive(true);
                    Collect.SetActive(false);
                    CupWin.SetActive(false);
                }
                else
                {
                    CupWin.SetActive(true);
                    if (GameManager.bonusHard[curstage] == 1)
                    {
                        Collect.SetActive(false);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
                    }
                    else
                    {
                        Collect.SetActive(true);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
                    }
                    NotCollect.SetActive(false);
                }
                break;

            case 2:
                if (GameManager.key_starHell[curstage] < 5)
                {
                    NotCollect.SetActive(true);
                    Collect.SetActive(false);
                    CupWin.SetActive(false);
                }
                else
                {
                    CupWin.SetActive(true);
                    if (GameManager.bonusHell[curstage] == 1)
                    {
                        Collect.SetActive(false);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
                    }
                    else
                    {
                        Collect.SetActive(true);
                        CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
                    }
                    NotCollect.SetActive(false);
                }
                break;
        }
    }

    public void OnclickModify()
    {
        boardMode.SetActive(false);
        // Clones the first systemMain prefab and passes it this window so it can call back into
        // it.
        GameObject systemModify = Instantiate(systemMain[0] as GameObject);
        SystemHeroController systemHrCon = systemModify.GetComponent<SystemHeroController>();
        systemHrCon.pointParent = pointParent;
        systemHrCon._windowStage = this;
        SetChild(systemModify);
    }

    /// <summary>
    /// Expects a RectTransform on the child. Scale, position, size delta and anchored offset are
    /// reset under pointParent before the child is activated.
    /// </summary>
    void SetChild(GameObject child)
    {
        Transform childtrans = child.transform;
        RectTransform childtect = child.GetComponent<RectTransform>();
        childtrans.SetParent(pointParent);
        childtrans.localScale = Vector3.one;
        childtrans.localPosition = Vector3.zero;
        childtect.sizeDelta = Vector2.zero;
        childtect.anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    /// <summary>
    /// idS is a local index 0..11. The text and bonus refresh read GameManager.stage, so they show
    /// whatever stage is current when this runs.
    /// </summary>
    public void changeStage(int idS)
    {
        boardMode.SetActive(false);
        for (int i = 0; i < 12; i++)
        {
            if (idS == i)
                arrStage[i].GetComponent<StageController>().change();
            else
                arrStage[i].GetComponent<StageController>().SetStage();
        }
        SetTextMissionAndEnergy();
        SetBonusStage();
    }

    void SetInfoStage(int _stg)
    {
        _infoStage.SetDataStage(_stg);
    }

    int checkListHero()
    {
        // Counts the team slots that are not -1; the callers treat 0 as an empty team and open
        // hero picking.
        int numberHeroActive = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                numberHeroActive++;
            }
        }
        return numberHeroActive;
    }

    bool checkEnergyListHero()
    {
        // Returns true as soon as a team hero's energy is below the stage cost, recording that
        // hero's id; only the first such hero is reported.
        bool isEnough = false;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _hrInfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                if (_hrInfo.energy < energyStg)
                {
                    idHeroNotEnoughEnergy = GameManager.heroesBattle[i];
                    isEnough = true;
                    break;
                }
            }
        }
        return isEnough;
    }

    void ReducEnergy()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo _hrInfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                // Callers run this only after checkEnergyListHero found no hero below the cost, so
                // energies stay at 0 or above.
                _hrInfo.energy = _hrInfo.energy - energyStg;
            }
        }
        for (int j = 0; j < GameManager.idPotionSupport.Length; j++)
        {
            // Each equipped potion slot uses one potion per launch, counted by slot index j.
            if (GameManager.idPotionSupport[j] != -1)
                GameManager.numberPotionSupport[j]--;
        }
    }

    void SetTextTimeCDEnergy()
    {
        if (GameManager.Tutorial > 5)
        {
            RunTimeInvokeEnergy();
        }
        else if (GameManager.Tutorial == 5)
        {
            // Tutorial step 5 shows a fixed 0:03 without ticking; EnergyComeBack starts the
            // countdown later.
            timeCDEnergy = 3;
            SetTextAndClipEnergy();
        }
    }

    void RunTimeInvokeEnergy()
    {
        // Cancelling first prevents a second repeating invoke from ticking twice as fast.
        CancelInvoke("RunTimeSingleEnergy");
        // A zero delay makes the first tick, and its decrement, happen at once.
        InvokeRepeating("RunTimeSingleEnergy", 0, 1);
    }

    void RunTimeSingleEnergy()
    {
        timeCDEnergy--;
        // At zero the cycle restarts at 300 and every owned hero gains one point, which also moves
        // _saveTime forward 5 minutes.
        if (timeCDEnergy <= 0)
        {
            timeCDEnergy = 300;
            CDEnergyHero(1);
        }
        SetTextAndClipEnergy();
    }

    void SetTextAndClipEnergy()
    {
        // Pads seconds under 10. Example: 125 shows "2:05", and the clip fills (300 - 125) / 300,
        // about 0.58.
        if (timeCDEnergy % 60 < 10)
        {
            textTimeEnergy.text = timeCDEnergy / 60 + ":" + "0" + timeCDEnergy % 60;
        }
        else
            textTimeEnergy.text = timeCDEnergy / 60 + ":" + timeCDEnergy % 60;
        clipCDEnergy.fillAmount = (float)(300 - timeCDEnergy) / 300f;
    }

    void CDEnergyHero(int _numberEnergy)
    {
        TimeSpan timeEnergy = TimeSpan.FromMinutes(_numberEnergy * 5);
        // _saveTime moves forward only by the intervals granted, keeping any partial interval for
        // the next check.
        GameManager._saveTime = ((DateTime.FromBinary(Convert.ToInt64(GameManager._saveTime)) + timeEnergy).ToBinary()).ToString();
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            HeroInfo _hrInfo = DataController.GetHeroByID(i);
            HeroStat _hrStat = DataController.GetStatHeroByID(i);
            // Negative energy is clamped to 0 for every hero, even when no points are granted.
            if (_hrInfo.energy < 0)
            {
                _hrInfo.energy = 0;
            }
            if (GameManager.levelHero[i] > 0 && _numberEnergy > 0)
            {
                _hrInfo.energy = _hrInfo.energy + _numberEnergy;
                // Cap = curEnergy + iEnergy * (level - 1). Example: curEnergy 10, iEnergy 2 and
                // level 4 cap at 16. Heroes at level 0 gain nothing.
                if (_hrInfo.energy > (int)(_hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[i] - 1)))
                    _hrInfo.energy = (int)(_hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[i] - 1));
            }
        }
        SetTextEnergyHero();
    }

    IEnumerator RecoverEnergy(int _numberEnergy)
    {
        // Waits for the time-cheat check before moving _saveTime and adding energy.
        yield return CheckTimeCheat();
        TimeSpan timeEnergy = TimeSpan.FromMinutes(_numberEnergy * 5);
        GameManager._saveTime = ((DateTime.FromBinary(Convert.ToInt64(GameManager._saveTime)) + timeEnergy).ToBinary()).ToString();
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            HeroInfo _hrInfo = DataController.GetHeroByID(i);
            HeroStat _hrStat = DataController.GetStatHeroByID(i);
            // Like CDEnergyHero, this adds to owned heroes up to their cap, but it does not clamp
            // negative values first.
            if (GameManager.levelHero[i] > 0)
            {
                _hrInfo.energy = _hrInfo.energy + _numberEnergy;
                if (_hrInfo.energy > _hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[i] - 1))
                    _hrInfo.energy = _hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[i] - 1);
            }
        }
        SetTextEnergyHero();
    }
    public void SetAnimAndPosAnim()
    {
        _pickhero.SetAnimAndPosAnim();
    }

    public void SetSkeletonAgain()
    {
        _pickhero.SetSkeletonStart();
    }

    public void SetAgainPower()
    {
        _pickhero.SetPowerTeam();
        _pickhero.SetBoxHeroAgain();
    }

    public void SetTextEnergyHero()
    {
        _pickhero.SetTextEnergyHero();
    }

    void ShowNotificeShop()
    {
        NotiShop.SetActive(true);
    }

    public void OnclickOkGoShop()
    {
        ShowShop();
        NotiShop.SetActive(false);
    }

    public void OnclickNoShop()
    {
        NotiShop.SetActive(false);
    }
    public void SettextPotion()
    {
        _potionSup.SetText();
    }
    public void OnclickShopPotion()
    {
        boardMode.SetActive(false);
        GameObject shopPotion = Instantiate(Resources.Load("SelectMap/ShopPotion")) as GameObject;
        ShopPotion scriptShop = shopPotion.GetComponent<ShopPotion>();
        scriptShop.pointParent = pointParent;
        scriptShop._windowStage = this;
        SetChild(shopPotion);
    }

    public void OnclickRaid()
    {
        // A raid needs a ticket, at least 5 stars on the current stage in the active mode, a team,
        // and enough energy for every hero, checked in that order.
        if (GameManager.totalTicketRaid > 0)
        {
            int curstage = GameManager.stage;
            if (checkEnougnStar(curstage))
            {
                if (checkListHero() == 0)
                {
                    _pickhero.OnclickHero(0);
                }
                else if (checkEnergyListHero())
                {
                    HeroInfo _hrInfo = DataController.GetHeroByID(idHeroNotEnoughEnergy);
                    HeroStat _hrStat = DataController.GetStatHeroByID(idHeroNotEnoughEnergy);
                    int a = (int)(_hrStat.curEnergy + _hrStat.iEnergy * ((int)GameManager.levelHero[idHeroNotEnoughEnergy] - 1) - _hrInfo.energy);
                    // Same rounded-up thirds as in OnclickStart. Example: 7 missing energy gives 2
                    // + 1 = 3.
                    int a1 = a / 3 + (a % 3 > 0 ? 1 : 0);
                    if (GameManager.totalEnergy > 0)
                    {
                        ShowUIQuestionEnergy(_hrInfo, _hrStat, a1);
                    }
                    else
                        ShowNotificeShop();
                }
                else
                {
                    ReducEnergy();
                    // A ticket is spent only once every check has passed, together with energy and
                    // potions.
                    GameManager.totalTicketRaid--;
                    SetTextTicketRaid();

                    GameObject winRaid = Instantiate(Resources.Load("UIGP/systemWinRaid")) as GameObject;
                    SystemWinRaidController _winraid = winRaid.GetComponent<SystemWinRaidController>();
                    _winraid.curStage = curstage;
                    _winraid._stageInfo = _stageInfo;
                    _winraid._windowStage = this;
                    SetChild(winRaid);
                }
            }
            else
            {
                 AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/RuleRaidStage"), 0, 0, pointParent);
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), 0, 0, pointParent);
        }
    }

    bool checkEnougnStar(int curStg)
    {
        bool check = false;
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                // Uses the same 5-star threshold that SetBonusStage uses to show the cup.
                if (GameManager.key_starEasy[curStg] >= 5)
                    check = true;
                break;
            case 1:
                if (GameManager.key_starHard[curStg] >= 5)
                    check = true;
                break;
            case 2:
                if (GameManager.key_starHell[curStg] >= 5)
                    check = true;
                break;
        }
        return check;
    }
    public void SetAgainAfterRaid()
    {
        SetAgainPower();
        SetTextEnergyHero();
    }
}
