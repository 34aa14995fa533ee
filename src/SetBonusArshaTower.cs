using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards of the Arsha Tower's floors (index 0 = floor 1): gold, soul stones and a piece of
/// equipment of the floor's set. The lobby shows the next floor's rewards (SetBonus); the result
/// screen grants them after a win (SetBonusInGame) or shows that nothing was won (SetBonusLose).
/// </summary>
public class SetBonusArshaTower : MonoBehaviour
{
    public const int maxFloor = 20;

    public Text textGold;
    public Text textSoul;
    public Image imageItem;
    public GameObject objItem;
    public SetDataItemsInGame _SetIt;

    public static int GoldOfFloor(int floorIndex)
    {
        return 1000 * (ClampFloor(floorIndex) + 1);
    }

    public static int SoulOfFloor(int floorIndex)
    {
        return 50 * (ClampFloor(floorIndex) + 1);
    }

    /// <summary>Set (levelID 0..10) of the equipment a floor gives.</summary>
    public static int ItemSetOfFloor(int floorIndex)
    {
        return System.Math.Min(ClampFloor(floorIndex) / 2, 10);
    }

    static int ClampFloor(int floorIndex)
    {
        return Mathf.Clamp(floorIndex, 0, maxFloor - 1);
    }

    public void SetBonus(int floorIndex)
    {
        Show(GoldOfFloor(floorIndex), SoulOfFloor(floorIndex), true);
    }

    public void SetBonusLose(int floorIndex)
    {
        Show(0, 0, false);
    }

    public void SetBonusInGame(int floorIndex)
    {
        int gold = GoldOfFloor(floorIndex);
        int soul = SoulOfFloor(floorIndex);
        GameManager.totalCoin += gold;
        GameManager.totalStone += soul;
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, gold);
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_SEED_BREATH, soul);
        // One piece of armour of the floor's set (ArshaTower.OnclickStart made sure the bag has room).
        int type = 3 + ClampFloor(floorIndex) % 6;
        ItemController item = CardChest.GiveItem(type, ItemSetOfFloor(floorIndex), ClampFloor(floorIndex) < 10 ? 1 : 2, 0, _SetIt);
        Show(gold, soul, item != null);
        if (item != null && imageItem != null)
        {
            imageItem.sprite = Resources.Load<Sprite>("ImageItem/" + item.nameImage);
        }
    }

    void Show(int gold, int soul, bool withItem)
    {
        if (textGold != null)
        {
            textGold.text = gold.ToString();
        }
        if (textSoul != null)
        {
            textSoul.text = soul.ToString();
        }
        if (objItem != null)
        {
            objItem.SetActive(withItem);
        }
    }
}
