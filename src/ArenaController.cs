/*
 * Runs the arena screen. Start copies the defensive formation out of GameManager, shows the
 * loading overlay and starts GetUserData. GetUserData either registers a new player (an IP lookup,
 * then CreateUserDataArena) or, for a known player, claims any end-of-season reward, copies the
 * stats into GameManager and fetches competitors. Every server call is a WWW coroutine that shares
 * the single Loading overlay, and most of them destroy the whole screen on a transport error. The
 * tab buttons swap panels through checkBtnAll, and the ranking and history panels are filled from
 * JSON and XML replies. Gem and arena-coin deductions happen only after the server reply reports
 * success, and a battle starts by posting the team and then loading the Loading scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using System.Xml;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;

public class ArenaController : MonoBehaviour
{
    /// <summary>
    /// Tab images. Index i pairs with systemAll[i] in checkBtnAll, and the code selects 0 for
    /// battle, 1 for ranking and 2 for history.
    /// </summary>
    public Image[] allButton;
    public Image[] ImageStar;
    public Image ImageFlag;
    public Image ImageMedal;
    public Image ImageAvatar;
    /// <summary>
    /// Local working copy of the three defensive slots, where -1 marks an empty slot.
    /// UpdateDefensive edits it first, and it is written back to GameManager.heroesDefArena only
    /// after the server accepts the update.
    /// </summary>
    private int[] heroesDefArena=new int[3] {-1,-1,-1 };
    private GameObject systemHero;
    public GameObject[] systemAll;
    /// <summary>
    /// The one loading overlay shared by every coroutine. Each completion path destroys it after a
    /// null check, because another path or ShowLoading may already have removed it.
    /// </summary>
    private GameObject Loading;
    public GameObject starThua;
    public GameObject starRank;
    public GameObject textNoHistory;
    public GameObject EffIcon2Star;
    public GameObject EffIcon3Star;
    public RectTransform left;
    public RectTransform right;
    public RectTransform top;
    public RectTransform btnstart;
    public Transform pointParent;
    public Text _textTotalWin;
    public Text _textTotalLose;
    public Text _textCurrentWin;
    public Text _textCurrentLose;
    public Text _textForceBattle;
    public Text _textLevelTeam;
    public Text _textName;
    public Text _textCoinPVP;
    public Text _textStarThua;
    public Text arenaRemain;
    public Text _textYourRank;
    /// <summary>
    /// Country code and time zone filled in by GetLocalTime. SendmyRank treats an empty country as
    /// failure.
    /// </summary>
    private string Mycountry;
    private string MytimeZone;
    private string MyName;
    
    /// <summary>
    /// Arena keys as reported by the server. Creation and a key reset set it to 5, and Update
    /// redraws it every frame.
    /// </summary>
    private int numberKey;
    /// <summary>
    /// 0 until the first Start click slides the hero picker in. After that it is 1, so the next
    /// Start click tries to enter battle. Closing the picker sets it back to 0.
    /// </summary>
    private int numberStart;
    /// <summary>
    /// Arena coin balance. It is loaded from the server and lowered by the price after a successful
    /// shop purchase.
    /// </summary>
    private int numberCoinArena;

    public BoardHistory[] _boardBattle;
    public BoardHistory[] _boardHistory;
    public BoardHistory[] _boardRanking;
    public Sprite[] spriteMedal;
    public Sprite[] spriteStars;
    public Sprite[] spriteIconBattle;
    public Sprite[] spriteFrame;
    public Sprite[] spriteBtnAll;
    public Sprite[] spriteBg;
    public PickHero _pickHero;
    public GameObject _btnResetKey;
    public Text textKey;
    public ServerConfig _serverConfig;
    public Image _progressSeason;

    /// <summary>
    /// Block state from the user record. GetRanking sends it as the isBlock query value.
    /// </summary>
    private int isBlock;
    public GameObject NotificeBuyKey;
    public SetDataHeroes _dataHr;
    public SetPowerHero _setPower;
    //
    private int _idBattle;
    private string _idComperit;
    private string _avatarComperit = "0";
    private string _nameComperit;
    private int _powerComperit;
    private int _leveTeamComperit;
    private int _pointChange;
    private int _star;
    private string _countryComperit;
    private string _teamInfoComperit;
    private int _victory;
    private int _isAttack;
    private TopRanking listTopRanking;

    private List<InfoHistoryArena> listsHistory = new List<InfoHistoryArena>();
    /// <summary>
    /// Competitor list from the last GetCompetitor reply. OnclickPickCompetitor indexes into it.
    /// </summary>
    private ListCompetitor listCompetitor;

    /// <summary>
    /// Shop tables indexed by shop id 0 to 9: price in arena coins, material sprite number, and the
    /// quantity shown. For example, id 9 costs 50 coins, shows x50 and adds 50 to
    /// GameManager.totalStone on purchase.
    /// </summary>
    private int[] priceCoinArena = new int[10] {25,15,15,15,60,60,60,180,450,50};
    private int[] idMaterial = new int[10] { 0, 100,101,102,103,104,105,1000, 1001, 0 };
    private int[] numberShopArena = new int[10] {1,1,1,1,1,1,1,1,1,50 };
    /// <summary>
    /// The notification currently on screen. ShowNotifice destroys it before creating another, so
    /// at most one exists from this controller.
    /// </summary>
    GameObject Noti;

    public GameObject UIShop;
    public GameObject InfoBuy;
    public GameObject[] allOther;
    public Image ImageMaterial;
    public Text textName;
    public Text textDes;
    public Text textUseto;
    public Text textPrice;
    public Text textNumber;
    /// <summary>
    /// Shop id chosen in OnclickBuyItemShop. It is read by SetInfoBoardBuy, OnclickOKBuy and, after
    /// the server replies, by PostBuyPVPCoin.
    /// </summary>
    private int _idShop;
    /// <summary>
    /// Localization key suffixes, indexed by shop id in the same order as priceCoinArena and
    /// idMaterial.
    /// </summary>
    private string[] _nameType = new string[10] {"MaterialSoul_7","MaterialUpgrade_0", "MaterialUpgrade_1", "MaterialUpgrade_2"
        , "MaterialUpgrade_3", "MaterialUpgrade_4", "MaterialUpgrade_5", "MaterialSpecial_0", "MaterialSpecial_1", "SoulStone"
    };
    // Start is called before the first frame update
    void Start()
    {
        // The formation is copied before SetTextMyPVP, because the power shown there is computed
        // from heroesDefArena.
        SetFormationDef();
        SetAvatar();
        // The overlay created here is removed by GetUserData or by a coroutine that it starts.
        ShowLoading();
        StartCoroutine(GetUserData());
        checkBtnAll(0);
        SetTextMyPVP();
        CheckResetKey();
        // seasonTimeEnd is in minutes. For example, 3000 gives day = 2, hour = (3000 − 2880) / 60
        // = 2 and minute = 0.
        int day = _serverConfig.seasonTimeEnd / 1440;
        int hour = (_serverConfig.seasonTimeEnd - day * 1440) / 60;
        int minute = _serverConfig.seasonTimeEnd - day * 1440 - hour * 60;

        arenaRemain.text = string.Format(I2.Loc.ScriptLocalization.Get("Notification/arenaRemaining"), day, hour, minute);

        // The 1.0f factor forces float division. With seasonTimeEnd 3000 and seasonTimeStart 7000
        // the fill is 3000 / 10000 = 0.3.
        _progressSeason.fillAmount = (_serverConfig.seasonTimeEnd * 1.0f) / (_serverConfig.seasonTimeEnd + _serverConfig.seasonTimeStart);
    }

    void SetAvatar() {
        // The avatar sprite is loaded by path from Resources. SetNativeSize then sizes the Image
        // to the sprite.
        Sprite spr = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        ImageAvatar.sprite = spr;
        ImageAvatar.SetNativeSize();
    }

    /// <summary>
    /// The reset-key button is hidden once GameManager.countResetKeyArena reaches 0.
    /// SetNumberKeyArena calls this again after each reset.
    /// </summary>
    void CheckResetKey() {
        if (GameManager.countResetKeyArena == 0)
        {
            _btnResetKey.SetActive(false);
        }
        else
        {
            _btnResetKey.SetActive(true);
        }
    }
    /// <summary>
    /// Copies element by element into this class's own array, so later edits do not touch
    /// GameManager until PostUpdateDefensive succeeds.
    /// </summary>
    void SetFormationDef() {
        for (int i=0;i< heroesDefArena.Length;i++) {
            heroesDefArena[i] = GameManager.heroesDefArena[i];
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Redrawing every frame makes key and coin changes made inside coroutines show up without
        // explicit refresh calls.
        SetText();
    }

    void SetText() {
        textKey.text = numberKey.ToString();
        _textCoinPVP.text = numberCoinArena.ToString();
    }

    void SetTextName() {
        _textName.text = GameManager.userName;
    }

    /// <summary>
    /// Public, so other components can refresh the power label after the formation changes.
    /// </summary>
    public void SetTextPower() {
        _textForceBattle.text = GetPowerTeam().ToString();
    }
    void SetTextMyPVP() {
        SetTextPower();
        _textLevelTeam.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam.ToString();
    }
    /// <summary>
    /// Slides the three panels to their on-screen positions over 0.5 seconds.
    /// </summary>
    void AnimWhenStart() {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.InBack);
        left.DOAnchorPosX(-300, 0.5f).SetEase(Ease.InBack);
        right.DOAnchorPosX(640, 0.5f).SetEase(Ease.InBack);
    }
    /// <summary>
    /// Slides the panels off screen. The tween on the right panel calls DestroyObject when it
    /// completes, so the screen is removed after the exit animation.
    /// </summary>
    void AnimEnd() {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.OutQuad);
        left.DOAnchorPosX(-1800, 0.25f).SetEase(Ease.OutQuad);
        right.DOAnchorPosX(1400, 0.25f).SetEase(Ease.OutQuad).OnComplete(DestroyObject);
    }

    void DestroyObject() {
        Destroy(gameObject);
    }
    public void OnclickBattle() {
        btnstart.gameObject.SetActive(true);
        checkBtnAll(0);
    }
    public void ShowInfoMode() {

    }
    /// <summary>
    /// The start button is hidden on the ranking and history tabs. OnclickBattle shows it again.
    /// </summary>
    public void OnclickRanking() {
        btnstart.gameObject.SetActive(false);
        ShowLoading();
        StartCoroutine(GetRanking());
    }

    public void OnclickHistory()
    {
        btnstart.gameObject.SetActive(false);
        ShowLoading();

        StartCoroutine(GetHistory());
    }

    /// <summary>
    /// The selected tab gets sprite 0 and raycastTarget false, so it cannot be clicked again. Its
    /// panel is shown and every other panel is hidden. allButton and systemAll must have matching
    /// indices, and spriteBtnAll needs at least two sprites.
    /// </summary>
    public void checkBtnAll(int id) {
        for (int i = 0;i<allButton.Length;i++)
        {
            if (i == id)
            {
                allButton[i].sprite = spriteBtnAll[0];
                allButton[i].raycastTarget = false;
                systemAll[i].SetActive(true);
            }
            else {
                allButton[i].sprite = spriteBtnAll[1];
                allButton[i].raycastTarget = true;
                systemAll[i].SetActive(false);
            }
        }
    }
    public void OnclickBack()
    {
        AnimEnd();
    }

    /// <summary>
    /// The checks run in order. With no defenders it opens the defensive picker. On the first click
    /// it slides in the hero picker. With keys and at least one attacker it posts EnterBattle. With
    /// keys but no attacker it calls _pickHero.OnclickHero(0). With no keys it shows toast 24.
    /// </summary>
    public void OnclickStart() {
        if (checkNumberHeroBattleDef() == 0)
        {
            OnclickPickDefensive();
        }
        else
        {
            if (numberStart == 0)
            {
                ClickStartFirstTime();
            }
            else
            {
                if (numberKey > 0)
                {
                    if (checkNumberHeroBattle() == 0)
                    {
                        _pickHero.OnclickHero(0);
                    }
                    else
                    {
                        ShowLoading();
                        // Set before posting so that a later GetCompetitor request, which reads
                        // GameManager.refreshArena, sends isRefresh=1.
                        GameManager.refreshArena = 1;
                        StartCoroutine(PostUpdateData());
                    }
                }
                else
                {
                    ShowNotifice(24, 0);
                }
            }
        }
    }

    /// <summary>
    /// The systemHero prefab is loaded once and cached in the field. Each click instantiates a new
    /// copy and gives it pointParent.
    /// </summary>
    public void OnclickModify()
    {
        if (systemHero == null)
        {
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
        }
        GameObject clone;
        clone = Instantiate(systemHero);
        clone.GetComponent<SystemHeroController>().pointParent =  pointParent;
        SetChild(clone);
    }

    /// <summary>
    /// Resetting numberStart makes the next Start click slide the picker in again instead of
    /// entering battle.
    /// </summary>
    public void OnclickClosePickHero()
    {
        numberStart = 0;
        AnimWhenClickOut();
    }
    /// <summary>
    /// The 20-gem cost is checked against the local total here. The gems are subtracted in
    /// RefreshCompetitorOnSever only after the server returns a list.
    /// </summary>
    public void OnclickRefreshCompetitor()
    {
        if (GameManager.totalGem >= 20)
        {
            GameManager.refreshArena = 1;
            ShowLoading();
            StartCoroutine(RefreshCompetitorOnSever());
        }
        else
        {
            ShowNotifice(13,0);
        }
    }

    /// <summary>
    /// Buying keys needs 120 gems. The confirmation dialog closes whether or not the purchase goes
    /// ahead.
    /// </summary>
    public void OnclickOKBuyKey()
    {
        if (GameManager.totalGem >= 120)
        {
            ShowLoading();
            StartCoroutine(SetNumberKeyArena());
        }
        else
        {
            ShowNotifice(13, 0);
        }
        NotificeBuyKey.SetActive(false);
    }

    public void OnclickNo()
    {
        NotificeBuyKey.SetActive(false);
    }

    /// <summary>
    /// The buy-key dialog opens only when no keys are left. Otherwise toast 33 is shown.
    /// </summary>
    public void OnclickRefresh()
    {
        if (numberKey <= 0)
        {
            NotificeBuyKey.SetActive(true);
        }
        else
        {
            ShowNotifice(33, 0);
        }
    }

    void ClickStartFirstTime()
    {
        numberStart = 1;
        AnimWhenClickOn();
    }

    void AnimWhenClickOn()
    {
        left.DOAnchorPosX(-1600, 0.5f).SetEase(Ease.InBack);
        right.DOAnchorPosX(1600, 0.5f).SetEase(Ease.InBack);
        _pickHero.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.InBack);
    }

    void AnimWhenClickOut()
    {
        left.DOAnchorPosX(-300, 0.5f).SetEase(Ease.InBack);
        right.DOAnchorPosX(650, 0.5f).SetEase(Ease.InBack);
        _pickHero.GetComponent<RectTransform>().DOAnchorPosX(-1800, 0.5f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// Counts the attacker slots in GameManager.heroesBattle that are not -1.
    /// </summary>
    int checkNumberHeroBattle()
    {
        int dem = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                dem++;
            }
        }
        return dem;
    }
    /// <summary>
    /// Replies are handled as follows: "0" shows toast 21 and leaves the screen open without its
    /// entry animation, "-1" means no arena record exists, and anything else is parsed as
    /// DataUserArena JSON. A transport error closes the screen.
    /// </summary>
    IEnumerator GetUserData()
    {
        string uploadUrlEnless = "https://arena-api.example/PVPMode.php?GetUserDataNew&userID=" + GameManager.userId;
        WWW wPVP = new WWW(uploadUrlEnless);
        yield return wPVP;

        if (wPVP.error != null)
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            ShowNotifice(22, 0);
            Destroy(gameObject);
        }
        else
        {
            if (wPVP.text == "0")
            {
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                ShowNotifice(21, 0);
            }
            else if (wPVP.text == "-1")
            {
                // A name that is empty or contains "user_" opens the enter-name dialog, which is
                // given this controller. Otherwise the existing name is registered through Send.
                if (GameManager.userName.Contains("user_") || GameManager.userName == string.Empty)
                {
                    ShowEnterName();
                }
                else
                {
                    Send(GameManager.userName);
                }
                AnimWhenStart();
            }
            else
            {
                DataUserArena _data = JsonUtility.FromJson<DataUserArena>(wPVP.text);
                isBlock = _data.isBlock;
                // Block states 0 and 2 continue into the arena. Any other value shows the banner
                // notice and destroys the screen.
                if (_data.isBlock == 0 || _data.isBlock == 2)
                {
                    bool newSeason = false;
                    // When the server's season differs from the configured one, the reward claim
                    // is posted and awaited first. If it fails, the screen closes before any stats
                    // are applied.
                    if (_serverConfig.currentSeason != _data.currentSeason) {
                        // Stars are clamped to 104, the top of the medal scale used in
                        // SetMedalPVP.
                        int starOld = Math.Min(_data.starOldSeason, 104);
                        WWWForm form = new WWWForm();
                        form.AddField("GetRewardSeasonFix", string.Empty);
                        form.AddField("userID", GameManager.userId);
                        form.AddField("currentSeason", _serverConfig.currentSeason);
                        // For example, starOld 47 gives 70 × (47/15 + 1) + 5 × (47 % 15) = 70 × 4
                        // + 5 × 2 = 290.
                        form.AddField("starReward", 70 * (starOld / 15 + 1) + 5 * (starOld % 15));
                        string uploadUrl = "https://arena-api.example/PVPMode.php";
                        WWW w = new WWW(uploadUrl, form);
                        yield return w;

                        if (w.error != null)
                        {
                            if (Loading != null)
                            {
                                Destroy(Loading);
                            }
                            ShowNotifice(22, 0);
                            Destroy(gameObject);
                            yield break;
                        }
                        else
                        {
                            // Only the reply "1" counts as a granted reward. Any other text closes
                            // the screen.
                            if (w.text == "1") {

                                GameObject clone;
                                clone = Instantiate(Resources.Load("_UI/Dialog/DialogEndRank")) as GameObject;
                                clone.transform.SetParent(transform.root);
                                clone.transform.localPosition = Vector3.zero;
                                clone.transform.localScale = Vector3.one;
                                (clone.transform).GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
                                clone.GetComponent<EndSeason>().SetRankEnd(_data.starOldSeason);
                                int[] idResource = new int[2];
                                idResource[0] = 1;
                                idResource[1] = 8;
                                int[] amountRescource = new int[2];
                                // Same tier formula with other factors. For starOld 47, the first
                                // amount is 40 × 4 + 3 × 2 = 166 and the second is 290, the same
                                // value posted as starReward.
                                amountRescource[0] = 40 * (starOld / 15 + 1) + 3 * (starOld % 15);
                                amountRescource[1] = 70 * (starOld / 15 + 1) + 5 * (starOld % 15);
                                // The mail id is the current mail count, so it is taken before the
                                // Add below.
                                MailSystem mailEndSeason = new MailSystem(SystemMailController.listMail.Count,
                                    0, I2.Loc.ScriptLocalization.Get("UIText/txt_Mail_TitleEndSeason"), DateTime.Now.ToString("MM-dd-yyyy"),
                                    I2.Loc.ScriptLocalization.Get("UIText/txt_Mail_DesEndSeason"), idResource, amountRescource, 0
                                    );
                                SystemMailController.listMail.Add(mailEndSeason);
                                newSeason = true;
                            }
                            else {
                                if (Loading != null)
                                {
                                    Destroy(Loading);
                                }
                                ShowNotifice(22, 0);
                                Destroy(gameObject);
                                yield break;
                            }
                        }
                    }
                    // Server values replace the GameManager arena stats before checkChangeMedal
                    // compares against the previous countStarArena.
                    numberKey = _data.keyEnergy;
                    GameManager.userName = _data.userName;
                    GameManager.starMedalArena = _data.star;
                    GameManager.winStreakArena = _data.winStreak;
                    GameManager.countTotalLoseArena = _data.loseTotal;
                    GameManager.countTotalWinArena = _data.winTotal;
                    GameManager.countWinArena = _data.winCurrent;
                    GameManager.countLoseArena = _data.loseCurrent;
                    GameManager.rankArena = _data.rank;
                    // Runs before SetMedalPVP. With newSeason true it skips the rank animation but
                    // still stores the new star count.
                    checkChangeMedal(_data.star, newSeason);
                    _textTotalLose.text = _data.loseTotal.ToString();
                    _textTotalWin.text = _data.winTotal.ToString();
                    _textCurrentWin.text = _data.winCurrent.ToString();
                    _textCurrentLose.text = _data.loseCurrent.ToString();
                    _textYourRank.text = _data.rank.ToString();
                    numberCoinArena = _data.coinPVP;
                    SetTextName();
                    SetMedalPVP();
                    // Flag download and competitor fetch run concurrently. The competitor fetch is
                    // the one that removes the loading overlay.
                    StartCoroutine(SetFlag(_data.country));
                    AnimWhenStart();
                    //Competitor
                    StartCoroutine(GetCompetitorOnSever());
                }
                else
                {
                    if (Loading != null)
                    {
                        Destroy(Loading);
                    }
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/BannerPVP"), 0, 0, transform.root);
                    Destroy(gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Public entry used to register a player under a chosen name. It stores the name in
    /// GameManager before starting registration.
    /// </summary>
    public void Send(string name)
    {
        GameManager.userName = name;
        StartCoroutine(SendmyRank());
    }

    /// <summary>
    /// Waits for GetLocalTime. If that lookup failed, Mycountry stays empty and the screen is
    /// closed here. The country code is lowercased before it is posted.
    /// </summary>
    IEnumerator SendmyRank()
    {
        ShowLoading();
        yield return StartCoroutine(GetLocalTime());
        if (string.IsNullOrEmpty(Mycountry))
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            ShowNotifice(22, 0);
            Destroy(gameObject);
            yield break;
        }
        yield return StartCoroutine(CreateUserDataArena(GameManager.userId,GameManager.userName, (int)GameManager.levelTeam, GetPowerTeam(), SetInfoTeam(), SetTalentArena(), Mycountry.ToLower(), MytimeZone,GameManager.isBlock,GameManager.idAvatar.ToString()));
        if (Loading != null)
        {
            Destroy(Loading);
        }
    }

    /// <summary>
    /// Builds the serialized defensive team. For each filled slot it collects the bag items whose
    /// isUse equals the hero id, plus the hero's level and info. Empty slots keep id -1 and a null
    /// InfoHeroArena entry.
    /// </summary>
    public InfoTeamArena SetInfoTeam() {
        int[] idHeroDef = new int[3] { -1, -1, -1 };
        int idPet = (int)GameManager.idPet;
        InfoHeroArena[] _infoHeroArena = new InfoHeroArena[3];
        for (int i = 0; i < 3; i++) {
            if (heroesDefArena[i] != -1) {
                idHeroDef[i] = heroesDefArena[i];
                HeroInfo heroInfo = DataController.GetHeroByID(idHeroDef[i]);
                List<ItemController> _dataItem = new List<ItemController>();
                for (int j = 0; j < DataController.ItemBags.Count; j++)
                {
                    if (DataController.ItemBags[j].isUse == idHeroDef[i])
                    {
                        _dataItem.Add(DataController.ItemBags[j]);
                    }
                }
                _infoHeroArena[i] = new InfoHeroArena(GameManager.levelHero[idHeroDef[i]], ItemController.CreateList(_dataItem), HeroInfo.Create(heroInfo));
            }
        }
        InfoTeamArena info = new InfoTeamArena(idHeroDef, _infoHeroArena, idPet);
        return info;
    }
    /// <summary>
    /// The arrays have fixed sizes of 14, 12 and 13. Each copy loop runs over the GameManager
    /// array's length, so those arrays must not be longer than these.
    /// </summary>
    public TalentArena SetTalentArena()
    {
        ObscuredInt[] levelTalentAtk = new ObscuredInt[14];
        ObscuredInt[] levelTalentDef = new ObscuredInt[12];
        ObscuredInt[] levelTalentSupport = new ObscuredInt[13];
        for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
        {
            levelTalentAtk[i] = GameManager.levelTalentAtk[i];
        }
        for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
        {
            levelTalentDef[i] = GameManager.levelTalentDef[i];
        }
        for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
        {
            levelTalentSupport[i] = GameManager.levelTalentSupport[i];
        }
        TalentArena talent = new TalentArena(levelTalentAtk,levelTalentDef,levelTalentSupport);
        return talent;
        
    }


    /// <summary>
    /// For each filled defensive slot, SetDataInfo loads that hero's totals into _dataHr, and
    /// CalculatePower turns them into a power value. Setting and reading happen in pairs, so a
    /// hero's totals are read right after they are loaded. An empty formation gives 0.
    /// </summary>
    int GetPowerTeam()
    {
        int dem = 0;
        for (int i = 0; i < heroesDefArena.Length; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                _dataHr.SetDataInfo(heroesDefArena[i]);
                dem += _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp, (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit,
                    (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed,
                    (int)_dataHr.sumDodge);
            }
        }
        return dem;
    }
    /// <summary>
    /// The reply "0" shows toast 21 and an empty reply shows the no-history text. Any other reply
    /// is parsed as XML in which each &lt;battle&gt; element becomes one InfoHistoryArena.
    /// </summary>
    IEnumerator GetHistory()
    {
        string uploadUrlEnless = "https://arena-api.example/PVPMode.php?GetPVPHistory&userID=" + GameManager.userId;
        WWW w = new WWW(uploadUrlEnless);
        yield return w;

        if (w.error != null)
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            ShowNotifice(22, 0);
        }
        else
        {
            if (w.text == "0")
            {
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                ShowNotifice(21,0);
            } else {
                Debug.Log(w.text);
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                if (w.text == string.Empty)
                {
                    textNoHistory.SetActive(true);
                    checkBtnAll(2);
                }
                else {
                    textNoHistory.SetActive(false);
                    listsHistory.Clear();
                    XmlDocument rssXmlDoc = new XmlDocument();
                    // With no resolver, XmlDocument does not fetch external resources that the
                    // document refers to while loading.
                    rssXmlDoc.XmlResolver = null;
                    rssXmlDoc.LoadXml(w.text);
                    XmlNodeList nodes = rssXmlDoc.GetElementsByTagName("battle");
                    foreach (XmlNode node in nodes)
                    {
                        XmlNodeList elemList = node.ChildNodes;
                        foreach(XmlNode nodeChild in elemList)
                        {
                            if (nodeChild.Name == "idBattle")
                            {
                                // int.Parse throws on non-numeric text, which ends the coroutine
                                // before the board is filled.
                                _idBattle = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "idComperit")
                            {
                                _idComperit = nodeChild.InnerText;
                            }
                            else if (nodeChild.Name == "name")
                            {
                                _nameComperit = nodeChild.InnerText;
                            }
                            else if (nodeChild.Name == "pointChange")
                            {
                                _pointChange = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "star")
                            {
                                _star = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "levelTeam")
                            {
                                _leveTeamComperit = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "power")
                            {
                                _powerComperit = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "teamInfo")
                            {
                                _teamInfoComperit = nodeChild.InnerText;
                            }
                            else if (nodeChild.Name == "country")
                            {
                                _countryComperit = nodeChild.InnerText;
                            }
                            else if (nodeChild.Name == "avatar")
                            {
                                _avatarComperit = nodeChild.InnerText;
                            }
                            else if (nodeChild.Name == "victory")
                            {
                                _victory = int.Parse(nodeChild.InnerText);
                            }
                            else if (nodeChild.Name == "isAttack")
                            {
                                _isAttack = int.Parse(nodeChild.InnerText);
                            }
                        }
                        // Uses the scratch fields as they stand after this node's children have
                        // been read.
                        listsHistory.Add(
                            new InfoHistoryArena(_idBattle,_idComperit,_nameComperit
                            ,_pointChange,_star,_leveTeamComperit,_powerComperit,_teamInfoComperit,_countryComperit,_avatarComperit, _victory,_isAttack));
                    }

                    checkBtnAll(2);
                    SetBoardHistory();
                }
            }
        }
    }


    /// <summary>
    /// The JSON reply fills listTopRanking, then the ranking tab is selected and its boards are
    /// filled.
    /// </summary>
    IEnumerator GetRanking()
    {
        string uploadUrlEnless = "https://arena-api.example/PVPMode.php?GetTopRank&&isBlock=" + isBlock;
        WWW w = new WWW(uploadUrlEnless);
        yield return w;

        if (w.error != null)
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            ShowNotifice(22, 0);
        }
        else
        {
            if (w.text == "0")
            {
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                ShowNotifice(21, 0);
            }
            else
            {
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                listTopRanking = JsonUtility.FromJson<TopRanking>(w.text);
                checkBtnAll(1);
                SetBoardRanking();
            }
        }
    }

    /// <summary>
    /// The reply is parsed as an integer, and 0 means refused. On success keys become 5, one reset
    /// is used, 120 gems are spent and counted toward the gem-spend progress, and CheckResetKey
    /// hides the button once no resets remain.
    /// </summary>
    IEnumerator SetNumberKeyArena()
    {
        WWWForm form = new WWWForm();
        form.AddField("ResetEnergy", string.Empty);
        form.AddField("userID", GameManager.userId);
        string uploadUrl = "https://arena-api.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
        }
        else
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            if (int.Parse(w.text) == 0)
            {
                ShowNotifice(21,0);
            }
            else
            {
                numberKey = 5;
                GameManager.countResetKeyArena -= 1;
                GameManager.totalGem -= 120;
                GameManager.progressSpendGemEvent += 120;
                CheckResetKey();
            }
        }
    }


    /// <summary>
    /// Posts InsertNewUser with the team and talents serialized as JSON. The branch after success
    /// reads GameManager.isBlock, not the _isBlock argument. A non-blocked player starts with 5
    /// keys, 0 stars and rank "--", and then competitors are fetched.
    /// </summary>
    IEnumerator CreateUserDataArena(string _userId, string _nameL, int _levelTeam, int _power, InfoTeamArena _infoTeam, TalentArena _talent, string _countryL, string _timeZoneL,int _isBlock, string _avatar)
    {
        WWWForm form = new WWWForm();
        form.AddField("InsertNewUser", string.Empty);
        form.AddField("userID", _userId);
        form.AddField("userName", _nameL);
        form.AddField("levelTeam", _levelTeam);
        form.AddField("power", _power);
        form.AddField("teamInfo", JsonUtility.ToJson(_infoTeam));
        form.AddField("talent", JsonUtility.ToJson(_talent));
        form.AddField("country", _countryL);
        form.AddField("timeZone", _timeZoneL);
        form.AddField("isBlock", _isBlock);
        form.AddField("avatar", _avatar);
        string uploadUrl = "https://arena-api.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            if (int.Parse(w.text) == 0)
            {
                ShowNotifice(21, 0);
                if (Loading != null)
                {
                    Destroy(Loading);
                }
            }
            else
            {
                if (GameManager.isBlock == 1)
                {
                    if (Loading != null)
                    {
                        Destroy(Loading);
                    }
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/BannerPVP"), 0, 0, transform.root);
                    Destroy(gameObject);
                }
                else
                {
                    numberKey = 5;
                    GameManager.starMedalArena = 0;
                    GameManager.winStreakArena = 0;
                    GameManager.countStarArena = 0;
                    _textYourRank.text = "--";
                    SetTextName();
                    SetMedalPVP();
                    StartCoroutine(SetFlag(Mycountry));
                    StartCoroutine(GetCompetitorOnSever());
                }
            }
        }
    }

    /// <summary>
    /// The isRefresh query value comes from GameManager.refreshArena and is reset to 0 after a
    /// successful reply. The first competitor is then selected. A reply of "0" closes the screen.
    /// </summary>
    IEnumerator GetCompetitorOnSever()
    {
        string uploadUrlEnless = "https://arena-api.example/PVPMode.php?GetCompetitor&userID="+GameManager.userId+"&isRefresh="+ GameManager.refreshArena;
        WWW wPVP = new WWW(uploadUrlEnless);
        yield return wPVP;

        if (wPVP.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(wPVP);
            if (Loading != null)
                {
                    Destroy(Loading);
                }
            if (wPVP.text == "0")
            {
                ShowNotifice(21, 0);
                Destroy(gameObject);
            }
            else
            {
                listCompetitor = JsonUtility.FromJson<ListCompetitor>(wPVP.text);
                SetCompetitorBattle();
                // When reached from GetUserData, countStarArena already equals the new star count,
                // so no rank animation is shown a second time.
                checkChangeMedal(GameManager.starMedalArena,false);
               
                GameManager.refreshArena = 0;
                OnclickPickCompetitor(0);
            }
        }
    }

    /// <summary>
    /// Same request as GetCompetitorOnSever, but failures leave the screen open. The 20 gems are
    /// subtracted, and counted toward the gem-spend progress, only after a list arrives.
    /// </summary>
    IEnumerator RefreshCompetitorOnSever()
    {
        string uploadUrlEnless = "https://arena-api.example/PVPMode.php?GetCompetitor&userID=" + GameManager.userId + "&isRefresh=" + GameManager.refreshArena;
        WWW wPVP = new WWW(uploadUrlEnless);
        yield return wPVP;

        if (wPVP.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
        }
        else
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            if (wPVP.text == "0")
            {
                ShowNotifice(21, 0);
            }
            else
            {
                listCompetitor = JsonUtility.FromJson<ListCompetitor>(wPVP.text);
                SetCompetitorBattle();
                GameManager.refreshArena = 0;
                GameManager.totalGem -= 20;
                GameManager.progressSpendGemEvent += 20;
                OnclickPickCompetitor(0);

            }
        }
    }
    /// <summary>
    /// Reads time_zone and country_code from the JSON reply. A transport error closes the screen
    /// and leaves Mycountry unset.
    /// </summary>
    IEnumerator GetLocalTime()
    {
        string uploadUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(uploadUrl);
        yield return w;

        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            var n = JSON.Parse(w.text);
            // The time_zone node is serialized and cut apart by hand. For
            // {"id":"X/Y","current_time":...}, the first comma piece is {"id":"X/Y", splitting
            // that on ':' gives "X/Y", and splitting on the quote gives X/Y at index 1.
            string[] timesplit = n["time_zone"].ToString().Split(',');
            string[] timesplit1 = timesplit[0].Split(':');
            MytimeZone = timesplit1[1].Split('\"')[1];
            // The JSON node converts implicitly to a string.
            Mycountry = n["country_code"];

        }
    }

    /// <summary>
    /// Posts EnterBattle with the current team, power and talents. Only the reply "1" moves on: it
    /// sets indexLoading, raises mission event 1012 and loads the Loading scene.
    /// </summary>
    IEnumerator PostUpdateData()
    {
        WWWForm form = new WWWForm();
        form.AddField("EnterBattle", string.Empty);
        form.AddField("userID", GameManager.userId);
        form.AddField("avatar", GameManager.idAvatar);
        form.AddField("userName", GameManager.userName);
        form.AddField("levelTeam", GameManager.levelTeam);
        form.AddField("power", GetPowerTeam());
        form.AddField("teamInfo", JsonUtility.ToJson(SetInfoTeam()));
        form.AddField("talent", JsonUtility.ToJson(SetTalentArena()));
        form.AddField("isBlock", GameManager.isBlock);
        string uploadUrl = "https://arena-api.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            if (w.text != "1")
            {
                ShowNotifice(21, 0);
            }
            else
            {
                GameManager.indexLoading = 4;
                EventManager.TriggerEvent("MissionSystem", 1012, 1);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
            }
        }
    }

    /// <summary>
    /// Posts UpdatePlayer built from the local heroesDefArena, which UpdateDefensive has already
    /// changed. GameManager's formation is updated only on the reply "1". On any other reply the
    /// local copy keeps the edit while GameManager keeps the old one.
    /// </summary>
    IEnumerator PostUpdateDefensive()
    {
        WWWForm form = new WWWForm();
        form.AddField("UpdatePlayer", string.Empty);
        form.AddField("userID", GameManager.userId);
        form.AddField("userName", GameManager.userName);
        form.AddField("levelTeam", GameManager.levelTeam);
        form.AddField("power",GetPowerTeam());
        form.AddField("teamInfo", JsonUtility.ToJson(SetInfoTeam()));
        form.AddField("talent", JsonUtility.ToJson(SetTalentArena()));
        form.AddField("avatar", GameManager.idAvatar);
        form.AddField("isBlock", GameManager.isBlock);


        string uploadUrl = "https://arena-api.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            if (w.text != "1")
            {
                ShowNotifice(21,0);
            }
            else
            {
                for (int i = 0; i < GameManager.heroesDefArena.Length; i++)
                {
                    GameManager.heroesDefArena[i] = heroesDefArena[i];
                }
                SetTextPower();
            }
        }
    }



    /// <summary>
    /// _value is the price that was charged. The item granted depends on _idShop as it stands when
    /// the reply arrives. Shop ids 4 to 6 also advance progressCollectIngotEvent by one.
    /// </summary>
    IEnumerator PostBuyPVPCoin(int _value)
    {
        WWWForm form = new WWWForm();
        form.AddField("BuyShop", string.Empty);
        form.AddField("userID", GameManager.userId);
        form.AddField("value", _value);
        string uploadUrl = "https://arena-api.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            if (w.text != "1")
            {
                ShowNotifice(21, 0);

            }
            else
            {
                numberCoinArena -= _value;
                switch (_idShop)
                {
                    case 0:
                        // Shop id 0 adds one soul to hero 7 directly on the HeroInfo returned by
                        // DataController.
                        HeroInfo heroInfo = DataController.GetHeroByID(7);
                        heroInfo.soul += 1;
                        break;
                    case 1:
                        GameManager.MaterialUpgrade[0] += 1;
                        break;
                    case 2:
                        GameManager.MaterialUpgrade[1] += 1;
                        break;
                    case 3:
                        GameManager.MaterialUpgrade[2] += 1;
                        break;
                    case 4:
                        GameManager.MaterialUpgrade[3] += 1;
                        GameManager.progressCollectIngotEvent += 1;
                        break;
                    case 5:
                        GameManager.MaterialUpgrade[4] += 1;
                        GameManager.progressCollectIngotEvent += 1;
                        break;
                    case 6:
                        GameManager.MaterialUpgrade[5] += 1;
                        GameManager.progressCollectIngotEvent += 1;
                        break;
                    case 7:
                        GameManager.MaterialCondition[0] += 1;
                        break;
                    case 8:
                        GameManager.MaterialCondition[1] += 1;
                        break;
                    case 9:
                        GameManager.totalStone += 50;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Copies the first three entries of _heroDef, so the array needs at least three elements. The
    /// server update then runs behind the loading overlay.
    /// </summary>
    public void UpdateDefensive(int[] _heroDef)
    {
        ShowLoading();

        for (int i = 0; i < heroesDefArena.Length; i++)
        {
            Debug.Log(_heroDef[i]+"cxong");
            heroesDefArena[i] = _heroDef[i];
        }

        StartCoroutine(PostUpdateDefensive());
    }

    /// <summary>
    /// Each board up to the number of competitors is shown and filled. The remaining boards are
    /// hidden.
    /// </summary>
    void SetCompetitorBattle() {
        for (int i = 0; i < _boardBattle.Length; i++)
        {
            if (i < listCompetitor.listCompetitor.Length)
            {
                _boardBattle[i].gameObject.SetActive(true);
                _boardBattle[i].SetBoardArena(listCompetitor.listCompetitor[i]);
            }
            else {
                _boardBattle[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Entries are written in reverse board order. With 3 entries, entry 0 goes to board 2 and
    /// entry 2 to board 0, and boards from index 3 on are hidden.
    /// </summary>
    void SetBoardHistory() {
        for (int i = 0; i < _boardHistory.Length; i++)
        {
            if (i < listsHistory.Count)
            {
                _boardHistory[listsHistory.Count-1 -i].gameObject.SetActive(true);
                _boardHistory[listsHistory.Count-1-i].SetBoardHistory(listsHistory[i]);
            }
            else
            {
                _boardHistory[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills one board per top-rank entry and hides any extra boards.
    /// </summary>
    void SetBoardRanking()
    {
        for (int i = 0; i < _boardRanking.Length; i++)
        {
            if (i < listTopRanking.topRank.Length)
            {
                _boardRanking[i].gameObject.SetActive(true);
                _boardRanking[i].SetBoardArena(listTopRanking.topRank[i]);
            }
            else
            {
                _boardRanking[i].gameObject.SetActive(false);
            }
        }
    }

  
    /// <summary>
    /// Medal tiers change every 15 stars. Only the first threshold crossed in each chain triggers
    /// an animation, and it is given the tiers star / 15. For example, going up from 13 to 31
    /// matches the 15 test and calls (0, 2, 0). Going down from 50 to 20 matches the 30 test and
    /// calls (1, 1, 3).
    /// </summary>
    public void checkChangeMedal(int currentMedal,bool newSeason)
    {
        // count up
        if (newSeason == false)
        {
            if ((int)GameManager.countStarArena < currentMedal)
            {
                if (currentMedal >= 15 && (int)GameManager.countStarArena < 15)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 30 && (int)GameManager.countStarArena < 30)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 45 && (int)GameManager.countStarArena < 45)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 60 && (int)GameManager.countStarArena < 60)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 75 && (int)GameManager.countStarArena < 75)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 90 && (int)GameManager.countStarArena < 90)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal >= 105 && (int)GameManager.countStarArena < 105)
                {
                    ShowAnimUpdownArena(0, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
            }


            // count down
            else if ((int)GameManager.countStarArena > currentMedal)
            {
                if (currentMedal < 15 && (int)GameManager.countStarArena >= 15)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 30 && (int)GameManager.countStarArena >= 30)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 45 && (int)GameManager.countStarArena >= 45)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 60 && (int)GameManager.countStarArena >= 60)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 75 && (int)GameManager.countStarArena >= 75)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 90 && (int)GameManager.countStarArena >= 90)
                {
                    ShowAnimUpdownArena(1, (currentMedal) / 15, ((int)GameManager.countStarArena) / 15);
                }
                else if (currentMedal < 105 && (int)GameManager.countStarArena >= 105)
                {
                    ShowAnimUpdownArena(1, currentMedal, (int)GameManager.countStarArena);
                }
            }
        }
        // Stored in every case, including a new season, so the next comparison starts from this
        // value.
        GameManager.countStarArena = currentMedal;
    }

    /// <summary>
    /// Counts above 104 show as a number next to the top medal. For example, 110 gives star1 = 6
    /// and medal 104 / 15 = 6. Below that, the medal is star / 15 and the remainder 0–14 selects
    /// star sprite 0, 1 or 2 in groups of five. For 37 stars that is medal 2 and remainder 7,
    /// giving three stars with sprite 1.
    /// </summary>
    void SetMedalPVP()
    {
        int star = GameManager.starMedalArena;
        int star1 = 0;
        if (star >= 105)
        {
            star1 = star - 104;
            star = 104;
        }
        int number = star / 15;
        int starMedal = (star % 15);
        ImageMedal.sprite = spriteMedal[number];
        ImageMedal.SetNativeSize();
        if (star1 == 0)
        {
            starRank.SetActive(true);
            starThua.SetActive(false);
            // Slots up to and including the remainder within the group are filled, so a remainder
            // of 0 lights one star.
            if (starMedal < 5)
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= starMedal)
                    {
                        ImageStar[i].sprite = spriteStars[0];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];
                    }
                    ImageStar[i].SetNativeSize();
                }

            }
            else if (starMedal < 10)
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= starMedal - 5)
                    {
                        ImageStar[i].sprite = spriteStars[1];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];
                    }
                    ImageStar[i].SetNativeSize();
                }
            }
            else
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= starMedal - 10)
                    {
                        ImageStar[i].sprite = spriteStars[2];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];
                    }
                    ImageStar[i].SetNativeSize();
                }
            }
        }
        else
        {
            starRank.SetActive(false);
            starThua.SetActive(true);
            _textStarThua.text = star1.ToString();
        }
    }

    /// <summary>
    /// Replaces any notification already on screen. typeNoti 0 loads the toast prefab and raises it
    /// to y 300, and any other value loads the full dialog. The type code is passed to
    /// NotificeController.
    /// </summary>
    void ShowNotifice(int type,int typeNoti)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        SetChild(Noti);
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300f, 0);
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    public void ShowEnterName()
    {
        GameObject clone;
        clone = Instantiate(Resources.Load("EnterName")) as GameObject;
        clone.GetComponent<EnterNameChaoGate>()._arenaCon = this;
        SetChild(clone);
    }
    /// <summary>
    /// Replaces any existing overlay, so there is never more than one. It is created at z -2 and
    /// then reparented under pointParent.
    /// </summary>
    private void ShowLoading()
    {
        if (Loading != null)
        {
            Destroy(Loading);
        }

        Loading = Instantiate(Resources.Load("LoadingChaoGate"), new Vector3(0, 0, -2f), Quaternion.identity) as GameObject;
        SetChild(Loading);
    }
    /// <summary>
    /// Downloads a PNG named after the uppercased country code and wraps the texture in a sprite
    /// with a bottom-left pivot.
    /// </summary>
    IEnumerator SetFlag(string countryCode)
    {
        string url = "https://flags.example/Flags/" + countryCode.ToUpper() + ".png";

        WWW www = new WWW(url);
        yield return www;
        Texture2D sprite = www.texture;
        ImageFlag.sprite = Sprite.Create(sprite, new Rect(0f, 0f, sprite.width, sprite.height), new Vector2(0f, 0f));
        www.Dispose();
        ImageFlag.SetNativeSize();
    }

    /// <summary>
    /// Parents UI under pointParent and resets scale, position and anchored position before
    /// activating it. The child must have a RectTransform.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    /// <summary>
    /// Highlights the chosen board with colour 0 and sets colour 1 on the others. It stores the
    /// chosen competitor in DataController._DataCompetitor, from which the battle reads the
    /// opponent. id must be within listCompetitor.
    /// </summary>
    public void OnclickPickCompetitor(int id)
    {
        for (int i = 0; i < _boardBattle.Length; i++)
        {
            if (i == id)
            {
                _boardBattle[i].ChangeColor(0);
                DataController._DataCompetitor = listCompetitor.listCompetitor[i];
            }
            else
            {
                _boardBattle[i].ChangeColor(1);
            }
        }
    }

    /// <summary>
    /// Tiers are clamped to 6, the highest medal index, since 104 / 15 = 6.
    /// </summary>
    public void ShowAnimUpdownArena(int type, int curStar,int oldStar)
    {
        if (curStar > 6)
        {
            curStar = 6;
        }
        if (oldStar > 6)
        {
            oldStar = 6;
        }
        GameObject a;
        a = Instantiate(Resources.Load("SelectMap/UpdownMedalArena")) as GameObject;
        UpdownMedalArena _upDown = a.GetComponent<UpdownMedalArena>();
        _upDown.SetAnimUp(type, curStar,oldStar);
        SetChild(a);
    }

    public void OnclickShop()
    {
        UIShop.SetActive(true);
    }


    /// <summary>
    /// Stores the shop id that the info board, OnclickOKBuy and the purchase coroutine read later.
    /// </summary>
    public void OnclickBuyItemShop(int idShop)
    {
        _idShop = idShop;
        SetInfoBoardBuy();
        InfoBuy.SetActive(true);
    }

    public void OnclickMedal()
    {
        GameObject a;
        a = Instantiate(Resources.Load("SelectMap/InfoMedal")) as GameObject;
        SetChild(a);
    }

    /// <summary>
    /// Shop 0 shows panel 0 and shop 9 shows panel 2. Every other id shows panel 1 with a material
    /// sprite; for example, id 4 loads Material103.
    /// </summary>
    void SetInfoBoardBuy()
    {
        if (_idShop == 0)
        {
            HideObjectOther(0);
        }
        else if (_idShop == 9)
        {
            HideObjectOther(2);
        }
        else
        {
            Sprite spr = Resources.Load<Sprite>("ImageMaterial/Material" + idMaterial[_idShop]);
            ImageMaterial.sprite = spr;
            ImageMaterial.SetNativeSize();
            HideObjectOther(1);
        }
        SetTextFollowType();
    }

    void HideObjectOther(int id)
    {
        for (int i = 0; i < allOther.Length; i++)
        {
            if (i == id)
            {

                allOther[i].SetActive(true);
            }
            else
            {
                allOther[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Text keys are built from _nameType, and the price from priceCoinArena, for the same shop id.
    /// </summary>
    void SetTextFollowType()
    {
        textNumber.text = "x" + numberShopArena[_idShop].ToString();
        textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_"+ _nameType[_idShop]);
        textUseto.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameType[_idShop]);
        textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_"+ _nameType[_idShop]);
        textPrice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + priceCoinArena[_idShop].ToString();
    }

    /// <summary>
    /// Coins are checked locally here but subtracted only after the server confirms. The info board
    /// closes in both branches.
    /// </summary>
    public void OnclickOKBuy()
    {
        if (numberCoinArena >= priceCoinArena[_idShop])
        {
            ShowLoading();
            StartCoroutine(PostBuyPVPCoin(priceCoinArena[_idShop]));
        }
        else {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGold"), 0, 0, transform.root);
        }
        InfoBuy.SetActive(false);
    }

    public void OnclickNoBuy()
    {
        InfoBuy.SetActive(false);
    }

    public void OnclickCloseShop()
    {
        UIShop.SetActive(false);
    }

    /// <summary>
    /// The defensive picker is given this controller as its _arena reference.
    /// </summary>
    public void OnclickPickDefensive()
    {
        GameObject a;
        a = Instantiate(Resources.Load("SelectMap/PickDefensive")) as GameObject;
        a.GetComponent<PickHero>()._arena = this;
        SetChild(a);
    }

    /// <summary>
    /// Counts the filled local defensive slots. OnclickStart opens the defensive picker when this
    /// is 0.
    /// </summary>
    int checkNumberHeroBattleDef()
    {
        int dem = 0;
        for (int i = 0; i < heroesDefArena.Length; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                dem++;
            }
        }
        return dem;
    }
}
