/*
 * Runs the victory screen shown after a stage is cleared. On Start it grants the rewards, writes
 * star and progress records into GameManager, fills the drop list and starts fireworks. The Spine
 * win animation's Complete event then drives a chain of steps: exp bar and level-ups
 * (SetExp/checkLevel/checkLevelUp), star reveal (ShowStars), rate prompt or full ad and board
 * slide-in (AfterAnim), mission check marks (CheckMission), battle-time count-up (SetTextTime) and
 * finally the cup and tutorial overlays (SetCup). Most state lives in GameManager statics, so the
 * order of these calls decides what gets saved and shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemWinController : MonoBehaviour
{
    /// <summary>
    /// Zero-based stage index; Start derives the map from it, and it indexes the per-stage star and
    /// bonus-count arrays.
    /// </summary>
    public ObscuredInt curStage;

    public SkeletonGraphic skeletonWin;
    public GameObject starSkeletonWin;
    public GameObject Board;
    public GameObject[] stars;

    public GameObject[] starsBoard;
    public UIGamePlayTest _UIGamePlay;
    public GameObject CupWin;
    public GameObject ItemDropShow;
    public GameObject MaterialDropShow;
    /// <summary>
    /// One entry per mission, 1 when that mission was completed; each 1 adds a star to the base of
    /// two.
    /// </summary>
    public ObscuredInt[] isCompleteMission = new ObscuredInt[3];
    public Transform[] pointStars;
    public Transform pointParentItem;
    public TextMissionGamePlay textMission;
    public Text textTimeDuration;
    public Text textCoin;
    public Text textSoulStone;
    public Text textExpStage;
    public Text textExpLevelTeam;
    public Text textLevelTeam;
    public Image imgAvatar;
    public Image[] checkMission;
    public Image clipExp;
    public Sprite[] imgMission;
    public GameObject BtnReplay, BtnNext, BtnHome, BtnSelectMap;
    private ObscuredInt currentKeyStageEasy;

    /// <summary>
    /// Stars earned this run: 2 plus one per completed mission, so 2..5 (forced to 5 during the
    /// first tutorial).
    /// </summary>
    private ObscuredInt countStar;
    /// <summary>
    /// Stars stored for this stage before this run, read before the record is raised; SetCup
    /// compares it with countStar.
    /// </summary>
    private ObscuredInt currentStar;
    /// <summary>
    /// Exp multiplier per map, indexed by curStage / 12.
    /// </summary>
    private float[] expTeamFollowEnergy = {1.5f, 1.7f, 2, 2.5f, 3, 3.5f, 4};
    private GameObject tu;
    private ObscuredInt _totalCoin;
    private ObscuredInt _totalSoul;
    private ObscuredInt _totalExp;
    private ObscuredInt _energy;
    private ObscuredInt curMap;
    public GameObject effects;
    public StageInfo _stageInfo;
    private float count;
    private bool isWin;
    private ObscuredInt energyStg;
    private GameObject _tut;
    /// <summary>
    /// Value the exp bar currently shows, moved by DOTween through runClipExp.
    /// </summary>
    private float _exp;
    /// <summary>
    /// Target exp the bar tweens to.
    /// </summary>
    private float _expTeam;
    /// <summary>
    /// Exp still to show on the bar after the current level fills.
    /// </summary>
    private float _expThua;
    private Tween _tween2;
    private int _time;

    /// <summary>
    /// countPlay is raised here, before Start, so AfterAnim's modulo checks see this play counted.
    /// </summary>
    private void OnEnable()
    {
        GameManager.countPlay += 1;
        GameManager.countShowPromo += 1;
    }

    /// <summary>
    /// Order matters: checkStarsBoardAndKeyStage reads GameManager.Tutorial == 1 before the
    /// tutorial block below changes it to 2.
    /// </summary>
    private void Start()
    {
        currentKeyStageEasy = GameManager.key_stageEasy;
        // Twelve stages per map, e.g. curStage 25 gives 25 / 12 + 1 = map 3.
        curMap = (int) curStage/12 + 1;
        countStar = 2; //defaut;
        Board.SetActive(false);
        // AnimComplete starts the rest of the win sequence once the Spine animation finishes.
        skeletonWin.AnimationState.Complete += AnimComplete;
        // The win skeleton starts 200 units up and bounces down into place.
        skeletonWin.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
        skeletonWin.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBounce);
        textMission.HideText();
        SetAvatar();
        CheckEventMissionWin();
        StartCoroutine(StartEffectFireWork());
        checkStarsBoardAndKeyStage();
        ShowItemDrop();
        // Stages 70 and up have no next stage button.
        if (curStage >= 70)
        {
            BtnNext.SetActive(false);
        }

        // Tutorial step 1 moves to 2 and step 5 to 7; HideBtn also sets TutorialNoSave to 10,
        // which ProgressTutorial needs later.
        if (GameManager.Tutorial == 1)
        {
            GameManager.Tutorial = 2;
            HideBtn();
        }
        else if (GameManager.Tutorial == 5)
        {
            GameManager.Tutorial = 7;
            HideBtn();
        }
    }


    private void SetAvatar()
    {
        // Loads the avatar sprite from Resources by the player's avatar id.
        var sprite = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        imgAvatar.sprite = sprite;
        imgAvatar.SetNativeSize();
    }


    /// <summary>
    /// Builds one row per dropped item, then one row per distinct material with its count.
    /// </summary>
    private void ShowItemDrop()
    {
        for (int i = 0; i < DataController.ItemDropShow.Count; i++)
        {
            var itemController = DataController.GetInfoItemBytype((int) DataController.ItemDropShow[i].type, (int) DataController.ItemDropShow[i].levelID,
                (int) DataController.ItemDropShow[i].colour, (int) DataController.ItemDropShow[i].heroID);
            var item1 = Instantiate(ItemDropShow);
            item1.transform.SetParent(pointParentItem);
            item1.transform.localScale = Vector3.one;
            item1.GetComponent<ItemDropShowWin>().SetData(itemController);
        }

        // AlList keeps each material id once, in first-seen order, so duplicates collapse into a
        // single row.
        var AlList = new List<int>();
        for (int i = 0; i < GameManager.AllDropMaterial.Count; i++)
        {
            if (!AlList.Contains(GameManager.AllDropMaterial[i])) AlList.Add(GameManager.AllDropMaterial[i]);
        }


        for (int i = 0; i < AlList.Count; i++)
        {
            // e.g. drops [3, 5, 3] give rows (3, 2) and (5, 1).
            int number = checkNumberInList(AlList[i]);
            var item = Instantiate(MaterialDropShow);
            item.transform.SetParent(pointParentItem);
            item.transform.localScale = Vector3.one;
            item.GetComponent<MaterialDropShowWin>().SetDataMaterialDrop(AlList[i], number);
        }
    }

    /// <summary>
    /// Counts how often id occurs in GameManager.AllDropMaterial.
    /// </summary>
    private int checkNumberInList(int id)
    {
        var number = 0;

        for (int i = 0; i < GameManager.AllDropMaterial.Count; i++)
        {
            if (GameManager.AllDropMaterial[i] == id) number++;
        }

        return number;
    }


    /// <summary>
    /// Hides every navigation button while a tutorial step runs; ShowBtn or the tutorial overlay
    /// brings them back.
    /// </summary>
    private void HideBtn()
    {
        GameManager.TutorialNoSave = 10;
        BtnNext.SetActive(false);
        BtnReplay.SetActive(false);
        BtnHome.SetActive(false);
        BtnSelectMap.SetActive(false);
    }

    private void ShowBtn()
    {
        BtnHome.SetActive(true);
        BtnNext.SetActive(true);
        BtnReplay.SetActive(true);
        BtnSelectMap.SetActive(true);
    }

    /// <summary>
    /// Shows the buttons and wraps BtnHome in a tutorial overlay at the Home button's position;
    /// type 0 uses text 11 with no image, any other type uses text 20 with image 2.
    /// </summary>
    private void tutorial(int type)
    {
        ShowBtn();
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(_UIGamePlay.pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = BtnHome.transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        // BtnHome is moved into the overlay as sibling 1; BtnHomeComback moves it back under this
        // object.
        BtnHome.transform.SetParent(tu.transform);
        BtnHome.transform.SetSiblingIndex(1);
        // Clicks on Home are also forwarded to the tutorial controller.
        BtnHome.GetComponent<Button>().onClick.AddListener(() => { tu.GetComponent<TutorialController>().OnclickHandTutorial(); });
        if (type == 0)
        {
            Tuttext(11, -1);
            _tut.transform.SetParent(tu.transform);
            _tut.transform.SetSiblingIndex(1);
        }
        else
        {
            Tuttext(20, 2);
            var _tutorialText = _tut.GetComponent<TutorialText>();
            _tutorialText._Object = tu;
            // For the second text variant, the hide-text and condition objects are moved into the
            // overlay at sibling indexes 3 and 1.
            _tutorialText.HideText.transform.SetParent(tu.transform);
            _tutorialText.HideText.transform.SetSiblingIndex(3);
            _tutorialText.Condition.transform.SetParent(tu.transform);
            _tutorialText.Condition.transform.SetSiblingIndex(1);
        }
    }

    /// <summary>
    /// Same overlay as tutorial(), but pointed at the Select Map button, with no text panel and no
    /// extra click listener.
    /// </summary>
    private void TutorialSelectMap()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(_UIGamePlay.pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = BtnSelectMap.transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        BtnSelectMap.transform.SetParent(tu.transform);
        BtnSelectMap.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Creates the tutorial text panel, centred under pointMid, and keeps it in _tut for the caller
    /// to re-parent.
    /// </summary>
    private void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(_UIGamePlay.pointMid);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Runs only after HideBtn set TutorialNoSave to 10; Tutorial 2 gets tutorial(1), 5 or 7 get
    /// tutorial(0).
    /// </summary>
    private void ProgressTutorial()
    {
        if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 10)
        {
            tutorial(1);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 10)
        {
            tutorial(0);
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 10)
        {
            tutorial(0);
        }
    }

    /// <summary>
    /// Shows the Select Map hint when the stored easy progress and this stage both sit on the last
    /// stage of a map and that map matches key_UnlockMap (e.g. both 11 or both 23), or when both
    /// are 17.
    /// </summary>
    private void checkTutSelectMap()
    {
        if (((int) currentKeyStageEasy + 1)%12 == 0 && ((int) curStage + 1)%12 == 0 && GameManager.key_UnlockMap == curMap)
        {
            TutorialSelectMap();
            // -1 marks that no stage should be preselected.
            GameManager.indexPickStage = -1;
        }
        else if (currentKeyStageEasy == 17 && curStage == 17)
        {
            TutorialSelectMap();
            GameManager.indexPickStage = -1;
        }
    }


    private void TutorialMenu()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(_UIGamePlay.pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = BtnHome.transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        BtnHome.transform.SetParent(tu.transform);
        BtnHome.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Reveals each mission's name and check mark 0.3 s apart; sprite 0 for not done, 1 for done;
    /// then starts the time count-up.
    /// </summary>
    IEnumerator CheckMission()
    {
        for (var i = 0; i < checkMission.Length; i++)
        {
            yield return new WaitForSeconds(0.3f);
            textMission.SetNamePerMission((int) curStage, i);
            if (isCompleteMission[i] == 0) checkMission[i].sprite = imgMission[0];
            else checkMission[i].sprite = imgMission[1];
        }

        SetTextTime();
    }

    /// <summary>
    /// Triggers a mission event keyed by the first battle hero (ids 0..4 map to 38..42) and by
    /// difficulty (Easy 4, Hard 5), plus two that fire on every win.
    /// </summary>
    private void CheckEventMissionWin()
    {
        switch (GameManager.heroesBattle[0])
        {
            case 0:
                EventManager.TriggerEvent("MissionSystem", 38, 1);
                break;
            case 1:
                EventManager.TriggerEvent("MissionSystem", 39, 1);
                break;
            case 2:
                EventManager.TriggerEvent("MissionSystem", 40, 1);
                break;
            case 3:
                EventManager.TriggerEvent("MissionSystem", 41, 1);
                break;
            case 4:
                EventManager.TriggerEvent("MissionSystem", 42, 1);
                break;
        }

        switch (GameManager.key_EasyHardHelll)
        {
            case EnumTypeGame.Type_Easy:
                EventManager.TriggerEvent("MissionEvent", 4, 1);
                break;
            case EnumTypeGame.Type_Hard:
                EventManager.TriggerEvent("MissionEvent", 5, 1);
                break;
        }

        EventManager.TriggerEvent("MissionSystem", 57, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }

    /// <summary>
    /// Sends a Facebook app event named like "Hard_Clear_12".
    /// </summary>
    public void LogStageClearEvent(int progress, string typeMode)
    {
        Facebook.Unity.FB.LogAppEvent(typeMode + "_Clear_" + progress);
    }


    /// <summary>
    /// Counts stars, updates progress and the per-difficulty star record, then calls
    /// SetTextCoinAndSoul, which reads the countStar and _energy set here.
    /// </summary>
    private void checkStarsBoardAndKeyStage()
    {
        for (var i = 0; i < checkMission.Length; i++)
        {
            if (isCompleteMission[i] == 1)
                countStar += 1;
        }

        if (GameManager.Tutorial == 1)
            countStar = 5;

        // Sets the one-time flag once stage 3 is cleared.
        if (GameManager._saveSupportStartGame == 0)
        {
            if (curStage == 3)
            {
                GameManager._saveSupportStartGame = 1;
            }
        }

        // Advances the global stage pointer, capped at 72.
        if (GameManager.stage < 72)
            GameManager.stage += 1;
        // Shows the first countStar of the five board stars and hides the rest.
        for (var i = 0; i < 5; i++)
        {
            if (i < countStar)
            {
                starsBoard[i].SetActive(true);
            }
            else starsBoard[i].SetActive(false);
        }


        switch (GameManager.key_EasyHardHelll)
        {
            case EnumTypeGame.Type_Easy:
                //star
                if (GameManager.key_starEasy[curStage] == 0)
                {
                    LogStageClearEvent(curStage, "Normal");
                    GameManager.indexPickStage = -1;
                }
                else GameManager.indexPickStage = curStage;


                // Read before the record below is raised, so it holds the stars from before this
                // run.
                currentStar = GameManager.key_starEasy[curStage];
                _energy = _stageInfo.energy;
                // The record only rises, e.g. stored 4 and earned 3 keeps 4.
                if (GameManager.key_starEasy[curStage] < countStar)
                    GameManager.key_starEasy[curStage] = countStar;
                //end star
                //sync keyStage
                if (GameManager.stage > GameManager.key_stageEasy)
                    if (curStage < 72)
                        GameManager.key_stageEasy = GameManager.stage;
                //end sync

                break;
            case EnumTypeGame.Type_Hard:
                if (GameManager.key_starHard[curStage] == 0)
                {
                    LogStageClearEvent(curStage, "Hard");
                    GameManager.indexPickStage = -1;
                }
                else GameManager.indexPickStage = curStage;
                currentStar = GameManager.key_starHard[curStage];
                _energy = _stageInfo.energyHard;

                //star
                if (GameManager.key_starHard[curStage] < countStar)
                    GameManager.key_starHard[curStage] = countStar;
                //end star
                //sync keyStage               
                if (GameManager.stage > GameManager.key_stageHard)
                    if (curStage < 72)
                        GameManager.key_stageHard = GameManager.stage;
                //end sync
                break;
            case EnumTypeGame.Type_Hell:
                if (GameManager.key_starHell[curStage] == 0)
                {
                    LogStageClearEvent(curStage, "Hell");
                    GameManager.indexPickStage = -1;
                }
                else GameManager.indexPickStage = curStage;
                currentStar = GameManager.key_starHell[curStage];
                _energy = _stageInfo.energyHell;


                //star
                if (GameManager.key_starHell[curStage] < countStar)
                    GameManager.key_starHell[curStage] = countStar;
                //end star
                //sync keyStage               
                if (GameManager.stage > GameManager.key_stageHell)
                    if (curStage < 72)
                        GameManager.key_stageHell = GameManager.stage;
                //end sync
                break;
        }

        // The cup is shown at once when the stage already had all 5 stars; SetCup animates it when
        // 5 are earned for the first time.
        if (currentStar == 5)
        {
            CupWin.SetActive(true);
        }

        SetTextCoinAndSoul();
    }

    /// <summary>
    /// Picks gold and soul from the bonus tier for countStar (tier countStar - 1), scales them by
    /// difficulty and replay count, then adds them to the player's totals and fills the labels.
    /// </summary>
    private void SetTextCoinAndSoul()
    {
        // _stageInfo.bonusData is a JSON string holding one bonus entry per star count.
        var bonus = JsonUtility.FromJson<BonusData>(_stageInfo.bonusData);
        _totalSoul += bonus.bonus[countStar - 1].soul;
        _totalCoin = bonus.bonus[countStar - 1].gold;
        Debug.Log(_totalSoul);
        switch (GameManager.key_EasyHardHelll)
        {
            case EnumTypeGame.Type_Easy:
                // Easy halves rewards once this stage has been rewarded 5 times; before that it
                // counts the clear.
                if (GameManager.countBonusStageEasy[curStage] >= 5)
                {
                    _totalSoul /= 2;
                    _totalCoin /= 2;
                }
                else
                {
                    GameManager.countBonusStageEasy[curStage] += 1;
                }

                break;
            case EnumTypeGame.Type_Hard:
                if (GameManager.countBonusStageHard[curStage] >= 5)
                {
                    // Hard pays 6/5 for its first 5 clears and 6/10 after, e.g. 100 gold gives
                    // 120, then 60.
                    _totalSoul = _totalSoul * 6/10;
                    _totalCoin = _totalCoin * 6/10;
                }
                else
                {
                    _totalSoul = _totalSoul * 6/ 5;
                    _totalCoin = _totalCoin * 6/ 5;
                    GameManager.countBonusStageHard[curStage] += 1;
                }

                break;
            case EnumTypeGame.Type_Hell:
                if (GameManager.countBonusStageHell[curStage] >= 5)
                {
                    // Hell uses 7/5 and 7/10, e.g. 100 gives 140, then 70.
                    _totalSoul = _totalSoul * 7 / 10;
                    _totalCoin = _totalCoin * 7 / 10;
                }
                else
                {
                    _totalSoul = _totalSoul * 7 / 5;
                    _totalCoin = _totalCoin * 7 / 5;
                    GameManager.countBonusStageHell[curStage] += 1;
                }

                break;
        }

        Debug.Log(_totalSoul);

        // At least 1 coin and 1 soul stone are always granted.
        if (_totalCoin < 1)
            _totalCoin = 1;
        if (_totalSoul < 1)
            _totalSoul = 1;

        var levelMap = curStage / 12;
        // Extra coins worth 30% of the coins picked up in the stage, e.g. 50 gives 15.
        var coinEnergy = GameManager.coinStage * 3 / 10;


        // e.g. energy 6 on map 2 (multiplier 1.7) gives 10.2, rounded to 10 exp.
        _totalExp = Mathf.RoundToInt(_energy * expTeamFollowEnergy[levelMap]);
        // The bar and labels still show the old exp here; SetExp adds _totalExp when the win
        // animation ends.
        clipExp.fillAmount = (float) GameManager.expTeam / (float) GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        textExpLevelTeam.text = GameManager.expTeam + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        textLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam.ToString();
        // Picked-up coins are shown in the total but not added here, only _totalCoin plus
        // coinEnergy.
        GameManager.totalCoin += _totalCoin + coinEnergy;
        GameManager.totalStone += _totalSoul;
        textCoin.text = (_totalCoin + GameManager.coinStage + coinEnergy)
            .ToString();
        textSoulStone.text = _totalSoul.ToString();
        textExpStage.text = "+" + _totalExp.ToString();
    }



    /// <summary>
    /// Starts the bar from the old exp, adds the run's exp to the team, and lets checkLevel animate
    /// toward it.
    /// </summary>
    private void SetExp()
    {
        _expTeam = GameManager.expTeam;
        _exp = _expTeam;
        _expThua = _totalExp;
        GameManager.expTeam += _totalExp;
        checkLevel();
    }

    /// <summary>
    /// Runs when a full-bar tween ends: resets the bar, raises the level, grants a team point,
    /// mails items 1 and 2 (20 and 30 of each) and checks again for more levels.
    /// </summary>
    private void checkLevelUp()
    {
        _expTeam = 0;
        _exp = 0;
        clipExp.fillAmount = 0;
        GameManager.levelTeam += 1;
        GameManager.totalPointTeam += 1;
        var itemIdList = new int[2] {1, 2};
        var itemQuantityList = new int[2] {20, 30};
        var mail = new MailSystem(SystemMailController.listMail.Count, 0,
            ScriptLocalization.Get("UIText/txt_Mail_TitleTeamLevelUp"),
            DateTime.Now.ToString("MM-dd-yyyy"), string.Format(ScriptLocalization.Get("UIText/txt_Mail_DesTeamLevelUp"), GameManager.levelTeam),
            itemIdList, itemQuantityList, 0);
        SystemMailController.listMail.Add(mail);
        checkLevel();
    }

    /// <summary>
    /// Setter target for DOTween; each step updates the bar fill against the current level's max.
    /// </summary>
    public float runClipExp
    {
        get { return _exp; }
        set
        {
            _exp = value;
            clipExp.fillAmount = _exp / GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        }
    }

    /// <summary>
    /// Loops through level-ups: e.g. exp 80 + 30 with a max of 100 tweens to 100, leaves 10 in
    /// expTeam and _expThua, then checkLevelUp resets and the else branch tweens from 0 to 10.
    /// </summary>
    private void checkLevel()
    {
        if (GameManager.expTeam >= GameManager.maxExpLevelTeam[GameManager.levelTeam - 1])
        {
            _expTeam = GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];

            _expThua = GameManager.expTeam - GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            clipExp.gameObject.SetActive(true);
            DOTween.To(() => runClipExp, x => runClipExp = x, _expTeam, 0.3f).SetEase(Ease.Linear).OnComplete(checkLevelUp);
            // The overflow is taken off at once, before the tween ends; checkLevelUp then compares
            // it against the next level's max.
            GameManager.expTeam -= GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        }
        else
        {
            clipExp.gameObject.SetActive(true);
            // Below level 70 the remaining exp is tweened in; at 70 the exp is cleared and the bar
            // shows max.
            if (GameManager.levelTeam < 70)
            {
                _expTeam += _expThua;
                // Finishes a running tween so two tweens never drive the bar at once.
                if (_tween2 != null) _tween2.Complete();
                _tween2 = DOTween.To(() => runClipExp, x => runClipExp = x, _expTeam, 0.3f).SetEase(Ease.Linear);
                textExpLevelTeam.text = GameManager.expTeam + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            }
            else
            {
                GameManager.expTeam = 0;
                textExpLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
                clipExp.fillAmount = 1;
            }

            textLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam.ToString();
        }
    }

    /// <summary>
    /// Spawns 10 fireworks at random sizes (70..199) and positions, 0.1..0.6 s apart; each is
    /// destroyed after 5 s.
    /// </summary>
    IEnumerator StartEffectFireWork()
    {
        for (var i = 0; i < 10; i++)
        {
            var effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            var scale = UnityEngine.Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-750, 750), UnityEngine.Random.Range(-350, 350));
            Destroy(effect, 5f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.6f));
        }
    }


    /// <summary>
    /// The Complete event can fire more than once; isWin lets the exp and star sequence start only
    /// on the first.
    /// </summary>
    private void AnimComplete(Spine.TrackEntry entry)
    {
        starSkeletonWin.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -145, 0);
        if (isWin == false)
        {
            isWin = true;
            SetExp();
            StartCoroutine(ShowStars());
        }
    }

    /// <summary>
    /// Pops in countStar stars 0.25 s apart; each snaps to its slot, is re-parented there and
    /// shrinks from 3.5x to normal size.
    /// </summary>
    IEnumerator ShowStars()
    {
        yield return new WaitForSeconds(1);
        for (var i = 0; i < countStar; i++)
        {
            stars[i].SetActive(true);
            yield return new WaitForSeconds(0.25f);
            stars[i].transform.position = pointStars[i].position;
            stars[i].transform.SetParent(pointStars[i]);
            stars[i].transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
            stars[i].transform.DOScale(1, 0.5f).SetEase(Ease.OutQuart);
        }

        StartCoroutine(AfterAnim());
    }

    /// <summary>
    /// Every 5th play asks for a rating when the player has not rated and easy progress is past
    /// stage 4, except when the Select Map hint will show; otherwise every 4th play past stage 4
    /// shows a full ad.
    /// </summary>
    IEnumerator AfterAnim()
    {
        yield return new WaitForSeconds(2);
        if (GameManager.isRate == 0 && (GameManager.countPlay %5 == 0))
        {
            if (GameManager.key_stageEasy > 4)
            {
                if (((int) currentKeyStageEasy + 1)%12 == 0 && ((int) curStage + 1)%12 == 0 && GameManager.key_UnlockMap == curMap)
                {
                }
                else if (currentKeyStageEasy == 17 && curStage == 17)
                {
                }
                else AdsVideoController.singleton.ShowRateProf(transform.root);
            }
        }else
        {
            if (GameManager.countPlay % 4 == 0 && GameManager.key_stageEasy > 4)
                AdsVideoController.ShowAdFull();
        }

        // The win skeleton slides away while the board scales and moves in; AfterMoveY runs once
        // the move ends.
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
        Board.SetActive(true);
        Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
        Board.transform.DOLocalMoveY(0, 0.25f).SetEase(Ease.Linear).OnComplete(AfterMoveY);
    }




    private void AfterMoveY()
    {
        
        MasterAudio.FireCustomEvent("BattleCheer", transform, true);
        
        checkTutSelectMap();
        StartCoroutine(CheckMission());
    }

    /// <summary>
    /// Setter target for the time tween; formats whole seconds as mm:ss, e.g. 125 gives "02:05".
    /// </summary>
    public int SetTime
    {
        get { return _time; }
        set
        {
            _time = value;
            string min;
            string sec;
            if (_time % 60 < 10) sec = ":0" + _time % 60;
            else sec = ":" + _time % 60;

            if (_time / 60 < 10) min = "0" + _time / 60;
            else min = string.Empty + _time / 60;
            textTimeDuration.text = min + sec;
        }
    }

    private void SetTextTime()
    {
        // Battle duration is the total time minus the time left on the battle clock, truncated to
        // whole seconds.
        var timeBattle = (int) (_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle);
        textTimeDuration.gameObject.SetActive(true);
        MasterAudio.PlaySound("UISFX", 2f, null, 0f, "expScroll");

        // Counts up from the current value to the duration over 2.2 s, then SetCup ends the chain.
        DOTween.To(() => SetTime, x => SetTime = x, timeBattle, 2.2f)
            .SetEase(Ease.Linear).OnComplete(SetCup);
    }


    private void SetCup()
    {
        // Animates the cup only when this run reached 5 stars for the first time.
        if (currentStar != 5 && countStar == 5)
        {
            CupWin.SetActive(true);
            CupWin.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
            CupWin.transform.DOScale(1, 0.6f).SetEase(Ease.OutQuart).OnComplete(() =>
            {
                MasterAudio.PlaySound("UISFX", 1f, null, 0f, "cupWin");
            });
        }

        ProgressTutorial();
    }

    /// <summary>
    /// Puts BtnHome back under this object after the tutorial overlay took it.
    /// </summary>
    public void BtnHomeComback()
    {
        BtnHome.transform.SetParent(transform);
    }

    /// <summary>
    /// Goes back to the menu through the Loading scene; indexLoading chooses where Loading
    /// continues.
    /// </summary>
    public void OnclickMenu()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        // Replays only when checkEnergyListHero returns false; otherwise shows notice 18.
        if (_UIGamePlay.checkEnergyListHero(curStage) == false)
        {
            GameManager.stage = curStage;
            GameManager.indexLoading = 1;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            _UIGamePlay.ShowNotifice(18);
        }
    }

    public void OnclickSelectMap()
    {
        // Spawns the map-select transition under pointMid, centred; no scene is loaded here.
        GameObject loadingFlash = Instantiate(Resources.Load("SelectMap/LoadingFlash")) as GameObject;
        loadingFlash.transform.SetParent(_UIGamePlay.pointMid);
        loadingFlash.transform.localScale = Vector3.one;
        loadingFlash.transform.localPosition = Vector3.zero;
        loadingFlash.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void OnclickNext()
    {
        // Same check as replay, but loads the following stage.
        if (_UIGamePlay.checkEnergyListHero(curStage + 1) == false)
        {
            GameManager.stage = curStage + 1;
            GameManager.indexLoading = 1;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            _UIGamePlay.ShowNotifice(18);
        }
    }
}
