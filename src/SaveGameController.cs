/*
 * Saves and restores the player's state, which lives in static fields of GameManager,
 * DataController, SystemMailController and DetectedCheatController, and sends parts of it to a
 * remote server. The first instance to wake survives scene loads and runs the launch path once. On
 * a fresh install that path writes the in-memory defaults; on later launches it reads the stored
 * keys back, merges array defaults, rebuilds JSON lists and stamps missing timers. SaveGame runs
 * on pause, quit and on entering the Loading scene, and writes under the key names LoadGame reads,
 * so the two must change together. Coroutines also check for time cheating, fetch reward mail,
 * upload user data and send comment votes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveGameController : MonoBehaviour
{
    /// <summary>
    /// Holds the first SaveGameController that woke. The private setter means only Awake assigns
    /// it, and later copies destroy themselves instead of replacing it.
    /// </summary>
    public static SaveGameController Instance { get; private set; }

    /// <summary>
    /// Keeps one persistent instance. The first one registers itself and survives scene loads. Any
    /// later copy that wakes destroys its GameObject and returns before GameLaunch, so loading or
    /// the first-run save happens only for the first instance.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            // First time creation
            Instance = this;

            // Passing the component still keeps its GameObject across scene loads, which lets
            // SaveGame run later from OnApplicationPause and OnLevelWasLoaded.
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
            // The return stops the duplicate from calling GameLaunch, which would otherwise load
            // or write saved state a second time.
            return;
        }

        // Runs in Awake so saved values are already in the static fields before Start methods in
        // the first scene read them.
        GameLaunch();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs the time-cheat check once at startup. OnApplicationFocus and CheckCheat start the
        // same coroutine later.
        StartCoroutine(CheckTimeCheat());
    }

    /// <summary>
    /// Public entry so other components can ask for a fresh time check; the coroutine has to be
    /// started from a MonoBehaviour.
    /// </summary>
    public void CheckCheat()
    {
        StartCoroutine(CheckTimeCheat());
    }

    /// <summary>
    /// Sets DetectedCheatController.isCheatTime from the anti-cheat TimeCheatingDetector. It acts
    /// only when the detector exists and no check is already in progress. It waits for a forced
    /// check to finish, then sets the flag when LastError is anything other than NoError and clears
    /// it when LastError is NoError. If the detector is missing or busy, the flag keeps its
    /// previous value.
    /// </summary>
    IEnumerator CheckTimeCheat()
    {
        if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null && !CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            // Suspends this coroutine until the forced check completes, so the LastError read
            // below comes from this check.
            yield return CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.ForceCheckEnumerator();

            // Instance is read again after the wait instead of reusing the earlier test, because
            // the wait spans frames.
            if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null)
            {
                if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null)
                {
                    if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.LastError !=
                        CodeStage.AntiCheat.Detectors.TimeCheatingDetector.ErrorKind.NoError)
                    {
                        // Any error kind the detector reports sets the flag, not only one
                        // particular outcome.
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
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Each return of focus starts a fresh time check; losing focus does nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            StartCoroutine(CheckTimeCheat());
        }
        else
        {
        }
    }

    /// <summary>
    /// Saves when the app is paused, which on mobile platforms may be the last callback the app
    /// gets. Only the scene named exactly LoadingFirst is skipped; every other scene, including
    /// Loading, saves here.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (SceneManager.GetActiveScene().name != "LoadingFirst")
            {
                SaveGame();
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Uses the FirstGame flag to choose between the first-run and returning paths. On a first run,
    /// SaveGame writes the defaults held in the static fields, then the flag is stored. FixTime
    /// then fills empty timer strings, but those stamps stay in memory until the next SaveGame. On
    /// later runs, LoadGame restores state and calls FixTime itself. The mail request comes last so
    /// it sees the userId that LoadGame restored.
    /// </summary>
    void GameLaunch()
    {
        if (!ObscuredPrefs.HasKey("FirstGame"))
        {
            SaveGame();
            ObscuredPrefs.SetInt("FirstGame", 1);
            // SaveGame already ended with its own flush, so this second Save covers the FirstGame
            // key written after it.
            ObscuredPrefs.Save();
            FixTime();
        }
        else
        {
            LoadGame();
        }
        GetMailListServer();
    }

    /// <summary>
    /// Quitting saves as well, so SaveGame is called from launch, pause, quit and scene load in
    /// this class.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveGame();
    }

    /// <summary>
    /// Wrapper that starts the mail download coroutine from GameLaunch.
    /// </summary>
    void GetMailListServer()
    {
        StartCoroutine(GetMailServer());
    }

    /// <summary>
    /// Downloads the server's reward mail list for GameManager.userId with a GET query and replaces
    /// SystemMailController.listMailServer with it. A network error is only logged and leaves the
    /// existing list untouched.
    /// </summary>
    IEnumerator GetMailServer()
    {
        // The user id is appended to the query as stored. On a first run LoadGame has not been
        // called, so this is the default GameManager.userId holds.
        string uploadUrl = "https://game-server.example/SaveDataUser.php?mailReward&userID=" + GameManager.userId;
        WWW w = new WWW(uploadUrl);
        // Yielding the WWW waits until the request finishes, whether it succeeded or failed.
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            // An empty body means there is nothing to parse, and the previous server list is kept.
            if (w.text != string.Empty)
            {
                // JsonUtility needs the body to be a JSON object with an emailReward array. A
                // malformed body throws here, and the coroutine ends without updating the list.
                ListMailSystem ListMail = JsonUtility.FromJson<ListMailSystem>(w.text);
                // The server list is replaced as a whole, not merged with what listMailServer held
                // before.
                SystemMailController.listMailServer = ListMail.emailReward.ToList();
                Debug.Log(ListMail.emailReward.Length);
            }
        }
    }

    /// <summary>
    /// Restores each saved value into its static field only when its key exists, so a missing key
    /// keeps the default already in the field and a save made before a key existed still loads.
    /// Scalars come from ObscuredPrefs, int and string arrays from PlayerPrefsX merged with the
    /// in-memory defaults, and object lists from JSON. At the end it stamps missing timers, applies
    /// audio volumes and may force isBlock from the gem rule.
    /// </summary>
    void LoadGame()
    {
        // isBlock is read first, but the gem check at the end of this method can still force it to
        // 1, so a stored 0 does not guarantee an unblocked result.
        if (ObscuredPrefs.HasKey("isBlock"))
        {
            GameManager.isBlock = ObscuredPrefs.GetInt("isBlock");
        }

        // Volumes are stored as floats and are applied to MasterAudio only at the end of this
        // method, after every value is loaded.
        if (ObscuredPrefs.HasKey("key_sound"))
        {
            GameManager.key_sound = ObscuredPrefs.GetFloat("key_sound");
        }

        if (ObscuredPrefs.HasKey("key_music"))
        {
            GameManager.key_music = ObscuredPrefs.GetFloat("key_music");
        }

        if (ObscuredPrefs.HasKey("key_dailyDungeon"))
        {
            GameManager.key_dailyDungeon = ObscuredPrefs.GetInt("key_dailyDungeon");
        }

        if (ObscuredPrefs.HasKey("key_goldDungeon"))
        {
            GameManager.key_goldDungeon = ObscuredPrefs.GetInt("key_goldDungeon");
        }

        if (ObscuredPrefs.HasKey("key_floorsTower"))
        {
            GameManager.key_floorsTower = ObscuredPrefs.GetInt("key_floorsTower");
        }

        if (ObscuredPrefs.HasKey("joystickType"))
        {
            GameManager.joystickType = ObscuredPrefs.GetInt("joystickType");
        }

        if (ObscuredPrefs.HasKey("Tutorial"))
        {
            GameManager.Tutorial = ObscuredPrefs.GetInt("Tutorial");
        }

        if (ObscuredPrefs.HasKey("key_UnlockMap"))
        {
            GameManager.key_UnlockMap = ObscuredPrefs.GetInt("key_UnlockMap");
        }

        if (ObscuredPrefs.HasKey("key_mapExtension"))
        {
            GameManager.key_mapExtension = ObscuredPrefs.GetInt("key_mapExtension");
        }

        if (ObscuredPrefs.HasKey("countList"))
        {
            GameManager.countList = ObscuredPrefs.GetInt("countList");
        }

        if (ObscuredPrefs.HasKey("shareCollected"))
        {
            GameManager.shareCollected = ObscuredPrefs.GetInt("shareCollected");
        }

        if (ObscuredPrefs.HasKey("totalCoin"))
        {
            GameManager.totalCoin = ObscuredPrefs.GetInt("totalCoin");
        }

        if (ObscuredPrefs.HasKey("totalGem"))
        {
            GameManager.totalGem = ObscuredPrefs.GetInt("totalGem");
        }

        if (ObscuredPrefs.HasKey("totalCoinChao"))
        {
            GameManager.totalCoinChao = ObscuredPrefs.GetInt("totalCoinChao");
        }

        if (ObscuredPrefs.HasKey("totalPointTeam"))
        {
            GameManager.totalPointTeam = ObscuredPrefs.GetInt("totalPointTeam");
        }

        if (ObscuredPrefs.HasKey("totalStone"))
        {
            GameManager.totalStone = ObscuredPrefs.GetInt("totalStone");
        }

        if (ObscuredPrefs.HasKey("totalEnergy"))
        {
            GameManager.totalEnergy = ObscuredPrefs.GetInt("totalEnergy");
        }

        if (ObscuredPrefs.HasKey("totalTicket"))
        {
            GameManager.totalTicket = ObscuredPrefs.GetInt("totalTicket");
        }

        if (ObscuredPrefs.HasKey("totalAncientToken"))
        {
            GameManager.totalAncientToken = ObscuredPrefs.GetInt("totalAncientToken");
        }

        if (ObscuredPrefs.HasKey("totalSkillStone"))
        {
            GameManager.totalSkillStone = ObscuredPrefs.GetInt("totalSkillStone");
        }

        if (ObscuredPrefs.HasKey("totalSlotBag"))
        {
            GameManager.totalSlotBag = ObscuredPrefs.GetInt("totalSlotBag");
        }

        if (ObscuredPrefs.HasKey("totalTicketRaid"))
        {
            GameManager.totalTicketRaid = ObscuredPrefs.GetInt("totalTicketRaid");
        }

        if (ObscuredPrefs.HasKey("totalBlackPearl"))
        {
            GameManager.totalBlackPearl = ObscuredPrefs.GetInt("totalBlackPearl");
        }

        if (ObscuredPrefs.HasKey("totalLeafSpecial"))
        {
            GameManager.totalLeafSpecial = ObscuredPrefs.GetInt("totalLeafSpecial");
        }

        if (ObscuredPrefs.HasKey("levelTeam"))
        {
            GameManager.levelTeam = ObscuredPrefs.GetInt("levelTeam");
        }

        if (ObscuredPrefs.HasKey("expTeam"))
        {
            GameManager.expTeam = ObscuredPrefs.GetInt("expTeam");
        }

        if (ObscuredPrefs.HasKey("key_stageEasy"))
        {
            GameManager.key_stageEasy = ObscuredPrefs.GetInt("key_stageEasy");
        }

        if (ObscuredPrefs.HasKey("key_stageHard"))
        {
            GameManager.key_stageHard = ObscuredPrefs.GetInt("key_stageHard");
        }


        if (ObscuredPrefs.HasKey("key_stageHell"))
        {
            GameManager.key_stageHell = ObscuredPrefs.GetInt("key_stageHell");
        }

        if (ObscuredPrefs.HasKey("maxHeroBattle"))
        {
            GameManager.maxHeroBattle = ObscuredPrefs.GetInt("maxHeroBattle");
        }

        if (ObscuredPrefs.HasKey("countRefreshChaoGate"))
        {
            GameManager.countRefreshChaoGate = ObscuredPrefs.GetInt("countRefreshChaoGate");
        }

        if (ObscuredPrefs.HasKey("countStart"))
        {
            GameManager.countStart = ObscuredPrefs.GetInt("countStart");
        }

        if (ObscuredPrefs.HasKey("countDropItem"))
        {
            GameManager.countDropItem = ObscuredPrefs.GetInt("countDropItem");
        }

        if (ObscuredPrefs.HasKey("countItemBag"))
        {
            GameManager.countItemBag = ObscuredPrefs.GetInt("countItemBag");
        }

        if (ObscuredPrefs.HasKey("countSummon"))
        {
            GameManager.countSummon = ObscuredPrefs.GetInt("countSummon");
        }

        if (ObscuredPrefs.HasKey("countStarArena"))
        {
            GameManager.countStarArena = ObscuredPrefs.GetInt("countStarArena");
        }

        if (ObscuredPrefs.HasKey("countResetKeyArena"))
        {
            GameManager.countResetKeyArena = ObscuredPrefs.GetInt("countResetKeyArena");
        }

        if (ObscuredPrefs.HasKey("numberSnowman"))
        {
            GameManager.numberSnowman = ObscuredPrefs.GetInt("numberSnowman");
        }

        if (ObscuredPrefs.HasKey("key_KillBossEvent"))
        {
            GameManager.key_KillBossEvent = ObscuredPrefs.GetInt("key_KillBossEvent");
        }

        if (ObscuredPrefs.HasKey("pointEvent"))
        {
            GameManager.pointEvent = ObscuredPrefs.GetInt("pointEvent");
        }

        if (ObscuredPrefs.HasKey("isEvent"))
        {
            GameManager.isEvent = ObscuredPrefs.GetInt("isEvent");
        }

        if (ObscuredPrefs.HasKey("ItemOpenInvenEvent"))
        {
            GameManager.ItemOpenInvenEvent = ObscuredPrefs.GetInt("ItemOpenInvenEvent");
        }

        if (ObscuredPrefs.HasKey("progressMissionSpecialEvent"))
        {
            GameManager.progressMissionSpecialEvent = ObscuredPrefs.GetInt("progressMissionSpecialEvent");
        }

        if (ObscuredPrefs.HasKey("progressCollectIngotEvent"))
        {
            GameManager.progressCollectIngotEvent = ObscuredPrefs.GetInt("progressCollectIngotEvent");
        }

        if (ObscuredPrefs.HasKey("progressSpendGemEvent"))
        {
            GameManager.progressSpendGemEvent = ObscuredPrefs.GetInt("progressSpendGemEvent");
        }

        if (ObscuredPrefs.HasKey("progressSummonEvent"))
        {
            GameManager.progressSummonEvent = ObscuredPrefs.GetInt("progressSummonEvent");
        }

        if (ObscuredPrefs.HasKey("idHeroSummonEvent"))
        {
            GameManager.idHeroSummonEvent = ObscuredPrefs.GetInt("idHeroSummonEvent");
        }

        if (ObscuredPrefs.HasKey("BonusHeroSummonEvent"))
        {
            GameManager.BonusHeroSummonEvent = ObscuredPrefs.GetInt("BonusHeroSummonEvent");
        }

        if (ObscuredPrefs.HasKey("typeEventWeek"))
        {
            GameManager.typeEventWeek = ObscuredPrefs.GetInt("typeEventWeek");
        }

        if (ObscuredPrefs.HasKey("typeBonusChanceWeek"))
        {
            GameManager.typeBonusChanceWeek = ObscuredPrefs.GetInt("typeBonusChanceWeek");
        }

        if (ObscuredPrefs.HasKey("levelBossEvent1"))
        {
            GameManager.levelBossEvent1 = ObscuredPrefs.GetInt("levelBossEvent1");
        }

        if (ObscuredPrefs.HasKey("levelBossEvent2"))
        {
            GameManager.levelBossEvent2 = ObscuredPrefs.GetInt("levelBossEvent2");
        }

        if (ObscuredPrefs.HasKey("levelBossEvent3"))
        {
            GameManager.levelBossEvent3 = ObscuredPrefs.GetInt("levelBossEvent3");
        }

        if (ObscuredPrefs.HasKey("rankArena"))
        {
            GameManager.rankArena = ObscuredPrefs.GetInt("rankArena");
        }

        if (ObscuredPrefs.HasKey("countWinArena"))
        {
            GameManager.countWinArena = ObscuredPrefs.GetInt("countWinArena");
        }

        if (ObscuredPrefs.HasKey("countTotalWinArena"))
        {
            GameManager.countTotalWinArena = ObscuredPrefs.GetInt("countTotalWinArena");
        }

        if (ObscuredPrefs.HasKey("countLoseArena"))
        {
            GameManager.countLoseArena = ObscuredPrefs.GetInt("countLoseArena");
        }

        if (ObscuredPrefs.HasKey("countTotalLoseArena"))
        {
            GameManager.countTotalLoseArena = ObscuredPrefs.GetInt("countTotalLoseArena");
        }

        // String values use GetString. The getter used here for a key must match the setter
        // SaveGame uses for the same key, so changing a field's type means changing both places.
        if (ObscuredPrefs.HasKey("languageSave"))
        {
            GameManager.languageSave = ObscuredPrefs.GetString("languageSave");
        }

        if (ObscuredPrefs.HasKey("idAvatar"))
        {
            GameManager.idAvatar = ObscuredPrefs.GetInt("idAvatar");
        }

        if (ObscuredPrefs.HasKey("idMissionSpecial"))
        {
            GameManager.idMissionSpecial = ObscuredPrefs.GetInt("idMissionSpecial");
        }

        if (ObscuredPrefs.HasKey("idPet"))
        {
            GameManager.idPet = ObscuredPrefs.GetInt("idPet");
        }

        if (ObscuredPrefs.HasKey("idHrPVP"))
        {
            GameManager.idHrPVP = ObscuredPrefs.GetInt("idHrPVP");
        }

        if (ObscuredPrefs.HasKey("checkItemRefresh"))
        {
            GameManager.checkItemRefresh = ObscuredPrefs.GetInt("checkItemRefresh");
        }

        if (ObscuredPrefs.HasKey("checkItemChaoGate"))
        {
            GameManager.checkItemChaoGate = ObscuredPrefs.GetInt("checkItemChaoGate");
        }

        if (ObscuredPrefs.HasKey("_saveSupportStartGame"))
        {
            GameManager._saveSupportStartGame = ObscuredPrefs.GetInt("_saveSupportStartGame");
        }

        if (ObscuredPrefs.HasKey("_saveDay"))
        {
            GameManager._saveDay = ObscuredPrefs.GetInt("_saveDay");
        }

        if (ObscuredPrefs.HasKey("_saveResetTalent"))
        {
            GameManager._saveResetTalent = ObscuredPrefs.GetInt("_saveResetTalent");
        }

        if (ObscuredPrefs.HasKey("refreshArena"))
        {
            GameManager.refreshArena = ObscuredPrefs.GetInt("refreshArena");
        }

        if (ObscuredPrefs.HasKey("_saveVersion"))
        {
            GameManager._saveVersion = ObscuredPrefs.GetString("_saveVersion");
        }

        if (ObscuredPrefs.HasKey("_saveTimeMissionSpecial"))
        {
            GameManager._saveTimeMissionSpecial = ObscuredPrefs.GetString("_saveTimeMissionSpecial");
        }

        if (ObscuredPrefs.HasKey("_saveTime"))
        {
            GameManager._saveTime = ObscuredPrefs.GetString("_saveTime");
        }

        if (ObscuredPrefs.HasKey("_saveTimeEventWeek"))
        {
            GameManager._saveTimeEventWeek = ObscuredPrefs.GetString("_saveTimeEventWeek");
        }

        if (ObscuredPrefs.HasKey("_saveTimeEventMonth"))
        {
            GameManager._saveTimeEventMonth = ObscuredPrefs.GetString("_saveTimeEventMonth");
        }

        if (ObscuredPrefs.HasKey("_saveTimeSummon"))
        {
            GameManager._saveTimeSummon = ObscuredPrefs.GetString("_saveTimeSummon");
        }

        if (ObscuredPrefs.HasKey("_saveTimeItemShop"))
        {
            GameManager._saveTimeItemShop = ObscuredPrefs.GetString("_saveTimeItemShop");
        }

        if (ObscuredPrefs.HasKey("_saveTimeGoldMine"))
        {
            GameManager._saveTimeGoldMine = ObscuredPrefs.GetString("_saveTimeGoldMine");
        }

        if (ObscuredPrefs.HasKey("_saveTimeSoulMine"))
        {
            GameManager._saveTimeSoulMine = ObscuredPrefs.GetString("_saveTimeSoulMine");
        }

        if (ObscuredPrefs.HasKey("_saveTimeEnergyMine"))
        {
            GameManager._saveTimeEnergyMine = ObscuredPrefs.GetString("_saveTimeEnergyMine");
        }

        if (ObscuredPrefs.HasKey("_saveTimeSmallGemMine"))
        {
            GameManager._saveTimeSmallGemMine = ObscuredPrefs.GetString("_saveTimeSmallGemMine");
        }

        if (ObscuredPrefs.HasKey("_saveTimeBigGemMine"))
        {
            GameManager._saveTimeBigGemMine = ObscuredPrefs.GetString("_saveTimeBigGemMine");
        }

        // These three receive times are ints, unlike the other _saveTime values, which are strings
        // that FixTime fills with DateTime.ToBinary text.
        if (ObscuredPrefs.HasKey("_saveTimeReceiveSoul"))
        {
            GameManager._saveTimeReceiveSoul = ObscuredPrefs.GetInt("_saveTimeReceiveSoul");
        }

        if (ObscuredPrefs.HasKey("_saveTimeReceiveBigGemMine"))
        {
            GameManager._saveTimeReceiveBigGemMine = ObscuredPrefs.GetInt("_saveTimeReceiveBigGemMine");
        }

        if (ObscuredPrefs.HasKey("_saveTimeReceiveSmallGemMine"))
        {
            GameManager._saveTimeReceiveSmallGemMine = ObscuredPrefs.GetInt("_saveTimeReceiveSmallGemMine");
        }

        if (ObscuredPrefs.HasKey("isCompleteMissionSpecial"))
        {
            GameManager.isCompleteMissionSpecial = ObscuredPrefs.GetInt("isCompleteMissionSpecial");
        }

        if (ObscuredPrefs.HasKey("_saveDayMiniCard"))
        {
            GameManager._saveDayMiniCard = ObscuredPrefs.GetString("_saveDayMiniCard");
        }

        if (ObscuredPrefs.HasKey("_saveTimeMiniCard"))
        {
            GameManager._saveTimeMiniCard = ObscuredPrefs.GetString("_saveTimeMiniCard");
        }

        if (ObscuredPrefs.HasKey("_saveDayBigCard"))
        {
            GameManager._saveDayBigCard = ObscuredPrefs.GetString("_saveDayBigCard");
        }

        if (ObscuredPrefs.HasKey("_saveTimeBigCard"))
        {
            GameManager._saveTimeBigCard = ObscuredPrefs.GetString("_saveTimeBigCard");
        }

        if (ObscuredPrefs.HasKey("_saveTimeEvent"))
        {
            GameManager._saveTimeEvent = ObscuredPrefs.GetString("_saveTimeEvent");
        }

        if (ObscuredPrefs.HasKey("countMonth"))
        {
            GameManager.countMonth = ObscuredPrefs.GetInt("countMonth");
        }

        if (ObscuredPrefs.HasKey("timeCDEnergy"))
        {
            GameManager.timeCDEnergy = ObscuredPrefs.GetInt("timeCDEnergy");
        }

        if (ObscuredPrefs.HasKey("countOutputGame"))
        {
            GameManager.countOutputGame = ObscuredPrefs.GetInt("countOutputGame");
        }

        if (ObscuredPrefs.HasKey("isRate"))
        {
            GameManager.isRate = ObscuredPrefs.GetInt("isRate");
        }

        if (ObscuredPrefs.HasKey("_collectGroup"))
        {
            GameManager._collectGroup = ObscuredPrefs.GetInt("_collectGroup");
        }

        if (ObscuredPrefs.HasKey("_collectFanpage"))
        {
            GameManager._collectFanpage = ObscuredPrefs.GetInt("_collectFanpage");
        }

        // countDailyCollect is a float because Update adds Time.deltaTime to it every frame.
        if (ObscuredPrefs.HasKey("countDailyCollect"))
        {
            GameManager.countDailyCollect = ObscuredPrefs.GetFloat("countDailyCollect");
        }

        // The cheat marker lives in DetectedCheatController but is stored with the game values.
        // UpdateUserData refuses to upload when it is 1.
        if (ObscuredPrefs.HasKey("_cheatData"))
        {
            DetectedCheatController._cheatData = ObscuredPrefs.GetInt("_cheatData");
        }

        if (ObscuredPrefs.HasKey("isLogin"))
        {
            GameManager.isLogin = ObscuredPrefs.GetInt("isLogin");
        }

        if (ObscuredPrefs.HasKey("_saveLoginEvent"))
        {
            GameManager._saveLoginEvent = ObscuredPrefs.GetInt("_saveLoginEvent");
        }

        // userId is restored here, before GameLaunch starts the mail request that puts it in the
        // query string.
        if (ObscuredPrefs.HasKey("userId"))
        {
            GameManager.userId = ObscuredPrefs.GetString("userId");
        }

        if (ObscuredPrefs.HasKey("userName"))
        {
            GameManager.userName = ObscuredPrefs.GetString("userName");
        }

        if (ObscuredPrefs.HasKey("userFBId"))
        {
            GameManager.userFBId = ObscuredPrefs.GetString("userFBId");
        }

        if (ObscuredPrefs.HasKey("userGGId"))
        {
            GameManager.userGGId = ObscuredPrefs.GetString("userGGId");
        }

        // Arrays are tested with PlayerPrefs.HasKey rather than ObscuredPrefs because SaveGame
        // writes them through PlayerPrefsX. The field's current value is passed in as a template:
        // stored elements win, and positions past the stored length keep their defaults, so an
        // array that has grown since the save keeps its new length.
        if (PlayerPrefs.HasKey("BonusEvent"))
        {
            GameManager.BonusEvent = FixIntArrayAfterUpdate(GameManager.BonusEvent, "BonusEvent");
        }


        if (PlayerPrefs.HasKey("dailyCollect"))
        {
            GameManager.dailyCollect = FixIntArrayAfterUpdate(GameManager.dailyCollect, "dailyCollect");
        }


        if (PlayerPrefs.HasKey("_listLikeComment"))
        {
            // Lists take an array round trip so the same merge helper can be used. The result is a
            // new List, so any other reference to the old list does not see the loaded values.
            GameManager._listLikeComment = FixIntArrayAfterUpdate(GameManager._listLikeComment.ToArray(), "_listLikeComment").ToList();
        }

        if (PlayerPrefs.HasKey("_listDislikeComment"))
        {
            GameManager._listDislikeComment = FixIntArrayAfterUpdate(GameManager._listDislikeComment.ToArray(), "_listDislikeComment").ToList();
        }

        if (PlayerPrefs.HasKey("_listNewFriends"))
        {
            // The string overload is chosen because _listNewFriends holds strings; the merge rule
            // is the same.
            GameManager._listNewFriends = FixStringArrayAfterUpdate(GameManager._listNewFriends.ToArray(), "_listNewFriends").ToList();
        }

        if (PlayerPrefs.HasKey("_promoPack"))
        {
            GameManager._promoPack = FixIntArrayAfterUpdate(GameManager._promoPack, "_promoPack");
        }

        if (PlayerPrefs.HasKey("numberPotionSupport"))
        {
            GameManager.numberPotionSupport = FixIntArrayAfterUpdate(GameManager.numberPotionSupport, "numberPotionSupport");
        }

        if (PlayerPrefs.HasKey("heroesBattle"))
        {
            // Which FixIntArrayAfterUpdate overload runs depends on the declared type of each
            // GameManager field. ObscuredInt arrays get the overload that can fall back to plain
            // ints.
            GameManager.heroesBattle = FixIntArrayAfterUpdate(GameManager.heroesBattle, "heroesBattle");
        }

        if (PlayerPrefs.HasKey("heroesDefArena"))
        {
            GameManager.heroesDefArena = FixIntArrayAfterUpdate(GameManager.heroesDefArena, "heroesDefArena");
        }

        if (PlayerPrefs.HasKey("idMissionDaily"))
        {
            GameManager.idMissionDaily = FixIntArrayAfterUpdate(GameManager.idMissionDaily, "idMissionDaily");
        }

        if (PlayerPrefs.HasKey("idMissionEvent"))
        {
            GameManager.idMissionEvent = FixIntArrayAfterUpdate(GameManager.idMissionEvent, "idMissionEvent");
        }

        if (PlayerPrefs.HasKey("expHero"))
        {
            GameManager.expHero = FixIntArrayAfterUpdate(GameManager.expHero, "expHero");
        }

        if (PlayerPrefs.HasKey("levelHero"))
        {
            GameManager.levelHero = FixIntArrayAfterUpdate(GameManager.levelHero, "levelHero");
        }

        if (PlayerPrefs.HasKey("levelPet"))
        {
            GameManager.levelPet = FixIntArrayAfterUpdate(GameManager.levelPet, "levelPet");
        }

        if (PlayerPrefs.HasKey("levelTalentAtk"))
        {
            GameManager.levelTalentAtk = FixIntArrayAfterUpdate(GameManager.levelTalentAtk, "levelTalentAtk");
        }

        if (PlayerPrefs.HasKey("levelTalentDef"))
        {
            GameManager.levelTalentDef = FixIntArrayAfterUpdate(GameManager.levelTalentDef, "levelTalentDef");
        }

        if (PlayerPrefs.HasKey("levelTalentSupport"))
        {
            GameManager.levelTalentSupport = FixIntArrayAfterUpdate(GameManager.levelTalentSupport, "levelTalentSupport");
        }

        if (PlayerPrefs.HasKey("BonusDailyRewards"))
        {
            GameManager.BonusDailyRewards = FixIntArrayAfterUpdate(GameManager.BonusDailyRewards, "BonusDailyRewards");
        }

        if (PlayerPrefs.HasKey("NumberMaterial"))
        {
            GameManager.NumberMaterial = FixIntArrayAfterUpdate(GameManager.NumberMaterial, "NumberMaterial");
        }

        if (PlayerPrefs.HasKey("MaterialUpgrade"))
        {
            GameManager.MaterialUpgrade = FixIntArrayAfterUpdate(GameManager.MaterialUpgrade, "MaterialUpgrade");
        }

        if (PlayerPrefs.HasKey("MaterialCondition"))
        {
            GameManager.MaterialCondition = FixIntArrayAfterUpdate(GameManager.MaterialCondition, "MaterialCondition");
        }

        if (PlayerPrefs.HasKey("MaterialFragment"))
        {
            GameManager.MaterialFragment = FixIntArrayAfterUpdate(GameManager.MaterialFragment, "MaterialFragment");
        }

        if (PlayerPrefs.HasKey("key_starEasy"))
        {
            GameManager.key_starEasy = FixIntArrayAfterUpdate(GameManager.key_starEasy, "key_starEasy");
        }

        if (PlayerPrefs.HasKey("key_starHard"))
        {
            GameManager.key_starHard = FixIntArrayAfterUpdate(GameManager.key_starHard, "key_starHard");
        }

        if (PlayerPrefs.HasKey("key_starHell"))
        {
            GameManager.key_starHell = FixIntArrayAfterUpdate(GameManager.key_starHell, "key_starHell");
        }

        if (PlayerPrefs.HasKey("bonusEasy"))
        {
            GameManager.bonusEasy = FixIntArrayAfterUpdate(GameManager.bonusEasy, "bonusEasy");
        }

        if (PlayerPrefs.HasKey("bonusHard"))
        {
            GameManager.bonusHard = FixIntArrayAfterUpdate(GameManager.bonusHard, "bonusHard");
        }

        if (PlayerPrefs.HasKey("bonusHell"))
        {
            GameManager.bonusHell = FixIntArrayAfterUpdate(GameManager.bonusHell, "bonusHell");
        }

        if (PlayerPrefs.HasKey("countBonusStageEasy"))
        {
            GameManager.countBonusStageEasy = FixIntArrayAfterUpdate(GameManager.countBonusStageEasy, "countBonusStageEasy");
        }

        if (PlayerPrefs.HasKey("countBonusStageHard"))
        {
            GameManager.countBonusStageHard = FixIntArrayAfterUpdate(GameManager.countBonusStageHard, "countBonusStageHard");
        }

        if (PlayerPrefs.HasKey("countBonusStageHell"))
        {
            GameManager.countBonusStageHell = FixIntArrayAfterUpdate(GameManager.countBonusStageHell, "countBonusStageHell");
        }

        if (PlayerPrefs.HasKey("FistBonusGem"))
        {
            GameManager.FistBonusGem = FixIntArrayAfterUpdate(GameManager.FistBonusGem, "FistBonusGem");
        }

        if (PlayerPrefs.HasKey("numberItemEvent"))
        {
            GameManager.numberItemEvent = FixIntArrayAfterUpdate(GameManager.numberItemEvent, "numberItemEvent");
        }

        if (PlayerPrefs.HasKey("litmitChangeEvent"))
        {
            GameManager.litmitChangeEvent = FixIntArrayAfterUpdate(GameManager.litmitChangeEvent, "litmitChangeEvent");
        }

        if (PlayerPrefs.HasKey("limitBuyEvent"))
        {
            GameManager.limitBuyEvent = FixIntArrayAfterUpdate(GameManager.limitBuyEvent, "limitBuyEvent");
        }

        if (PlayerPrefs.HasKey("BonusLoginEvent"))
        {
            GameManager.BonusLoginEvent = FixIntArrayAfterUpdate(GameManager.BonusLoginEvent, "BonusLoginEvent");
        }

        if (PlayerPrefs.HasKey("BonusMissionSpecialEvent"))
        {
            GameManager.BonusMissionSpecialEvent = FixIntArrayAfterUpdate(GameManager.BonusMissionSpecialEvent, "BonusMissionSpecialEvent");
        }

        if (PlayerPrefs.HasKey("BonusSpendGemEvent"))
        {
            GameManager.BonusSpendGemEvent = FixIntArrayAfterUpdate(GameManager.BonusSpendGemEvent, "BonusSpendGemEvent");
        }

        if (PlayerPrefs.HasKey("BonusCollectIngotEvent"))
        {
            GameManager.BonusCollectIngotEvent = FixIntArrayAfterUpdate(GameManager.BonusCollectIngotEvent, "BonusCollectIngotEvent");
        }

        if (PlayerPrefs.HasKey("BonusSummonEvent"))
        {
            GameManager.BonusSummonEvent = FixIntArrayAfterUpdate(GameManager.BonusSummonEvent, "BonusSummonEvent");
        }

        if (PlayerPrefs.HasKey("HPBossEvent1"))
        {
            GameManager.HPBossEvent1 = FixIntArrayAfterUpdate(GameManager.HPBossEvent1, "HPBossEvent1");
        }

        if (PlayerPrefs.HasKey("HPBossEvent2"))
        {
            GameManager.HPBossEvent2 = FixIntArrayAfterUpdate(GameManager.HPBossEvent2, "HPBossEvent2");
        }

        if (PlayerPrefs.HasKey("HPBossEvent3"))
        {
            GameManager.HPBossEvent3 = FixIntArrayAfterUpdate(GameManager.HPBossEvent3, "HPBossEvent3");
        }

        if (PlayerPrefs.HasKey("key_worldBoss"))
        {
            GameManager.key_worldBoss = FixIntArrayAfterUpdate(GameManager.key_worldBoss, "key_worldBoss");
        }



        // Mail is parsed straight from JSON, without the two-shape check the lists below use.
        if (ObscuredPrefs.HasKey("listMail"))
        {
            SystemMailController.listMail = JsonHelper.FromJson<MailSystem>(ObscuredPrefs.GetString("listMail")).ToList();
        }

        // When the stored JSON contains the text currentCryptoKey, it is parsed straight into the
        // runtime type. Otherwise it is parsed into the matching Obs type and converted with
        // CreateList. This lets JSON in either shape load into the same DataController list, and
        // the string is read again for each check and parse.
        if (ObscuredPrefs.HasKey("ItemBags"))
        {
            if (ObscuredPrefs.GetString("ItemBags").Contains("currentCryptoKey"))
            {
                List<ItemController> ItemBags =

                    JsonHelper.FromJson<ItemController>(ObscuredPrefs.GetString("ItemBags")).ToList();

                DataController.ItemBags = ItemBags;
            }
            else
            {
                DataController.ItemBags = ItemController.CreateList(

                    JsonHelper.FromJson<ItemControllerObs>(ObscuredPrefs.GetString("ItemBags")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListHeroInfo"))
        {
            if (ObscuredPrefs.GetString("ListHeroInfo").Contains("currentCryptoKey"))
            {
                List<HeroInfo> ListHeroInfo =

                    JsonHelper.FromJson<HeroInfo>(ObscuredPrefs.GetString("ListHeroInfo")).ToList();

                DataController.ListHeroInfo = ListHeroInfo;
            }
            else
            {
                DataController.ListHeroInfo = HeroInfo.CreateList(

                    JsonHelper.FromJson<HeroInfoObs>(ObscuredPrefs.GetString("ListHeroInfo")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListMissionSystem"))
        {
            if (ObscuredPrefs.GetString("ListMissionSystem").Contains("currentCryptoKey"))
            {
                List<MissionMain> ListMissionSystem =

                    JsonHelper.FromJson<MissionMain>(ObscuredPrefs.GetString("ListMissionSystem")).ToList();

                DataController.ListMissionSystem = ListMissionSystem;
            }
            else
            {
                DataController.ListMissionSystem = MissionMain.CreateList(

                    JsonHelper.FromJson<MissionMainObs>(ObscuredPrefs.GetString("ListMissionSystem")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListMissionDaily"))
        {
            if (ObscuredPrefs.GetString("ListMissionDaily").Contains("currentCryptoKey"))
            {
                List<MissionMain> ListMissionDaily =

                    JsonHelper.FromJson<MissionMain>(ObscuredPrefs.GetString("ListMissionDaily")).ToList();

                DataController.ListMissionDaily = ListMissionDaily;
            }
            else
            {
                DataController.ListMissionDaily = MissionMain.CreateList(

                    JsonHelper.FromJson<MissionMainObs>(ObscuredPrefs.GetString("ListMissionDaily")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListMissionEvent"))
        {
            if (ObscuredPrefs.GetString("ListMissionEvent").Contains("currentCryptoKey"))
            {
                List<MissionMain> ListMissionEvent =

                    JsonHelper.FromJson<MissionMain>(ObscuredPrefs.GetString("ListMissionEvent")).ToList();

                DataController.ListMissionEvent = ListMissionEvent;
            }
            else
            {
                DataController.ListMissionEvent = MissionMain.CreateList(

                    JsonHelper.FromJson<MissionMainObs>(ObscuredPrefs.GetString("ListMissionEvent")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListMissionSpecial"))
        {
            if (ObscuredPrefs.GetString("ListMissionSpecial").Contains("currentCryptoKey"))
            {
                List<MissionMain> ListMissionSpecial =

                    JsonHelper.FromJson<MissionMain>(ObscuredPrefs.GetString("ListMissionSpecial")).ToList();

                DataController.ListMissionSpecial = ListMissionSpecial;
            }
            else
            {
                DataController.ListMissionSpecial = MissionMain.CreateList(

                    JsonHelper.FromJson<MissionMainObs>(ObscuredPrefs.GetString("ListMissionSpecial")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListItemRefresh"))
        {
            // Here the direct path also needs LoginMenuDialog.WordCount for the marker to be more
            // than 12. A result of 12 or less sends the data through ItemsRefreshObs even when the
            // marker text is present.
            if (ObscuredPrefs.GetString("ListItemRefresh").Contains("currentCryptoKey") && LoginMenuDialog.WordCount(ObscuredPrefs.GetString("ListItemRefresh"), "currentCryptoKey") > 12)
            {
                List<ItemsRefresh> ListItemRefresh =

                    JsonHelper.FromJson<ItemsRefresh>(ObscuredPrefs.GetString("ListItemRefresh")).ToList();

                DataController.ListItemRefresh = ListItemRefresh;
            }
            else
            {
                DataController.ListItemRefresh = ItemsRefresh.CreateList(

                    JsonHelper.FromJson<ItemsRefreshObs>(ObscuredPrefs.GetString("ListItemRefresh")).ToList());
            }
        }

        if (ObscuredPrefs.HasKey("ListItemChaoGate"))
        {
            if (ObscuredPrefs.GetString("ListItemChaoGate").Contains("currentCryptoKey") && LoginMenuDialog.WordCount(ObscuredPrefs.GetString("ListItemChaoGate"), "currentCryptoKey") > 12)
            {
                List<ItemsRefresh> ListItemChaoGate =

                    JsonHelper.FromJson<ItemsRefresh>(ObscuredPrefs.GetString("ListItemChaoGate")).ToList();

                DataController.ListItemChaoGate = ListItemChaoGate;
            }
            else
            {
                DataController.ListItemChaoGate = ItemsRefresh.CreateList(

                    JsonHelper.FromJson<ItemsRefreshObs>(ObscuredPrefs.GetString("ListItemChaoGate")).ToList());
            }
        }



        // Skin and monster lists are kept in a single format and parsed directly, with no Obs
        // fallback.
        if (ObscuredPrefs.HasKey("ListSkinHeroes"))
        {
            DataController.ListSkinHeroes = JsonHelper.FromJson<SkinHeroes>(ObscuredPrefs.GetString("ListSkinHeroes")).ToList();
        }

        if (ObscuredPrefs.HasKey("ListNewMonster"))
        {
            // JsonHelper is used with int as the element type, matching the int array SaveGame
            // writes for ListNewMonster.
            DataController.ListNewMonster = JsonHelper.FromJson<int>(ObscuredPrefs.GetString("ListNewMonster")).ToList();
        }

        // Stamps any timer string that is still empty after loading, such as one whose key was
        // absent from the save.
        FixTime();
        // Music volume is scaled down: a stored key_music of 0.7 gives a playlist volume of 0.5,
        // and 1.4 gives 1.0. Sound effects use key_sound unscaled.
        MasterAudio.PlaylistMasterVolume = GameManager.key_music / 1.4f;
        // And the MasterAudio set volume for all SFX sounds.
        MasterAudio.MasterVolumeLevel = GameManager.key_sound;

        // Forces the block flag after loading when either gem condition holds. 98001 gems blocks
        // at any level, and with levelTeam 9, 9300 gems blocks because it is above 9200. Nothing
        // here clears the flag, and UpdateUser applies its own lower overall limit before
        // uploading.
        if (GameManager.totalGem > 98000 || (GameManager.levelTeam < 10 && GameManager.totalGem > 9200))
        {
            GameManager.isBlock = 1;
        }
    }



    /// <summary>
    /// Merges a stored int array with a template. If the template is longer, the result is the
    /// stored values followed by the template's remaining tail; otherwise the stored array is
    /// returned whole. For example, template {0,0,0,0} and stored {5,7} give {5,7,0,0}. The
    /// template must not be null, since its Length is read first.
    /// </summary>
    public static int[] FixIntArrayAfterUpdate(int[] array, string keyStore)
    {
        int[] numberPotionSupportFix;
        if (array.Length > PlayerPrefsX.GetIntArray(keyStore).Length)
        {
            List<int> _numberPotionSupport = new List<int>();

            _numberPotionSupport = PlayerPrefsX.GetIntArray(keyStore).ToList();

            // Starts at the stored length, so only positions the save does not have are copied
            // from the template.
            for (int i = PlayerPrefsX.GetIntArray(keyStore).Length; i < array.Length; i++)
            {
                _numberPotionSupport.Add(array[i]);
            }

            numberPotionSupportFix = _numberPotionSupport.ToArray();
        }
        else
        {
            // When the stored array is as long as the template or longer, it is used whole, so
            // shrinking a default array does not trim saved data.
            numberPotionSupportFix = PlayerPrefsX.GetIntArray(keyStore);
        }

        return numberPotionSupportFix;
    }

    /// <summary>
    /// Same merge as the int version, for strings: template {"a","b","c"} with stored {"x"} gives
    /// {"x","b","c"}.
    /// </summary>
    public static string[] FixStringArrayAfterUpdate(string[] array, string keyStore)
    {
        string[] numberPotionSupportFix;
        if (array.Length > PlayerPrefsX.GetStringArray(keyStore).Length)
        {
            List<string> _numberPotionSupport = new List<string>();

            _numberPotionSupport = PlayerPrefsX.GetStringArray(keyStore).ToList();

            for (int i = PlayerPrefsX.GetStringArray(keyStore).Length; i < array.Length; i++)
            {
                _numberPotionSupport.Add(array[i]);
            }

            numberPotionSupportFix = _numberPotionSupport.ToArray();
        }
        else
        {
            numberPotionSupportFix = PlayerPrefsX.GetStringArray(keyStore);
        }

        return numberPotionSupportFix;
    }

    /// <summary>
    /// Merge for ObscuredInt arrays that also accepts data written as plain ints. When the template
    /// is longer and the obscured read has elements, those are extended with the template's tail.
    /// When the obscured read is empty, the plain int array under the same key is used instead and
    /// extended the same way: a template of length 4 with plain stored {3,1} gives {3,1} plus
    /// template elements 2 and 3. When the template is not longer, the obscured read is returned as
    /// is, with no plain fallback.
    /// </summary>
    public static ObscuredInt[] FixIntArrayAfterUpdate(ObscuredInt[] array, string keyStore)
    {
        ObscuredInt[] numberPotionSupportFix;
        if (array.Length > PlayerPrefsX.GetObscuredIntArray(keyStore).Length)
        {
            List<ObscuredInt> _numberPotionSupport = new List<ObscuredInt>();

            // An empty obscured read is taken as the sign that the data was written as plain ints.
            if (PlayerPrefsX.GetObscuredIntArray(keyStore).ToList().Count > 0)
            {
                _numberPotionSupport = PlayerPrefsX.GetObscuredIntArray(keyStore).ToList();



                for (int i = PlayerPrefsX.GetObscuredIntArray(keyStore).Length; i < array.Length; i++)
                {
                    _numberPotionSupport.Add(array[i]);
                }
            }
            else
            {

                // SaveGame writes these fields with SetIntArray after GameManager.ToIntArray, so
                // this plain read matches the form the save itself produces.
                int[] arrayNormal = PlayerPrefsX.GetIntArray(keyStore);

                for (int i = 0; i < arrayNormal.Length; i++)
                {
                    // Each int becomes an ObscuredInt through implicit conversion as it is added.
                    _numberPotionSupport.Add(arrayNormal[i]);
                }

                for (int i = arrayNormal.Length; i < array.Length; i++)
                {
                    _numberPotionSupport.Add(array[i]);
                }
            }

            numberPotionSupportFix = _numberPotionSupport.ToArray();
        }
        else
        {
            numberPotionSupportFix = PlayerPrefsX.GetObscuredIntArray(keyStore);
        }

        return numberPotionSupportFix;
    }

    /// <summary>
    /// Writes every persisted value, then flushes once with ObscuredPrefs.Save at the end. It is
    /// static so it can run without an instance. Every list it serializes and every array it hands
    /// to PlayerPrefsX must be non-null, or it throws before reaching the final Save. A key written
    /// here that LoadGame does not read is stored but never restored.
    /// </summary>
    public static void SaveGame()
    {
        ObscuredPrefs.SetInt("isBlock", GameManager.isBlock);
        ObscuredPrefs.SetFloat("key_sound", GameManager.key_sound);
        ObscuredPrefs.SetFloat("key_music", GameManager.key_music);
        ObscuredPrefs.SetInt("key_dailyDungeon", GameManager.key_dailyDungeon);
        ObscuredPrefs.SetInt("key_goldDungeon", GameManager.key_goldDungeon);
        ObscuredPrefs.SetInt("key_floorsTower", GameManager.key_floorsTower);
        ObscuredPrefs.SetInt("joystickType", GameManager.joystickType);
        ObscuredPrefs.SetInt("Tutorial", GameManager.Tutorial);
        ObscuredPrefs.SetInt("key_UnlockMap", GameManager.key_UnlockMap);
        ObscuredPrefs.SetInt("key_mapExtension", GameManager.key_mapExtension);
        ObscuredPrefs.SetInt("countList", GameManager.countList);
        ObscuredPrefs.SetInt("shareCollected", GameManager.shareCollected); ;
        ObscuredPrefs.SetInt("totalCoin", GameManager.totalCoin);
        ObscuredPrefs.SetInt("totalGem", GameManager.totalGem);
        ObscuredPrefs.SetInt("totalCoinChao", GameManager.totalCoinChao);
        ObscuredPrefs.SetInt("totalPointTeam", GameManager.totalPointTeam);
        ObscuredPrefs.SetInt("totalStone", GameManager.totalStone);
        ObscuredPrefs.SetInt("totalEnergy", GameManager.totalEnergy);
        ObscuredPrefs.SetInt("totalTicket", GameManager.totalTicket);
        ObscuredPrefs.SetInt("totalAncientToken", GameManager.totalAncientToken);
        ObscuredPrefs.SetInt("totalSlotBag", GameManager.totalSlotBag);
        ObscuredPrefs.SetInt("totalSkillStone", GameManager.totalSkillStone);
        ObscuredPrefs.SetInt("totalTicketRaid", GameManager.totalTicketRaid);
        ObscuredPrefs.SetInt("totalBlackPearl", GameManager.totalBlackPearl);
        ObscuredPrefs.SetInt("totalLeafSpecial", GameManager.totalLeafSpecial);
        ObscuredPrefs.SetInt("levelTeam", GameManager.levelTeam);
        ObscuredPrefs.SetInt("expTeam", GameManager.expTeam);
        ObscuredPrefs.SetInt("key_stageEasy", GameManager.key_stageEasy);
        ObscuredPrefs.SetInt("key_stageHard", GameManager.key_stageHard);
        ObscuredPrefs.SetInt("key_stageHell", GameManager.key_stageHell);
        ObscuredPrefs.SetInt("maxHeroBattle", GameManager.maxHeroBattle);
        ObscuredPrefs.SetInt("countRefreshChaoGate", GameManager.countRefreshChaoGate);
        ObscuredPrefs.SetInt("countStart", GameManager.countStart);
        ObscuredPrefs.SetInt("countDropItem", GameManager.countDropItem);
        ObscuredPrefs.SetInt("countItemBag", GameManager.countItemBag);
        ObscuredPrefs.SetInt("countSummon", GameManager.countSummon);
        ObscuredPrefs.SetString("languageSave", GameManager.languageSave);
        ObscuredPrefs.SetInt("idMissionSpecial", GameManager.idMissionSpecial);
        ObscuredPrefs.SetInt("idAvatar", GameManager.idAvatar);
        ObscuredPrefs.SetInt("idPet", GameManager.idPet);
        ObscuredPrefs.SetInt("idHrPVP", GameManager.idHrPVP);
        ObscuredPrefs.SetInt("refreshArena", GameManager.refreshArena);
        ObscuredPrefs.SetInt("checkItemRefresh", GameManager.checkItemRefresh);
        ObscuredPrefs.SetInt("checkItemChaoGate", GameManager.checkItemChaoGate);
        ObscuredPrefs.SetInt("_saveDay", GameManager._saveDay);
        ObscuredPrefs.SetInt("_saveSupportStartGame", GameManager._saveSupportStartGame);
        ObscuredPrefs.SetInt("_saveResetTalent", GameManager._saveResetTalent);
        ObscuredPrefs.SetInt("countStarArena", GameManager.countStarArena);
        ObscuredPrefs.SetInt("rankArena", GameManager.rankArena);
        ObscuredPrefs.SetInt("countWinArena", GameManager.countWinArena);
        ObscuredPrefs.SetInt("countTotalWinArena", GameManager.countTotalWinArena);
        ObscuredPrefs.SetInt("countLoseArena", GameManager.countLoseArena);
        ObscuredPrefs.SetInt("countTotalLoseArena", GameManager.countTotalLoseArena);
        ObscuredPrefs.SetInt("countResetKeyArena", GameManager.countResetKeyArena);
        ObscuredPrefs.SetInt("_saveTimeReceiveBigGemMine", GameManager._saveTimeReceiveBigGemMine);
        ObscuredPrefs.SetInt("_saveTimeReceiveSmallGemMine", GameManager._saveTimeReceiveSmallGemMine);
        ObscuredPrefs.SetInt("_saveTimeReceiveSoul", GameManager._saveTimeReceiveSoul);
        ObscuredPrefs.SetInt("isCompleteMissionSpecial", GameManager.isCompleteMissionSpecial);
        ObscuredPrefs.SetString("_saveTimeMissionSpecial", GameManager._saveTimeMissionSpecial);
        ObscuredPrefs.SetString("_saveTime", GameManager._saveTime);
        Debug.Log(GameManager._saveTimeEventWeek);
        ObscuredPrefs.SetString("_saveTimeEventWeek", GameManager._saveTimeEventWeek);
        ObscuredPrefs.SetString("_saveTimeEventMonth", GameManager._saveTimeEventMonth);
        ObscuredPrefs.SetString("_saveTimeItemShop", GameManager._saveTimeItemShop);
        ObscuredPrefs.SetString("_saveTimeSummon", GameManager._saveTimeSummon);
        ObscuredPrefs.SetString("_saveTimeGoldMine", GameManager._saveTimeGoldMine);
        ObscuredPrefs.SetString("_saveTimeEnergyMine", GameManager._saveTimeEnergyMine);
        ObscuredPrefs.SetString("_saveTimeSoulMine", GameManager._saveTimeSoulMine);
        ObscuredPrefs.SetString("_saveTimeSmallGemMine", GameManager._saveTimeSmallGemMine);
        ObscuredPrefs.SetString("_saveTimeBigGemMine", GameManager._saveTimeBigGemMine);
        ObscuredPrefs.SetString("_saveTimeEvent", GameManager._saveTimeEvent);
        ObscuredPrefs.SetString("_saveDayMiniCard", GameManager._saveDayMiniCard);
        ObscuredPrefs.SetString("_saveTimeMiniCard", GameManager._saveTimeMiniCard);
        ObscuredPrefs.SetString("_saveDayBigCard", GameManager._saveDayBigCard);
        ObscuredPrefs.SetString("_saveTimeBigCard", GameManager._saveTimeBigCard);
        ObscuredPrefs.SetString("_saveVersion", GameManager._saveVersion);
        ObscuredPrefs.SetInt("timeCDEnergy", GameManager.timeCDEnergy);
        ObscuredPrefs.SetInt("countOutputGame", GameManager.countOutputGame);
        ObscuredPrefs.SetInt("isRate", GameManager.isRate);
        ObscuredPrefs.SetInt("_collectFanpage", GameManager._collectFanpage);
        ObscuredPrefs.SetInt("_collectGroup", GameManager._collectGroup);
        ObscuredPrefs.SetFloat("countDailyCollect", GameManager.countDailyCollect);
        ObscuredPrefs.SetInt("countMonth", GameManager.countMonth);
        ObscuredPrefs.SetInt("numberSnowman", GameManager.numberSnowman);
        ObscuredPrefs.SetInt("key_KillBossEvent", GameManager.key_KillBossEvent);
        ObscuredPrefs.SetInt("pointEvent", GameManager.pointEvent);
        ObscuredPrefs.SetInt("isEvent", GameManager.isEvent);
        ObscuredPrefs.SetInt("ItemOpenInvenEvent", GameManager.ItemOpenInvenEvent);
        ObscuredPrefs.SetInt("progressMissionSpecialEvent", GameManager.progressMissionSpecialEvent);
        ObscuredPrefs.SetInt("progressCollectIngotEvent", GameManager.progressCollectIngotEvent);
        ObscuredPrefs.SetInt("progressSpendGemEvent", GameManager.progressSpendGemEvent);
        ObscuredPrefs.SetInt("progressSummonEvent", GameManager.progressSummonEvent);
        ObscuredPrefs.SetInt("idHeroSummonEvent", GameManager.idHeroSummonEvent);
        ObscuredPrefs.SetInt("BonusHeroSummonEvent", GameManager.BonusHeroSummonEvent);
        ObscuredPrefs.SetInt("typeEventWeek", GameManager.typeEventWeek);
        ObscuredPrefs.SetInt("typeBonusChanceWeek", GameManager.typeBonusChanceWeek);
        ObscuredPrefs.SetInt("levelBossEvent1", GameManager.levelBossEvent1);
        ObscuredPrefs.SetInt("levelBossEvent2", GameManager.levelBossEvent2);
        ObscuredPrefs.SetInt("levelBossEvent3", GameManager.levelBossEvent3);
        // The cheat marker is stored with the game data, and LoadGame restores it into
        // DetectedCheatController.
        ObscuredPrefs.SetInt("_cheatData", DetectedCheatController._cheatData);
        ObscuredPrefs.SetInt("isLogin", GameManager.isLogin);
        ObscuredPrefs.SetInt("_saveLoginEvent", GameManager._saveLoginEvent);
        ObscuredPrefs.SetString("userId", GameManager.userId);
        ObscuredPrefs.SetString("userName", GameManager.userName);
        ObscuredPrefs.SetString("userFBId", GameManager.userFBId);
        ObscuredPrefs.SetString("userGGId", GameManager.userGGId);
        // Arrays go to PlayerPrefsX, not ObscuredPrefs. Fields passed through
        // GameManager.ToIntArray are written as plain int arrays, which is why the ObscuredInt
        // merge in LoadGame falls back to a plain int read.
        PlayerPrefsX.SetIntArray("BonusEvent", GameManager.ToIntArray(GameManager.BonusEvent));
        PlayerPrefsX.SetIntArray("dailyCollect", GameManager.dailyCollect);
        PlayerPrefsX.SetIntArray("_listLikeComment", GameManager._listLikeComment.ToArray());
        PlayerPrefsX.SetIntArray("_listDislikeComment", GameManager._listDislikeComment.ToArray());
        PlayerPrefsX.SetStringArray("_listNewFriends", GameManager._listNewFriends.ToArray());
        PlayerPrefsX.SetIntArray("_promoPack", GameManager._promoPack);
        PlayerPrefsX.SetIntArray("numberPotionSupport", GameManager.ToIntArray(GameManager.numberPotionSupport));
        PlayerPrefsX.SetIntArray("heroesBattle", GameManager.heroesBattle);
        PlayerPrefsX.SetIntArray("heroesDefArena", GameManager.heroesDefArena);
        PlayerPrefsX.SetIntArray("idMissionDaily", GameManager.idMissionDaily);
        PlayerPrefsX.SetIntArray("idMissionEvent", GameManager.idMissionEvent);
        PlayerPrefsX.SetIntArray("expHero", GameManager.ToIntArray(GameManager.expHero));
        PlayerPrefsX.SetIntArray("levelHero", GameManager.ToIntArray(GameManager.levelHero));
        PlayerPrefsX.SetIntArray("levelPet", GameManager.ToIntArray(GameManager.levelPet));
        PlayerPrefsX.SetIntArray("levelTalentAtk", GameManager.ToIntArray(GameManager.levelTalentAtk));
        PlayerPrefsX.SetIntArray("levelTalentDef", GameManager.ToIntArray(GameManager.levelTalentDef));
        PlayerPrefsX.SetIntArray("levelTalentSupport", GameManager.ToIntArray(GameManager.levelTalentSupport));
        PlayerPrefsX.SetIntArray("BonusDailyRewards", GameManager.ToIntArray(GameManager.BonusDailyRewards));
        PlayerPrefsX.SetIntArray("NumberMaterial", GameManager.ToIntArray(GameManager.NumberMaterial));
        PlayerPrefsX.SetIntArray("MaterialUpgrade", GameManager.ToIntArray(GameManager.MaterialUpgrade));
        PlayerPrefsX.SetIntArray("MaterialCondition", GameManager.ToIntArray(GameManager.MaterialCondition));
        PlayerPrefsX.SetIntArray("MaterialFragment", GameManager.ToIntArray(GameManager.MaterialFragment));
        PlayerPrefsX.SetIntArray("key_starEasy", GameManager.ToIntArray(GameManager.key_starEasy));
        PlayerPrefsX.SetIntArray("key_starHard", GameManager.ToIntArray(GameManager.key_starHard));
        PlayerPrefsX.SetIntArray("key_starHell", GameManager.ToIntArray(GameManager.key_starHell));
        PlayerPrefsX.SetIntArray("bonusEasy", GameManager.ToIntArray(GameManager.bonusEasy));
        PlayerPrefsX.SetIntArray("bonusHard", GameManager.ToIntArray(GameManager.bonusHard));
        PlayerPrefsX.SetIntArray("bonusHell", GameManager.ToIntArray(GameManager.bonusHell));
        PlayerPrefsX.SetIntArray("countBonusStageEasy", GameManager.ToIntArray(GameManager.countBonusStageEasy));
        PlayerPrefsX.SetIntArray("countBonusStageHard", GameManager.ToIntArray(GameManager.countBonusStageHard));
        PlayerPrefsX.SetIntArray("countBonusStageHell", GameManager.ToIntArray(GameManager.countBonusStageHell));
        PlayerPrefsX.SetIntArray("FistBonusGem", GameManager.ToIntArray(GameManager.FistBonusGem));
        PlayerPrefsX.SetIntArray("numberItemEvent", GameManager.ToIntArray(GameManager.numberItemEvent));
        PlayerPrefsX.SetIntArray("litmitChangeEvent", GameManager.litmitChangeEvent);
        PlayerPrefsX.SetIntArray("limitBuyEvent", GameManager.limitBuyEvent);
        if (GameManager.BonusLoginEvent == null)
            Debug.Log("null cmnr");
        PlayerPrefsX.SetIntArray("BonusLoginEvent", GameManager.ToIntArray(GameManager.BonusLoginEvent));
        PlayerPrefsX.SetIntArray("BonusMissionSpecialEvent", GameManager.ToIntArray(GameManager.BonusMissionSpecialEvent));
        PlayerPrefsX.SetIntArray("BonusSpendGemEvent", GameManager.ToIntArray(GameManager.BonusSpendGemEvent));
        PlayerPrefsX.SetIntArray("BonusCollectIngotEvent", GameManager.ToIntArray(GameManager.BonusCollectIngotEvent));
        PlayerPrefsX.SetIntArray("BonusSummonEvent", GameManager.ToIntArray(GameManager.BonusSummonEvent));
        PlayerPrefsX.SetIntArray("HPBossEvent1", GameManager.ToIntArray(GameManager.HPBossEvent1));
        PlayerPrefsX.SetIntArray("HPBossEvent2", GameManager.ToIntArray(GameManager.HPBossEvent2));
        PlayerPrefsX.SetIntArray("HPBossEvent3", GameManager.ToIntArray(GameManager.HPBossEvent3));
        PlayerPrefsX.SetIntArray("key_worldBoss", GameManager.ToIntArray(GameManager.key_worldBoss));

        // Object lists are stored as JSON with JsonHelper's pretty-print flag set. Most go through
        // their type's CreateList first; mail, skins and monsters are written directly. LoadGame
        // tells the stored shapes apart by the currentCryptoKey text in this JSON.
        ObscuredPrefs.SetString("listMail", JsonHelper.ToJson(SystemMailController.listMail.ToArray(), true));
        ObscuredPrefs.SetString("ItemBags", JsonHelper.ToJson(ItemController.CreateList(DataController.ItemBags).ToArray(), true));
        ObscuredPrefs.SetString("ListHeroInfo", JsonHelper.ToJson(HeroInfo.CreateList(DataController.ListHeroInfo).ToArray(), true));
        ObscuredPrefs.SetString("ListMissionSystem", JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionSystem).ToArray(), true));
        ObscuredPrefs.SetString("ListMissionDaily", JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionDaily).ToArray(), true));
        ObscuredPrefs.SetString("ListMissionEvent", JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionEvent).ToArray(), true));
        ObscuredPrefs.SetString("ListMissionSpecial", JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionSpecial).ToArray(), true));
        ObscuredPrefs.SetString("ListItemRefresh", JsonHelper.ToJson(ItemsRefresh.CreateList(DataController.ListItemRefresh).ToArray(), true));
        ObscuredPrefs.SetString("ListItemChaoGate", JsonHelper.ToJson(ItemsRefresh.CreateList(DataController.ListItemChaoGate).ToArray(), true));
        ObscuredPrefs.SetString("ListSkinHeroes", JsonHelper.ToJson(DataController.ListSkinHeroes.ToArray(), true));
        ObscuredPrefs.SetString("ListNewMonster", JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true));
        // One flush after all writes, so the values set above are committed together here.
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Saves whenever the Loading scene becomes active. The branch for Main with isLogin 2 or 3 has
    /// no body, and any other scene does nothing.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "Main" && (GameManager.isLogin == 2 || GameManager.isLogin == 3))
        {
        }
        else if (SceneManager.GetActiveScene().name == "Loading")
        {
            SaveGame();
        }
    }

    /// <summary>
    /// Adds elapsed seconds to countDailyCollect while it is below 22000. Because the test runs
    /// before the addition, the value can end slightly above the limit: 21999.99 plus a 0.02 frame
    /// gives 22000.01, after which it stops growing.
    /// </summary>
    private void Update()
    {
        if (GameManager.countDailyCollect < 22000)
        {
            GameManager.countDailyCollect += Time.deltaTime;
        }

    }

    /// <summary>
    /// Uploads the player's state to the server unless TestGame.isLocalTest is set. Outside local
    /// tests, it returns without sending when the build is not a store install, the installer name
    /// differs from the one checked, or the cheat marker is 1. The payload uses the same CreateList
    /// conversions as SaveGame, with an empty email and isBlock 0, which UpdateUser may raise.
    /// </summary>
    public void UpdateUserData()
    {
        if (TestGame.isLocalTest == false)
        {
            if (Application.installMode != ApplicationInstallMode.Store || Application.installerName != "com.android.vending" || DetectedCheatController._cheatData == 1)
            {
                return;
            }
        }

        UserStandard temp = UserStandard.CreateUserInfo();

        EventSpecial tempEvent = EventSpecial.CreateDataEvent();

        // Arguments are positional and must follow UpdateUser's parameter order: newMonster comes
        // before listMissionEvent here and in the signature, although the form adds them the other
        // way round.
        StartCoroutine(UpdateUser(GameManager.userId, GameManager.userName, String.Empty,
            Application.platform.ToString(), Application.version
            , JsonUtility.ToJson(UserStandard.CreateUserInfo()), JsonHelper.ToJson(ItemController.CreateList(DataController.ItemBags).ToArray(), true),
            JsonHelper.ToJson(HeroInfo.CreateList(DataController.ListHeroInfo).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionSystem).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionDaily).ToArray(), true),
            JsonHelper.ToJson(ItemsRefresh.CreateList(DataController.ListItemRefresh).ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionEvent).ToArray(), true),
            JsonUtility.ToJson(EventSpecial.CreateDataEvent()),
            JsonHelper.ToJson(SkinHeroes.CreateList(DataController.ListSkinHeroes).ToArray(), true), 0));
    }

    /// <summary>
    /// Posts the given serialized state as a form to the save endpoint and logs the outcome. A body
    /// of exactly "1" counts as success; any other reply is logged as an error. Before sending, it
    /// forces the block flag in both the form and GameManager when gems exceed 68000, or exceed
    /// 9200 while levelTeam is below 10. For example, 70000 gems blocks at any level, and 9500 gems
    /// at level 8 blocks too.
    /// </summary>
    public IEnumerator UpdateUser(string userID, string userName, string email
        , string platform, string version, string standardData, string itemBags
        , string heroInfo, string missionSystem, string missionDaily, string itemRefresh
        , string newMonster, string listMissionEvent, string eventSpecial
        , string listSkinHeroes, int isBlock)
    {
        if (GameManager.totalGem > 68000 || (GameManager.levelTeam < 10 && GameManager.totalGem > 9200))
        {
            isBlock = 1;
            GameManager.isBlock = 1;
        }

        WWWForm form = new WWWForm();

        // SetUserData is added with an empty value, so only its field name is sent.
        form.AddField("SetUserData", String.Empty);

        Debug.Log("userID" + userID);

        form.AddField("userID", userID);

        form.AddField("userName", userName);

        form.AddField("email", email);

        form.AddField("platform", platform);

        form.AddField("version", version);

        form.AddField("standardData", standardData);

        form.AddField("itemBags", itemBags);

        form.AddField("heroInfo", heroInfo);

        form.AddField("missionSystem", missionSystem);

        form.AddField("missionDaily", missionDaily);

        form.AddField("itemRefresh", itemRefresh);

        form.AddField("listMissionEvent", listMissionEvent);

        form.AddField("newMonster", newMonster);

        // Sends the raised isBlock, not the caller's value, whenever the gem rule matched above.
        form.AddField("isBlock", isBlock);

        form.AddField("eventSpecial", eventSpecial);

        form.AddField("listSkinHeroes", listSkinHeroes);

        string uploadUrl = "https://game-server.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        // Only a transport error takes this branch. A reply that arrives but is not "1" is handled
        // in the else branch.
        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            if (w.text == "1")
            {
                Debug.Log("Cap nhat thanh cong");
            }
            else
            {
                Debug.Log("Error" + w.text.ToString());
            }

            Debug.Log(w.text.ToString());
        }
    }

    /// <summary>
    /// Wrapper that starts the comment upload, so UI code can call it without running a coroutine
    /// itself.
    /// </summary>
    public void SendCommentData(Transform parent)
    {
        StartCoroutine(SendDataCommentServer(parent));
    }

    /// <summary>
    /// Sends the pending comment votes and shows a Loading prefab under parent while waiting. On a
    /// network failure it shows a localized notice and keeps the pending lists, so the next call
    /// sends them again. On a "1" reply it applies likes and dislikes to the saved GameManager
    /// lists and clears the pending lists. Any other reply changes nothing. The spinner is
    /// destroyed in all three cases.
    /// </summary>
    public IEnumerator SendDataCommentServer(Transform parent)
    {
        // Resources.Load must find a prefab named Loading; otherwise the cast gives null and the
        // following line throws.
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        // After reparenting, the position and scale are reset so the spinner sits at the parent's
        // origin at unit scale.
        loading.transform.SetParent(parent);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;

        WWWForm form = new WWWForm();

        form.AddField("SendDataComment", String.Empty);

        form.AddField("idCommentLike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listLike.ToArray())));

        form.AddField("idCommentUnlike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listUnlike.ToArray())));

        form.AddField("idCommentDislike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listDislike.ToArray())));

        form.AddField("idCommentUndislike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listUndislike.ToArray())));

        string uploadUrl = "https://game-server.example/HeroComment.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;

        if (w.error != null)
        {
            // The notice is shown through AdsVideoController.singleton on this object's transform,
            // not on parent.
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
        }
        else
        {
            Debug.Log("Gui thanh cong" + w.text);

            if (w.text == "1")
            {
                // Add does not check for duplicates, and Remove deletes only the first matching
                // id, so an id present twice in saved data needs two unlikes to disappear.
                foreach (int like in CommentListController._listLike)
                {
                    GameManager._listLikeComment.Add(like);
                }

                foreach (int unlike in CommentListController._listUnlike)
                {
                    GameManager._listLikeComment.Remove(unlike);
                }

                foreach (int dislike in CommentListController._listDislike)
                {
                    GameManager._listDislikeComment.Add(dislike);
                }

                foreach (int undislike in CommentListController._listUndislike)
                {
                    GameManager._listDislikeComment.Remove(undislike);
                }

                // The pending vote lists and CommentListController's own like and dislike lists
                // are cleared only after the server confirms with "1".
                CommentListController._listLike.Clear();
                CommentListController._listUnlike.Clear();
                CommentListController._listDislike.Clear();
                CommentListController._listUndislike.Clear();

                CommentListController._listLikeComment.Clear();
                CommentListController._listDislikeComment.Clear();
            }
        }

        Destroy(loading);
    }

    /// <summary>
    /// Fills each timer string that equals string.Empty with the current local time as
    /// DateTime.ToBinary text, so later code has a starting point for that timer. A null field is
    /// not equal to string.Empty and stays null. _saveTimeEvent is the exception: it gets a fixed
    /// parsed date instead of the current time.
    /// </summary>
    void FixTime()
    {
        if (GameManager._saveTimeMissionSpecial == string.Empty)
        {
            // ToBinary keeps the DateTime kind together with the ticks, so DateTime.FromBinary on
            // this text gives back a local time.
            GameManager._saveTimeMissionSpecial = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTime == string.Empty)
        {
            GameManager._saveTime = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeEventWeek == string.Empty)
        {
            GameManager._saveTimeEventWeek = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeEventMonth == string.Empty)
        {
            GameManager._saveTimeEventMonth = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeEvent == string.Empty)
        {
            var dateString = "30-01-2019 12:00:00";
            DateTime output;

            // The literal matches the format exactly under the invariant culture, so the parse is
            // expected to succeed. The fallback to the current time only guards the out value.
            if (DateTime.TryParseExact(dateString, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out output))
            {
                GameManager._saveTimeEvent = output.ToBinary().ToString();
            }
            else
            {
                GameManager._saveTimeEvent = DateTime.Now.ToBinary().ToString();
            }
        }

        if (GameManager._saveTimeItemShop == string.Empty)
        {
            GameManager._saveTimeItemShop = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeSummon == string.Empty)
        {
            GameManager._saveTimeSummon = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeGoldMine == string.Empty)
        {
            GameManager._saveTimeGoldMine = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeEnergyMine == string.Empty)
        {
            GameManager._saveTimeEnergyMine = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeSoulMine == string.Empty)
        {
            GameManager._saveTimeSoulMine = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeBigGemMine == string.Empty)
        {
            GameManager._saveTimeBigGemMine = DateTime.Now.ToBinary().ToString();
        }

        if (GameManager._saveTimeSmallGemMine == string.Empty)
        {
            GameManager._saveTimeSmallGemMine = DateTime.Now.ToBinary().ToString();
        }
    }
}
