using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The game's shared static state: the player's profile (currencies, keys, progress, ids), the
/// transient state of the current battle and screen, and the fixed game tables. Every value
/// starts as a new player has it; SaveGameController writes these defaults on the first launch
/// and loads the saved values over them afterwards.
/// </summary>
public static class GameManager
{
    #region Nested constant holders

    /// <summary>Days of the week as stored in idDay (Monday = DAY1 ... Sunday = DAY7).</summary>
    public static class ID_DAY
    {
        public const int DAY1 = 0;
        public const int DAY2 = 1;
        public const int DAY3 = 2;
        public const int DAY4 = 3;
        public const int DAY5 = 4;
        public const int DAY6 = 5;
        public const int DAY7 = 6;
    }

    /// <summary>Difficulty of a daily mode (key_EasyHardHelllOtherMode).</summary>
    public static class Difficulty
    {
        public const int Easy = 0;
        public const int Hard = 1;
        public const int Hell = 2;
    }

    /// <summary>Difficulty a mode is loaded with (key_EasyHardHelllOtherMode).</summary>
    public static class EModeLoadState
    {
        public const int Easy = 0;
        public const int Hard = 1;
        public const int Hell = 2;
    }

    /// <summary>
    /// Tutorial steps compared with Tutorial. completeT is the first tutorial fight (level 1):
    /// its item drop goes straight into the bag; equipment is the later fight that drops a weapon.
    /// </summary>
    public static class typeTutorial
    {
        public const int completeT = 1;
        public const int equipment = 5;
    }

    #endregion

    #region Profile: tutorial, settings, account

    public static ObscuredInt Tutorial = 0;
    public static ObscuredInt TutorialNoSave = 0;
    public static float key_sound = 1f;
    public static float key_music = 1f;
    public static int isMS;
    public static int joystickType;
    public static int isBlock;
    public static int isLogin;
    public static int isRate;
    public static int isEvent;
    public static string userId = string.Empty;
    public static string userName = string.Empty;
    public static string userFBId = string.Empty;
    public static string userGGId = string.Empty;
    public static string languageSave = string.Empty;
    public static string _saveVersion = string.Empty;
    public static ObscuredInt idAvatar = 0;
    public static int _collectFanpage;
    public static int _collectGroup;
    public static int shareCollected;
    public static int countStart;
    public static int countOutputGame;
    public static int countMonth;
    public static int countPlay;
    public static int countShowPromo;

    #endregion

    #region Profile: currencies and counters

    public static ObscuredInt totalCoin = 0;
    public static ObscuredInt totalGem = 0;
    public static ObscuredInt totalStone = 0;
    public static ObscuredInt totalEnergy = 0;
    public static ObscuredInt totalTicket = 0;
    public static ObscuredInt totalTicketRaid = 0;
    public static ObscuredInt totalCoinChao = 0;
    public static ObscuredInt totalLeafSpecial = 0;
    public static int totalAncientToken;
    public static int totalBlackPearl;
    public static int totalSkillStone;
    public static int totalPointTeam;
    /// <summary>Bag size; the server copy replaces it only when larger than this.</summary>
    public static int totalSlotBag = 40;
    /// <summary>Next item id to hand out (ItemController.ItemID).</summary>
    public static ObscuredInt countList = 0;
    public static ObscuredInt countDropItem = 0;
    public static int countItemBag;
    public static int countSummon;
    public static float countDailyCollect;
    public static ObscuredInt countDailyReward = 0;
    public static int timeCDEnergy;

    #endregion

    #region Profile: team, stages and modes

    public static ObscuredInt levelTeam = 1;
    public static ObscuredInt expTeam = 0;
    public static int maxHeroBattle = 2;
    public static ObscuredInt key_stageEasy = 0;
    public static ObscuredInt key_stageHard = 0;
    public static ObscuredInt key_stageHell = 0;
    public static ObscuredInt key_UnlockMap = 0;
    public static ObscuredInt key_mapExtension = 0;
    public static ObscuredInt key_dailyDungeon = 2;
    public static int key_goldDungeon = 1;
    public static ObscuredInt key_floorsTower = 1;
    public static int countRefreshChaoGate;
    public static int checkItemChaoGate;
    public static ObscuredInt checkItemRefresh = 0;
    public static int idHrPVP;
    public static ObscuredInt idPet = -1;
    public static int powerTeam;

