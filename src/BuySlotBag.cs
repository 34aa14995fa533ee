using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog that buys more bag slots with gems (SelectMap/BuySlotBag, opened by the inventory).
/// Each purchase adds slotsPerBuy slots, up to maxSlotBag (the inventory hides its button there).
/// </summary>
public class BuySlotBag : MonoBehaviour
{
    public SystemInventoryController _Inventory;
    public Text textPrice;
    public Text textSlot;

    public const int slotsPerBuy = 5;
    public const int maxSlotBag = 80;
    public const int priceGem = 100;

    void Start()
    {
        if (textPrice != null)
        {
            textPrice.text = priceGem.ToString();
        }
        if (textSlot != null)
        {
            textSlot.text = GameManager.totalSlotBag + " -> " + System.Math.Min(GameManager.totalSlotBag + slotsPerBuy, maxSlotBag);
        }
    }

    public void OnclickBuy()
    {
        if (GameManager.totalSlotBag >= maxSlotBag)
        {
            OnclickClose();
            return;
        }
        if (GameManager.totalGem < priceGem)
        {
            GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/notEnoughGem"), transform);
            return;
        }
        GameManager.totalGem -= priceGem;
        GameManager.progressSpendGemEvent += priceGem;
        GameManager.totalSlotBag = System.Math.Min(GameManager.totalSlotBag + slotsPerBuy, maxSlotBag);
        if (_Inventory != null)
        {
            _Inventory.checkBoxSlot();
            _Inventory.SettextNumberItem();
        }
        OnclickClose();
    }

    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
        Destroy(gameObject);
    }
}
