using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The main screen: the player's avatar and team level, the buttons that open each panel (the
/// panels are instantiated under pointMid and close themselves), the red points that tell where
/// something waits, and the main screen's steps of the tutorial. When the player comes back from a
/// mode, GameManager.indexMain names the lobby to reopen (1 Chaos Gate, 2 Dead City, 3 Arena,
/// 4 Gold Dungeon, 5 Arsha Tower, 6 World Boss).
/// </summary>
public class MainController : MonoBehaviour
{
    // Buttons of the main screen, by the index the tutorial uses (BtnBack).
    public const int BTN_HERO = 0;
    public const int BTN_TALENT = 1;
    public const int BTN_AWAKEN = 2;
    public const int BTN_INVENTORY = 3;
    public const int BTN_SHOP = 4;
    public const int BTN_MISSION = 5;
    public const int BTN_SUMMON = 6;
    public const int BTN_START = 7;

    /// <summary>Parent and anchor of the panels and popups of the main screen.</summary>
    public Transform pointMid;
    public Button[] btnMain;

    public Image imageAvatar;
    public Text textName;
    public Text textLevelTeam;
    public Image clipExpTeam;

    public GameObject pointRedHero;
    public GameObject pointRedInven;
    public GameObject pointRedShop;
    public GameObject pointRedMission;
    public GameObject pointRedGift;
    public GameObject pointRedLuckyWheel;
    public GameObject pointRedEvent;
    public GameObject pointRedMail;

    // Panels that stay in the main scene (shown and hidden).
    public DailyCollectDialog dailyCollectDialog;
    public DailyRewards dailyRewards;
    public SystemMailController systemMail;
    public DialogSocial dialogSocial;

    // Panels without a prefab in Resources: the scene holds their template, a copy is opened (the
    // Chaos Gate has both: its prefab when Resources holds it, else the template).
    public ChaoGateController prefabChaoGate;
    public ArenaController prefabArena;
    public DeadCityController prefabDeadCity;
    public GoldDungeon prefabGoldDungeon;
    public WorldBossController prefabWorldBoss;
    public ArshaTower prefabArshaTower;
    public WareHouseController prefabWareHouse;
    public SystemMissionController prefabMission;
    public SystemEventController prefabEvent;
    public SystemSkillTreeController prefabSkillTree;
    public InfoCharacterController prefabInfoCharacter;
    public SystemSettingController prefabSetting;
    public SystemPetController prefabPet;
    public TutorialMainController prefabGuide;

    // Main missions the main screen keeps up to date (Mission.csv): the highest hero level, the heroes owned.
    public const int MISSION_LEVEL_HERO = 62;
    public const int MISSION_HAVE_HEROES = 64;

    private GameObject tutorial;
    private int btnTutorial = -1;
    private Transform parentBtnTutorial;
    private int siblingBtnTutorial;

    void Start()
    {
        DailyRewards.CheckNewDay();
        SetAvatar();
        SetAboutLevelTeam();
        SetAllPointRed();
        // The main screen's tutorial step begins anew here (where another screen left it is not kept).
        GameManager.TutorialNoSave = 0;
        int reopen = GameManager.indexMain;
        GameManager.indexMain = 0;
        switch (reopen)
        {
            case 1:
                OnclickChaoGate();
                break;
            case 2:
                OnclickDeadCity();
                break;
            case 3:
                OnclickArena();
                break;
            case 4:
                OnclickGoldDungeon();
                break;
            case 5:
                OnclickArshaTower();
                break;
            case 6:
                OnclickWorldBoss();
                break;
            default:
                SetTutorial();
                break;
        }
    }

    //-------------------------------------------------------------------------------------------
    // Panels
    //-------------------------------------------------------------------------------------------

    /// <summary>To the map of the campaign (SelectMap), behind the loading flash.</summary>
    public void OnclickStart()
    {
        RestoreButtonTutorial();
        GameObject flash = Resources.Load("SelectMap/LoadingFlash") as GameObject;
        if (flash != null)
        {
            GameObject loadingFlash = Instantiate(flash);
            loadingFlash.GetComponent<LoadingFlashController>().type = 0;
            SetChild(loadingFlash);
        }
        else
        {
            SceneManager.LoadScene("SelectMap");
        }
    }

