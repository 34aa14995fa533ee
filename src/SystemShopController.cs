/*
 * Runs the main shop panel: tabs, gem packs bought through in-app purchase, energy bought with
 * coin or gem, and a grid of random refresh items. The refresh items are rolled by
 * InstanceItemBonusSLL through getIdType and SetPriceandTypeShop, stored in
 * DataController.ListItemRefresh and shown by the ItemShop slots. On Start, a coroutine checks for
 * time cheating, catches up on refreshes missed while away, and starts a one-second countdown that
 * rolls new items every four hours. Currency texts and store prices are rewritten every frame, and
 * a red dot marks facility rewards that are ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.Detectors;

public class SystemShopController : MonoBehaviour
{
    public Image[] BtnAll;
    public GameObject[] systemAll;
    public GameObject InfoBuyEnergy;
    public GameObject[] imgPriceEnergy;
    public GameObject[] bonusFirstPurChase;
    public Button btnFacility;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] priceGem = { 100, 550, 1200, 2600, 7000, 15000 };
    /// <summary>
    /// Indexed by _idEnergy in parallel with numberEnergyBuy: entries 0–1 are coin prices, 2–5 are
    /// gem prices, e.g. index 1 costs 7200 coin for 10 energy.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] priceBuyEnergy = { 800, 7200, 200, 250, 400, 700 };
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] numberEnergyBuy = { 1, 10, 20, 30, 50, 100 };
    public RectTransform board;
    public Transform pointParent;
    public MainController _Main;
    public int typeClickShop;
    /// <summary>
    /// Seconds left until the next item refresh. 14400 is four hours.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt timeCD = 3600 * 4;
    int typeShop, randomType, randomLevelID;
    /// <summary>
    /// Scratch values for the item being rolled: idPrice 0 means a coin price and 1 a gem price,
    /// and valuePrice is the final price.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idPrice, valuePrice;
    int idType;
    int numberShop;
    public Sprite[] spriteBonus;
    public Sprite[] spriteBg;
    public Sprite[] spriteBtn;
    public ItemShop[] itemS;
    private ItemsRefresh itemRf;
    public SetDataItemsInGame _SetIt;
    public Text textTime;
    public Text textCoin, textSoulStone, textGem, textEnergy;
    public Text _txtPriceGem1, _txtPriceGem2, _txtPriceGem3, _txtPriceGem4, _txtPriceGem5, _txtPriceGem6;
    public GameObject _pointRedFacility;
    DateTime Timenow;
    int _idEnergy;
    int randomIdType;
    public void ShowInfoItem(int id)
    {
        GameObject pa = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        pa.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0, false);
    }
    IEnumerator CheckShopCountDown()
    {
        yield return CheckTimeCheat();
        // The countdown only starts after tutorial step 3 and when no time cheat is flagged.
        if ((int)GameManager.Tutorial > 3 && !DetectedCheatController.isCheatTime)
        {
            Timenow = DateTime.Now;
            DateTime btime = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeItemShop));
            TimeSpan diffTime = Timenow - btime;
            // Example: 9 h 30 min since the saved time triggers one refresh, moves the saved time
            // forward by 8 h, and sets timeCD to 14400 − (1·3600 + 30·60) = 9000 s.
            int Dif = diffTime.Hours;
            // Several missed four-hour periods still give a single reroll here.
            if (diffTime.Hours >= 4 || diffTime.Days > 0)
            {
                Onclickrefresh();
            }
            // Whole four-hour blocks plus whole days are added to the saved time, so refreshes
            // stay aligned to the original schedule rather than to now.
            TimeSpan timeHour = TimeSpan.FromHours(diffTime.Hours / 4 * 4);
            TimeSpan timeDay = TimeSpan.FromDays(diffTime.Days);
            GameManager._saveTimeItemShop = (btime + timeHour + timeDay).ToBinary().ToString();
            timeCD = 3600 * 4 - ((diffTime.Hours % 4) * 3600 + diffTime.Minutes * 60 + diffTime.Seconds);
            RunTimeInvokeShop();
        }
    }
    IEnumerator CheckTimeCheat()
    {
        // The check runs only when a detector exists and is idle. Otherwise isCheatTime keeps its
        // previous value.
        if (TimeCheatingDetector.Instance != null && !TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            yield return TimeCheatingDetector.Instance.ForceCheckEnumerator();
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
                // If the detector disappears during the check, the time is treated as cheated,
                // which stops the shop countdown.
                DetectedCheatController.isCheatTime = true;
            }
        }

    }
    void SetFirstPurchase()
    {
        for (int i = 0; i < bonusFirstPurChase.Length; i++)
        {
            // A badge stays visible while the matching FistBonusGem entry is 0 or less. The loop
            // runs over bonusFirstPurChase, so FistBonusGem needs at least as many entries.
            if ((int)GameManager.FistBonusGem[i] <= 0)
            {
                bonusFirstPurChase[i].SetActive(true);
            }
            else
            {
                bonusFirstPurChase[i].SetActive(false);
            }
        }
    }
    private void Start()
    {
        AnimStart();
        // Opens the tab given by typeClickShop before the item grid and countdown are set up.
        OnclickBtnAllShop(typeClickShop);
        checkItemRefreshStart();
        SetFirstPurchase();
        SettextGemCoin();
        CheckPointRed();
        StartCoroutine(CheckShopCountDown());
    }
    public void CheckPointRed()
    {
        // Cleared first, then any ready mine turns it back on, so the dot shows when at least one
        // reward is due.
        _pointRedFacility.SetActive(false);
        int timeReceiveCoin = 4 * 3600;
        int timeReceiveEnergy = 4 * 3600;
        int timeReceiveSmallGem = 24 * 3600;
        int timeReceiveBigGem = 24 * 3600;
        DateTime bTime = DateTime.Now;
        DateTime dTimeGoldMine = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeGoldMine));
        TimeSpan diffTime = bTime - dTimeGoldMine;
        // Seconds left out of four hours, using days, hours, minutes and seconds of the gap.
        // Example: 3 h 59 min elapsed leaves 60, so no dot. Any gap of four hours or more gives 0
        // or less.
        timeReceiveCoin = 14400 - diffTime.Seconds - (60 * diffTime.Minutes) - (3600 * diffTime.Hours) - (diffTime.Days * 86400);
        if (timeReceiveCoin <= 0)
        {
            _pointRedFacility.SetActive(true);
        }
        DateTime dTimeEnergyMine = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeEnergyMine));
        TimeSpan diffTimeEnergyMine = bTime - dTimeEnergyMine;
        timeReceiveEnergy = 14400 - diffTimeEnergyMine.Seconds - (60 * diffTimeEnergyMine.Minutes) - (3600 * diffTimeEnergyMine.Hours) - (diffTimeEnergyMine.Days * 86400);
        if (timeReceiveEnergy <= 0)
        {
            _pointRedFacility.SetActive(true);
        }
        // The gem and soul timers count only when their receive flag is above 0, and they use a
        // 24-hour period.
        if ((int)GameManager._saveTimeReceiveSmallGemMine > 0)
        {
            DateTime dTimeGemMine = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeSmallGemMine));
            TimeSpan diffTimeGemMine = bTime - dTimeGemMine;
            timeReceiveSmallGem = 86400 - diffTimeGemMine.Seconds - (60 * diffTimeGemMine.Minutes) - (3600 * diffTimeGemMine.Hours) - (diffTimeGemMine.Days * 86400);
            if (timeReceiveSmallGem <= 0)
            {
                _pointRedFacility.SetActive(true);
            }
        }
        if ((int)GameManager._saveTimeReceiveBigGemMine > 0)
        {
            DateTime dTimeBigGemMine = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeBigGemMine));
            TimeSpan diffTimeBigGemMine = bTime - dTimeBigGemMine;
            timeReceiveBigGem = 86400 - diffTimeBigGemMine.Seconds - (60 * diffTimeBigGemMine.Minutes) - (3600 * diffTimeBigGemMine.Hours) - (diffTimeBigGemMine.Days * 86400);
            if (timeReceiveBigGem <= 0)
            {
                _pointRedFacility.SetActive(true);
            }
        }
        if ((int)GameManager._saveTimeReceiveSoul > 0)
        {
            int timeReceiveSoul = 24 * 3600;
            DateTime dTimeSoulMine = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeSoulMine));
            TimeSpan diffTimeSoulMine = bTime - dTimeSoulMine;
            timeReceiveSoul = 86400 - diffTimeSoulMine.Seconds - (60 * diffTimeSoulMine.Minutes) - (3600 * diffTimeSoulMine.Hours) - (diffTimeSoulMine.Days * 86400);
            if (timeReceiveSoul <= 0)
            {
                _pointRedFacility.SetActive(true);
            }
        }
        
    }
    void AnimStart()
    {
        board.DOAnchorPosX(0, 0.5f).SetEase(Ease.OutSine);
    }
    private void Update()
    {
        // Runs every frame, so currency changes made elsewhere show at once.
        SettextGemCoin();
    }
    private void SettextGemCoin()
    {
        // The de-DE culture uses dots as thousands separators, e.g. 15000 becomes "15.000".
        textCoin.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoulStone.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
        textEnergy.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalEnergy);
        // localizedPriceString is already a string, which ignores the n0 specifier, so the store's
        // text is inserted as it is.
        _txtPriceGem1.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.100diamond").metadata.localizedPriceString);
        _txtPriceGem2.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.550diamond").metadata.localizedPriceString);
        _txtPriceGem3.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.1200diamond").metadata.localizedPriceString);
        _txtPriceGem4.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.2600diamond").metadata.localizedPriceString);
        _txtPriceGem5.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.7000diamond").metadata.localizedPriceString);
        _txtPriceGem6.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.15000diamond").metadata.localizedPriceString);
    }
    public void OnclickBtnAllShop(int idBtn)
    {
        for (int i = 0; i < systemAll.Length; i++)
        {
            if (i == idBtn)
            {
                // Tabs 0–4 show selection by swapping the sprite of their BtnAll button. Any later
                // tab is the facility tab, whose button is disabled while selected.
                if (i < 5)
                {
                    BtnAll[i].sprite = spriteBtn[0];
                }
                else
                {
                    btnFacility.interactable = false;
                }
                systemAll[i].SetActive(true);
            }
            else
            {
                if (i < 5)
                {
                    BtnAll[i].sprite = spriteBtn[1];
                }
                else
                {
                    btnFacility.interactable = true;
                }
                systemAll[i].SetActive(false);
            }
        }
    }
    public void OnclickBuyGem(int idGem)
    {
        switch (idGem)
        {
            case 0:
                InappController.Buy("com.mirorex.legend.guardians.100diamond");
                break;
            case 1:
                InappController.Buy("com.mirorex.legend.guardians.550diamond");
                break;
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.1200diamond");
                break;
            case 3:
                InappController.Buy("com.mirorex.legend.guardians.2600diamond");
                break;
            case 4:
                InappController.Buy("com.mirorex.legend.guardians.7000diamond");
                break;
            case 5:
                InappController.Buy("com.mirorex.legend.guardians.15000diamond");
                break;
            default:
                break;
        }
        // This updates the first-purchase badges right after Buy returns.
        SetFirstPurchase();
    }
    public void OnclickBuyEnergy(int idEnergy)
    {
        _idEnergy = idEnergy;
        ShowInfoBuyEnergy();
    }
    void ShowInfoBuyEnergy()
    {
        InfoBuyEnergy.SetActive(true);
    }
    public void OnclickOKBuyEnergy()
    {
        // Ids 0 and 1 are paid in coin, and failure shows toast 6. Higher ids are paid in gem,
        // which also counts toward progressSpendGemEvent, and failure shows toast 13.
        if(_idEnergy < 2)
        {
            if ((int)GameManager.totalCoin >= priceBuyEnergy[_idEnergy])
            {
                GameManager.totalCoin -= priceBuyEnergy[_idEnergy];
                AfterBuyEnergySuccess(numberEnergyBuy[_idEnergy]);
            }
            else
            {
                ShowNotifice(6, 0);
            }
        }
        else
        {
            if ((int)GameManager.totalGem >= priceBuyEnergy[_idEnergy])
            {
                GameManager.totalGem -= priceBuyEnergy[_idEnergy];
                GameManager.progressSpendGemEvent += priceBuyEnergy[_idEnergy];
                AfterBuyEnergySuccess(numberEnergyBuy[_idEnergy]);
            }
            else
            {
                ShowNotifice(13, 0);
            }
        }
        // The confirmation panel closes whether or not the purchase succeeded.
        InfoBuyEnergy.SetActive(false);
    }
    public void OnclickCloseBuyEnergy()
    {
        InfoBuyEnergy.SetActive(false);
    }

    void AfterBuyEnergySuccess(int numberEnergy)
    {
        GameManager.totalEnergy += numberEnergy;
        ShowNotificeReward(1, numberEnergy);
    }
    void checkItemRefreshStart()
    {
        // States 0 and 1 roll a new grid and mark it 2. Otherwise the saved ListItemRefresh is
        // shown by index, which needs at least one stored item per slot.
        if ((int)GameManager.checkItemRefresh == 0 || (int)GameManager.checkItemRefresh == 1)
        {
            InstanceItemBonusSLL();
            GameManager.checkItemRefresh = 2;
        }
        else
        {
            for (int i = 0; i < itemS.Length; i++)
            {
                itemS[i].SetImage(DataController.ListItemRefresh[i]);
            }
        }
    }

    public void ShowUIBuyItem(ItemsRefresh _itRf)
    {
        GameObject pa = Instantiate(Resources.Load("SelectMap/InfoBuyItem")) as GameObject;
        // The dialog gets this controller and the chosen item so it can call back into the shop.
        pa.GetComponent<InfoBuyItem>()._systemShop = GetComponent<SystemShopController>();
        pa.GetComponent<InfoBuyItem>().itemRf = _itRf;
        SetChild(pa);
    }
    public void CheckBtnBuy()
    {
        for (int i = 0; i < itemS.Length; i++)
        {
            itemS[i].SetBtnSoldOut();
        }
    }

    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }


    #region Data Item shop refresh
    void InstanceItemBonusSLL()
    {
        // The list is cleared first and then filled in slot order by getIdType, so list index i
        // matches slot i.
        DataController.ListItemRefresh.Clear();
        for (int i = 0; i < itemS.Length; i++)
        {
            if (i == 0)
            {
                // Random.Range with ints excludes its upper bound, so slot 0 draws 4–8, slot 3
                // draws 19–24 and slot 5 draws 30–35.
                randomIdType = UnityEngine.Random.Range(4, 9);
            }
            else if (i == 1)
            {
                randomIdType = UnityEngine.Random.Range(9, 14);
            }
            else if (i == 2)
            {
                randomIdType = UnityEngine.Random.Range(14, 19);
            }
            else if (i == 3)
            {
                randomIdType = UnityEngine.Random.Range(19, 25);
            }
            else if (i == 4)
            {
                randomIdType = UnityEngine.Random.Range(25, 30);
            }
            else if (i == 5)
            {
                randomIdType = UnityEngine.Random.Range(30, 36);
            }
            else if (i == 11)
            {
                randomIdType = 2;
            }
            else if (i == 6 || i == 9)
            {
                randomIdType = 0;
            }
            else if (i == 7)
            {
                randomIdType = 1;
            }
            else
            {
                // Slots 8, 10 and any index above 11 draw 36–41.
                randomIdType = UnityEngine.Random.Range(36, 42);
            }
            getIdType(randomIdType, i);
        }
    }

    void SetPriceandTypeShop(int _numberShop, int _typeShop, int _idtype, int _priceCoin, int _priceGem)
    {
        numberShop = _numberShop;
        typeShop = _typeShop;
        idType = _idtype;
        // Reads idPrice, so getIdType must set idPrice before calling here.
        if ((int)idPrice == 0)
        {
            valuePrice = _priceCoin;
        }
        else
        {
            valuePrice = _priceGem;
        }
    }
    void getIdType(int _rdId, int i)
    {
        if (_rdId == 0)
        {
            // Roll 0 is always priced in gem, 25 for a stack of 1500. Every other roll picks coin
            // or gem at random.
            idPrice = 1;
            SetPriceandTypeShop(1500, 0, 0, 0, 25);
        }
        else if (_rdId == 1)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(10, 2, 0, 6400, 75);
        }
        else if (_rdId == 2)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(20, 1, 0, 600, 15);
        }
        else if (_rdId >= 4 && _rdId < 9)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            // Rolls 4–35 become type 4 with idType = roll − 4, i.e. 0–31. The base price rises by
            // band, e.g. 200 coin or 6 gem for 4–8.
            SetPriceandTypeShop(2, 4, _rdId - 4, 200, 6);
        }
        else if (_rdId >= 9 && _rdId < 14)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 4, _rdId - 4, 300, 8);
        }
        else if (_rdId >= 14 && _rdId < 19)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 4, _rdId - 4, 380, 10);
        }
        else if (_rdId >= 19 && _rdId < 25)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 4, _rdId - 4, 500, 14);
        }
        else if (_rdId >= 25 && _rdId < 30)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 4, _rdId - 4, 650, 18);
        }
        else if (_rdId >= 30 && _rdId < 36)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 4, _rdId - 4, 1000, 25);
        }
        else if (_rdId == 36)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            // Rolls 36–41 become type 5 with idType 0–5, each with its own count and prices.
            SetPriceandTypeShop(2, 5, 0, 2400, 30);
        }
        else if (_rdId == 37)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 5, 1, 1600, 20);
        }
        else if (_rdId == 38)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(2, 5, 2, 3000, 40);
        }
        else if (_rdId == 39)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(1, 5, 3, 4800, 60);
        }
        else if (_rdId == 40)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(1, 5, 4, 3200, 40);
        }
        else if (_rdId == 41)
        {
            idPrice = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)UnityEngine.Random.Range(0, 2);
            SetPriceandTypeShop(1, 5, 5, 6400, 80);
        }
        // Adds ±5% jitter with integer division, e.g. 200 coin × 97 / 100 = 194.
        int rdPriceItemRefresh = UnityEngine.Random.Range(95, 106);
        valuePrice = valuePrice * rdPriceItemRefresh / 100;
        // Uses the roll stored by InstanceItemBonusSLL. Only rolls 0–2 also scale the quantity,
        // e.g. 1500 × 105 / 100 = 1575.
        if (randomIdType < 3)
        {
            numberShop = numberShop * rdPriceItemRefresh / 100;
        }
        // Only the type, amount, item id, price kind and price are filled in. Every other field is
        // 0 or "0".
        itemRf = ItemsRefresh.Create(0, typeShop, numberShop, idType, 0, 0, 0, 0, 0, 0, 0, "0", 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f, 0f, 0f, "0", "0", 0, 0, 0, 0, 0, 0, idPrice, valuePrice);
        DataController.ListItemRefresh.Add(itemRf);
        itemS[i].SetImage(itemRf);
    }
    public void Onclickrefresh()
    {
        InstanceItemBonusSLL();
    }
    private bool checkCountItem()
    {
        // True when more than 37 bag items have isUse equal to −1.
        bool check = false;
        int a = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if ((int)DataController.ItemBags[i].isUse == -1)
            {
                a++;
            }
        }
        if (a > 37)
        {
            check = true;
        }
        return check;
    }
    void RunTimeInvokeShop()
    {
        // Cancelling first keeps repeated calls from stacking several one-second timers.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0, 1f);
    }
    void RunTimeSingle()
    {
        timeCD--;
        if (timeCD <= 0)
        {
            timeCD = 3600 * 4;
            // The saved time moves forward by exactly four hours, not to now, so it stays on the
            // same schedule that CheckShopCountDown catches up on.
            System.TimeSpan timeSpan4Hours = new System.TimeSpan(4, 0, 0);
            DateTime main = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeItemShop));
            GameManager._saveTimeItemShop = (main + timeSpan4Hours).ToBinary().ToString();
            Onclickrefresh();
        }
        SetTextTimeItem();
    }
    void SetTextTimeItem()
    {
        // Example: 9000 seconds gives 2 h, 30 min and 0 s, shown as "2:30:00".
        int secs = timeCD % 60;
        int minutes = timeCD / 60 % 60;
        int hours = timeCD / 3600 % 24;
        textTime.text = I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_refreshTime") + string.Format(" {0:0}:{1:00}:{2:00}",
            hours, minutes, secs);
    }


    #endregion
    GameObject Noti;
    #region Notice

    public void ShowNotifice(int type, int typeNoti = 0)
    {
        // Only one toast exists at a time, so a new one replaces the old.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    void ShowNotificeReward(int type, int number1)
    {
        GameObject pa = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        // Type 1 with the energy amount is how AfterBuyEnergySuccess reports purchased energy.
        pa.GetComponent<NotificeReward>().SetReward(type, 0, number1, 0, string.Empty);
        SetChild(pa);
    }
    #endregion

    //Click Button Back
    public void OnclickBack()
    {
        // Slides the board off screen, and only after the tween ends does DestroyComplete refresh
        // the main screen's shop dot and remove this panel.
        board.DOAnchorPosX(-2000, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyComplete);
    }
    void DestroyComplete()
    {
        if (_Main != null)
        {
            _Main.SetPointRedShop();
        }
        Destroy(gameObject);
    }
}
