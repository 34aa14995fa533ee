/*
 * Runs the shop's resource mines: gold and energy refill on a fixed four-hour cycle, while the
 * soul, small gem and big gem mines pay once a day for a limited number of days. Those days are
 * bought with gems or through an in-app purchase. OnEnable rebuilds every countdown from
 * timestamps saved in GameManager, then a one-second repeating tick counts them down, unlocks each
 * collect button at zero and fills its progress image. A collect press runs a time-cheat check in
 * a coroutine before ReceiveBonus pays out, restarts the timer and saves a new timestamp. The
 * isReceiving flag is shared by all five collect buttons, so only one collection can be in
 * progress at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;
using System.Globalization;

public class ShopFacility : MonoBehaviour
{
    public Text _textTimeGold, _textTimeEnergy, _textTimeSoul, _textTimeSmallGem, _textTimeBigGem, _textDaySoul, _textDaySmallGem, _textDayBigGem;
    public GameObject InActiveBigGem, ActiveBigGem;
    public GameObject InActiveSmallGem, ActiveSmallGem;
    public GameObject InActiveSoul, ActiveSoul;
    public GameObject InfoBuy;
    public GameObject _pointRedSoul, _pointRedBigGem, _pointRedSmallGem, _pointRedGold, _pointRedEnergy;
    public Image ClipTimeGold, ClipTimeEnergy, ClipTimeSoul, ClipTimeSmallGem, ClipTimeBigGem;
    public Image btnReceiveGold, btnReceiveEnergy, btnReceiveSoul, btnReceiveSmallGem, btnReceiveBigGem;
    /// <summary>
    /// Seconds left until gold or energy can be collected, where 14400 is a four-hour cycle. The
    /// values are held in the anti-cheat library's obscured form in memory.
    /// </summary>
    private ObscuredInt timeCDGold = 14400, timeCDEnergy = 14400;
    /// <summary>
    /// Set by SetSoulMine and its two siblings when the matching mine still has days left;
    /// RunTimeSingle only counts down the mines whose flag is on.
    /// </summary>
    private bool isTimeSoul, isTimeSmallGem, isTimeBigGem;
    private System.DateTime Timenow;
    /// <summary>
    /// Countdowns in seconds for the three day-limited mines, each measured against an 86400-second
    /// day.
    /// </summary>
    private ObscuredInt _timeCDSmallGem, _timeCDBigGem, _timeCDSoul, _daySmallGem, _dayBigGem, _daySoul;
    /// <summary>
    /// Facility chosen in the buy panel: 0 soul, 1 small gem, 2 big gem, which are also the indexes
    /// into _priceFacility, _nameFacility and allFacility.
    /// </summary>
    private ObscuredInt _typeBoard;
    private bool isReceiveGold, isReceiveEnergy, isReceiveSmallGem, isReceiveBigGem, isReceiveSoul;
    public Material gray;
    public SystemShopController _systemShop;
    /// <summary>
    /// isReceiving blocks further collect presses while a check is pending; isTimeCheating holds
    /// the result of the last time check.
    /// </summary>
    private bool isReceiving, isTimeCheating;
    /// <summary>
    /// Only index 0 is displayed, for the soul mine paid in gems; SetInfoBuy uses store prices for
    /// the other two.
    /// </summary>
    private string[] _priceFacility = new string[]{ " 500", " 4.99", " 9.99" };
    public Text _txtSmallGem, _txtBigGem;
    private string[] _nameFacility = new string[] { "Soul", "SmallGem", "BigGem" };
    public GameObject[] allFacility;
    public GameObject gem;
    public Text _textDesFacility , _textNameFacility, _textPriceFacility;

    /// <summary>
    /// The order matters: countdowns are rebuilt in SetDayAll before the ticker starts, so its
    /// first tick works on fresh values. isReceiving is cleared because a collection coroutine does
    /// not survive the object being deactivated.
    /// </summary>
    void OnEnable()
    {
        // The store's localized price string for the small gem mining product goes into the label
        // as it is.
        _txtSmallGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.gem.mining").metadata.localizedPriceString));
        _txtBigGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.gem.mining").metadata.localizedPriceString));
        isReceiving = false;
        SetDayAll();
        RunTimeInvoke();
        SetSoulMine();
        SetSmallGemMine();
        SetBigGemMine();
    }
    private void SetDayAll()
    {
        // Each countdown equals the cycle length minus the time elapsed since the saved timestamp,
        // built from the TimeSpan's days, hours, minutes and seconds.
        Timenow = System.DateTime.Now;
        System.DateTime saveTimeOut = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeGoldMine));
        System.TimeSpan different = Timenow.Subtract(saveTimeOut);
        // For example, a last collection 1h 30m 20s ago gives 14400 - 20 - 1800 - 3600 = 8980
        // seconds left. Anything over four hours gives zero or less, which shows the red dot; the
        // first tick then clamps the value to 0 and enables the button.
        timeCDGold = 14400 - different.Seconds - 60 * different.Minutes - 3600 * different.Hours - different.Days * 86400;
        if (timeCDGold <= 0)
        {
            _pointRedGold.SetActive(true);
        }
        else
        {
            _pointRedGold.SetActive(false);
        }
        System.DateTime saveTimeOutEnergy = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeEnergyMine));
        System.TimeSpan differentEnergy = Timenow.Subtract(saveTimeOutEnergy);
        timeCDEnergy = 14400 - differentEnergy.Seconds - 60 * differentEnergy.Minutes - 3600 * differentEnergy.Hours - differentEnergy.Days * 86400;
        if (timeCDEnergy <= 0)
        {
            _pointRedEnergy.SetActive(true);
        }
        else
        {
            _pointRedEnergy.SetActive(false);
        }
        // Day-limited mines are recomputed only while days remain and no clock tampering is
        // flagged; otherwise their countdown keeps its earlier value.
        if (GameManager._saveTimeReceiveSmallGemMine > 0 && !DetectedCheatController.isCheatTime)
        {
            System.DateTime saveTimeSmallGem = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeSmallGemMine));
            System.TimeSpan differentSmallGem = Timenow.Subtract(saveTimeSmallGem);
            // The formula is the same but over a day: a collection 25 hours ago gives 86400 - 3600
            // - 86400 = -3600, so the red dot shows.
            _timeCDSmallGem = 86400 - differentSmallGem.Seconds - 60 * differentSmallGem.Minutes - 3600 * differentSmallGem.Hours - differentSmallGem.Days * 86400;
            if (_timeCDSmallGem <= 0)
            {
                _pointRedSmallGem.SetActive(true);
            }
            else
            {
                _pointRedSmallGem.SetActive(false);
            }
            // Shows the remaining day count kept in _saveTimeReceiveSmallGemMine, which SetTextDay
            // clamps at zero.
            SetTextDay(_textDaySmallGem, GameManager._saveTimeReceiveSmallGemMine);
        }
        if (GameManager._saveTimeReceiveBigGemMine > 0 && !DetectedCheatController.isCheatTime)
        {
            System.DateTime saveTimeBigGem = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeBigGemMine));
            System.TimeSpan differentBigGem = Timenow.Subtract(saveTimeBigGem);
            _timeCDBigGem = 86400 - differentBigGem.Seconds - 60 * differentBigGem.Minutes - 3600 * differentBigGem.Hours - differentBigGem.Days * 86400;
            if (_timeCDBigGem <= 0)
            {
                _pointRedBigGem.SetActive(true);
            }
            else
            {
                _pointRedBigGem.SetActive(false);
            }
            SetTextDay(_textDayBigGem, GameManager._saveTimeReceiveBigGemMine);
        }
        if (GameManager._saveTimeReceiveSoul > 0 && !DetectedCheatController.isCheatTime)
        {
            System.DateTime saveTimeSoul = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeSoulMine));
            System.TimeSpan differentSoul = Timenow.Subtract(saveTimeSoul);
            _timeCDSoul = 86400 - differentSoul.Seconds - 60 * differentSoul.Minutes - 3600 * differentSoul.Hours - differentSoul.Days * 86400;
            if (_timeCDSoul <= 0)
            {
                _pointRedSoul.SetActive(true);
            }
            else
            {
                _pointRedSoul.SetActive(false);
            }
            SetTextDay(_textDaySoul, GameManager._saveTimeReceiveSoul);
        }
    }
    /// <summary>
    /// Repeats the panel setup; on first activation OnEnable has already run before Start.
    /// </summary>
    void Start()
    {
        SetSoulMine();
        SetSmallGemMine();
        SetBigGemMine();
    }
    private void RunTimeInvoke()
    {
        // Cancelling first means repeated enables cannot stack a second one-second ticker, which
        // would make every countdown run twice as fast.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0f, 1f);
    }
    /// <summary>
    /// Runs once a second. For each active timer it decrements, and at zero it clamps the value,
    /// sets the ready flag and restores the button's material and raycasts. Above zero the button
    /// stays gray and ignores clicks. The ready flags are only set to true here and are cleared by
    /// ReceiveBonus.
    /// </summary>
    private void RunTimeSingle()
    {      
        timeCDGold--;
        if (timeCDGold <= 0)
        {
            timeCDGold = 0;
            isReceiveGold = true;
            btnReceiveGold.material = null;
            btnReceiveGold.raycastTarget = true;
        }
        else
        {
            btnReceiveGold.material = gray;
            btnReceiveGold.raycastTarget = false;
        }
        SetClipGold();
        SetTextTime(_textTimeGold, timeCDGold);
        timeCDEnergy--;
        if (timeCDEnergy <= 0)
        {
            timeCDEnergy = 0;
            isReceiveEnergy = true;
            btnReceiveEnergy.material = null;
            btnReceiveEnergy.raycastTarget = true;
        }
        else
        {
            btnReceiveEnergy.material = gray;
            btnReceiveEnergy.raycastTarget = false;
        }
        SetClipEnergy();
        SetTextTime(_textTimeEnergy, timeCDEnergy);
        if (isTimeSmallGem)
        {
            _timeCDSmallGem--;
            if (_timeCDSmallGem <= 0)
            {
                _timeCDSmallGem = 0;
                isReceiveSmallGem = true;
                btnReceiveSmallGem.material = null;
                btnReceiveSmallGem.raycastTarget = true;
            }
            else
            {
                btnReceiveSmallGem.material = gray;
                btnReceiveSmallGem.raycastTarget = false;
            }
            SetClipGem();
            SetTextTime(_textTimeSmallGem, _timeCDSmallGem);
        }
        if (isTimeBigGem)
        {
            _timeCDBigGem--;
            if (_timeCDBigGem <= 0)
            {
                _timeCDBigGem = 0;
                isReceiveBigGem = true;
                btnReceiveBigGem.material = null;
                btnReceiveBigGem.raycastTarget = true;
            }
            else
            {
                btnReceiveBigGem.material = gray;
                btnReceiveBigGem.raycastTarget = false;
            }
            SetClipBigGem();
            SetTextTime(_textTimeBigGem, _timeCDBigGem);
        }
        if (isTimeSoul)
        {
            _timeCDSoul--;
            if (_timeCDSoul <= 0)
            {
                _timeCDSoul = 0;
                isReceiveSoul = true;
                btnReceiveSoul.material = null;
                btnReceiveSoul.raycastTarget = true;
            }
            else
            {
                btnReceiveSoul.material = gray;
                btnReceiveSoul.raycastTarget = false;
            }
            SetClipSoul();
            SetTextTime(_textTimeSoul, _timeCDSoul);
        }
    }
    private void SetClipGold()
    {
        // The fill is the fraction of the cycle that has elapsed: with 8980 seconds left it is 1 -
        // 8980/14400 ≈ 0.38. The float divisor avoids integer division.
        ClipTimeGold.fillAmount = 1 - (timeCDGold / 14400f);
    }
    private void SetClipEnergy()
    {
        ClipTimeEnergy.fillAmount = 1 - (timeCDEnergy / 14400f);
    }
    private void SetClipGem()
    {
        // The fill is the elapsed fraction of a 24-hour day, for example 0.5 with 43200 seconds
        // left.
        ClipTimeSmallGem.fillAmount = 1 - (_timeCDSmallGem / 86400f);
    }
    private void SetClipBigGem()
    {
        ClipTimeBigGem.fillAmount = 1 - (_timeCDBigGem / 86400f);
    }
    private void SetClipSoul()
    {
        ClipTimeSoul.fillAmount = 1 - (_timeCDSoul / 86400f);
    }
    /// <summary>
    /// Formats seconds as H:MM:SS with unbounded hours: 8980 gives 2 hours, 149 % 60 = 29 minutes
    /// and 40 seconds, shown as "2:29:40".
    /// </summary>
    private void SetTextTime(Text _textTime, int timeCD)
    {
        int seconds = timeCD % 60;
        int minutes = (timeCD / 60) % 60;
        int hours = timeCD / 3600;
        _textTime.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
    }
    /// <summary>
    /// Each collect handler passes its ReceiveBonus type: 0 gold, 1 energy, 3 small gem, 4 big gem,
    /// and 2 for soul further down. The red dot is cleared even when the press is ignored.
    /// </summary>
    public void OnclickReceiveGold()
    {
        if (isReceiveGold && !isReceiving)
        {
            StartCoroutine(CheckCheat(0));
            isReceiving = true;
        }
        _pointRedGold.SetActive(false);
    }
    public void OnclickReceiveEnergy()
    {
        if (isReceiveEnergy && !isReceiving)
        {
            StartCoroutine(CheckCheat(1));
            isReceiving = true;
        }
        _pointRedEnergy.SetActive(false);
    }
    public void OnclickReceiveGemSmall()
    {
        if (isReceiveSmallGem && !isReceiving)
        {
            StartCoroutine(CheckCheat(3));
            isReceiving = true;
        }
        _pointRedSmallGem.SetActive(false);
    }
    public void OnclickReceiveGemBig()
    {
        if (isReceiveBigGem && !isReceiving)
        {
            StartCoroutine(CheckCheat(4));
            isReceiving = true;
        }
        _pointRedBigGem.SetActive(false);
    }
    /// <summary>
    /// The info indexes differ from the collect types: 0 soul, 1 small gem, 2 big gem, 3 gold, 4
    /// energy. Any other value shows nothing.
    /// </summary>
    public void ShowInfoFacility(int type)
    {
        switch (type)
        {
            case 0:
                GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_Soul"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_SoulMine"), _systemShop.transform.root);
                break;
            case 1:
                GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_SmallGem"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_GemTree"), _systemShop.transform.root);
                break;
            case 2:
                GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_BigGem"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_GemMine"), _systemShop.transform.root);
                break;
            case 3:
                GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_Gold"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_GoldMine"), _systemShop.transform.root);
                break;
            case 4:
                GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_Energy"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_EnergyFactory"), _systemShop.transform.root);
                break;
        }
    }
    public void OnclickReceiveSoul()
    {
        if (isReceiveSoul && !isReceiving)
        {
            StartCoroutine(CheckCheat(2));
            isReceiving = true;
        }
        _pointRedSoul.SetActive(false);
    }
    /// <summary>
    /// _saveTimeReceiveSoul serves as the number of collection days left: at zero or below the
    /// timer stops and the inactive object is shown instead of the active one.
    /// </summary>
    private void SetSoulMine()
    {
        if (GameManager._saveTimeReceiveSoul <= 0)
        {
            isTimeSoul = false;
            ActiveSoul.SetActive(false);
            InActiveSoul.SetActive(true);
        }
        else
        {
            isTimeSoul = true;
            ActiveSoul.SetActive(true);
            InActiveSoul.SetActive(false);
        }
    }
    private void SetSmallGemMine()
    {
        if (GameManager._saveTimeReceiveSmallGemMine <= 0)
        {
            isTimeSmallGem = false;
            ActiveSmallGem.SetActive(false);
            InActiveSmallGem.SetActive(true);
        }
        else
        {
            isTimeSmallGem = true;
            ActiveSmallGem.SetActive(true);
            InActiveSmallGem.SetActive(false);
        }
    }
    private void SetBigGemMine()
    {
        if (GameManager._saveTimeReceiveBigGemMine <= 0)
        {
            isTimeBigGem = false;
            ActiveBigGem.SetActive(false);
            InActiveBigGem.SetActive(true);
        }
        else
        {
            isTimeBigGem = true;
            ActiveBigGem.SetActive(true);
            InActiveBigGem.SetActive(false);
        }
    }
    /// <summary>
    /// Called by the buy buttons with 0 to 2; OnclickOK later acts on the same stored value.
    /// </summary>
    public void OnclickBuyFacility(int typeBoard)
    {
        _typeBoard = typeBoard;
        InfoBuy.SetActive(true);
        SetInfoBuy();
    }
    /// <summary>
    /// Waits for the time check and pays out only if it passes. On failure it clears isReceiving
    /// and shows a notice. The shop's red-point refresh runs in both cases.
    /// </summary>
    private IEnumerator CheckCheat(int _type)
    {
        yield return CheckTimeCheat();
        if (!isTimeCheating)
        {
            ReceiveBonus(_type);
        }
        else
        {
            isReceiving = false;
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/CannotToSever"), 1, 0, _systemShop.pointParent);
        }
        _systemShop.CheckPointRed();
    }
    private IEnumerator CheckTimeCheat()
    {
        // A forced check runs only if the detector exists and is not already checking. Otherwise
        // nothing is checked and isTimeCheating keeps its previous result.
        if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null && !CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            yield return CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.ForceCheckEnumerator();
            // The detector is read again after the wait, and its absence is treated as cheating.
            if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null)
            {
                if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.LastError != CodeStage.AntiCheat.Detectors.TimeCheatingDetector.ErrorKind.None)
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
    /// <summary>
    /// Gold and energy restart their four-hour cycle and save the current time as a DateTime binary
    /// string, the format SetDayAll reads back. Each day-limited mine spends one day: with 7 days
    /// left a collection leaves 6 and the next one opens 24 hours later.
    /// </summary>
    private void ReceiveBonus(int _type)
    {
        switch (_type)
        {
            case 0:
                GameManager.totalCoin += 1000;
                timeCDGold = 14400;
                GameManager._saveTimeGoldMine = System.DateTime.Now.ToBinary().ToString();
                isReceiveGold = false;
                ShowNotificeReward(5, 0);
                break;
            case 1:
                GameManager.totalEnergy += 4;
                timeCDEnergy = 14400;
                GameManager._saveTimeEnergyMine = System.DateTime.Now.ToBinary().ToString();
                isReceiveEnergy = false;
                ShowNotificeReward(5, 4);
                break;
            case 2:
                GameManager.totalStone += 100;
                _timeCDSoul = 86400;
                // The count is decremented before SetSoulMine, so collecting on the last day
                // switches the timer off at once.
                GameManager._saveTimeReceiveSoul--;
                SetSoulMine();
                SetTimeNewSoul();
                SetTextDay(_textDaySoul, GameManager._saveTimeReceiveSoul);
                isReceiveSoul = false;
                ShowNotificeReward(5, 1);
                break;
            case 3:
                GameManager.totalGem += 40;
                _timeCDSmallGem = 86400;
                GameManager._saveTimeReceiveSmallGemMine--;
                SetSmallGemMine();
                SetTimeNewSmallGem();
                SetTextDay(_textDaySmallGem, GameManager._saveTimeReceiveSmallGemMine);
                isReceiveSmallGem = false;
                ShowNotificeReward(5, 2);
                break;
            case 4:
                GameManager.totalGem += 100;
                _timeCDBigGem = 86400;
                GameManager._saveTimeReceiveBigGemMine--;
                SetBigGemMine();
                SetTimeNewBigGem();
                SetTextDay(_textDayBigGem, GameManager._saveTimeReceiveBigGemMine);
                isReceiveBigGem = false;
                ShowNotificeReward(5, 3);
                break;
        }
        // For every type, including unknown ones, isReceiving is cleared and the mission event
        // fires.
        isReceiving = false;
        EventManager.TriggerEvent("MissionSystem", 1007, 1);
    }
    private void SetTimeNewSoul()
    {
        GameManager._saveTimeSoulMine = System.DateTime.Now.ToBinary().ToString();
    }
    private void SetTimeNewSmallGem()
    {
        GameManager._saveTimeSmallGemMine = System.DateTime.Now.ToBinary().ToString();
    }
    private void SetTimeNewBigGem()
    {
        GameManager._saveTimeBigGemMine = System.DateTime.Now.ToBinary().ToString();
    }
    /// <summary>
    /// Negative counts are shown as 0.
    /// </summary>
    private void SetTextDay(Text textDay, int _day)
    {
        if (_day < 0) _day = 0;
        textDay.text = _day.ToString();
    }
    public void OnclickNo()
    {
        InfoBuy.SetActive(false);
    }
    /// <summary>
    /// For the soul mine with 650 gems: 150 gems remain, 300 stone is added, 7 days are granted and
    /// the first collection opens after 24 hours. Below 500 gems only a notice appears and nothing
    /// is charged. Cases 1 and 2 only start a store purchase. The panel closes in every case.
    /// </summary>
    public void OnclickOK()
    {
        switch ((int)_typeBoard)
        {
            case 0:
                if (GameManager.totalGem >= 500)
                {
                    GameManager.totalGem -= 500;
                    GameManager.progressSpendGemEvent += 500;
                    GameManager.totalStone += 300;
                    ShowNotificeReward(6, 0);
                    // Assigns rather than adds, so buying while days remain resets the count to 7.
                    GameManager._saveTimeReceiveSoul = 7;
                    GameManager._saveTimeSoulMine = System.DateTime.Now.ToBinary().ToString();
                    _timeCDSoul = 86400;
                    SetSoulMine();
                    SetTextDay(_textDaySoul, GameManager._saveTimeReceiveSoul);

                }
                else
                {
                    _systemShop.ShowNotifice(13, 0);
                }
                break;
            case 1:
                InappController.Buy("com.mirorex.legend.guardians.small.gem.mining");
                break;
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.big.gem.mining");
                break;
        }
        InfoBuy.SetActive(false);
    }
    /// <summary>
    /// Only reads GameManager's day count, so that count must already be set for the mine to show
    /// as active and start ticking.
    /// </summary>
    public void BuySmallMiningSuccess()
    {
        ShowNotificeReward(6, 1);
        _timeCDSmallGem = 86400;
        SetSmallGemMine();
        SetTextDay(_textDaySmallGem, GameManager._saveTimeReceiveSmallGemMine);
    }
    public void BuyBigMiningSuccess()
    {
        ShowNotificeReward(6, 2);
        _timeCDBigGem = 86400;
        SetBigGemMine();
        SetTextDay(_textDayBigGem, GameManager._saveTimeReceiveBigGemMine);
    }
    /// <summary>
    /// Shows only the allFacility entry at _typeBoard, and the gem icon only for the soul mine,
    /// which costs gems. _typeBoard must be 0 to 2 to index _priceFacility and _nameFacility.
    /// </summary>
    void SetInfoBuy()
    {
        for (int i = 0; i < allFacility.Length; i++)
        {
            if (i == _typeBoard)
            {
                allFacility[i].SetActive(true);
            }
            else
            {
                allFacility[i].SetActive(false);
            }
        }
        if (_typeBoard == 0)
        {
            gem.SetActive(true);
        }
        else
        {
            gem.SetActive(false);
        }
        if (_typeBoard == 0)
        {
            // The _priceFacility entries already begin with a space, so no separator is added
            // here, unlike the store-price branch.
            _textPriceFacility.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + _priceFacility[_typeBoard];
        }
        else
        {
            // The small gem price is fetched first and replaced by the big gem price when the
            // index is 2.
            string price = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.gem.mining").metadata.localizedPriceString));
            if (_typeBoard == 2)
            {
                price = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.gem.mining").metadata.localizedPriceString));
            }
            _textPriceFacility.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + price;
        }
        // Localization keys are built from _nameFacility; for example, index 1 gives
        // "UIText/txt_desFacility_SmallGem".
        _textDesFacility.text = I2.Loc.ScriptLocalization.Get("UIText/txt_desFacility_" + _nameFacility[_typeBoard]);
        _textNameFacility.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleFacility_" + _nameFacility[_typeBoard]);
    }
    /// <summary>
    /// Loads and instantiates the NotificeReward prefab from Resources on each call, then hands it
    /// to the shop to parent. The calls here pass 5 for collections and 6 for purchases.
    /// </summary>
    private void ShowNotificeReward(int typeReward, int idReward)
    {
        GameObject rewardParent = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        rewardParent.GetComponent<NotificeReward>().SetReward(typeReward, idReward, 0, 0, string.Empty);
        _systemShop.SetChild(rewardParent);
    }
}
