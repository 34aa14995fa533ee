/*
 * Drives a shop panel for buying chests, with either gems or stone. OnclickOpenChest stores the
 * chosen chest id, and every later step reads that shared field: filling the panel, picking the
 * buttons, prices and animation, and the buy handlers. Each buy handler hides the panel, checks
 * the currency and then the bag space, and only then deducts the cost, records the count and
 * spawns the chest-opening prefab. Ids below 7 are bought with gems, one or ten at a time. Any
 * other id costs 5000 stone for a single chest.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;

public class ShopChest : MonoBehaviour
{
    public GameObject InfoChest;
    public GameObject btnOneTen, btnRedItem;
    public Text nameChest;
    public Text textPriceChestOne, textPriceChestTen;
    public Text DesChest, BonusChest;
    public SkeletonGraphic _skeletonChest;
    int idChest;
    public SystemShopController _ShopCon;
    int numberBuy;
    /// <summary>
    /// Indexed directly by chest id. Each ten-chest price is nine single prices, so for id 1 ten
    /// chests cost 180 instead of 200.
    /// </summary>
    ObscuredInt[] priceChestOne = { 0, 20, 40, 80, 120, 160, 200,10000};
    ObscuredInt[] priceChestTen = { 0, 180, 360, 720, 1080, 1440, 1800,10000 };
    public void OnclickOpenChest(int idC)
    {
        idChest = idC;
        InfoChest.SetActive(true);
        SetInfoBoardChest();
    }

    void SetInfoBoardChest()
    {
        nameChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_nameChest_" + idChest);
        // Only ids 0 to 6 get gem prices written into the labels.
        if (idChest < 7)
        {
            btnOneTen.SetActive(true);
            btnRedItem.SetActive(false);
            textPriceChestOne.text = priceChestOne[idChest].ToString();
            textPriceChestTen.text = priceChestTen[idChest].ToString();
        }
        else
        {
            btnOneTen.SetActive(false);
            btnRedItem.SetActive(true);
        }
        SetAnimationIdle();
        DesChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Chest_" + idChest);
        BonusChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_BonusChest_" + idChest);
    }

    void SetAnimationIdle()
    {
        SetAnim("close" + idChest, true);
    }

    void SetAnim(string name, bool loop)
    {
        // Skips the call when the wanted animation is already playing on track 0, so a looping
        // idle does not restart. It assumes track 0 already has an entry.
        if (_skeletonChest.AnimationState.GetCurrent(0).Animation.name != name)
        {
            _skeletonChest.AnimationState.SetAnimation(0, name, loop);
        }
    }

    public void OnclickClose()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1, null, 0, "closePaperScroll");
        InfoChest.SetActive(false);
    }
   

    public void OnclickOpenOne()
    {
        InfoChest.SetActive(false);
        if (GameManager.totalGem >= priceChestOne[idChest])
        {
            // The bag-space check runs only after the gem check passes. Failing it shows notice 7
            // and nothing is deducted.
            if (!checkCountItem(GameManager.totalSlotBag - 1))
            {
                GameManager.totalGem -= priceChestOne[idChest];
                GameManager.progressSpendGemEvent += priceChestOne[idChest];
                numberBuy = 1;
                OpenChest();
            }
            else
            {
                _ShopCon.ShowNotifice(7, 0);
            }
        }
        else
        {
            _ShopCon.ShowNotifice(13, 0);
        }
    } 

    public void OnclickOpenTen()
    {
        InfoChest.SetActive(false);
        if (GameManager.totalGem >= priceChestTen[idChest])
        {
            // With totalSlotBag at 50, the limit passed here is 40. If 41 bag entries have isUse
            // equal to -1, the purchase is refused.
            if (!checkCountItem(GameManager.totalSlotBag - 10))
            {
                GameManager.totalGem -= priceChestTen[idChest];
                GameManager.progressSpendGemEvent += priceChestTen[idChest];
                numberBuy = 10;
                OpenChest();
            }
            else
            {
                _ShopCon.ShowNotifice(7, 0);
            }
        }
        else
        {
            _ShopCon.ShowNotifice(13, 0);
        }
    }

    void OpenChest()
    {
        // The id and count are copied onto the new OpenChest component right after Instantiate, so
        // it receives this purchase's values.
        GameObject _m = Instantiate(Resources.Load("SelectMap/OpenChest")) as GameObject;
        OpenChest i = _m.GetComponent<OpenChest>();
        i.idChest = idChest;
        i.numberBuy = numberBuy;
        _ShopCon.SetChild(_m);
        EventManager.TriggerEvent("MissionSystem", 46, 1);
        EventManager.TriggerEvent("MissionSystem", 1002, 1);
    }

    /// <summary>
    /// Counts the ItemBags entries whose isUse is -1. Returns true, which blocks the purchase, when
    /// that count exceeds max. An empty bag list always returns false.
    /// </summary>
    bool checkCountItem(int max)
    {
        bool b = false;
        int count = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
                count++;
        }
        if (count > max)
        {
            b = true;
        }
        return b;
    }

    public void OnclickOpenRedItem()
    {
        InfoChest.SetActive(false);
        // Stone purchases do not add to progressSpendGemEvent, unlike the gem purchases.
        if (GameManager.totalStone>=5000)
        {
            if (!checkCountItem(GameManager.totalSlotBag - 1))
            {
                GameManager.totalStone -= 5000;
                numberBuy = 1;
                OpenChest();
            }
            else
            {
                _ShopCon.ShowNotifice(7, 0);
            }
        }
        else
        {
            _ShopCon.ShowNotifice(9, 0);
        }
        
    }

}
