/*
 * Takes a snapshot of the player's progress from static fields on GameManager and
 * DetectedCheatController as one serializable object, and copies such an object back into those
 * fields. CreateUserInfo reads the static values and passes them through the long constructor,
 * which stores them field by field. ParseUserData goes the other way, but for many fields it skips
 * saved values that are zero, empty or null, so the values already in GameManager stay. Saved
 * arrays are merged with the current GameManager arrays by FixArrayIntServer, which keeps every
 * saved element and appends the trailing elements that only the current array has. Because the
 * current arrays act as templates for that merge, they must already be set up before ParseUserData
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Marked Serializable so the public fields below can be written out and read back as one record;
/// every field is a plain int, float, string or int array.
/// </summary>
[Serializable]
public class UserStandard
{
    //Chỉ số checkcheat
    public int _cheatData;
    //Các bool kiểm tra điều kiện chơi
    public int _collectFanpage, _collectGroup,
                countMonth, avatarID;
    /// <summary>
    /// Stored as float and copied back by ParseUserData with no guard, so a saved 0 is restored as
    /// 0 rather than falling back to the current value.
    /// </summary>
    public float key_sound, key_music;
    public int Tutorial, key_UnlockMap;
    /// <summary>
    /// The constructor assigns all three of these fields from its parameters, so these initial
    /// values of 2, 1 and 1 only hold when an instance is made without that constructor.
    /// </summary>
    public int key_dailyDungeon = 2, key_goldDungeon = 1, key_floorsTower = 1;
    public int countList, shareCollected;
    /// <summary>
    /// ParseUserData restores these totals as they are, except totalSlotBag, which it takes from
    /// the save only when the saved value is above 40.
    /// </summary>
    public int totalCoin, totalGem, totalCoinChao,
                totalPointTeam, totalStone, totalEnergy, totalTicket, totalAncientToken, totalSlotBag, totalTicketRaid, totalBlackPearl, totalLeafSpecial;
    /// <summary>
    /// Restored as a pair with no checks, so a save that holds zeros sets both team values back to
    /// 0.
    /// </summary>
    public int levelTeam, expTeam;
    public int key_stageEasy, key_stageHard, key_stageHell, maxHeroBattle,
                countStart, countDropItem, countResetKeyArena;
    /// <summary>
    /// May stay null, because the constructor skips a null argument. ParseUserData then copies it
    /// back without a null check, so a null here also becomes GameManager.languageSave.
    /// </summary>
    public string languageSave;
    public int idHrPVP;
    //Doi qua Ruong/ Them vao ruong
    public int checkItemRefresh;
    //OfferLogin Event
    public int _saveDay, _saveLoginEvent;
    //Thời gian bắt đầu Random, Mua Shop
    public string _saveTime, _saveTimeItemShop,
                    _saveTimeGoldMine, _saveTimeEnergyMine, _saveTimeSoulMine, _saveTimeSmallGemMine, _saveTimeBigGemMine,
                    _saveTimeEventWeek, _saveTimeEventMonth;
    //Lưu TimeCountDownEnergy
    public int timeCDEnergy;
    //Số lần đăng xuất khỏi game
    public int countOutputGame;
    //List User
    public int[] _listLikeComment, _listDislikeComment, _promoPack;
    //Trang bi Hero
    public int[] heroesBattle;
    //IdMission
    public int[] idMissionDaily, idMissionEvent;
    //EXP/ Level
    public int[] expHero, levelHero, levelPet;
    /// <summary>
    /// The talent, level and experience arrays are written through GameManager.ToIntArray when
    /// saving, and are merged back on load rather than assigned.
    /// </summary>
    public int[] levelTalentAtk, levelTalentDef, levelTalentSupport;
    //Number Item
    public int[] numberPotionSupport;
    //Bonus Daily
    public int[] BonusDailyRewards;
    /// <summary>
    /// Like every int[] field in this class, this is restored through FixArrayIntServer. A saved
    /// array that is shorter than the current GameManager one is padded from the tail of the
    /// current one.
    /// </summary>
    public int[] NumberMaterial;
    public int[] key_worldBoss;
    public int[] MaterialUpgrade, MaterialCondition, MaterialFragment;
    public int[] key_starEasy, key_starHard, key_starHell;
    /// <summary>
    /// The difficulty arrays for stars, bonuses and bonus counts come in three parallel sets, and
    /// each is merged on load on its own, so their lengths do not have to match each other.
    /// </summary>
    public int[] bonusEasy, bonusHard, bonusHell;
    public int[] countBonusStageEasy, countBonusStageHard, countBonusStageHell;
    public int[] BonusEvent;
    /// <summary>
    /// Restored only when the value is neither null nor empty, so an empty saved string keeps
    /// whatever GameManager already holds.
    /// </summary>
    public string _saveDayMiniCard, _saveTimeMiniCard, _saveDayBigCard, _saveTimeBigCard;
    /// <summary>
    /// Unlike the strings beside it, this int is restored with no guard.
    /// </summary>
    public int _saveSupportStartGame;

    //Khởi tạo giá trị đã lưu
    public UserStandard
    (int _cheatData,
     int _collectFanpage, int _collectGroup,
     int countMonth, int avatarID,
     float key_sound, float key_music,
     int Tutorial, int key_UnlockMap, int key_dailyDungeon, int key_goldDungeon, int key_floorsTower,
     int countList, int shareCollected,
     int totalCoin, int totalGem, int totalCoinChao,
     int totalPointTeam, int totalStone, int totalEnergy, int totalTicket, int totalAncientToken, int totalSlotBag, int totalTicketRaid, int totalBlackPearl, int totalLeafSpecial,
     int levelTeam, int expTeam,
     int key_stageEasy, int key_stageHard, int key_stageHell, int maxHeroBattle,
     int countStart, int countDropItem, int countResetKeyArena,
     string languageSave,
     int idHrPVP,
     int checkItemRefresh,
     int _saveDay,
     int _saveLoginEvent,
     string _saveTime, string _saveTimeItemShop, string _saveTimeGoldMine, string _saveTimeEnergyMine, string _saveTimeSoulMine, string _saveTimeSmallGemMine, string _saveTimeBigGemMine, string _saveTimeEventWeek, string _saveTimeEventMonth,
     int timeCDEnergy,
     int countOutputGame,
     int[] _listLikeComment, int[] _listDislikeComment, int[] _promoPack,
     int[] heroesBattle,
     int[] idMissionDaily, int[] idMissionEvent,
     int[] expHero, int[] levelHero, int[] levelPet,
     int[] levelTalentAtk, int[] levelTalentDef, int[] levelTalentSupport,
     int[] numberPotionSupport,
     int[] BonusDailyRewards,
     int[] NumberMaterial,
     int[] key_worldBoss,
     int[] MaterialUpgrade, int[] MaterialCondition,  int[] MaterialFragment,
     int[] key_starEasy, int[] key_starHard, int[] key_starHell,
     int[] bonusEasy, int[] bonusHard, int[] bonusHell,
     int[] countBonusStageEasy, int[] countBonusStageHard, int[] countBonusStageHell,
     int[] BonusEvent,
     string _saveDayMiniCard, string _saveTimeMiniCard,
     string _saveDayBigCard, string _saveTimeBigCard,
     int _saveSupportStartGame)
    {
        // Copies each argument into the matching field. The parameter order must match the
        // argument list in CreateUserInfo exactly: most parameters are int, so a swapped pair
        // would still compile but would store each value in the wrong field.
        this._cheatData = _cheatData;
        this._collectFanpage = _collectFanpage;
        this._collectGroup = _collectGroup;
        this.countMonth = countMonth;
        this.avatarID = avatarID;
        this.key_sound = key_sound;
        this.key_music = key_music;
        this.Tutorial = Tutorial;
        this.key_UnlockMap = key_UnlockMap;
        this.key_dailyDungeon = key_dailyDungeon;
        this.key_goldDungeon = key_goldDungeon;
        this.key_floorsTower = key_floorsTower;
        this.countList = countList;
        this.shareCollected = shareCollected;
        this.totalCoin = totalCoin;
        this.totalGem = totalGem;
        this.totalCoinChao = totalCoinChao;
        this.totalPointTeam = totalPointTeam;
        this.totalStone = totalStone;
        this.totalEnergy = totalEnergy;
        this.totalTicket = totalTicket;
        this.totalAncientToken = totalAncientToken;
        this.totalSlotBag = totalSlotBag;
        this.totalTicketRaid = totalTicketRaid;
        this.totalBlackPearl = totalBlackPearl;
        this.totalLeafSpecial = totalLeafSpecial;
        this.levelTeam = levelTeam;
        this.expTeam = expTeam;
        this.key_stageEasy = key_stageEasy;
        this.key_stageHard = key_stageHard;
        this.key_stageHell = key_stageHell;
        this.maxHeroBattle = maxHeroBattle;
        this.countStart = countStart;
        this.countDropItem = countDropItem;
        this.countResetKeyArena = countResetKeyArena;
        // A null argument is skipped, which leaves the field at its default of null. The same
        // pattern guards each string and array assignment below.
        if (languageSave != null)
            this.languageSave = languageSave;
        this.idHrPVP = idHrPVP;
        this.checkItemRefresh = checkItemRefresh;
        this._saveDay = _saveDay;
        this._saveLoginEvent = _saveLoginEvent;
        if (_saveTime != null)
            this._saveTime = _saveTime;
        if (_saveTimeItemShop != null)
            this._saveTimeItemShop = _saveTimeItemShop;
        if (_saveTimeGoldMine != null)
            this._saveTimeGoldMine = _saveTimeGoldMine;
        if (_saveTimeEnergyMine != null)
            this._saveTimeEnergyMine = _saveTimeEnergyMine;
        if (_saveTimeSoulMine != null)
            this._saveTimeSoulMine = _saveTimeSoulMine;
        if (_saveTimeSmallGemMine != null)
            this._saveTimeSmallGemMine = _saveTimeSmallGemMine;
        if (_saveTimeBigGemMine != null)
            this._saveTimeBigGemMine = _saveTimeBigGemMine;
        if (_saveTimeEventWeek != null)
            this._saveTimeEventWeek = _saveTimeEventWeek;
        if (_saveTimeEventMonth != null)
            this._saveTimeEventMonth = _saveTimeEventMonth;
        this.timeCDEnergy = timeCDEnergy;
        this.countOutputGame = countOutputGame;
        // Array arguments are stored as given, not copied, so later writes to a passed array also
        // show up in this object.
        if (_listLikeComment != null)
            this._listLikeComment = _listLikeComment;
        if (_listDislikeComment != null)
            this._listDislikeComment = _listDislikeComment;
        if (_promoPack != null)
            this._promoPack = _promoPack;
        if (heroesBattle != null)
            this.heroesBattle = heroesBattle;
        if (idMissionDaily != null)
            this.idMissionDaily = idMissionDaily;
        if (idMissionEvent != null)
            this.idMissionEvent = idMissionEvent;
        if (expHero != null)
            this.expHero = expHero;
        if (levelHero != null)
            this.levelHero = levelHero;
        if (levelPet != null)
            this.levelPet = levelPet;
        if (levelTalentAtk != null)
            this.levelTalentAtk = levelTalentAtk;
        if (levelTalentDef != null)
            this.levelTalentDef = levelTalentDef;
        if (levelTalentSupport != null)
            this.levelTalentSupport = levelTalentSupport;
        if (numberPotionSupport != null)
            this.numberPotionSupport = numberPotionSupport;
        if (BonusDailyRewards != null)
            this.BonusDailyRewards = BonusDailyRewards;
        if (NumberMaterial != null)
            this.NumberMaterial = NumberMaterial;
        if (key_worldBoss != null)
            this.key_worldBoss = key_worldBoss;
        if (MaterialUpgrade != null)
            this.MaterialUpgrade = MaterialUpgrade;
        if (MaterialCondition != null)
            this.MaterialCondition = MaterialCondition;
        if (MaterialFragment != null)
            this.MaterialFragment = MaterialFragment;
        if (key_starEasy != null)
            this.key_starEasy = key_starEasy;
        if (key_starHard != null)
            this.key_starHard = key_starHard;
        if (key_starHell != null)
            this.key_starHell = key_starHell;
        if (bonusEasy != null)
            this.bonusEasy = bonusEasy;
        if (bonusHard != null)
            this.bonusHard = bonusHard;
        if (bonusHell != null)
            this.bonusHell = bonusHell;
        if (countBonusStageEasy != null)
            this.countBonusStageEasy = countBonusStageEasy;
        if (countBonusStageHard != null)
            this.countBonusStageHard = countBonusStageHard;
        if (countBonusStageHell != null)
            this.countBonusStageHell = countBonusStageHell;
        if (BonusEvent != null)
            this.BonusEvent = BonusEvent;
        if (_saveDayMiniCard != null)
            this._saveDayMiniCard = _saveDayMiniCard;
        if (_saveTimeMiniCard != null)
            this._saveTimeMiniCard = _saveTimeMiniCard;
        if (_saveDayBigCard != null)
            this._saveDayBigCard = _saveDayBigCard;
        if (_saveTimeBigCard != null)
            this._saveTimeBigCard = _saveTimeBigCard;
        this._saveSupportStartGame = _saveSupportStartGame;
    }

    //Tạo biến userInfo từ những dữ liệu cần lưu
    public static UserStandard CreateUserInfo()
    {
        // Builds the snapshot from the live static state. The two comment lists pass through
        // ToArray, which creates new arrays. The arrays from expHero onward go through
        // GameManager.ToIntArray to fit the int[] parameters. The argument order must line up with
        // the constructor's parameter list.
        UserStandard userInfo = new UserStandard(
            DetectedCheatController._cheatData,
            GameManager._collectFanpage,
            GameManager._collectGroup,
            GameManager.countMonth, GameManager.idAvatar,
            GameManager.key_sound, GameManager.key_music,
            GameManager.Tutorial, GameManager.key_UnlockMap, GameManager.key_dailyDungeon, GameManager.key_goldDungeon, GameManager.key_floorsTower,
            GameManager.countList, GameManager.shareCollected,
            GameManager.totalCoin, GameManager.totalGem, 
            GameManager.totalCoinChao, GameManager.totalPointTeam,
            GameManager.totalStone, GameManager.totalEnergy, GameManager.totalTicket, GameManager.totalAncientToken, GameManager.totalSlotBag, GameManager.totalTicketRaid, GameManager.totalBlackPearl, GameManager.totalLeafSpecial,
            GameManager.levelTeam, GameManager.expTeam,
            GameManager.key_stageEasy, GameManager.key_stageHard, GameManager.key_stageHell, GameManager.maxHeroBattle,
            GameManager.countStart, GameManager.countDropItem, GameManager.countResetKeyArena,
            GameManager.languageSave,
            GameManager.idHrPVP,
            GameManager.checkItemRefresh,
            GameManager._saveDay,
            GameManager._saveLoginEvent,
            GameManager._saveTime, GameManager._saveTimeItemShop,
            GameManager._saveTimeGoldMine, GameManager._saveTimeEnergyMine, GameManager._saveTimeSoulMine, GameManager._saveTimeSmallGemMine, GameManager._saveTimeBigGemMine,
            GameManager._saveTimeEventWeek, GameManager._saveTimeEventMonth,
            GameManager.timeCDEnergy,
            GameManager.countOutputGame,
            GameManager._listLikeComment.ToArray(), GameManager._listDislikeComment.ToArray(), GameManager._promoPack,
            GameManager.heroesBattle,
            GameManager.idMissionDaily, GameManager.idMissionEvent,
            GameManager.ToIntArray(GameManager.expHero), GameManager.ToIntArray(GameManager.levelHero), GameManager.ToIntArray(GameManager.levelPet),
            GameManager.ToIntArray(GameManager.levelTalentAtk), GameManager.ToIntArray(GameManager.levelTalentDef), GameManager.ToIntArray(GameManager.levelTalentSupport),
            GameManager.ToIntArray(GameManager.numberPotionSupport),
            GameManager.ToIntArray(GameManager.BonusDailyRewards), GameManager.ToIntArray(GameManager.NumberMaterial),
            GameManager.ToIntArray(GameManager.key_worldBoss),
            GameManager.ToIntArray(GameManager.MaterialUpgrade), GameManager.ToIntArray(GameManager.MaterialCondition), GameManager.ToIntArray(GameManager.MaterialFragment),
            GameManager.ToIntArray(GameManager.key_starEasy), GameManager.ToIntArray(GameManager.key_starHard), GameManager.ToIntArray(GameManager.key_starHell),
            GameManager.ToIntArray(GameManager.bonusEasy), GameManager.ToIntArray(GameManager.bonusHard), GameManager.ToIntArray(GameManager.bonusHell),
            GameManager.ToIntArray(GameManager.countBonusStageEasy), GameManager.ToIntArray(GameManager.countBonusStageHard), GameManager.ToIntArray(GameManager.countBonusStageHell),
            GameManager.ToIntArray(GameManager.BonusEvent),
            GameManager._saveDayMiniCard, GameManager._saveTimeMiniCard,
            GameManager._saveDayBigCard, GameManager._saveTimeBigCard,
            GameManager._saveSupportStartGame
        );
        // A new object is returned on each call. Nothing in this method writes it anywhere, so
        // storing or sending it is left to the caller.
        return userInfo;
    }

    //Gán dữ liệu đã lưu vào các biến tương ứng
    public static void ParseUserData(UserStandard _userInfo)
    {
        // The cheat value is copied back first and with no guard, so a saved 0 sets
        // DetectedCheatController._cheatData to 0.
        DetectedCheatController._cheatData = _userInfo._cheatData;
        // These four ints are taken only when they are nonzero; a saved 0 leaves the current
        // GameManager value. For example, a saved avatarID of 0 keeps whatever
        // GameManager.idAvatar already holds, while a saved 3 replaces it.
        if (_userInfo._collectFanpage != 0)
            GameManager._collectFanpage = _userInfo._collectFanpage;
        if (_userInfo._collectGroup != 0)
            GameManager._collectGroup = _userInfo._collectGroup;
        if (_userInfo.countMonth != 0)
            GameManager.countMonth = _userInfo.countMonth;
        if (_userInfo.avatarID != 0)
            GameManager.idAvatar = _userInfo.avatarID;
        // From here to the bag field, the numeric fields are copied with no checks, so zeros in
        // the save overwrite the current values.
        GameManager.key_sound = _userInfo.key_sound;
        GameManager.key_music = _userInfo.key_music;
        GameManager.Tutorial = _userInfo.Tutorial;
        GameManager.key_UnlockMap = _userInfo.key_UnlockMap;
        GameManager.key_dailyDungeon = _userInfo.key_dailyDungeon;
        GameManager.key_goldDungeon = _userInfo.key_goldDungeon;
        GameManager.key_floorsTower = _userInfo.key_floorsTower;
        GameManager.countList = _userInfo.countList;
        GameManager.shareCollected = _userInfo.shareCollected;
        GameManager.totalCoin = _userInfo.totalCoin;
        GameManager.totalGem = _userInfo.totalGem;
        GameManager.totalCoinChao = _userInfo.totalCoinChao;
        GameManager.totalPointTeam = _userInfo.totalPointTeam;
        GameManager.totalStone = _userInfo.totalStone;
        GameManager.totalEnergy = _userInfo.totalEnergy;
        GameManager.totalTicket = _userInfo.totalTicket;
        GameManager.totalAncientToken = _userInfo.totalAncientToken;
        // Bag slots are restored only above 40. A saved 35 or 40 keeps the current
        // GameManager.totalSlotBag, while a saved 50 replaces it.
        if (_userInfo.totalSlotBag > 40)
            GameManager.totalSlotBag = _userInfo.totalSlotBag;
        GameManager.totalTicketRaid = _userInfo.totalTicketRaid;
        GameManager.totalBlackPearl = _userInfo.totalBlackPearl;
        GameManager.totalLeafSpecial = _userInfo.totalLeafSpecial;
        GameManager.levelTeam = _userInfo.levelTeam;
        GameManager.expTeam = _userInfo.expTeam;
        GameManager.key_stageEasy = _userInfo.key_stageEasy;
        GameManager.key_stageHard = _userInfo.key_stageHard;
        GameManager.key_stageHell = _userInfo.key_stageHell;
        GameManager.maxHeroBattle = _userInfo.maxHeroBattle;
        GameManager.countStart = _userInfo.countStart;
        GameManager.countDropItem = _userInfo.countDropItem;
        GameManager.countResetKeyArena = _userInfo.countResetKeyArena;
        GameManager.languageSave = _userInfo.languageSave;
        GameManager.idHrPVP = _userInfo.idHrPVP;
        GameManager.checkItemRefresh = _userInfo.checkItemRefresh;
        GameManager._saveDay = _userInfo._saveDay;
        GameManager._saveLoginEvent = _userInfo._saveLoginEvent;
        #region Time Ads
        // Each time string is taken only when it holds text. A null or string.Empty value leaves
        // the GameManager value in place, so a save that lacks these strings does not blank the
        // current ones.
        if (_userInfo._saveDayMiniCard != null && _userInfo._saveDayMiniCard != string.Empty)
            GameManager._saveDayMiniCard = _userInfo._saveDayMiniCard;
        if (_userInfo._saveTimeMiniCard != null && _userInfo._saveTimeMiniCard != string.Empty)
            GameManager._saveTimeMiniCard = _userInfo._saveTimeMiniCard;
        if (_userInfo._saveDayBigCard != null && _userInfo._saveDayBigCard != string.Empty)
            GameManager._saveDayBigCard = _userInfo._saveDayBigCard;
        if (_userInfo._saveTimeBigCard != null && _userInfo._saveTimeBigCard != string.Empty)
            GameManager._saveTimeBigCard = _userInfo._saveTimeBigCard;
        GameManager._saveSupportStartGame = _userInfo._saveSupportStartGame;
        #endregion
        #region Time Shop
        // The shop and mine time strings follow the same rule as the card strings above: an empty
        // or null value is ignored.
        if (_userInfo._saveTime != null && _userInfo._saveTime != string.Empty)
            GameManager._saveTime = _userInfo._saveTime;
        if (_userInfo._saveTimeItemShop != null && _userInfo._saveTimeItemShop != string.Empty)
            GameManager._saveTimeItemShop = _userInfo._saveTimeItemShop;
        if (_userInfo._saveTimeGoldMine != null && _userInfo._saveTimeGoldMine != string.Empty)
            GameManager._saveTimeGoldMine = _userInfo._saveTimeGoldMine;
        if (_userInfo._saveTimeEnergyMine != null && _userInfo._saveTimeEnergyMine != string.Empty)
            GameManager._saveTimeEnergyMine = _userInfo._saveTimeEnergyMine;
        if (_userInfo._saveTimeSoulMine != null && _userInfo._saveTimeSoulMine != string.Empty)
            GameManager._saveTimeSoulMine = _userInfo._saveTimeSoulMine;
        if (_userInfo._saveTimeSmallGemMine != null && _userInfo._saveTimeSmallGemMine != string.Empty)
            GameManager._saveTimeSmallGemMine = _userInfo._saveTimeSmallGemMine;
        if (_userInfo._saveTimeBigGemMine != null && _userInfo._saveTimeBigGemMine != string.Empty)
            GameManager._saveTimeBigGemMine = _userInfo._saveTimeBigGemMine;
        if (_userInfo._saveTimeEventWeek != null && _userInfo._saveTimeEventWeek != string.Empty)
            GameManager._saveTimeEventWeek = _userInfo._saveTimeEventWeek;
        if (_userInfo._saveTimeEventMonth != null && _userInfo._saveTimeEventMonth != string.Empty)
            GameManager._saveTimeEventMonth = _userInfo._saveTimeEventMonth;
        // These two counters are ints and are copied with no guard, even though they sit inside
        // the region of guarded strings.
        GameManager.timeCDEnergy = _userInfo.timeCDEnergy;
        GameManager.countOutputGame = _userInfo.countOutputGame;
        #endregion
        // Each non-null saved collection is merged with the current GameManager collection rather
        // than simply assigned: the saved elements come first, and any extra tail of the current
        // collection is kept. The current collection is read for its length and its tail, so it
        // must not be null when the save holds data.
        if (_userInfo._listLikeComment != null)
            GameManager._listLikeComment = FixArrayIntServer(_userInfo._listLikeComment, GameManager._listLikeComment.ToArray()).ToList();
        if (_userInfo._listDislikeComment != null)
            GameManager._listDislikeComment = FixArrayIntServer(_userInfo._listDislikeComment, GameManager._listDislikeComment.ToArray()).ToList();
        // Plain arrays go through the same merge. Which FixArrayIntServer overload runs depends on
        // whether the GameManager field is int[] or ObscuredInt[], and the result type matches
        // that field.
        if (_userInfo._promoPack != null)
            GameManager._promoPack = FixArrayIntServer(_userInfo._promoPack, GameManager._promoPack);
        if (_userInfo.heroesBattle != null)
            GameManager.heroesBattle = FixArrayIntServer(_userInfo.heroesBattle, GameManager.heroesBattle);
        if (_userInfo.idMissionDaily != null)
            GameManager.idMissionDaily = FixArrayIntServer(_userInfo.idMissionDaily, GameManager.idMissionDaily);
        if (_userInfo.idMissionEvent != null)
            GameManager.idMissionEvent = FixArrayIntServer(_userInfo.idMissionEvent, GameManager.idMissionEvent);
        // For example, a saved expHero of length 10 merged with a current array of length 12 gives
        // the 10 saved values followed by current elements 10 and 11.
        if (_userInfo.expHero != null)
            GameManager.expHero = FixArrayIntServer(_userInfo.expHero, GameManager.expHero);
        if (_userInfo.levelHero != null)
            GameManager.levelHero = FixArrayIntServer(_userInfo.levelHero, GameManager.levelHero);
        if (_userInfo.levelPet != null)
            GameManager.levelPet = FixArrayIntServer(_userInfo.levelPet, GameManager.levelPet);
        if (_userInfo.levelTalentAtk != null)
            GameManager.levelTalentAtk = FixArrayIntServer(_userInfo.levelTalentAtk, GameManager.levelTalentAtk);
        if (_userInfo.levelTalentDef != null)
            GameManager.levelTalentDef = FixArrayIntServer(_userInfo.levelTalentDef, GameManager.levelTalentDef);
        if (_userInfo.levelTalentSupport != null)
            GameManager.levelTalentSupport = FixArrayIntServer(_userInfo.levelTalentSupport, GameManager.levelTalentSupport);
        if (_userInfo.numberPotionSupport != null)
            GameManager.numberPotionSupport = FixArrayIntServer(_userInfo.numberPotionSupport, GameManager.numberPotionSupport);
        if (_userInfo.BonusDailyRewards != null)
            GameManager.BonusDailyRewards = FixArrayIntServer(_userInfo.BonusDailyRewards, GameManager.BonusDailyRewards);
        if (_userInfo.NumberMaterial != null)
            GameManager.NumberMaterial = FixArrayIntServer(_userInfo.NumberMaterial, GameManager.NumberMaterial);
        if (_userInfo.key_worldBoss != null)
            GameManager.key_worldBoss = FixArrayIntServer(_userInfo.key_worldBoss, GameManager.key_worldBoss);
        if (_userInfo.MaterialUpgrade != null)
            GameManager.MaterialUpgrade = FixArrayIntServer(_userInfo.MaterialUpgrade, GameManager.MaterialUpgrade);
        if (_userInfo.MaterialCondition != null)
            GameManager.MaterialCondition = FixArrayIntServer(_userInfo.MaterialCondition, GameManager.MaterialCondition);
        if (_userInfo.MaterialFragment != null)
            GameManager.MaterialFragment = FixArrayIntServer(_userInfo.MaterialFragment, GameManager.MaterialFragment);
        if (_userInfo.key_starEasy != null)
            GameManager.key_starEasy = FixArrayIntServer(_userInfo.key_starEasy, GameManager.key_starEasy);
        if (_userInfo.key_starHard != null)
            GameManager.key_starHard = FixArrayIntServer(_userInfo.key_starHard, GameManager.key_starHard);
        if (_userInfo.key_starHell != null)
            GameManager.key_starHell = FixArrayIntServer(_userInfo.key_starHell, GameManager.key_starHell);
        if (_userInfo.bonusEasy != null)
            GameManager.bonusEasy = FixArrayIntServer(_userInfo.bonusEasy, GameManager.bonusEasy);
        if (_userInfo.bonusHard != null)
            GameManager.bonusHard = FixArrayIntServer(_userInfo.bonusHard, GameManager.bonusHard);
        if (_userInfo.bonusHell != null)
            GameManager.bonusHell = FixArrayIntServer(_userInfo.bonusHell, GameManager.bonusHell);
        if (_userInfo.countBonusStageEasy != null)
            GameManager.countBonusStageEasy = FixArrayIntServer(_userInfo.countBonusStageEasy, GameManager.countBonusStageEasy);
        if (_userInfo.countBonusStageHard != null)
            GameManager.countBonusStageHard = FixArrayIntServer(_userInfo.countBonusStageHard, GameManager.countBonusStageHard);
        if (_userInfo.countBonusStageHell != null)
            GameManager.countBonusStageHell = FixArrayIntServer(_userInfo.countBonusStageHell, GameManager.countBonusStageHell);
        // A field that is null in the save is skipped throughout this block, so GameManager keeps
        // the array it already holds for that field.
        if (_userInfo.BonusEvent != null)
            GameManager.BonusEvent = FixArrayIntServer(_userInfo.BonusEvent, GameManager.BonusEvent);
    }

    //Nếu version có thêm data mới thì sẽ khởi tạo nó trước khi có data lưu
    public static int[] FixArrayIntServer(int[] arrayServer, int[] arraySource)
    {
        // Copies the saved array into a list that can grow. arrayServer must not be null, because
        // ToList would throw; ParseUserData checks for null before each call.
        List<int> listIntServer = arrayServer.ToList();
        // The current array's trailing elements are appended only when it is longer than the saved
        // one, and a longer saved array is returned whole with nothing cut. For example, saved {5,
        // 7} with current {0, 0, 3, 4} gives {5, 7, 3, 4}, and saved {5, 7, 9} with current {0, 0}
        // gives {5, 7, 9}. An empty saved array yields a copy of the current one.
        if (arraySource.Length > listIntServer.Count)
        {
            for (int i = listIntServer.Count; i < arraySource.Length; i++)
            {
                listIntServer.Add(arraySource[i]);
            }
        }
        // Returns a new array, so the result shares no storage with either input.
        return listIntServer.ToArray();
    }

    //Nếu version có thêm data mới thì sẽ khởi tạo nó trước khi có data lưu
    public static ObscuredInt[] FixArrayIntServer(int[] arrayServer, ObscuredInt[] arraySource)
    {
        // Does the same merge as the int[] overload, but the result holds ObscuredInt values so it
        // can be assigned straight back to ObscuredInt[] fields.
        List<ObscuredInt> listIntServer = new List<ObscuredInt>();
        for (int i = 0; i < arrayServer.Length; i++)
        {
            // Each saved int is turned into an ObscuredInt by that type's implicit conversion from
            // int as it is added.
            listIntServer.Add(arrayServer[i]);
        }
        // arraySource must not be null here either, because its Length is read. Its elements are
        // already ObscuredInt, so the padding copies them over unchanged.
        if (arraySource.Length > listIntServer.Count)
        {
            for (int i = listIntServer.Count; i < arraySource.Length; i++)
            {
                listIntServer.Add(arraySource[i]);
            }
        }
        // The first arrayServer.Length entries of the returned array come from the save; any
        // entries after those come from the tail of arraySource.
        return listIntServer.ToArray();
    }

}
