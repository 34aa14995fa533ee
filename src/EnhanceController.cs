/*
 * Builds the enhancement panel and runs item upgrades. On enable it rebuilds a sorted grid of
 * every bag item that isn't a material. A click on an icon routes back through SetInfomationItem
 * to pick the item and fill the detail panel. An upgrade button then checks level cap and
 * materials, and starts the EnhanceItem coroutine. That coroutine plays PrepareEnhance's effects,
 * charges materials and coin or gem, rolls success and on success raises level and stats in
 * UpgradeSuccess. The isEnhancing flag blocks a second upgrade until the current coroutine ends.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnhanceController : MonoBehaviour
{
    public Transform content;
    public GameObject ItemEnhance;
    public Image imageItemEnhance;
    public GameObject BgUpgrade;
    public GameObject BgInfo;
    GameObject _IconItemPick;
    public GameObject selectItem;
    ItemController _itemBase;
    ItemController _ItemPick;
    public SystemCraftAndUpgrade _systemCraftAndUpgrade;
    private List<GameObject> ListAllItem = new List<GameObject>();
    public DetailItemController DetailItem;
    public GameObject _craftParticle;
    private void OnEnable()
    {
        // Disabling the panel's GameObject stops its coroutines, so the flag is cleared here in
        // case an enhancement was cut off before it could reset it.
        isEnhancing = false;
        imageItemEnhance.material.SetFloat("_Glow", 1);
        // The highlight may be parented under an item icon; moving it back to this transform keeps
        // it from being destroyed with the icons in DeleteChild.
        if (selectItem != null)
        {
            selectItem.SetActive(false);
            selectItem.transform.SetParent(transform);
        }
        InstanceItemStart();
        BgUpgrade.SetActive(false);
        BgInfo.SetActive(false);
    }
    void DeleteChild()
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }
    void InstanceItemStart()
    {
        DeleteChild();
        ListAllItem.Clear();
        // Material entries are skipped, so only equipment and other non-material items are listed.
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].type != ItemController.TypeItem.Material)
            {
                GameObject a = Instantiate(ItemEnhance);
                ItemEnhance _craft = a.GetComponent<ItemEnhance>();
                // Each icon gets a reference back to this controller so its click can call
                // SetInfomationItem.
                _craft._EnhanceCon = GetComponent<EnhanceController>();
                _craft.SetInfo(DataController.ItemBags[i]);
                ListAllItem.Add(a);
            }
        }
        SapXep();
    }
    void SapXep()
    {
        // Items are sorted before being parented, so their order in content follows the comparer.
        ListAllItem.Sort(new Sort());
        for (int i = 0; i < ListAllItem.Count; i++)
        {
            ListAllItem[i].transform.SetParent(content);
            ListAllItem[i].transform.localScale = Vector3.one;
            ListAllItem[i].transform.localPosition = Vector3.zero;
        }
    }
    class Sort : IComparer<GameObject>
    {
        /// <summary>
        /// Orders by colour descending, then type ascending, then levelID descending, then ItemID
        /// ascending. For example, colours 2 and 1 return colorb.CompareTo(colora) = -1, so the
        /// colour-2 item comes first. With equal colours each tie-breaker's nested CompareTo
        /// collapses to the sign of the next comparison.
        /// </summary>
        public int Compare(GameObject a, GameObject b)
        {
            int colora = a.GetComponent<ItemEnhance>().colorItem;
            int colorb = b.GetComponent<ItemEnhance>().colorItem;
            if (colora == colorb)
            {
                int typea = a.GetComponent<ItemEnhance>().typeOfItem;
                int typeb = b.GetComponent<ItemEnhance>().typeOfItem;
                if (typea == typeb)
                {
                    int levelIDa = a.GetComponent<ItemEnhance>().levelID;
                    int levelIDb = b.GetComponent<ItemEnhance>().levelID;
                    if (levelIDa == levelIDb)
                    {
                        int ItemIDa = a.GetComponent<ItemEnhance>().ItemID;
                        int ItemIDb = b.GetComponent<ItemEnhance>().ItemID;
                        return ItemIDa.CompareTo(ItemIDb).CompareTo(levelIDb.CompareTo(levelIDa).CompareTo(typea.CompareTo(typeb).CompareTo(colorb.CompareTo(colora))));
                    }
                    return levelIDb.CompareTo(levelIDa).CompareTo(typea.CompareTo(typeb).CompareTo(colorb.CompareTo(colora)));
                }
                return typea.CompareTo(typeb).CompareTo(colorb.CompareTo(colora));
            }
            return colorb.CompareTo(colora);
        }
    }
    public void SetInfomationItem(ItemController ItemPick, GameObject _objItem)
    {
        _IconItemPick = _objItem;
        _ItemPick = ItemPick;
        // _itemBase is the base item for the same type, level, colour and hero; UpgradeSuccess
        // adds percentages of its stats rather than of the picked item's current ones.
        _itemBase = DataController.GetInfoItemBytype((int)_ItemPick.type, _ItemPick.levelID, (int)_ItemPick.colour, _ItemPick.heroID);
        if (selectItem != null)
        {
            selectItem.SetActive(true);
            selectItem.transform.SetParent(_objItem.transform);
            // Places the highlight on the picked icon at 1.1 scale, 8 units up from its anchor.
            selectItem.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            selectItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 8f);
        }
        BgUpgrade.SetActive(true);
        DetailItem.gameObject.SetActive(true);
        DetailItem.SetInfomationItemEnhance(_ItemPick);
    }
    /// <summary>
    /// hs is the stat gain percentage per level, chosen by colour. Other colours leave hs at
    /// whatever value it already holds. Prices are copied from the detail panel here so the
    /// coroutine charges what was shown when the button was pressed.
    /// </summary>
    private void SetLvMax()
    {
        switch (_ItemPick.colour)
        {
            case ITEMCOLOR.BORN:
                hs = 10;
                break;
            case ITEMCOLOR.UNCOMMON:
                hs = 20;
                break;
            case ITEMCOLOR.DRED:
                hs = 35;
                break;
            default:
                break;
        }
        priceUpgradeCoin = DetailItem.priceUpgradeCoin;
        priceUpgradeGem = DetailItem.priceUpgradeGem;
    }
    int hs;
    ObscuredInt priceUpgradeCoin;
    ObscuredInt priceUpgradeGem;
    float rdPercentSucess;
    bool isEnhancing;
    public void OnclickUpgrade(int _typeBtn)
    {
        if (isEnhancing) return;
        SetLvMax();
        if (_ItemPick.levelItem < DetailItem.lvMax)
        {
            // The integer overload yields 0 to 99. With a success percent of 30, rolls 0 to 29
            // succeed, a 30 in 100 chance.
            rdPercentSucess = UnityEngine.Random.Range(0, 100);
            if (_typeBtn == 0)
            {
                // Required material count is indexed by type, colour and the current level. The
                // material stock is indexed through idMaterialItem by colour and type. Both
                // buttons use the same material check, and only the currency differs.
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] >= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][_ItemPick.levelItem])
                {
                    // A type of 0 pays in coin; any other value pays in gem.
                    StartCoroutine(EnhanceItem(0));
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(16);
                }
            }
            else
            {
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] >= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][_ItemPick.levelItem])
                {
                    StartCoroutine(EnhanceItem(1));
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(16);
                }
            }
        }
        else
        {
            // The item is already at the detail panel's maximum level.
            _systemCraftAndUpgrade.ShowNotifice(5);
        }
    }
    private float GlowValue
    {
        get { return imageItemEnhance.material.GetFloat("_Glow"); }
        set { imageItemEnhance.material.SetFloat("_Glow", value); }
    }
    private IEnumerator PrepareEnhance()
    {
        EventManager.TriggerEvent("MissionEvent", MissionSystem.DATA_ID.CraftSequence, 1);
        Tween shakeEff = null;
        GameObject _effect = Instantiate(_craftParticle);
        _effect.transform.SetParent(imageItemEnhance.transform);
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localScale = new Vector3(10f, 10f, 10f);
        Destroy(_effect, 2f);
        // Glow ramps from its current value to 5 over two seconds and is then reset to 1.
        DOTween.To(() => GlowValue, (x) => GlowValue = x, 5, 2f)
                .OnComplete(() => imageItemEnhance.material.SetFloat("_Glow", 1));
        // The long, mild shake is cut short after one second and replaced by a stronger 0.6-second
        // shake, so the effect lasts about 1.4 seconds in total.
        shakeEff = _systemCraftAndUpgrade.transform.DOShakePosition(3.5f, 5f, 20, 90, false, true);
        yield return new WaitForSeconds(1f);
        if (shakeEff != null && shakeEff.IsPlaying())
        {
            shakeEff.Complete();
        }
        shakeEff = _systemCraftAndUpgrade.transform.DOShakePosition(0.6f, 40, 20, 90, false, true);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.3f);
    }
    IEnumerator EnhanceItem(int type)
    {
        // Costs are taken only after the preparation effect has played, and they are taken whether
        // the roll succeeds or fails.
        isEnhancing = true;
        if (type == 0)
        {
            if (GameManager.totalCoin >= priceUpgradeCoin)
            {
                yield return PrepareEnhance();
                GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] -= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][_ItemPick.levelItem];
                GameManager.totalCoin -= priceUpgradeCoin;
                if (rdPercentSucess < DetailItem.percentCoin)
                {
                    _ItemPick.numberFailed = 0;
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                    yield return UpgradeSuccess();
                }
                else
                {
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                    DetailItem.SetPriceUpgradeAndSell();
                    // Coin failures add 1 to numberFailed and gem failures add 1.5. The detail
                    // panel recomputes prices after each failure.
                    _ItemPick.numberFailed += 1f;
                    _systemCraftAndUpgrade.ShowNotifice(17);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(6);
            }
        }
        else
        {
            if (GameManager.totalGem >= priceUpgradeGem)
            {
                yield return PrepareEnhance();
                GameManager.totalGem -= priceUpgradeGem;
                // Gem spending also advances progressSpendGemEvent.
                GameManager.progressSpendGemEvent += priceUpgradeGem;
                GameManager.MaterialUpgrade[GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type]] -= GameManager.conditionMaterial[(int)_ItemPick.type][(int)_ItemPick.colour][_ItemPick.levelItem];
                if (rdPercentSucess < DetailItem.percentGem)
                {
                    _ItemPick.numberFailed = 0;
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                    yield return UpgradeSuccess();
                }
                else
                {
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                    _ItemPick.numberFailed += 1.5f;
                    DetailItem.SetPriceUpgradeAndSell();
                    _systemCraftAndUpgrade.ShowNotifice(17);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(13);
            }
        }
        // Reached on every path, including the insufficient-currency notices, so the button
        // unlocks again.
        isEnhancing = false;
    }
    IEnumerator UpgradeSuccess()
    {
        yield return new WaitForSeconds(0.2f);
        // Level rises before stats. Each stat gains hs percent of the base item's stat, for
        // example hs 20 on base ATK 50 adds 10 ATK per level.
        _ItemPick.levelItem += 1;
        _ItemPick.ATK = _ItemPick.ATK + (_itemBase.ATK * hs / 100f);
        _ItemPick.HP = _ItemPick.HP + (_itemBase.HP * hs / 100f);
        _ItemPick.Armor = _ItemPick.Armor + (_itemBase.Armor * hs / 100f);
        _ItemPick.AtkSpeed = _ItemPick.AtkSpeed + (_itemBase.AtkSpeed * hs / 100f);
        _ItemPick.Speed = _ItemPick.Speed + (_itemBase.Speed * hs / 100f);
        _ItemPick.AntiMagic = _ItemPick.AntiMagic + (_itemBase.AntiMagic * hs / 100f);
        _ItemPick.Crit = _ItemPick.Crit + (_itemBase.Crit * hs / 100f);
        if (_ItemPick.type == ItemController.TypeItem.Staff)
        {
            // Staffs also gain a flat 1 CritDamage per level.
            _ItemPick.CritDamage = _ItemPick.CritDamage + 1;
        }
        checkMisionLevelItem(_ItemPick.levelItem);
        // Only the icon's level label is refreshed; the detail panel is rebuilt from the updated
        // item.
        _IconItemPick.GetComponent<ItemEnhance>().SetInfoAgain();
        DetailItem.SetInfomationItemEnhance(_ItemPick);
    }
    public void checkMisionLevelItem(int _lvl)
    {
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.LevelUpEquip, 1);
        // Mission 59's progress tracks the highest item level reached and is never lowered.
        MissionMain levelMission = DataController.GetMissionMainByID(59);
        if (levelMission.progress < _lvl)
        {
            levelMission.progress = (float)_lvl;
        }
    }
    public void OnclickShowInfoMaterial()
    {
        // Material id comes from the same colour-and-type table used for the upgrade cost.
        int mId = GameManager.idMaterialItem[(int)_ItemPick.colour][(int)_ItemPick.type];
        _systemCraftAndUpgrade.ShowInfoMateral(1, mId);
    }
}