    #endregion

    #region Profile: arena

    public static ObscuredInt countStarArena = 0;
    public static int countResetKeyArena = 1;
    public static int rankArena;
    public static int starMedalArena;
    public static int winStreakArena;
    public static int countWinArena;
    public static int countLoseArena;
    public static int countTotalWinArena;
    public static int countTotalLoseArena;
    public static int refreshArena;

    #endregion

    #region Profile: events and missions

    public static ObscuredInt numberSnowman = 0;
    public static ObscuredInt pointEvent = 0;
    public static ObscuredInt ItemOpenInvenEvent = 0;
    public static ObscuredInt key_KillBossEvent = 0;
    public static ObscuredInt typeEventWeek = 0;
    public static ObscuredInt typeBonusChanceWeek = 0;
    public static ObscuredInt progressMissionSpecialEvent = 0;
    public static ObscuredInt progressCollectIngotEvent = 0;
    public static ObscuredInt progressSpendGemEvent = 0;
    public static ObscuredInt progressSummonEvent = 0;
    public static ObscuredInt idHeroSummonEvent = 0;
    public static ObscuredInt BonusHeroSummonEvent = 0;
    public static ObscuredInt levelBossEvent1 = 0;
    public static ObscuredInt levelBossEvent2 = 0;
    public static ObscuredInt levelBossEvent3 = 0;
    /// <summary>-1 while no special mission is running.</summary>
    public static ObscuredInt idMissionSpecial = -1;
    public static ObscuredInt isCompleteMissionSpecial = 0;

    #endregion

    #region Profile: saved days and times (DateTime.ToBinary strings; empty until FixTime seeds them)

    public static int _saveDay;
    public static int _saveLoginEvent;
    public static int _saveResetTalent;
    public static int _saveSupportStartGame;
    public static ObscuredInt _saveTimeReceiveSoul = 0;
    public static ObscuredInt _saveTimeReceiveBigGemMine = 0;
    public static ObscuredInt _saveTimeReceiveSmallGemMine = 0;
    public static string _saveTime = string.Empty;
    public static string _saveTimeItemShop = string.Empty;
    public static string _saveTimeGoldMine = string.Empty;
    public static string _saveTimeSoulMine = string.Empty;
    public static string _saveTimeEnergyMine = string.Empty;
    public static string _saveTimeSmallGemMine = string.Empty;
    public static string _saveTimeBigGemMine = string.Empty;
    public static string _saveTimeEventWeek = string.Empty;
    public static string _saveTimeEventMonth = string.Empty;
    public static string _saveTimeMissionSpecial = string.Empty;
    public static string _saveTimeSummon = string.Empty;
    public static string _saveTimeEvent = string.Empty;
    public static string _saveDayMiniCard = string.Empty;
    public static string _saveTimeMiniCard = string.Empty;
    public static string _saveDayBigCard = string.Empty;
    public static string _saveTimeBigCard = string.Empty;

    #endregion

    #region Profile: arrays (saved with PlayerPrefsX)