    public void OnclickHero()
    {
        GameObject panel = OpenPanel("SelectMap/systemHero", null);
        if (panel != null)
        {
            SystemHeroController hero = panel.GetComponent<SystemHeroController>();
            hero._Main = this;
            hero.pointParent = pointMid;
        }
    }

    public void OnclickInventory()
    {
        GameObject panel = OpenPanel("SelectMap/systemInventory", null);
        if (panel != null)
        {
            SystemShopInventory inventory = panel.GetComponent<SystemShopInventory>();
            inventory._Main = this;
            inventory.pointParent = pointMid;
        }
    }

    public void OnclickSummoner()
    {
        GameObject panel = OpenPanel("SelectMap/SummonManager", null);
        if (panel != null)
        {
            SummonController summon = panel.GetComponent<SummonController>();
            summon._Main = this;
            summon.pointParent = pointMid;
        }
    }

    public void OnclickAwaken()
    {
        GameObject panel = OpenPanel("SelectMap/SystemAwekening", null);
        if (panel != null)
        {
            LibraryHeroes library = panel.GetComponent<LibraryHeroes>();
            if (library != null)
            {
                library.pointParent = pointMid;
            }
        }
    }

    /// <summary>The warehouse: materials, consumables and the event's gift boxes.</summary>
    public void OnclickWareHouse()
    {
        GameObject panel = OpenPanel(null, prefabWareHouse);
        if (panel != null)
        {
            panel.GetComponent<WareHouseController>().pointParent = pointMid;
        }
    }

    /// <summary>The shop on its tab id (0..5).</summary>
    public void ShowShop(int id)
    {
        GameObject panel = OpenPanel("SelectMap/systemShop", null);
        if (panel != null)
        {
            SystemShopController shop = panel.GetComponent<SystemShopController>();
            shop._Main = this;
            shop.pointParent = pointMid;
            shop.typeClickShop = id;
        }
    }

    /// <summary>Craft and upgrade of equipment, on its tab id (0 craft, 1 upgrade).</summary>
    public void ShowCraft(int id)
    {
        GameObject panel = OpenPanel("SelectMap/systemCraftAndUpgrade", null);
        if (panel != null)
        {
            SystemCraftAndUpgrade craft = panel.GetComponent<SystemCraftAndUpgrade>();
            craft._Main = this;
            craft.pointParent = pointMid;
            craft.type = id;
        }
    }

    public void OnclickChaoGate()
    {
        if (ShowLoginFirst(1))
        {
            return;
        }
        GameObject panel = OpenPanel("SelectMap/ChaoGate", prefabChaoGate);
        if (panel != null)
        {
            ChaoGateController chaoGate = panel.GetComponent<ChaoGateController>();
            chaoGate._Main = this;
            chaoGate.pointParent = pointMid;
        }
    }

    public void OnclickDeadCity()
    {
        GameObject panel = OpenPanel(null, prefabDeadCity);
        if (panel != null)
        {
            DeadCityController deadCity = panel.GetComponent<DeadCityController>();
            deadCity._Main = this;
            deadCity.pointParent = pointMid;
        }
    }

    public void OnclickArena()
    {
        if (ShowLoginFirst(0))
        {
            return;
        }
        StartCoroutine(OpenWithServerData("https://arena-api.example/PVPMode.php?GetServerConfig", text =>
        {
            GameObject panel = OpenPanel(null, prefabArena);
            if (panel != null)
            {
                ArenaController arena = panel.GetComponent<ArenaController>();
                arena.pointParent = pointMid;
                arena._serverConfig = JsonUtility.FromJson<ServerConfig>(text);
            }
        }));
    }

    public void OnclickGoldDungeon()
    {
        GameObject panel = OpenPanel(null, prefabGoldDungeon);
        if (panel != null)
        {
            panel.GetComponent<GoldDungeon>().pointParent = pointMid;
        }
    }

    public void OnclickArshaTower()
    {
        GameObject panel = OpenPanel(null, prefabArshaTower);
        if (panel != null)
        {
            panel.GetComponent<ArshaTower>().pointParent = pointMid;
        }
    }

