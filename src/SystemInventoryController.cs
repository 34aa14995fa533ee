/*
 * Runs a hero inventory screen: choosing a hero, equipping and unequipping items, selling one item
 * or a batch, enhancing items with materials plus coins or gems, and levelling heroes with stones.
 * Item state lives in DataController.ItemBags, where isUse is -1 for an item in the bag or the id
 * of the hero wearing it, and each entry's posList must match its list index because equip and
 * unequip write back through it. Each bag change rebuilds the icons in three steps: DeleteChild,
 * then SetItemNotEquipWhenRemove, then SapXep. Stats are refreshed through SetTextInfo, which
 * animates from the snapshot values kept in _hrstat2 and _lastPower. Tutorial steps move buttons
 * under a shared overlay and hand them back in sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;
using DarkTonic.MasterAudio;
using System;

public class SystemInventoryController : MonoBehaviour
{
    public SkeletonGraphic skeletonHr;
    SkeletonDataAsset SDA;
    /// <summary>
    /// itemEquiped and Bg_IndexEquiped are indexed by item type. BG_itemNotEquip cells are filled
    /// in order by the bag rebuild. boxItemNotEquip cells are shown only up to totalSlotBag. stars
    /// shows quality + 1 entries.
    /// </summary>
    public GameObject[] itemEquiped, boxItemNotEquip, BG_itemNotEquip, Bg_IndexEquiped, stars;
    public GameObject Item;
    public GameObject Potion, obj;
    public BoxHeroController[] boxHero;
    public GameObject bgUpgrade, EffLevelUp;
    public DetailItemController DetailItem, DetailItemEquipped;
    public Image ClipExp;
    public Transform Selected, SelectItemEquiped, SelectLight, BoxBag, btnEquip, btnUpgrade, btnUpgradeCoin, btnQuit, pointBtn, pointBtnUpCoin;
    public GameObject _effectLvupHero;
    public Text[] TexhMeshInfoPlayer;
    public Text TextLevelHero, textMeshNumberItem, textEnergyHero, textExp, textName;
    public int idHr, countItem;
    int countP;
    /// <summary>
    /// Enhance prices, copied from DetailItem by SetLvMax before each attempt so they match the
    /// picked item.
    /// </summary>
    ObscuredInt priceUpgradeCoin, priceUpgradeGem;
    /// <summary>
    /// Set by Setclick and cleared by HideSelectEquip; while it is true, OpenScroll leaves the
    /// recommendation highlight visible.
    /// </summary>
    bool isClick;
    /// <summary>
    /// True while quick-sell mode is open; OnclickOk reads it to choose between selling the picked
    /// item and selling the whole ticked batch.
    /// </summary>
    public bool isQuickSell;
    public SystemShopInventory _ShopInventory;
    public SetDataHeroes _dataHr;
    public ScrollRect _scroll;
    HeroStat _hrstat;
    string[] Des = new string[9] { "Damage", "HP", "Speed", "CritRate", "Armor", "ResistMagic", "AttackSpeed", "Evasion", "CDSkill" };
    HeroInfo _InfoHero;
    HeroStat _HrStat;
    public Sprite[] spiteFrameItem;
    public Sprite[] spriteBgItem;
    public GameObject _effectCraftBG, _effectCraftBG2, _craftParticle;
    public Image imageItemEnhance;
    public Material _Gray;
    GameObject _tut, tu;
    public GameObject btnAddBag;
    /// <summary>
    /// The item most recently picked; equip, unequip, sell, enhance and awaken all act on this and
    /// on _IconItemPick.
    /// </summary>
    private ItemController _ItemPick;
    private GameObject _IconItemPick;
    /// <summary>
    /// Percent of the item's base stats added per successful enhance, chosen from its colour in
    /// SetLvMax.
    /// </summary>
    private int hs;
    private float rdPercentSucess;
    /// <summary>
    /// Exp bar animation state: _expHero is the bar's target, _exp is the value drawn through
    /// runClipExp, and _expThua is the exp still to be shown once the current bar fills.
    /// </summary>
    float _expThua, _exp, _expHero;
    int _expTrust;
    /// <summary>
    /// True while a full-bar tween is pending; OnclickUpgradeLevelHero ignores clicks until
    /// checkLevel finds no further level-up.
    /// </summary>
    bool isLevelUp;
    Tween _tween3;
    /// <summary>
    /// pointLevel captured before a stone is spent, compared afterwards to decide whether the stat
    /// texts need an animated refresh.
    /// </summary>
    int curLevel;
    /// <summary>
    /// Mode passed to DetailItem: 0 for a bag item, 1 for an equipped item, 2 for a quick-sell
    /// selection.
    /// </summary>
    int typeClick;
    ItemController itemAll;
    public SetPowerHero _setPower;
    public Text textPower;
    /// <summary>
    /// _power is the newest computed value and _lastPower the value on screen, used as the start of
    /// the next power animation.
    /// </summary>
    ObscuredInt _power, _lastPower;
    Tween _tween2;
    /// <summary>
    /// Bag icons currently built, put into sorted order by SapXep.
    /// </summary>
    List<GameObject> ListAllItem = new List<GameObject>();
    /// <summary>
    /// Stat values currently displayed, used as the starting point of the next animation; indices
    /// follow the TexhMeshInfoPlayer order.
    /// </summary>
    float[] _hrstat2 = new float[9];
    /// <summary>
    /// Tweens for the first eight stat texts only; the ninth stat uses _tween2 so that its
    /// completion can take the new snapshot.
    /// </summary>
    Tween[] _tweenall = new Tween[8];
    /// <summary>
    /// Items ticked in quick-sell mode; HideShowQuickSell empties it whenever the mode opens or
    /// closes.
    /// </summary>
    List<ItemController> _listQuickSell = new List<ItemController>();
    public GameObject btnQuickSell, allConfirmQuickSell, bgCheQuickSell;
    /// <summary>
    /// Quick-sell coin price looked up as [colour][levelItem]. The rows hold 11, 13, 16 and 10
    /// entries, so an item's level must stay below its colour row's length.
    /// </summary>
    ObscuredInt[][] priceSellAll = new ObscuredInt[][] { new ObscuredInt[11] { 5, 6, 7, 9, 10, 12, 15, 18, 21, 26, 31 }, new ObscuredInt[13] { 10, 12, 14, 17, 21, 25, 30, 36, 43, 51, 62, 90, 122 },
                                                        new ObscuredInt[16] { 34, 59, 84, 101, 126, 145, 169, 191, 224, 266, 331, 376, 402, 454, 511, 600 }, new ObscuredInt[10] { 10000, 10000, 10000, 10000, 10000, 10000, 10000, 10000, 10000, 10000 } };
    private void Start()
    {
        idHr = _ShopInventory.idHr;
        // Falls back to hero 0 when the shop's hero has level 0 or less, because the exp and
        // energy lookups index their tables with level minus one.
        if (GameManager.levelHero[idHr] <= 0)
        {
            idHr = 0;
        }
        // SetClipExp runs with the idHr chosen above; OnclickHero then builds the full hero view
        // before the bag icons are created.
        SetPosIconHeroStart();
        SetClipExp();
        OnclickHero(idHr);
        InstanceItemStart();
        SettextNumberItem();

    }
    public void EndAnimStart()
    {
        if (GameManager.Tutorial == 2)
        {
            // Invoke finds the method by its name string, so renaming TutorialShoes would quietly
            // stop this step.
            Invoke("TutorialShoes", 0.5f);
        }
    }
    void PlayVoiceHero(int Id)
    {
        // Ids other than 0, 1 and 2 play no voice.
        switch (Id)
        {
            case 0:
                MasterAudio.FireCustomEvent("PlayKnightVoice", this.transform);
                break;
            case 1:
                MasterAudio.FireCustomEvent("PlayArcherVoice", this.transform);
                break;
            case 2:
                MasterAudio.FireCustomEvent("PlayTankerVoice", this.transform);
                break;
        }
    }
    public void InstanceItemStart()
    {
        // DeleteChild resets countItem to 0, so the loop fills cells from the first one; there
        // must be at least as many cells as unequipped items.
        DeleteChild();
        HideSelectEquip();
        ListAllItem.Clear();
        // Records the total number of owned items, both equipped and unequipped.
        GameManager.countItemBag = DataController.ItemBags.Count;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                GameObject item = Instantiate(Item, BG_itemNotEquip[countItem].transform.position, Quaternion.identity) as GameObject;
                Transform trans = item.transform;
                trans.SetParent(BG_itemNotEquip[countItem].transform);
                trans.localScale = Vector3.one;
                trans.localPosition = Vector3.zero;
                ItemNotEquip itemNotEquip = item.GetComponent<ItemNotEquip>();
                itemNotEquip._Inventory = this;
                itemNotEquip.SetInfo(DataController.ItemBags[i]);
                countItem++;
                ListAllItem.Add(item);
            }
        }
        // Icons are created in ItemBags order; SapXep then moves each icon into the cell that
        // matches its sorted position.
        SapXep();
        for (int j = 0; j < boxItemNotEquip.Length; j++)
        {
            // Cells beyond the purchased slot count are hidden.
            if (j < GameManager.totalSlotBag)
            {
                boxItemNotEquip[j].SetActive(true);
            }
            else
            {
                boxItemNotEquip[j].SetActive(false);
            }
        }
    }
    void Tuttext(int idtext, int idImage)
    {
        // Tuttext keeps the text panel in _tut so later steps can remove it through DestroyAll.
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(_ShopInventory.pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    public void TutorialShoes()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(_ShopInventory.pointParent);
        tu.transform.localScale = Vector3.one;
        // The overlay is placed on the first bag cell before that cell is moved inside it.
        tu.transform.position = BG_itemNotEquip[0].transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        // The first bag cell is moved into the overlay at sibling index 1, so it draws above the
        // overlay's first child and stays clickable while the rest of the screen is covered;
        // TutorialUpgrade moves it back under BoxBag.
        BG_itemNotEquip[0].transform.SetParent(tu.transform);
        BG_itemNotEquip[0].transform.SetSiblingIndex(1);
        // This adds a second listener next to the cell's normal handler, so a click both selects
        // the item and advances the tutorial.
        BG_itemNotEquip[0].GetComponentInChildren<Button>().onClick.AddListener(delegate
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(7, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    public void TutorialUpgrade()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        // Each step returns the element lifted by the step before it: the bag cell here, then
        // btnUpgrade to BoxBag, then btnUpgradeCoin and btnEquip to pointBtn. The steps therefore
        // have to run in this order.
        BG_itemNotEquip[0].transform.SetParent(BoxBag);
        tu.transform.position = btnUpgrade.position;
        tu.GetComponent<TutorialController>().HideHand();
        btnUpgrade.transform.SetParent(tu.transform);
        btnUpgrade.transform.SetSiblingIndex(1);
        btnUpgrade.GetComponentInChildren<Button>().onClick.AddListener(delegate
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(22, 0);
        _tut.GetComponent<TutorialText>()._Object = tu;
        // The text panel's HideText and Condition parts are moved into the overlay at sibling
        // indices 3 and 1, so they stay visible above the mask.
        _tut.GetComponent<TutorialText>().HideText.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().HideText.transform.SetSiblingIndex(3);
        _tut.GetComponent<TutorialText>().Condition.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().Condition.transform.SetSiblingIndex(1);
    }
    public void TutorialUpgradeCoin()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnUpgrade.transform.SetParent(BoxBag);
        tu.transform.position = btnUpgradeCoin.position;
        btnUpgradeCoin.transform.SetParent(tu.transform);
        btnUpgradeCoin.transform.SetSiblingIndex(1);
        btnUpgradeCoin.GetComponentInChildren<Button>().onClick.AddListener(delegate
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(8, -1);
        _tut.GetComponent<TutorialText>()._Object = tu;
        _tut.GetComponent<TutorialText>().HideText.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().HideText.transform.SetSiblingIndex(3);
        _tut.GetComponent<TutorialText>().Condition.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().Condition.transform.SetSiblingIndex(1);
    }
    public void TutorialEquip()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        // Only the overlay moves here and the hand is hidden. The equip button itself is lifted by
        // TutorialEquipLater, which PrepareEnhance calls after the enhance animation when Tutorial
        // is 3 and TutorialNoSave is 9.
        btnUpgradeCoin.transform.SetParent(pointBtn);
        tu.transform.position = btnEquip.position;
        tu.GetComponent<TutorialController>().HideHand();
    }
    void TutorialEquipLater()
    {
        btnEquip.transform.SetParent(tu.transform);
        btnEquip.transform.SetSiblingIndex(1);
        btnEquip.GetComponent<Button>().onClick.AddListener(delegate
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        tu.GetComponent<TutorialController>().ShowHand();
        Tuttext(9, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    public void TutorialQuit()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnEquip.transform.SetParent(pointBtn);
        tu.transform.position = btnQuit.position;
        // type is set to 1 before the hand is shown; TutorialController decides what that value
        // changes.
        tu.GetComponent<TutorialController>().type = 1;
        tu.GetComponent<TutorialController>().ShowHand();
        btnQuit.transform.SetParent(tu.transform);
        btnQuit.transform.SetSiblingIndex(1);
        btnQuit.GetComponent<Button>().onClick.AddListener(delegate
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(12, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    public void OnclickHero(int idHero)
    {
        idHr = idHero;
        _InfoHero = DataController.GetHeroByID(idHr);
        _HrStat = DataController.GetStatHeroByID(idHr);
        // Running stat tweens from the previous hero are killed so they stop writing old values
        // into the shared text fields.
        for (int i = 0; i < _tweenall.Length; i++)
        {
            if (_tweenall[i] != null)
            {
                _tweenall[i].Kill();
            }
        }
        SetColorNormal();
        PlayVoiceHero(idHero);
        SetSelect();
        SetQuality();
        SetSkeletonHero();
        SetItemFollowHero();
        // SetTextInfo(0) writes the values straight away; SetStateHero and SetLastPower then
        // snapshot them as the baseline for later animated refreshes, so this order has to stay.
        SetTextInfo(0);
        HideSelectEquip();
        SetStateHero();
        SetLastPower();
        SetClipExp();
        SetEnergy();
    }
    void SetQuality()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Quality 0 shows one star and quality 2 shows three.
            if (i < _InfoHero.quality + 1)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
    void SetPosIconHeroStart()
    {
        for (int i = 0; i < boxHero.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                // Heroes with level 0 or below are moved to the end of the sibling order, so
                // unlocked heroes are listed first.
                boxHero[i].transform.SetAsLastSibling();
            }
        }
    }
    public void SapXep()
    {
        // Resulting order: higher colorItem first; for equal colour, type ascending; then levelID
        // descending; then ItemID ascending.
        ListAllItem.Sort(new Sort());
        for (int i = 0; i < ListAllItem.Count; i++)
        {
            // Cell i receives the i-th sorted icon, offset 4 units up inside the cell.
            ListAllItem[i].transform.SetParent(BG_itemNotEquip[i].transform);
            ListAllItem[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 4);
        }
    }
    public void SettextNumberItem()
    {
        int count = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                count++;
            }
        }
        // At 80 slots the buy-slot button is hidden; below 80 this method never shows it again.
        if (GameManager.totalSlotBag >= 80)
        {
            btnAddBag.SetActive(false);
        }
        textMeshNumberItem.text = count.ToString() + "/" + GameManager.totalSlotBag.ToString();
    }
    void SetClipExp()
    {
        // Below level 40, the fill is current exp over the requirement for the current level, read
        // from index level - 1. At level 40 the bar is empty and the text shows the max label.
        if ((int)GameManager.levelHero[idHr] < 40)
        {
            ClipExp.fillAmount = (int)GameManager.expHero[idHr] / GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
        }
        else
        {
            ClipExp.fillAmount = 0;
        }
        SetExp();
    }
    void SetExp()
    {
        if ((int)GameManager.levelHero[idHr] < 40)
        {
            textExp.text = GameManager.expHero[idHr] + "/" + GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
        }
        else
        {
            textExp.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Max");
        }
    }
    public void SortPostList()
    {
        // Renumbers posList to each entry's list index after a removal. CloseItem, InstanceItem
        // and InstanceItemClose write through posList, so a stale value would change the wrong
        // entry.
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            DataController.ItemBags[i].posList = i;
        }
    }

    public void SetSkeletonHero()
    {
        // The skeleton asset is loaded from Resources under a path made from the hero id.
        SDA = Resources.Load("SkeletonHero/" + idHr) as SkeletonDataAsset;
        skeletonHr.skeletonDataAsset = SDA;
        // Skin choice: with skin 0, quality 0 gives "set 1", quality 1 gives "set 2" and quality 2
        // or more gives "set 3"; any nonzero skin gives "set 4".
        if (_InfoHero.skin == 0)
        {
            switch (_InfoHero.quality)
            {
                case 0:
                    skeletonHr.initialSkinName = "set 1";
                    break;
                case 1:
                    skeletonHr.initialSkinName = "set 2";
                    break;
                default:
                    skeletonHr.initialSkinName = "set 3";
                    break;
            }

        }
        else
        {
            skeletonHr.initialSkinName = "set 4";
        }
        // Initialize(true) rebuilds the skeleton with the new asset and skin. Updating the world
        // transform and mesh right after makes the first frame show the new hero. ListenEvent
        // hooks the animation component up again after the rebuild.
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        skeletonHr.GetComponent<AnimHeroPicked>().ListenEvent();
        // A positive levelQuality is appended in green, for example "+2"; zero leaves an empty
        // colour tag.
        textName.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Hero_name" + (idHr + 1)) + "<color=#47FF3D>" + (_InfoHero.levelQuality > 0 ? "+" + _InfoHero.levelQuality : string.Empty) + "</color>";
    }
    void SetEnergy()
    {
        // Shown as current / max, where max = curEnergy + iEnergy × (level - 1). For example,
        // curEnergy 20, iEnergy 2 and level 5 give a maximum of 28.
        textEnergyHero.text = (int)_InfoHero.energy + "/" + (int)(_HrStat.curEnergy + _HrStat.iEnergy * ((int)GameManager.levelHero[idHr] - 1));
        
    }
    public void SetItemFollowHero()
    {
        // All slots are cleared first, so a slot this hero leaves empty does not keep the previous
        // hero's item.
        HideItemEquied();
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == idHr)
            {
                // Slots are indexed by item type; if two worn items share a type, the later entry
                // in ItemBags fills the slot.
                itemEquiped[(int)DataController.ItemBags[i].type].SetActive(true);
                itemEquiped[(int)DataController.ItemBags[i].type].GetComponent<ItemEquiped>().SetInfo(DataController.ItemBags[i]);
                IndexItem index = Bg_IndexEquiped[(int)DataController.ItemBags[i].type].GetComponent<IndexItem>();
                // indexItem holds the worn item's levelID; -1 marks an empty slot for
                // WhenEquipItem and SetSelectItemNotEquip.
                index.indexItem = DataController.ItemBags[i].levelID;
                index.idItem = DataController.ItemBags[i].ItemID;

            }
        }
    }
    /// <summary>
    /// Same rebuild as InstanceItemStart, plus a refresh of cell visibility. Callers run
    /// DeleteChild first, so countItem starts at 0.
    /// </summary>
    void SetItemNotEquipWhenRemove()
    {
        ListAllItem.Clear();
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                GameObject item = Instantiate(Item, BG_itemNotEquip[countItem].transform.position, Quaternion.identity) as GameObject;
                Transform trans = item.transform;
                trans.SetParent(BG_itemNotEquip[countItem].transform);
                trans.localScale = Vector3.one;
                trans.localPosition = Vector3.zero;
                ItemNotEquip itemNotEquip = item.GetComponent<ItemNotEquip>();
                itemNotEquip._Inventory = GetComponent<SystemInventoryController>();
                itemNotEquip.SetInfo(DataController.ItemBags[i]);
                ListAllItem.Add(item);
                countItem++;
            }
        }
        // Cell visibility is refreshed before sorting, so the new icons land in the visible cells.
        checkBoxSlot();
        SapXep();
    }
    public void checkBoxSlot()
    {
        for (int j = 0; j < boxItemNotEquip.Length; j++)
        {
            if (j < GameManager.totalSlotBag)
            {
                boxItemNotEquip[j].SetActive(true);
            }
            else
            {
                boxItemNotEquip[j].SetActive(false);
            }
        }
    }
    public void CloseScroll(int type)
    {

        // Highlights the equipment slot of the given type and locks vertical scrolling until
        // OpenScroll.
        SelectLightItemRecommend(type);
        _scroll.vertical = false;
    }
    void SelectLightItemRecommend(int type)
    {
        SelectLight.gameObject.SetActive(true);
        // The light is placed under the slot's parent and moved to the last sibling, so it draws
        // above the slot.
        SelectLight.transform.SetParent(Bg_IndexEquiped[type].transform.parent);
        SelectLight.localPosition = new Vector3(0, 4, 0);
        SelectLight.localScale = new Vector3(1, 1, 1);
        SelectLight.transform.SetAsLastSibling();
    }
    public void OpenScroll()
    {
        // When a click has been registered through Setclick, the highlight stays in place.
        if (!isClick)
        {
            SelectLight.gameObject.SetActive(false);
        }
        _scroll.vertical = true;
    }
    void SetSelect()
    {
        // The selection frame moves into the chosen hero's box, slightly raised and enlarged.
        Selected.transform.SetParent(boxHero[idHr].transform);
        Selected.localPosition = new Vector3(0, 8, 0);
        Selected.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        for (int i = 0; i < boxHero.Length; i++)
        {
            if (i == idHr)
            {
                // The selected hero's box gets checkCloseBtn and every other box gets
                // checkOpenBtn.
                boxHero[i].checkCloseBtn();
            }
            else
            {
                boxHero[i].checkOpenBtn();
            }
        }
    }
    void HideItemEquied()
    {
        for (int i = 0; i < itemEquiped.Length; i++)
        {
            itemEquiped[i].GetComponent<ItemEquiped>().HideMySelf();
            // Resetting indexItem to -1 marks every slot as empty until SetItemFollowHero fills it
            // again.
            Bg_IndexEquiped[i].GetComponent<IndexItem>().indexItem = -1;
        }
    }
    public void CloseItem(int type)
    {
        // Frees the worn item through its posList and hides the slot, but leaves indexItem as it
        // was; WhenEquipItem calls InstanceItem right afterwards, which overwrites it.
        ItemController _items = itemEquiped[type].GetComponent<ItemEquiped>()._Items;
        DataController.ItemBags[_items.posList].isUse = -1;
        itemEquiped[type].GetComponent<ItemEquiped>().HideMySelf();

    }
    public void InstanceItem(ItemController _items)
    {
        // Marks the entry as worn by the current hero and fills the slot. The bag is then rebuilt
        // because the item has left it, and stats are animated to the new totals.
        DataController.ItemBags[_items.posList].isUse = idHr;
        IndexItem Index = Bg_IndexEquiped[_items.type].GetComponent<IndexItem>();
        Index.indexItem = _items.levelID;
        Index.idItem = _items.ItemID;
        itemEquiped[_items.type].SetActive(true);
        itemEquiped[_items.type].GetComponent<ItemEquiped>().SetInfo(_items);
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SetTextInfo(1);
        SettextNumberItem();
    }
    public void InstanceItemClose(ItemController _itemOld)
    {
        // Returns the item to the bag and marks its slot as empty before the bag is rebuilt.
        DataController.ItemBags[_itemOld.posList].isUse = -1;
        IndexItem Index = Bg_IndexEquiped[_itemOld.type].GetComponent<IndexItem>();
        Index.indexItem = -1;
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SetTextInfo(1);
        SettextNumberItem();
    }
    void DeleteChild()
    {
        // Resets the fill counter for the next rebuild. Only the first child of each cell is
        // destroyed, since each cell holds one icon. Destroy takes effect at the end of the frame,
        // so removed icons still exist while a rebuild in the same frame runs.
        countItem = 0;
        for (int i = 0; i < BG_itemNotEquip.Length; i++)
        {
            if (BG_itemNotEquip[i].transform.childCount > 0)
            {
                Destroy(BG_itemNotEquip[i].transform.GetChild(0).gameObject);
            }
        }
    }
    public void SetInfoItem(ItemController _item, GameObject IconItem)
    {
        _ItemPick = _item;
        _IconItemPick = IconItem;
        // Picking an item highlights the equipment slot of the same type.
        SelectLightItemRecommend(_item.type);
    }
    void SetLvMax()
    {
        // Colour 0 gives 10%, colour 1 gives 20% and colour 2 gives 35%; any other colour keeps
        // the hs set on the previous call.
        switch (_ItemPick.colour)
        {
            case 0:
                hs = 10;
                break;
            case 1:
                hs = 20;
                break;
            case 2:
                hs = 35;
                break;
        }
        priceUpgradeCoin = DetailItem.priceUpgradeCoin;
        priceUpgradeGem = DetailItem.priceUpgradeGem;
    }
    public void Setclick()
    {
        isClick = true;
    }
    #region equip

    public void OnclickEquip()
    {
        // Items of type 2 are never equipped by this button, and the compare panel stays open for
        // them.
        if (_ItemPick.type != 2)
        {
            // The hero's level must reach the item's requied value; otherwise notice 4 is shown.
            if (GameManager.levelHero[idHr] >= _ItemPick.requied)
            {
                WhenEquipItem();
            }
            else
            {
                _ShopInventory.ShowNotifice(4, 0);
            }
            DetailItemEquipped.OnclickCloseCompare();
        }


    }
    void WhenEquipItem()
    {
        // An indexItem of -1 means the slot is empty. Otherwise the worn item goes back to the bag
        // first, so each slot holds one item.
        if (Bg_IndexEquiped[_ItemPick.type].GetComponent<IndexItem>().indexItem == -1)
        {
            InstanceItem(_ItemPick);
        }
        else
        {
            CloseItem(_ItemPick.type);
            InstanceItem(_ItemPick);
        }
        // After equipping, the highlight is hidden and the picked bag icon is destroyed.
        SelectLight.gameObject.SetActive(false);
        Destroy(_IconItemPick);
    }
    #endregion

    #region Sell
    public void OnclickSell()
    {
        DetailItemEquipped.OnclickCloseCompare();
        // The confirm dialog gets this object and answers by calling OnclickOk.
        _ShopInventory.ShowNotifice(12, 1, gameObject);
    }
    public void OnclickOk()
    {
        MasterAudio.PlaySound("GamePlaySFX", 1f, null, 0f, "GetCoin");
        if (!isQuickSell)
        {
            // The sale price comes from DetailItem. The item is removed, posList is renumbered
            // before the rebuild, and then the icons and counter are refreshed.
            GameManager.totalCoin += DetailItem.priceSell;
            DataController.ItemBags.Remove(_ItemPick);
            Destroy(_IconItemPick);
            SortPostList();
            DeleteChild();
            SetItemNotEquipWhenRemove();
            HideSelectEquip();
            SettextNumberItem();
        }
        else
        {
            // HideShowQuickSell runs after QuickSell because it empties _listQuickSell.
            isQuickSell = false;
            QuickSell();
            HideShowQuickSell(1);
        }

    }
    #endregion
    #region Upgrade
    /// <summary>
    /// Wraps the "_Glow" shader float on imageItemEnhance's material so DOTween can animate it.
    /// </summary>
    float GlowValue
    {
        get { return imageItemEnhance.material.GetFloat("_Glow"); }
        set { imageItemEnhance.material.SetFloat("_Glow", value); }
    }
    public void OnclickBtnUpgrade()
    {
        // Glow is reset to 1 in case an earlier animation left it elsewhere.
        imageItemEnhance.material.SetFloat("_Glow", 1f);
        DetailItemEquipped.OnclickCloseCompare();
        // The upgrade panel opens only while levelItem is below DetailItem.lvMax; otherwise notice
        // 5 is shown.
        if ((int)_ItemPick.levelItem < DetailItem.lvMax)
        {
            bgUpgrade.SetActive(true);
        }
        else
        {
            _ShopInventory.ShowNotifice(5, 0);
        }
    }
    public void OnclickUpgrade(int _typeUp)
    {
        StartCoroutine(UpgradeItem(_typeUp));
    }
    /// <summary>
    /// Enhance animation of about 1.4 s. It raises a mission event, plays a particle burst
    /// destroyed after 2 s, and tweens the glow from 1 to 5 over 1 s before resetting it. A gentle
    /// 3.5 s shake is cut short after 1 s, a strong 0.6 s shake follows, and the flash image fades
    /// in.
    /// </summary>
    IEnumerator PrepareEnhance()
    {
        EventManager.TriggerEvent("MissionEvent", MissionSystem.DATA_ID.CraftSequence, 1);
        _effectCraftBG.SetActive(true);
        Tween myTween = null;
        GameObject _eff = Instantiate(_craftParticle);
        _eff.transform.SetParent(imageItemEnhance.transform);
        _eff.transform.localPosition = Vector3.zero;
        _eff.transform.localScale = new Vector3(10, 10, 10);
        Destroy(_eff, 2f);
        DOTween.To(() => GlowValue, x => GlowValue = x, 5f, 1f).OnComplete(() =>
        {
            imageItemEnhance.material.SetFloat("_Glow", 1f);
        });
        myTween = transform.DOShakePosition(3.5f, 5f, 20, 90, false, true);
        yield return new WaitForSeconds(1f);
        // The first shake is completed before the second starts, so the two shakes never move the
        // transform at once.
        if (myTween != null && myTween.IsPlaying())
        {
            myTween.Complete();
        }
        myTween = transform.DOShakePosition(0.6f, 40f, 20, 90, false, true);
        yield return new WaitForSeconds(0.1f);
        _effectCraftBG2.SetActive(true);
        _effectCraftBG2.GetComponent<Image>().DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.3f);
        // This is the only caller of TutorialEquipLater, so the equip tutorial step waits for the
        // enhance animation to finish.
        if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 9)
        {
            TutorialEquipLater();
        }
    }
    IEnumerator UpgradeItem(int _typeUp)
    {
        // SetLvMax refreshes hs and both prices from the current picked item first.
        SetLvMax();
        if (_ItemPick.levelItem < DetailItem.lvMax)
        {
            // One roll per attempt, and the attempt succeeds when the roll is below the success
            // percent. For example, with a percent of 60, a roll of 42.7 succeeds and 73.1 fails.
            rdPercentSucess = UnityEngine.Random.Range(0f, 100f);
            if (_typeUp == 0)
            {
                Debug.Log(GameManager.MaterialUpgrade.Length + "va" + GameManager.idMaterialItem.Length + "va" + _ItemPick.colour + "va" + _ItemPick.type);
                Debug.Log(GameManager.idMaterialItem[(int)_ItemPick.colour].Length + "va" + GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]);
                Debug.Log(GameManager.conditionMaterial.Length + "va" + GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour].Length + "va" + _ItemPick.colour + "va" + _ItemPick.type);
                Debug.Log(GameManager.idMaterialItem[(int)_ItemPick.colour].Length + "va" + GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][(int)_ItemPick.levelItem]);
                // The material kind comes from idMaterialItem[colour][type], and the amount needed
                // from conditionMaterial[type][colour][levelItem]. Materials are checked before
                // currency.
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] >= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][(int)_ItemPick.levelItem])
                {
                    if (GameManager.totalCoin >= priceUpgradeCoin)
                    {
                        // The code waits for the animation; materials and coins are then deducted
                        // whether the roll succeeds or fails.
                        yield return StartCoroutine(PrepareEnhance());
                        GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] -= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][(int)_ItemPick.levelItem];
                        GameManager.totalCoin -= priceUpgradeCoin;
                        if (rdPercentSucess < DetailItem.percentCoin)
                        {
                            // A success resets numberFailed; a coin failure adds 1, and
                            // SetPriceUpgradeAndSell recomputes DetailItem's prices after the
                            // failure.
                            _ItemPick.numberFailed = 0;
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                            AfterUpgradeSuccess();
                        }
                        else
                        {
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                            _ItemPick.numberFailed++;
                            DetailItem.SetPriceUpgradeAndSell();
                            _ShopInventory.ShowNotifice(17, 0);
                        }
                    }
                    else
                    {
                        _ShopInventory.ShowNotifice(6, 0);
                    }

                }
                else
                {
                    _ShopInventory.ShowNotifice(16, 0);
                }
            }
            else
            {
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] >= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][(int)_ItemPick.levelItem])
                {
                    if (GameManager.totalGem >= priceUpgradeGem)
                    {
                        yield return StartCoroutine(PrepareEnhance());
                        GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] -= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][(int)_ItemPick.levelItem];
                        GameManager.totalGem -= priceUpgradeGem;
                        // Gems spent here are also added to progressSpendGemEvent.
                        GameManager.progressSpendGemEvent += priceUpgradeGem;
                        if (rdPercentSucess < DetailItem.percentGem)
                        {
                            // set trang thai nang cap khi thanh cong
                            _ItemPick.numberFailed = 0;
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                            AfterUpgradeSuccess();
                        }
                        else
                        {
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                            // set trang thai nang cap khi that bai
                            _ItemPick.numberFailed += 1.5f;
                            DetailItem.SetPriceUpgradeAndSell();
                            _ShopInventory.ShowNotifice(17, 0);
                        }
                    }
                    else
                    {
                        _ShopInventory.ShowNotifice(13, 0);
                    }

                }
                else
                {
                    _ShopInventory.ShowNotifice(16, 0);
                }
            }
        }
        else
        {
            _ShopInventory.ShowNotifice(5, 0);
        }
        // This runs on every path, including the notice-only ones, so the enhance effects always
        // close.
        _effectCraftBG2.GetComponent<Image>().DOFade(0f, 0.3f).OnComplete(() =>
        {
            _effectCraftBG2.SetActive(false);
        });
        _effectCraftBG.SetActive(false);
    }
    public void ShowNoti(int type, int typeNoti = 0)
    {
        _ShopInventory.ShowNotifice(type, typeNoti);
    }
    void AfterUpgradeSuccess()
    {
        // Base stats come from DataController for the item's type, levelID, colour and heroID.
        // Each success adds hs percent of the base, not of the current value. For example, base
        // ATK 50 at colour 1 (hs 20) gains 10 per success.
        ItemController items = DataController.GetInfoItemBytype(_ItemPick.type, _ItemPick.levelID, _ItemPick.colour, _ItemPick.heroID);
        _ItemPick.levelItem++;
        _ItemPick.ATK += (items.ATK * hs) / 100;
        _ItemPick.HP += (items.HP * hs) / 100;
        _ItemPick.Armor += (items.Armor * hs) / 100;
        _ItemPick.AtkSpeed += (items.AtkSpeed * hs) / 100;
        _ItemPick.Speed += (items.Speed * hs) / 100;
        _ItemPick.AntiMagic += (items.AntiMagic * hs) / 100;
        _ItemPick.Crit += (items.Crit * hs) / 100;
        if (_ItemPick.type == 4)
        {
            // Items of type 4 also gain 1 CritDamage per level.
            _ItemPick.CritDamage += 1;
        }
        // The picked icon may be an equipment slot or a bag icon, and whichever one it is gets
        // refreshed.
        if (_IconItemPick.GetComponent<ItemEquiped>() != null)
        {
            _IconItemPick.GetComponent<ItemEquiped>().SetInfoAgain();
        }
        else
        {
            _IconItemPick.GetComponent<ItemNotEquip>().SetInfoAgain();
        }
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
        // Mission progress is updated with the new item level, and the stats are animated.
        checkMisionLevelItem((int)_ItemPick.levelItem);
        SetTextInfo(1);
    }
    #endregion
    #region UnEquip
    public void OnclickUnEquip()
    {
        // Unequipping needs a free bag cell. With 30 unequipped items and 30 slots, notice 14 is
        // shown instead.
        if (checkCountItem() < GameManager.totalSlotBag)
        {
            itemEquiped[_ItemPick.type].GetComponent<ItemEquiped>().HideMySelf();
            InstanceItemClose(_ItemPick);
        }
        else
        {
            ShowNoti(14, 0);
        }
    }
    public int checkCountItem()
    {
        int count = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                count++;
            }
        }
        return count;
    }
    public void checkMisionLevelItem(int _lvl)
    {
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.LevelUpEquip, 1);
        // Mission 59's progress keeps the highest item level reached and is never lowered.
        MissionMain main = DataController.GetMissionMainByID(59);
        if (main.progress < _lvl)
        {
            main.progress = _lvl;
        }
    }
    #endregion

    #region levelhero
    public void OnclickUpgradeLevelHero()
    {
        // Heroes at level 40 get notice 35 instead.
        if ((int)GameManager.levelHero[idHr] < 40)
        {
            if (!isLevelUp)
            {
                // Each use costs 10 stones.
                if (GameManager.totalStone >= 10)
                {
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "LevelUpExp");
                    GameManager.totalStone -= 10;
                    // _expHero and _exp start at the current exp, so the bar animates from the
                    // value already shown.
                    _expHero = GameManager.expHero[idHr];
                    _exp = _expHero;
                    // Exp gained = 100 + requirement / 200, truncated. A requirement of 4000 gives
                    // 120; a requirement of 150 gives 100.
                    _expTrust = 100 + (int)(GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1] / 200f);
                    _expThua = _expTrust;
                    // The exp is added at once; checkLevel then drives the bar and any level-ups.
                    GameManager.expHero[idHr] += _expTrust;
                    curLevel = _InfoHero.pointLevel;
                    checkLevel();
                    EventManager.TriggerEvent("MissionSystem", 60, 1);
                    EventManager.TriggerEvent("MissionSystem", 1005, 1);
                }
                else
                {
                    _ShopInventory.ShowNotifice(9, 0);
                }

            }
        }
        else
        {
            _ShopInventory.ShowNotifice(35, 0);
        }

    }
    /// <summary>
    /// Runs when the full-bar tween ends. It empties the bar, raises level and pointLevel, and
    /// refills energy to the new maximum. It then plays effects, may send a reward mail, and calls
    /// checkLevel again for the leftover exp.
    /// </summary>
    void checkLevelUp()
    {
        _expHero = 0;
        _exp = 0;
        ClipExp.fillAmount = 0f;
        GameManager.levelHero[idHr]++;
        _InfoHero.pointLevel++;
        _InfoHero.energy = _HrStat.curEnergy + _HrStat.iEnergy * ((int)GameManager.levelHero[idHr] - 1);
        skeletonHr.GetComponent<AnimHeroPicked>().SetAnimWin();
        InstanceEffLevelUp();
        SetEnergy();
        // A reward mail is created only when the new level is one of those listed.
        if ((int)GameManager.levelHero[idHr] == 3 || (int)GameManager.levelHero[idHr] == 5 || (int)GameManager.levelHero[idHr] == 7 || (int)GameManager.levelHero[idHr] == 10 || (int)GameManager.levelHero[idHr] == 13 || (int)GameManager.levelHero[idHr] == 16
            || (int)GameManager.levelHero[idHr] == 19 || (int)GameManager.levelHero[idHr] == 22 || (int)GameManager.levelHero[idHr] == 25 || (int)GameManager.levelHero[idHr] == 28
            || (int)GameManager.levelHero[idHr] == 31 || (int)GameManager.levelHero[idHr] == 34 || (int)GameManager.levelHero[idHr] == 37 || (int)GameManager.levelHero[idHr] == 40)
        {
            // idM and countM are parallel: countM[k] is the amount given for idM[k].
            List<int> idM = new List<int>();
            List<int> countM = new List<int>();
            switch ((int)GameManager.levelHero[idHr])
            {
                case 3:
                    idM.Add(0);
                    countM.Add(50);
                    idM.Add(2);
                    countM.Add(5);
                    idM.Add(5);
                    countM.Add(1);
                    break;

                case 5:
                    idM.Add(0);
                    countM.Add(100);
                    idM.Add(2);
                    countM.Add(5);
                    idM.Add(5);
                    countM.Add(1);
                    idM.Add(100);
                    countM.Add(1);
                    break;

                case 7:
                    idM.Add(0);
                    countM.Add(200);
                    idM.Add(2);
                    countM.Add(5);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(101);
                    countM.Add(1);
                    break;

                case 10:
                    idM.Add(1);
                    countM.Add(10);
                    idM.Add(2);
                    countM.Add(7);
                    idM.Add(6);
                    countM.Add(1);
                    idM.Add(102);
                    countM.Add(1);
                    break;

                case 13:
                    idM.Add(0);
                    countM.Add(250);
                    idM.Add(2);
                    countM.Add(7);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(100);
                    countM.Add(2);
                    break;

                case 16:
                    idM.Add(0);
                    countM.Add(300);
                    idM.Add(2);
                    countM.Add(7);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(101);
                    countM.Add(2);
                    break;

                case 19:
                    idM.Add(1);
                    countM.Add(20);
                    idM.Add(2);
                    countM.Add(7);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(102);
                    countM.Add(2);
                    break;

                case 22:
                    idM.Add(0);
                    countM.Add(300);
                    idM.Add(2);
                    countM.Add(10);
                    idM.Add(6);
                    countM.Add(1);
                    idM.Add(103);
                    countM.Add(1);
                    break;

                case 25:
                    idM.Add(0);
                    countM.Add(450);
                    idM.Add(2);
                    countM.Add(10);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(104);
                    countM.Add(1);
                    break;

                case 28:
                    idM.Add(0);
                    countM.Add(450);
                    idM.Add(2);
                    countM.Add(10);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(105);
                    countM.Add(1);
                    break;

                case 31:
                    idM.Add(1);
                    countM.Add(30);
                    idM.Add(2);
                    countM.Add(10);
                    idM.Add(5);
                    countM.Add(2);
                    idM.Add(103);
                    countM.Add(2);
                    break;

                case 34:
                    idM.Add(0);
                    countM.Add(500);
                    idM.Add(2);
                    countM.Add(15);
                    idM.Add(6);
                    countM.Add(2);
                    idM.Add(104);
                    countM.Add(2);
                    break;

                case 37:
                    idM.Add(0);
                    countM.Add(750);
                    idM.Add(2);
                    countM.Add(20);
                    idM.Add(5);
                    countM.Add(4);
                    idM.Add(105);
                    countM.Add(2);
                    break;

                case 40:
                    idM.Add(1);
                    countM.Add(50);
                    idM.Add(2);
                    countM.Add(50);
                    idM.Add(6);
                    countM.Add(2);
                    idM.Add(0);
                    countM.Add(1000);
                    break;
            }



            // The new mail's id is the current size of listMail, and its date is today's date as
            // month-day-year.
            MailSystem mail = new MailSystem(SystemMailController.listMail.Count, 0, I2.Loc.ScriptLocalization.Get("UIText/txt_Hero_UpgradeLevel"), DateTime.Now.ToString("MM-dd-yyyy"), string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_Mail_DesHeroUp"), GameManager.levelHero[idHr]), idM.ToArray(), countM.ToArray(), 0);
            SystemMailController.listMail.Add(mail);
        }
        // The leftover exp may still exceed the new level's requirement, so checkLevel can start
        // another full-bar tween, repeating until it no longer does.
        checkLevel();

    }
    void InstanceEffLevelUp()
    {
        GameObject obj = Instantiate(EffLevelUp);
        obj.transform.SetParent(skeletonHr.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        Destroy(obj, 0.8f);
    }
    /// <summary>
    /// Every tween step that sets this property redraws the bar against the current level's
    /// requirement.
    /// </summary>
    public float runClipExp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
            ClipExp.fillAmount = _exp / GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
        }
    }
    void checkLevel()
    {
        // Example: level 3 needs 1000 and exp is 1120 after the gain. The bar tweens to 1000, exp
        // drops to 120 and _expThua becomes 120. checkLevelUp then raises the hero to level 4 and
        // calls checkLevel again.
        if ((int)GameManager.expHero[idHr] >= GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1])
        {
            isLevelUp = true;
            _expHero = GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
            _expThua = GameManager.expHero[idHr] - (int)GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
            // The tween starts before the subtraction, but the subtraction runs immediately, so
            // checkLevelUp already sees the reduced exp.
            DOTween.To(() => runClipExp, x => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear).OnComplete(checkLevelUp);
            // set exp con lai
            GameManager.expHero[idHr] -= (int)GameManager.maxExpLevelHero[(int)GameManager.levelHero[idHr] - 1];
        }
        else
        {
            isLevelUp = false;
            if (GameManager.levelHero[idHr] < 40)
            {
                // The target is _expHero + _expThua: old exp plus gain on the first call, and 0
                // plus overflow after a level-up.
                _expHero = _expHero + _expThua;
                // Any earlier partial tween is completed so two tweens don't drive the bar at
                // once.
                if (_tween3 != null)
                {
                    _tween3.Complete();
                }
                _tween3 = DOTween.To(() => runClipExp, x => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear);
            }
            else
            {
                // At level 40, exp is zeroed instead of animated.
                GameManager.expHero[idHr] = 0;
            }
            if (curLevel != _InfoHero.pointLevel)
            {
                // The stat texts are animated only when the hero actually levelled up.
                SetTextInfo(1);
            }
            SetExp();
            // Plays a short effect on the hero that is destroyed after 0.6 s.
            GameObject _levelUpHero = Instantiate(_effectLvupHero, skeletonHr.transform);
            _levelUpHero.transform.localScale = new Vector2(1, 1);
            Destroy(_levelUpHero, 0.6f);
        }
    }
    #endregion
    public void OnclickHide()
    {
        DetailItem.OnclickClose();
        bgUpgrade.SetActive(false);
    }
    public void HideSelectEquip()
    {
        // Closes the detail panels and highlights and clears isClick, returning the screen to no
        // selection.
        DetailItem.gameObject.SetActive(false);
        bgUpgrade.SetActive(false);
        SelectItemEquiped.gameObject.SetActive(false);
        SelectLight.gameObject.SetActive(false);
        isClick = false;
    }
    public void SetSelectItemNotEquip(Transform parent)
    {
        DetailItem.gameObject.SetActive(true);
        SelectItemEquiped.gameObject.SetActive(false);
        typeClick = 0;
        // The compare panel opens only when the slot of the picked item's type is occupied.
        IndexItem indextItem = Bg_IndexEquiped[(int)_ItemPick.type].GetComponent<IndexItem>();
        if (indextItem.indexItem != -1)
        {
            DetailItemEquipped.gameObject.SetActive(true);
            bgCheQuickSell.SetActive(true);
            RectTransform _rec = DetailItemEquipped.GetComponent<RectTransform>();
            // Horizontal position by type: below 3 it goes to -225, from 3 to 5 it goes to -538,
            // and otherwise to -390.
            if (_ItemPick.type < 3)
            {
                _rec.anchoredPosition = new Vector2(-225, _rec.anchoredPosition.y);
            }
            else if (_ItemPick.type < 6)
            {
                _rec.anchoredPosition = new Vector2(-538, _rec.anchoredPosition.y);
            }
            else
            {
                _rec.anchoredPosition = new Vector2(-390, _rec.anchoredPosition.y);
            }
            // The worn item is found by the idItem stored in the slot and shown for comparison.
            ItemController itemsEquip = DataController.GetListItemByID(indextItem.idItem);
            DetailItemEquipped.SetInfomationItemCompare(itemsEquip);
        }
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
    }
    public void SetSelectItemEquiped(Transform parent)
    {
        // Picking an equipped item closes any open comparison, then frames the slot.
        if (DetailItemEquipped.gameObject.activeSelf)
        {
            DetailItemEquipped.OnclickCloseCompare();
        }
        DetailItem.gameObject.SetActive(true);
        SelectItemEquiped.gameObject.SetActive(true);
        SelectItemEquiped.SetParent(parent);
        SelectItemEquiped.localPosition = Vector3.zero;
        SelectItemEquiped.localScale = Vector3.one;
        SelectItemEquiped.transform.SetAsFirstSibling();
        typeClick = 1;
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
    }
    public void SetTextInfo(int type)
    {
        // SetDataInfo recomputes the hero's totals; they are copied into the stats object, and
        // power is computed from the same totals.
        _dataHr.SetDataInfo(idHr);
        _hrstat = DataController.GetStatHeroByID(idHr);
        _hrstat.hp = _dataHr.sumHp;
        _hrstat.attack = _dataHr.sumAtk;
        _hrstat.armor = _dataHr.sumArmor;
        _hrstat.speed = _dataHr.sumSpeed;
        _hrstat.atkSpeed = _dataHr.sumAtkSpeed;
        _hrstat.crit = _dataHr.sumCrit;
        _hrstat.antiMagic = _dataHr.sumAntiMagic;
        _hrstat.dodge = _dataHr.sumDodge;
        _hrstat.timecd = _dataHr.sumTimeCd;
        TextLevelHero.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelHero[idHr].ToString();
        _power = _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp, (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit, (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed, (int)_dataHr.sumDodge);
        // Type 0 writes the texts immediately; any other type animates them from the _hrstat2
        // snapshot to the new values.
        if (type == 0)
        {
            SetAlltext();
        }
        else
        {
            SetTextDotween(TexhMeshInfoPlayer[0], _hrstat2[0], _hrstat.attack, 0);
            SetTextDotween(TexhMeshInfoPlayer[1], _hrstat2[1], _hrstat.hp, 1);
            SetTextDotween(TexhMeshInfoPlayer[2], _hrstat2[2], _hrstat.speed, 2);
            SetTextDotween(TexhMeshInfoPlayer[3], _hrstat2[3], _hrstat.crit, 3);
            SetTextDotween(TexhMeshInfoPlayer[4], _hrstat2[4], _hrstat.armor, 4);
            SetTextDotween(TexhMeshInfoPlayer[5], _hrstat2[5], _hrstat.antiMagic, 5);
            SetTextDotween(TexhMeshInfoPlayer[6], _hrstat2[6], _hrstat.atkSpeed, 6);
            SetTextDotween(TexhMeshInfoPlayer[7], _hrstat2[7], _hrstat.dodge, 7);
            // The ninth stat is cooldown, shown with " %"; index 8 sends it to _tween2 and
            // FinishText.
            SetTextDotween(TexhMeshInfoPlayer[8], _hrstat2[8], _hrstat.timecd, 8, " %");
            SetTextPowerDotween(_lastPower, _power);
        }
    }
    void SetAlltext()
    {
        TexhMeshInfoPlayer[0].text = _hrstat.attack.ToString();// attack
        TexhMeshInfoPlayer[1].text = ((int)_hrstat.hp).ToString();// hp
        TexhMeshInfoPlayer[2].text = Math.Round(_hrstat.speed, 2).ToString();// speed
        TexhMeshInfoPlayer[3].text = ((int)_hrstat.crit).ToString();// Crit
        TexhMeshInfoPlayer[4].text = ((int)_hrstat.armor).ToString();// armor
        TexhMeshInfoPlayer[5].text = Math.Round(_hrstat.antiMagic, 2).ToString();// antimagic
        TexhMeshInfoPlayer[6].text = Math.Round(_hrstat.atkSpeed, 2).ToString();// atkspeed
        TexhMeshInfoPlayer[7].text = Math.Round(_hrstat.dodge, 2).ToString();// dodge
        TexhMeshInfoPlayer[8].text = Math.Round(_hrstat.timecd, 2).ToString() + " %";// cooldown
        textPower.text = _power.ToString();
    }
    void SetTextDotween(Text text, float start, float end, int statIndex, string extention = "")
    {
        // If the change is under 1, two decimals are shown (12.3 to 12.8); otherwise whole numbers
        // are shown (100 to 150).
        int numbersau = 0;
        if (Mathf.Abs(start - end) < 1)
        {
            numbersau = 2;
        }
        // An increase turns the text green and a decrease turns it red; an unchanged value keeps
        // its current colour.
        if (start < end)
        {
            text.color = new Color(0, 1, 0, 1);
        }
        else if (start > end)
        {
            text.color = new Color(1, 0, 0, 1);
        }
        if (statIndex < 8)
        {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "NumRoll2");
            _tweenall[statIndex] = DOTween.To(value =>
            {
                text.text = Math.Round(value, numbersau).ToString() + extention;
            }, start, end, 1f).SetEase(Ease.Linear);
        }
        else
        {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "NumRoll2");
            // The previous ninth-stat tween is killed so only one FinishText is pending.
            if (_tween2 != null)
            {
                _tween2.Kill();
            }
            _tween2 = DOTween.To(value =>
            {
                text.text = Math.Round(value, numbersau).ToString() + extention;
            }, start, end, 1f).SetEase(Ease.Linear).OnComplete(FinishText);
        }
    }
    void SetTextPowerDotween(float start, float end)
    {
        if (start < end)
        {
            textPower.color = new Color(0, 1, 0, 1);
        }
        else if (start > end)
        {
            textPower.color = new Color(1, 0, 0, 1);
        }
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "NumRoll2");
        // Power is shown as a whole number; FinishTextPower stores the new baseline and restores
        // white.
        DOTween.To(value =>
        {
            textPower.text = ((int)value).ToString();
        }, start, end, 1f).SetEase(Ease.Linear).OnComplete(FinishTextPower);
    }
    void SetStateHero()
    {
        _hrstat2[0] = _hrstat.attack;
        _hrstat2[1] = _hrstat.hp;
        _hrstat2[2] = _hrstat.speed;
        _hrstat2[3] = _hrstat.crit;
        _hrstat2[4] = _hrstat.armor;
        _hrstat2[5] = _hrstat.antiMagic;
        _hrstat2[6] = _hrstat.atkSpeed;
        _hrstat2[7] = _hrstat.dodge;
        _hrstat2[8] = _hrstat.timecd;
    }
    void SetLastPower()
    {
        _lastPower = _power;
    }
    void FinishText()
    {
        // The snapshot is taken after the last stat tween ends, which sets the baseline for the
        // next refresh.
        SetStateHero();
        SetColorNormal();
    }

    void FinishTextPower()
    {
        SetLastPower();
        textPower.color = new Color(1, 1, 1, 1);
    }
    void SetColorNormal()
    {
        for (int i = 0; i < TexhMeshInfoPlayer.Length; i++)
        {
            TexhMeshInfoPlayer[i].color = new Color(1, 1, 1, 1);
        }
    }
    // quick sell
    public void OnclickQuickSell()
    {
        // Entering quick-sell mode; OnclickOk is now routed to QuickSell.
        isQuickSell = true;
        HideShowQuickSell(0);
    }
    public void OnclickConfirmQuickSell()
    {
        // The confirm dialog answers through OnclickOk while isQuickSell is still true.
        _ShopInventory.ShowNotifice(34, 1, gameObject);
    }
    public void OnclickCancelQuickSell()
    {
        isQuickSell = false;
        HideShowQuickSell(1);
        // Untick every bag icon when quick-sell mode is cancelled.
        for (int i = 0; i < ListAllItem.Count; i++)
        {
            if (ListAllItem[i].GetComponent<ItemNotEquip>() != null)
            {
                ListAllItem[i].GetComponent<ItemNotEquip>().HideTick();
            }
        }
    }
    void HideShowQuickSell(int _type)
    {
        // The list is emptied both when the mode opens and when it closes, so selections never
        // carry over.
        _listQuickSell.Clear();
        RectTransform _rec = DetailItem.GetComponent<RectTransform>();
        if (_type == 0)
        {
            btnQuickSell.SetActive(false);
            allConfirmQuickSell.SetActive(true);
            bgCheQuickSell.SetActive(true);
            // The detail panel moves to -225 in quick-sell mode and to 560 when the mode closes.
            _rec.anchoredPosition = new Vector2(-225, _rec.anchoredPosition.y);
        }
        else
        {
            btnQuickSell.SetActive(true);
            bgCheQuickSell.SetActive(false);
            allConfirmQuickSell.SetActive(false);
            DetailItem.gameObject.SetActive(false);
            _rec.anchoredPosition = new Vector2(560, _rec.anchoredPosition.y);
        }
    }
    public void SetInfoItemBuyQuickSell(ItemController _item, GameObject IconItem)
    {
        // Each tick adds the item to the batch; HideInfoItem removes it on untick.
        _listQuickSell.Add(_item);
        DetailItem.gameObject.SetActive(true);
        SelectItemEquiped.gameObject.SetActive(false);
        typeClick = 2;
        DetailItem.SetInfomationItem(_item, typeClick);
    }
    public void HideInfoItem(ItemController _item)
    {
        _listQuickSell.Remove(_item);
        DetailItem.gameObject.SetActive(false);
    }
    void QuickSell()
    {
        for (int i = 0; i < _listQuickSell.Count; i++)
        {
            // Each item's price is read by colour and level; for example, colour 0 at level 2
            // gives 7 coins.
            GameManager.totalCoin += priceSellAll[(int)_listQuickSell[i].colour][(int)_listQuickSell[i].levelItem];
            // Items are removed by reference; posList is renumbered after the loop because the
            // indices shift.
            DataController.ItemBags.Remove(_listQuickSell[i]);
        }
        SortPostList();
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SettextNumberItem();
    }
    // awaken
    public void OnclickAwakenItem()
    {
        // The awaken panel receives the parent, a back-reference and the picked item, and the
        // detail panel is closed.
        GameObject obj = Instantiate(Resources.Load("SelectMap/SystemAwakenItem")) as GameObject;
        SystemAwakenItem systemAwakenItem = obj.GetComponent<SystemAwakenItem>();
        systemAwakenItem.pointParent = _ShopInventory.pointParent;
        systemAwakenItem._Inventory = this;
        systemAwakenItem._ItemAwake = _ItemPick;
        _ShopInventory.SetChild(obj);
        DetailItem.OnclickClose();
    }
    // show ra detail stats
    public void OnclickDetailStat()
    {
        GameObject obj = Instantiate(Resources.Load("SelectMap/DetailStat")) as GameObject;
        // The panel shows the values stored by the last SetTextInfo.
        obj.GetComponent<DetailStatHero>().SetText(_hrstat.attack, _hrstat.hp, _hrstat.speed, _hrstat.crit, _hrstat.armor, _hrstat.antiMagic, _hrstat.atkSpeed, _hrstat.dodge, _hrstat.timecd);
        _ShopInventory.SetChild(obj);
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-385, 135);
    }
    public void OnclickBuySlotBag()
    {
        GameObject obj = Instantiate(Resources.Load("SelectMap/BuySlotBag")) as GameObject;
        // The slot purchase panel gets a back-reference so it can call back into this inventory.
        obj.GetComponent<BuySlotBag>()._Inventory = this;
        _ShopInventory.SetChild(obj);
    }
    private class Sort : IComparer<GameObject>
    {
        /// <summary>
        /// Sort key priority: colour, then type, then levelID, then ItemID.
        /// </summary>
        public int Compare(GameObject a, GameObject b)
        {
            ItemNotEquip items1 = a.GetComponent<ItemNotEquip>();
            ItemNotEquip items2 = b.GetComponent<ItemNotEquip>();
            int val1 = items1.colorItem;
            int val2 = items2.colorItem;
            if (val1 == val2)
            {
                int valT1 = items1.typeOfItem;
                int valT2 = items2.typeOfItem;
                if (valT1 == valT2)
                {
                    int valL1 = items1.levelID;
                    int valL2 = items2.levelID;
                    if (valL1 == valL2)
                    {
                        int valID1 = items1.ItemID;
                        int valID2 = items2.ItemID;
                        // All earlier keys are equal here, so the outer chains reduce to ItemID
                        // ascending.
                        return valID1.CompareTo(valID2).CompareTo(valL2.CompareTo(valL1).CompareTo(valT1.CompareTo(valT2).CompareTo(val2.CompareTo(val1))));
                    }
                    // Colour and type are equal here, so this reduces to levelID descending.
                    return valL2.CompareTo(valL1).CompareTo(valT1.CompareTo(valT2).CompareTo(val2.CompareTo(val1)));
                }
                // Colours are equal here, so this reduces to type ascending.
                return valT1.CompareTo(valT2).CompareTo(val2.CompareTo(val1));

            }
            else
            {
                // Different colours: higher colorItem sorts first.
                return val2.CompareTo(val1);
            }
        }
    }
}