    // Per hero (15 heroes, ids 0..14). A level of 0 means the hero is not owned. A new player has
    // the three starting heroes (Knight, Archer, Tanker) for the first tutorial fight.
    public static ObscuredInt[] levelHero = { 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
    public static ObscuredInt[] expHero = new ObscuredInt[15];
    // Team slots: hero ids, -1 for an empty slot. A new player's team is the leader alone (the
    // tutorial fight brings the other two in; a stage takes at most maxHeroBattle and the support hero).
    public static int[] heroesBattle = { 0, -1, -1 };
    public static int[] heroesDefArena = { -1, -1, -1 };

    public static ObscuredInt[] levelPet = new ObscuredInt[6];
    // Talent levels (0..3) per talent of each tree.
    public static ObscuredInt[] levelTalentAtk = new ObscuredInt[14];
    public static ObscuredInt[] levelTalentDef = new ObscuredInt[12];
    public static ObscuredInt[] levelTalentSupport = new ObscuredInt[13];

    // Potions taken into a battle: count per potion, and -1 / 1 for not chosen / chosen.
    public static ObscuredInt[] numberPotionSupport = new ObscuredInt[5];

    // Materials. NumberMaterial is indexed by the id of the enemy that drops it (below 100);
    // MaterialUpgrade by upgrade stone (0..2: weapon, accessory, craft; 3..5: ingots);
    // MaterialCondition by special material (0, 1: soul lamps; 2: power gem);
    // MaterialFragment by hero medal (see idMedalHeroes).
    public static ObscuredInt[] NumberMaterial = new ObscuredInt[100];
    public static ObscuredInt[] MaterialUpgrade = new ObscuredInt[6];
    public static ObscuredInt[] MaterialCondition = new ObscuredInt[3];
    public static ObscuredInt[] MaterialFragment = new ObscuredInt[3];

    // Stage progress per campaign stage (6 maps of 12 stages).
    public static ObscuredInt[] key_starEasy = new ObscuredInt[72];
    public static ObscuredInt[] key_starHard = new ObscuredInt[72];
    public static ObscuredInt[] key_starHell = new ObscuredInt[72];
    public static ObscuredInt[] bonusEasy = new ObscuredInt[72];
    public static ObscuredInt[] bonusHard = new ObscuredInt[72];
    public static ObscuredInt[] bonusHell = new ObscuredInt[72];
    public static ObscuredInt[] countBonusStageEasy = new ObscuredInt[72];
    public static ObscuredInt[] countBonusStageHard = new ObscuredInt[72];
    public static ObscuredInt[] countBonusStageHell = new ObscuredInt[72];

    // Keys of the three world bosses.
    public static ObscuredInt[] key_worldBoss = { 1, 1, 1 };
    // First-purchase bonus per gem pack: 0 while the bonus is still offered.
    public static ObscuredInt[] FistBonusGem = new ObscuredInt[6];
    public static ObscuredInt[] BonusDailyRewards = new ObscuredInt[7];
    public static ObscuredInt[] BonusEvent = new ObscuredInt[7];
    public static int[] _promoPack = new int[3];

    // Online-time rewards (300, 900, 1800, 3600, 5400, 7200 s): DailyCollectItem.Show or Receive.
    public static int[] dailyCollect = new int[6];
    // Daily missions chosen for today (mission ids 1000+) and the event missions.
    public static int[] idMissionDaily = { 1000, 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010 };
    public static int[] idMissionEvent = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

    // Event state.
    public static ObscuredInt[] numberItemEvent = new ObscuredInt[3];
    public static int[] litmitChangeEvent = new int[6];
    public static int[] limitBuyEvent = { 1, 1, 1, 1, 1, 1 };
    // Login event days: 0 not yet, 1 can collect, 2 collected.
    public static ObscuredInt[] BonusLoginEvent = new ObscuredInt[14];
    public static ObscuredInt[] BonusMissionSpecialEvent = new ObscuredInt[4];
    public static ObscuredInt[] BonusSpendGemEvent = new ObscuredInt[4];
    public static ObscuredInt[] BonusCollectIngotEvent = new ObscuredInt[4];
    public static ObscuredInt[] BonusSummonEvent = new ObscuredInt[4];
    // Remaining health of the event bosses per boss level (0..4).
    public static ObscuredInt[] HPBossEvent1 = { 1700000, 4500000, 9000000, 15000000, 30000000 };
    public static ObscuredInt[] HPBossEvent2 = { 1700000, 4500000, 9000000, 15000000, 30000000 };
    public static ObscuredInt[] HPBossEvent3 = { 1700000, 4500000, 9000000, 15000000, 30000000 };

    public static List<int> _listLikeComment = new List<int>();
    public static List<int> _listDislikeComment = new List<int>();
    public static List<string> _listNewFriends = new List<string>();

    #endregion

    #region Current screen and battle (not saved)

    public static ObscuredInt indexLoading = 0;
    public static int indexMain;
    public static ObscuredInt stage = 0;
    public static ObscuredInt indexPickStage = -1;
    public static ObscuredInt key_EasyHardHelll = 0;
    public static ObscuredInt key_EasyHardHelllOtherMode = 0;
    public static ObscuredInt idDay = 0;
    public static ObscuredInt idHrOtherMode = 0;
    public static ObscuredInt idWorldBoss = 0;
    public static ObscuredInt typeBossEvent = 0;
    public static int typeAds;
    public static ObscuredInt coinStage = 0;
    public static int isStop;
    public static bool isLose;
    public static bool NextWave;
    public static bool isAuto;
    public static bool isAutoSkill;
    // Talent levels used in the current battle (copied from the saved ones, or zero).
    public static ObscuredInt[] levelTalentAtkFake = new ObscuredInt[14];
    public static ObscuredInt[] levelTalentDefFake = new ObscuredInt[12];
    public static ObscuredInt[] levelTalentSupportFake = new ObscuredInt[13];
    public static int[] idPotionSupport = { -1, -1, -1, -1, -1 };
    public static List<GameObject> AllHeroes = new List<GameObject>();
    public static List<GameObject> AllEnemies = new List<GameObject>();
    /// <summary>Reward ids of the materials picked up in the current battle.</summary>
    public static List<int> AllDropMaterial = new List<int>();

    #endregion

    #region Game tables

    public static string[] nameAllheroes =
    {
        "Knight", "Archer", "Tanker", "Hero 4", "Hero 5", "Hero 6", "Hero 7", "Hero 8",
        "Hero 9", "Hero 10", "Hero 11", "Hero 12", "Hero 13", "Hero 14", "Hero 15"
    };
    // Localization key part of each hero (HeroSkill/<name>_skillName_1 ...).
    public static string[] nameHeroI2 =
    {
        "Knight", "Archer", "Tanker", "Hero4", "Hero5", "Hero6", "Hero7", "Hero8",
        "Hero9", "Hero10", "Hero11", "Hero12", "Hero13", "Hero14", "Hero15"
    };
    // Prefab name under BaseFramework/Prefabs/Heroes-Fixed/.
    public static string[] nameLoadResourceHeroes =
    {
        "Knight", "Archer", "Tanker", "Hero4", "Hero5", "Hero6", "Hero7", "Hero8",
        "Hero9", "Hero10", "Hero11", "Hero12", "Hero13", "Hero14", "Hero15"
    };
    // Medal (MaterialFragment index) each hero awakens with.
    public static int[] idMedalHeroes = { 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2 };

    // Experience to reach the next level: hero levels 1..40, team levels 1..70.
    public static float[] maxExpLevelHero =
    {
        100f, 110f, 130f, 150f, 170f, 200f, 230f, 270f, 310f, 350f, 400f, 470f, 540f, 620f, 710f,
        810f, 940f, 1080f, 1240f, 1420f, 1640f, 1880f, 2160f, 2490f, 2860f, 3290f, 3790f, 4350f,
        5010f, 5760f, 6620f, 7610f, 8750f, 10070f, 11580f, 13310f, 15310f, 17610f, 20250f, 23290f,
        26780f
    };
    // The first levels come within the first stages (a stage gives 1.5 exp per energy): the tutorial's talent step
    // (Tutorial 7, after a few won stages) has the team's first talent point to learn.
    public static int[] maxExpLevelTeam =
    {
        15, 30, 50, 80, 120, 170, 230, 300, 380, 470, 520, 570, 630, 690, 760,
        840, 920, 1010, 1110, 1220, 1350, 1480, 1630, 1790, 1970, 2170, 2380, 2620,
        2880, 3170, 3490, 3840, 4220, 4640, 5110, 5620, 6180, 6800, 7480, 8230, 9050,
        9960, 10950, 12050, 13250, 14580, 16040, 17640, 19400, 21340, 23480, 25830,
        28410, 31250, 34380, 37810, 41600, 45760, 50330, 55370, 60900, 66990, 73690,
        81060, 89170, 98090, 107900, 118690, 130550, 143610
    };

    // Hero level needed for each skill (0..5) at each skill level (0..9).
    public static int[][] levelRequiedSkill =
    {
        new int[] { 1, 4, 8, 12, 16, 20, 24, 28, 32, 36 },
        new int[] { 3, 6, 10, 14, 18, 22, 26, 30, 34, 38 },
        new int[] { 5, 8, 12, 16, 20, 24, 28, 32, 36, 40 },
        new int[] { 10, 13, 16, 19, 22, 25, 28, 31, 34, 37 },
        new int[] { 20, 22, 24, 26, 28, 30, 32, 34, 36, 38 },
        new int[] { 30, 31, 32, 33, 34, 35, 36, 37, 38, 40 }
    };

    // Awakening prices per hero quality (0..4) and quality level (0..10).
    public static int[][] priceGoldUp =
    {
        new int[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000 },
        new int[] { 5000, 7000, 9000, 11000, 13000, 15000, 17000, 19000, 21000, 23000, 25000 },
        new int[] { 10000, 13000, 16000, 19000, 22000, 25000, 28000, 31000, 34000, 37000, 40000 },
        new int[] { 20000, 25000, 30000, 35000, 40000, 45000, 50000, 55000, 60000, 65000, 70000 },
        new int[] { 40000, 50000, 60000, 70000, 80000, 90000, 100000, 110000, 120000, 130000, 140000 }
    };
    public static int[][] priceSoulStone =
    {
        new int[] { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 },
        new int[] { 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 300 },
        new int[] { 200, 230, 260, 290, 320, 350, 380, 410, 440, 470, 500 },
        new int[] { 300, 350, 400, 450, 500, 550, 600, 650, 700, 750, 800 },
        new int[] { 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500 }
    };
    public static int[][] priceAncientToken =
    {
        new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30 },
        new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60 },
        new int[] { 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70 },
        new int[] { 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140 }
    };
    public static int[][] priceFragment =
    {
        new int[] { 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30 },
        new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60 },
        new int[] { 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70 },
        new int[] { 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140 },
        new int[] { 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280 }
    };
    public static int[][] priceSoulHeroes =
    {
        new int[] { 5, 10, 10, 15, 15, 20, 20, 25, 25, 30, 30 },
        new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60 },
        new int[] { 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70 },
        new int[] { 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130 },
        new int[] { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 }
    };

    // Equipment. Item types 0..8 (ItemController.TypeItem), colours 0..2 (ITEMCOLOR),
    // upgrade levels 0..15, awakening levels 0..30, set levels (levelID) 0..10.
    public static string[] nameItemType =
    {
        "Weapon", "Red", "Stone", "Gloves", "Ring", "Shoes", "Cloak", "Body", "Helmet"
    };
    // MaterialUpgrade index an item upgrade costs, per colour and item type.
    public static int[][] idMaterialItem =
    {
        new int[] { 0, 2, 2, 1, 1, 1, 1, 1, 1 },
        new int[] { 3, 5, 5, 4, 4, 4, 4, 4, 4 },
        new int[] { 3, 5, 5, 4, 4, 4, 4, 4, 4 }
    };
    // Number of those materials per item type, colour and current upgrade level: a white item's
    // first upgrade (the bag tutorial's) is made with coins alone.
    public static int[][][] conditionMaterial = BuildConditionMaterial();
    // Chance (percent) that an upgrade succeeds, per colour and current upgrade level.
    public static float[][] percent =
    {
        new float[] { 100f, 100f, 95f, 90f, 85f, 80f, 75f, 70f, 65f, 60f, 55f, 50f, 45f, 40f, 35f, 30f },
        new float[] { 100f, 95f, 90f, 85f, 80f, 75f, 70f, 65f, 60f, 55f, 50f, 45f, 40f, 35f, 30f, 25f },
        new float[] { 95f, 90f, 85f, 80f, 75f, 70f, 65f, 60f, 55f, 50f, 45f, 40f, 35f, 30f, 25f, 20f }
    };
    // Awakening: bonus percent and experience to the next level, per awakening level.
    public static float[] percentItemAwaken =
    {
        0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f,
        16f, 17f, 18f, 19f, 20f, 21f, 22f, 23f, 24f, 25f, 26f, 27f, 28f, 29f, 30f
    };
    public static int[] maxExpItemAwaken =
    {
        100, 140, 180, 220, 260, 300, 340, 380, 420, 460, 500, 540, 580, 620, 660, 700,
        740, 780, 820, 860, 900, 940, 980, 1020, 1060, 1100, 1140, 1180, 1220, 1260, 1300
    };
    // Set bonuses per set (levelID 0..10) for 2, 4 and 6 pieces: the stat (index into the
    // item screens' set-stat list 0..7) and its amount.
    public static int[][] idCsSet =
    {
        new int[] { 0, 1, 2 }, new int[] { 1, 3, 0 }, new int[] { 2, 4, 1 }, new int[] { 3, 5, 2 },
        new int[] { 4, 6, 3 }, new int[] { 5, 7, 4 }, new int[] { 6, 0, 5 }, new int[] { 7, 1, 6 },
        new int[] { 0, 2, 7 }, new int[] { 1, 4, 3 }, new int[] { 2, 5, 0 }
    };
    public static float[][] CsSetItem =
    {
        new float[] { 10f, 50f, 5f }, new float[] { 60f, 5f, 15f }, new float[] { 8f, 5f, 80f },
        new float[] { 5f, 5f, 10f }, new float[] { 8f, 5f, 8f }, new float[] { 6f, 5f, 10f },
        new float[] { 6f, 30f, 8f }, new float[] { 5f, 120f, 6f }, new float[] { 40f, 12f, 8f },
        new float[] { 150f, 10f, 12f }, new float[] { 15f, 8f, 60f }
    };

    // Campaign stage missions (three per stage) and challenges (hard, hell) for the 72 stages.
    public static int[][] idMission = Rows(72, 2, 6, 4);
    public static int[][] conditionMission = Rows(72, 0, 3, 50);
    public static int[][] condition2Mission = Rows(72, 0, 0, 0);
    public static int[][] idChallenge = Rows(72, 0, 3);
    public static int[][] conditionChallenge = Rows(72, 10, 20);

    // Event goals.
    public static float[] maxprogressEvent = { 10f, 10f, 5f, 50f, 5f, 5f, 3f, 3f, 3f, 3f, 10f, 5f, 3f };
    public static int[] maxProgressSummonEvent = { 10, 30, 50, 100 };
    public static int[] maxProgressSpendingGem = { 500, 1000, 2000, 5000 };
    public static int[] maxProgressMissionSpecial = { 5, 10, 20, 30 };

    private static int[][] Rows(int count, params int[] row)
    {
        int[][] rows = new int[count][];
        for (int i = 0; i < count; i++)
        {
            rows[i] = (int[])row.Clone();
        }
        return rows;
    }

    private static int[][][] BuildConditionMaterial()
    {
        int[][][] table = new int[9][][];
        for (int type = 0; type < table.Length; type++)
        {
            table[type] = new int[3][];
            for (int colour = 0; colour < 3; colour++)
            {
                table[type][colour] = new int[16];
                for (int level = 0; level < 16; level++)
                {
                    table[type][colour][level] = (level + 2) / 3 + colour;
                }
            }
        }
        return table;
    }

    #endregion

    #region Methods

    public static int[] ToIntArray(ObscuredInt[] source)
    {
        if (source == null)
        {
            return new int[0];
        }
        int[] result = new int[source.Length];
        for (int i = 0; i < source.Length; i++)
        {
            result[i] = source[i];
        }
        return result;
    }

    /// <summary>Shows a short toast with the message under the parent.</summary>
    public static void ShowNotification(string message, Transform parent)
    {
        GameObject prefab = Resources.Load("SelectMap/NotificeToast") as GameObject;
        GameObject noti = Object.Instantiate(prefab);
        noti.transform.SetParent(parent);
        noti.transform.localScale = Vector3.one;
        noti.transform.localPosition = Vector3.zero;
        RectTransform rect = noti.GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.anchoredPosition = new Vector2(0f, 300f);
        }
        NotificeController controller = noti.GetComponent<NotificeController>();
        if (controller != null)
        {
            controller.typeNotifice = -1;
            controller.typeNotificeDialog = 0;
            controller.SetTextForNoti(message, 0);
        }
    }

    /// <summary>Opens the dialog that describes a game mode.</summary>
    public static void ShowInfoMode(string title, string description, Transform parent)
    {
        GameObject prefab = Resources.Load("_UI/Dialog/DialogInfoMode") as GameObject;
        GameObject dialog = Object.Instantiate(prefab, parent);
        dialog.transform.localScale = Vector3.one;
        RectTransform rect = dialog.GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.anchoredPosition = Vector2.zero;
        }
        DialogInfoMode info = dialog.GetComponent<DialogInfoMode>();
        if (info != null)
        {
            info.SetContent(title, description);
        }
    }

    /// <summary>
    /// Grants the rewards (reward ids as the _MaterialShow icons use them, with the count at the
    /// same index) and shows them under the parent.
    /// </summary>
    public static void GetYourReward(int[] ids, int[] numbers, Transform parent)
    {
        for (int i = 0; i < ids.Length && i < numbers.Length; i++)
        {
            GrantReward(ids[i], numbers[i]);
        }
        ShowRewards(ids, numbers, parent);
    }

    /// <summary>Shows rewards the caller has already granted.</summary>
    public static void GetYourNoReward(int[] ids, int[] numbers, Transform parent)
    {
        ShowRewards(ids, numbers, parent);
    }

    public static void GetYourNoReward(int id, int number, Transform parent)
    {
        ShowRewards(new int[] { id }, new int[] { number }, parent);
    }

    private static void ShowRewards(int[] ids, int[] numbers, Transform parent)
    {
        GameObject prefab = Resources.Load("NotificeRewardEvent") as GameObject;
        if (prefab == null)
        {
            return;
        }
        GameObject notifice = Object.Instantiate(prefab);
        NotificeRewardGeneral general = notifice.GetComponent<NotificeRewardGeneral>();
        if (general != null)
        {
            general.SetMultiBonus(ids, numbers);
        }
        notifice.transform.SetParent(parent);
        notifice.transform.localScale = Vector3.one;
        RectTransform rect = notifice.GetComponent<RectTransform>();
        if (rect != null)
        {
            rect.anchoredPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// Adds one reward. Ids: 0 coin, 1 gem, 2 soul stone, 3..5 MaterialCondition, 6 ticket,
    /// 7 chaos coin, 8 energy, 9 ancient token, 14 raid ticket, 15 black pearl,
    /// 100+ MaterialUpgrade, 150+ MaterialFragment, 200+ NumberMaterial, 300+ hero soul,
    /// 500+ hero, 3000+ event item, 3006 snowman, 3007 open-inventory item, 4000 special leaf.
    /// </summary>
    private static void GrantReward(int id, int number)
    {
        if (id == (int)GiftItem.RdCoin)
        {
            totalCoin += number;
        }
        else if (id == (int)GiftItem.DiamondPack)
        {
            totalGem += number;
        }
        else if (id == (int)GiftItem.Stone)
        {
            totalStone += number;
        }
        else if (id >= 3 && id < 3 + MaterialCondition.Length)
        {
            MaterialCondition[id - 3] += number;
        }
        else if (id == (int)GiftItem.Ticket)
        {
            totalTicket += number;
        }
        else if (id == 7)
        {
            totalCoinChao += number;
        }
        else if (id == (int)GiftItem.Energy)
        {
            totalEnergy += number;
        }
        else if (id == 9)
        {
            totalAncientToken += number;
        }
        else if (id == (int)GiftItem.RaidTicket)
        {
            totalTicketRaid += number;
        }
        else if (id == 15)
        {
            totalBlackPearl += number;
        }
        else if (id >= (int)GiftItem.MaterialUpgrade && id < (int)GiftItem.MaterialUpgrade + MaterialUpgrade.Length)
        {
            MaterialUpgrade[id - (int)GiftItem.MaterialUpgrade] += number;
            if (id - (int)GiftItem.MaterialUpgrade >= 3)
            {
                progressCollectIngotEvent += number;
            }
        }
        else if (id >= 150 && id < 150 + MaterialFragment.Length)
        {
            MaterialFragment[id - 150] += number;
        }
        else if (id >= (int)GiftItem.MaterialCraft && id < (int)GiftItem.MaterialCraft + NumberMaterial.Length)
        {
            NumberMaterial[id - (int)GiftItem.MaterialCraft] += number;
        }
        else if (id >= 300 && id < 300 + levelHero.Length)
        {
            HeroInfo hero = DataController.GetHeroByID(id - 300);
            if (hero != null)
            {
                hero.soul += number;
            }
        }
        else if (id >= 500 && id < 500 + levelHero.Length)
        {
            if (levelHero[id - 500] <= 0)
            {
                levelHero[id - 500] = 1;
            }
        }
        else if (id >= 3000 && id < 3000 + numberItemEvent.Length)
        {
            numberItemEvent[id - 3000] += number;
        }
        else if (id == 3006)
        {
            numberSnowman += number;
        }
        else if (id == 3007)
        {
            ItemOpenInvenEvent += number;
        }
        else if (id == 4000)
        {
            totalLeafSpecial += number;
        }
        else
        {
            Debug.Log("GetYourReward: reward id " + id + " has no store; not granted");
        }
    }

    #endregion
}