    public void OnclickWorldBoss()
    {
        StartCoroutine(OpenWithServerData("https://game.example/WorldBoss.php?GetServerWorldBoss", text =>
        {
            GameObject panel = OpenPanel(null, prefabWorldBoss);
            if (panel != null)
            {
                WorldBossController worldBoss = panel.GetComponent<WorldBossController>();
                worldBoss.pointParent = pointMid;
                worldBoss._dataServer = JsonUtility.FromJson<ServerWorldBoss>(text);
                // the season is the server's week, from Monday: its day (0 Sunday, 1 Monday, ...)
                worldBoss.dayOfWeek = (worldBoss._dataServer.timeStartSeason / 1440 + 1) % 7;
            }
        }));
    }

    // A lobby that shows the server's data (its season, its bosses) opens with the server's answer; without one, the
    // network's notice.
    IEnumerator OpenWithServerData(string url, Action<string> open)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), pointMid);
            yield break;
        }
        open(w.text);
    }

    public void OnclickMission()
    {
        GameObject panel = OpenPanel(null, prefabMission);
        if (panel != null)
        {
            panel.GetComponent<SystemMissionController>()._Main = this;
        }
    }

    public void OnclickEvent()
    {
        GameObject panel = OpenPanel(null, prefabEvent);
        if (panel != null)
        {
            SystemEventController events = panel.GetComponent<SystemEventController>();
            events._main = this;
            events.pointParent = pointMid;
        }
    }

    public void OnclickTalent()
    {
        GameObject panel = OpenPanel(null, prefabSkillTree);
        if (panel != null)
        {
            SystemSkillTreeController skillTree = panel.GetComponent<SystemSkillTreeController>();
            skillTree._Main = this;
            skillTree.pointParent = pointMid;
        }
    }

    public void OnclickPet()
    {
        OpenPanel(null, prefabPet);
    }

    /// <summary>The guide book: a page for each of the game's features, each with a way to go there.</summary>
    public void OnclickGuide()
    {
        GameObject panel = OpenPanel(null, prefabGuide);
        if (panel != null)
        {
            panel.GetComponent<TutorialMainController>()._main = this;
        }
    }

    public void OnclickLuckyWheel()
    {
        GameObject panel = OpenPanel("SelectMap/LuckyCircle", null);
        if (panel != null)
        {
            Obreria.LuckyCircle wheel = panel.GetComponent<Obreria.LuckyCircle>();
            wheel._Main = this;
            wheel.pointParent = pointMid;
        }
    }

    /// <summary>The seven-day login rewards.</summary>
    public void OnclickDailyReward()
    {
        if (dailyRewards != null)
        {
            dailyRewards.gameObject.SetActive(true);
        }
    }

    /// <summary>The gifts for time spent online.</summary>
    public void OpenDialogCollect()
    {
        if (dailyCollectDialog != null)
        {
            dailyCollectDialog._main = this;
            dailyCollectDialog.gameObject.SetActive(true);
        }
    }

    /// <summary>The player's profile: avatar, name, arena medal, cloud save.</summary>
    public void OnclickProfile()
    {
        GameObject panel = OpenPanel(null, prefabInfoCharacter);
        if (panel != null)
        {
            panel.GetComponent<InfoCharacterController>()._Main = this;
        }
    }

    public void OnclickMail()
    {
        if (systemMail != null)
        {
            systemMail._mainController = this;
            systemMail.gameObject.SetActive(true);
        }
    }

    /// <summary>The fan page and group rewards, sharing, inviting and the gift code.</summary>
    public void OnclickSocial()
    {
        if (dialogSocial != null)
        {
            dialogSocial.gameObject.SetActive(true);
        }
    }

    /// <summary>The settings as the main screen shows them (type 1: back and exit, no resume).</summary>
    public void OnclickSetting()
    {
        GameObject panel = OpenPanel(null, prefabSetting);
        if (panel != null)
        {
            SystemSettingController setting = panel.GetComponent<SystemSettingController>();
            setting.type = 1;
            setting._Main = this;
            setting.pointMid = pointMid;
        }
    }

    // The online lobbies need an account: without an id the sign-in dialog comes first (typeLogin 1 opens the Chaos
    // Gate once signed in).
    bool ShowLoginFirst(int typeLogin)
    {
        if (GameManager.userId != string.Empty)
        {
            return false;
        }
        GameObject dialog = OpenPanel("_UI/Dialog/DialogLogin", null);
        if (dialog != null)
        {
            LoginDialog login = dialog.GetComponent<LoginDialog>();
            login._parent = gameObject;
            login._main = this;
            login.typeLogin = typeLogin;
        }
        return true;
    }

    // A copy of the panel: the prefab at resourcesPath when there is one, else the scene's template.
    GameObject OpenPanel(string resourcesPath, Component template)
    {
        GameObject source = null;
        if (resourcesPath != null)
        {
            source = Resources.Load(resourcesPath) as GameObject;
        }
        if (source == null && template != null)
        {
            source = template.gameObject;
        }
        if (source == null)
        {
            Debug.Log("MainController: the panel " + (resourcesPath ?? "(scene template)") + " is not available");
            return null;
        }
        GameObject panel = Instantiate(source);
        panel.name = source.name;
        SetChild(panel);
        panel.SetActive(true);
        return panel;
    }

    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        RectTransform rect = child.GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.anchoredPosition = Vector2.zero;
        }
    }

    //-------------------------------------------------------------------------------------------
    // Profile
    //-------------------------------------------------------------------------------------------

    public void SetAvatar()
    {
        if (imageAvatar != null)
        {
            imageAvatar.sprite = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        }
        if (textName != null)
        {
            textName.text = GameManager.userName;
        }
    }

    /// <summary>The team's level and the share of experience to the next one.</summary>
    public void SetAboutLevelTeam()
    {
        int level = GameManager.levelTeam;
        if (textLevelTeam != null)
        {
            textLevelTeam.text = level.ToString(CultureInfo.InvariantCulture);
        }
        if (clipExpTeam != null)
        {
            if (level >= 1 && level <= GameManager.maxExpLevelTeam.Length)
            {
                clipExpTeam.fillAmount = (float)(int)GameManager.expTeam / GameManager.maxExpLevelTeam[level - 1];
            }
            else
            {
                clipExpTeam.fillAmount = 1f;
            }
        }
    }

    /// <summary>
    /// Gives back every talent point spent (GameManager.totalPointTeam) and clears the three talent
    /// trees, once (GameManager._saveResetTalent), e.g. when a save of a version whose talents are
    /// no longer valid is loaded.
    /// </summary>
    public void ResetTalent()
    {
        if (GameManager._saveResetTalent == 1)
        {
            return;
        }
        int points = RefundTalents(GameManager.levelTalentAtk) + RefundTalents(GameManager.levelTalentDef)
            + RefundTalents(GameManager.levelTalentSupport);
        GameManager.totalPointTeam += points;
        GameManager._saveResetTalent = 1;
        SaveGameController.SaveGame();
    }

    static int RefundTalents(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] levels)
    {
        int points = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            points += levels[i];
            levels[i] = 0;
        }
        return points;
    }

    //-------------------------------------------------------------------------------------------
    // Missions the main screen keeps up to date
    //-------------------------------------------------------------------------------------------

    /// <summary>The mission "a hero reaches level N": its progress is the highest hero level.</summary>
    public void SetMissionlevelHero()
    {
        int maxLevel = 0;
        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {
            maxLevel = Mathf.Max(maxLevel, GameManager.levelHero[i]);
        }
        SetMissionProgress(MISSION_LEVEL_HERO, maxLevel);
    }

    /// <summary>The mission "own N heroes": its progress is the number of heroes owned.</summary>
    public void SetMissionHaveHeroes()
    {
        int count = 0;
        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {
            if (GameManager.levelHero[i] > 0)
            {
                count++;
            }
        }
        SetMissionProgress(MISSION_HAVE_HEROES, count);
    }

    void SetMissionProgress(int idMission, int value)
    {
        MissionMain mission = DataController.GetMissionMainByID(idMission);
        if (mission != null && mission.progress < value)
        {
            mission.progress = value;
        }
        SetPointRed();
    }

    //-------------------------------------------------------------------------------------------
    // Red points
    //-------------------------------------------------------------------------------------------

    void SetAllPointRed()
    {
        SetPointRedHero();
        SetPointRedInven();
        SetPointRedShop();
        SetPointRed();
        SetPointRedGift();
        SetPointRedLuckyWheel();
        SetPointredEvent();
        SetPointRedMailNotification();
    }

    static void Show(GameObject point, bool show)
    {
        if (point != null)
        {
            point.SetActive(show);
        }
    }

    /// <summary>A hero owned has skill points to spend.</summary>
    public void SetPointRedHero()
    {
        bool show = false;
        for (int i = 0; i < GameManager.levelHero.Length && !show; i++)
        {
            HeroInfo info = DataController.GetHeroByID(i);
            show = GameManager.levelHero[i] > 0 && info != null && info.pointLevel > 0;
        }
        Show(pointRedHero, show);
    }

    /// <summary>An item in the bag fits an empty slot of a hero owned.</summary>
    public void SetPointRedInven()
    {
        bool show = false;
        for (int hero = 0; hero < GameManager.levelHero.Length && !show; hero++)
        {
            int level = GameManager.levelHero[hero];
            if (level <= 0)
            {
                continue;
            }
            for (int type = 0; type < GameManager.nameItemType.Length && !show; type++)
            {
                bool equipped = false;
                bool fits = false;
                for (int k = 0; k < DataController.ItemBags.Count; k++)
                {
                    ItemController item = DataController.ItemBags[k];
                    if ((int)item.type != type)
                    {
                        continue;
                    }
                    if ((int)item.isUse == hero)
                    {
                        equipped = true;
                    }
                    else if ((int)item.isUse == -1 && (int)item.requied <= level && (type != 0 || (int)item.heroID == hero))
                    {
                        fits = true;
                    }
                }
                show = fits && !equipped;
            }
        }
        Show(pointRedInven, show);
    }

    /// <summary>The item shop has refreshed (every 4 hours) since it was last seen.</summary>
    public void SetPointRedShop()
    {
        bool show = false;
        long binary;
        if (long.TryParse(GameManager._saveTimeItemShop, out binary))
        {
            TimeSpan since = DateTime.Now - DateTime.FromBinary(binary);
            show = since.TotalHours >= 4;
        }
        Show(pointRedShop, show);
    }

    /// <summary>A main or daily mission is complete and its reward not taken.</summary>
    public void SetPointRed()
    {
        bool show = false;
        if (CSVReader.dataMission != null)
        {
            for (int i = 0; i < DataController.ListMissionSystem.Count && !show; i++)
            {
                show = MissionDone(DataController.ListMissionSystem[i]);
            }
            for (int i = 0; i < DataController.ListMissionDaily.Count && !show; i++)
            {
                MissionMain mission = DataController.ListMissionDaily[i];
                show = (int)mission.starMission < 1 && Array.IndexOf(GameManager.idMissionDaily, (int)mission.idMission) >= 0
                    && MissionDone(mission);
            }
        }
        Show(pointRedMission, show);
    }

    static bool MissionDone(MissionMain mission)
    {
        for (int j = 0; j < CSVReader.dataMission.Length; j++)
        {
            DataMission data = CSVReader.dataMission[j];
            if ((int)data.id == (int)mission.idMission && (int)data.star == (int)mission.starMission)
            {
                return mission.progress >= (int)data.maxprogress;
            }
        }
        return false;
    }

    /// <summary>An online gift can be taken, or today's login reward waits.</summary>
    public void SetPointRedGift()
    {
        bool show = DailyRewards.CanCollect();
        for (int i = 0; i < DailyCollectDialog.timeCanReceive.Length && i < GameManager.dailyCollect.Length && !show; i++)
        {
            show = GameManager.dailyCollect[i] == (int)DailyCollectItem.Show
                && GameManager.countDailyCollect >= (int)DailyCollectDialog.timeCanReceive[i];
        }
        Show(pointRedGift, show);
    }

    /// <summary>The player has a ticket to spin the wheel.</summary>
    public void SetPointRedLuckyWheel()
    {
        Show(pointRedLuckyWheel, GameManager.totalTicket > 0);
    }

    /// <summary>A login-event day can be collected, or an event mission is complete.</summary>
    public void SetPointredEvent()
    {
        bool show = false;
        for (int i = 0; i < GameManager.BonusLoginEvent.Length && !show; i++)
        {
            show = (int)GameManager.BonusLoginEvent[i] == 1;
        }
        if (GameManager.isEvent == 1)
        {
            for (int i = 0; i < DataController.ListMissionEvent.Count && !show; i++)
            {
                MissionMain mission = DataController.ListMissionEvent[i];
                int id = mission.idMission;
                show = (int)mission.starMission <= 0 && id >= 0 && id < GameManager.maxprogressEvent.Length
                    && mission.progress >= GameManager.maxprogressEvent[id];
            }
        }
        Show(pointRedEvent, show);
    }

    /// <summary>A mail holds a reward not taken yet.</summary>
    public void SetPointRedMailNotification()
    {
        bool show = false;
        for (int i = 0; i < SystemMailController.listMail.Count && !show; i++)
        {
            MailSystem mail = SystemMailController.listMail[i];
            show = mail.isRewarded == 0 && mail.idReward != null && mail.idReward.Length > 0;
        }
        Show(pointRedMail, show);
    }

    //-------------------------------------------------------------------------------------------
    // Tutorial
    //-------------------------------------------------------------------------------------------

    /// <summary>
    /// The main screen's step of the tutorial, if the current one is here: the hand points at the
    /// button to press (start at steps 1, 4, 5 and 6, inventory at 2, hero at 3, talents at 7,
    /// summon at 20). A panel's quit calls it before the hand on that quit ends the panel's step (the same tap), so
    /// the hand is made a frame later.
    /// </summary>
    public void SetTutorial()
    {
        Invoke("MakeTutorial", 0f);
    }

    void MakeTutorial()
    {
        if (tutorial != null || GameManager.TutorialNoSave != 0)
        {
            return;
        }
        int btn;
        switch ((int)GameManager.Tutorial)
        {
            case 2:
                btn = BTN_INVENTORY;
                break;
            case 3:
                btn = BTN_HERO;
                break;
            case 1:
            case 4:
            case 5:
            case 6:
                btn = BTN_START;
                break;
            case 7:
                btn = BTN_TALENT;
                break;
            case 20:
                btn = BTN_SUMMON;
                break;
            default:
                return;
        }
        GameObject prefab = Resources.Load("Tutorial") as GameObject;
        if (prefab == null)
        {
            Debug.Log("MainController: no tutorial hand (Resources/Tutorial) for step " + GameManager.Tutorial);
            return;
        }
        tutorial = Instantiate(prefab);
        SetChild(tutorial);
        TutorialController hand = tutorial.GetComponent<TutorialController>();
        hand._Object = gameObject;
        if (btn < btnMain.Length && btnMain[btn] != null)
        {
            Button button = btnMain[btn];
            tutorial.transform.position = button.transform.position;
            btnTutorial = btn;
            parentBtnTutorial = button.transform.parent;
            siblingBtnTutorial = button.transform.GetSiblingIndex();
            button.transform.SetParent(tutorial.transform);
            button.transform.SetSiblingIndex(1);
            button.onClick.AddListener(OnclickButtonTutorial);
        }
    }

    void OnclickButtonTutorial()
    {
        int btn = btnTutorial;
        if (tutorial != null)
        {
            tutorial.GetComponent<TutorialController>().OnclickHandTutorial();
        }
        // The start button leads to the map itself when the tutorial's step does not (steps 1, 5, 6).
        if (btn == BTN_START && btnTutorial == BTN_START)
        {
            OnclickStart();
        }
    }

    /// <summary>
    /// The tutorial hand on button id was pressed: the button goes back to its place on the main
    /// screen and opens its panel, where the tutorial goes on.
    /// </summary>
    public void BtnBack(int id)
    {
        RestoreButtonTutorial();
        switch (id)
        {
            case BTN_HERO:
                OnclickHero();
                break;
            case BTN_TALENT:
                OnclickTalent();
                break;
            case BTN_AWAKEN:
                OnclickAwaken();
                break;
            case BTN_INVENTORY:
                OnclickInventory();
                break;
            case BTN_SHOP:
                ShowShop(0);
                break;
            case BTN_MISSION:
                OnclickMission();
                break;
            case BTN_SUMMON:
                OnclickSummoner();
                break;
        }
    }

    void RestoreButtonTutorial()
    {
        if (btnTutorial >= 0 && btnTutorial < btnMain.Length && btnMain[btnTutorial] != null)
        {
            Button button = btnMain[btnTutorial];
            button.onClick.RemoveListener(OnclickButtonTutorial);
            button.transform.SetParent(parentBtnTutorial);
            button.transform.SetSiblingIndex(siblingBtnTutorial);
        }
        btnTutorial = -1;
        tutorial = null;
    }

    /// <summary>The summon tutorial is over (back from the summon screen): on to the next step.</summary>
    public void ProgressTutorial()
    {
        if ((int)GameManager.Tutorial == 23)
        {
            GameManager.Tutorial = 24;
            GameManager.TutorialNoSave = 0;
        }
        SetTutorial();
    }
}
