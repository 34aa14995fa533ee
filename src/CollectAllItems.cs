/*
 * Handles pickups when a drop's 2D trigger collider touches this object. The drop's tag picks one
 * branch, which adds to counters in GameManager, may raise a mission event and may show floating
 * text, then either destroys the drop or leaves it alive and calls its RunScale or AddItemToList.
 * Gold is boosted by percentGold before it is credited. Material and event drops also append a
 * numeric code to GameManager.AllDropMaterial: material codes keep their 0, 100 or 1000 offset,
 * and other kinds use 2000 or the 3000 range.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CollectAllItems : MonoBehaviour
{

    /// <summary>
    /// Floating text goes to _UIGamePlay when it is set, else to _UIGoldDungeon; gem and soul text
    /// only ever go through _UIGamePlay.
    /// </summary>
    public UIGamePlayTest _UIGamePlay;
    public UIGoldDungeon _UIGoldDungeon;

    /// <summary>
    /// Percentage added on top of each gold pickup; 0 leaves amounts unchanged.
    /// </summary>
    public float percentGold;

    const string ITEM_DROP = "ItemDrop";
    const string GOLD_DROP = "GoldDrop";
    const string GOLD_SMALL_DROP = "GoldSmallDrop";
    const string GEM_DROP = "GemDrop";
    const string SOUL_DROP = "SoulDrop";
    const string MATERIAL_DROP = "MaterialDrop";

    const string MATERIAL_UP_DROP = "MaterialUpDrop";

    const string MATERIAL_SPECIAL_DROP = "MaterialSpecialDrop";

    const string ANCIENT_TOKEN_DROP = "AncientToken";

    const string HAT_DROP = "HatEvent";

    const string SNOWBALL_DROP = "SnowballEvent";

    const string CANDY_DROP = "CandyEvent";

    const string OPENINVEN_DROP = "OpenEvent";

    const string CHANGEITEM_DROP = "ChangeItem";

    const string KEYBOSSEVENT_DROP = "KeyBossEvent";

    /// <summary>
    /// Tags are tested in this order and only the first match runs; a collider with none of these
    /// tags is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.CompareTag(ITEM_DROP))
        {
            // Until the tutorial state is completeT the item is added to the list with argument 1;
            // afterwards only its scale routine runs.
            if (GameManager.Tutorial != GameManager.typeTutorial.completeT)
            {
                target.GetComponent<ItemDrop>().AddItemToList(1);
            }
            else
            {
                target.GetComponent<ItemDrop>().RunScale();
            }
            // The drop is not destroyed here; only its layer changes, to 0.
            target.gameObject.layer = 0;

        }
        else if (target.CompareTag(GOLD_DROP) || target.CompareTag(GOLD_SMALL_DROP))
        {
            // Only large gold counts toward this mission, by 1 per pickup whatever the amount.
            if (target.CompareTag(GOLD_DROP))
            {
                EventManager.TriggerEvent(MissionSystem.nameMission, MissionSystem.DATA_ID.COLLECT_GOLD_GODSTONE, 1);
            }

            ObscuredInt number = target.GetComponent<AllDrop>().number;
            // The float result is truncated: 50 with 20% gives 50 + 1000/100 = 60, while 7 with
            // 10% gives 7.7, which becomes 7.
            number = (int)(number + number * percentGold / 100);
            if (_UIGamePlay != null)
            {
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[0], number);
            }
            else if (_UIGoldDungeon != null)
            {
                _UIGoldDungeon.InstanceText(transform, _UIGoldDungeon.textGold, number);
            }
            // Both totals and the run mission receive the boosted amount.
            GameManager.totalCoin += number;
            GameManager.coinStage += number;
            EventManager.TriggerEvent(MissionSystem.nameMission, MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(GEM_DROP))
        {
            // Gems and souls are credited at face value, with no percentGold bonus.
            int number = target.GetComponent<AllDrop>().number;
            if (_UIGamePlay != null)
            {
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[1], number);
            }
            GameManager.totalGem += number;
            EventManager.TriggerEvent(MissionSystem.nameMission, MissionSystem.DATA_ID.COLLECT_PEARL_GEM, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(SOUL_DROP))
        {
            int number = target.GetComponent<AllDrop>().number;
            if (_UIGamePlay != null)
            {
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[2], number);
            }
            GameManager.totalStone += number;
            EventManager.TriggerEvent(MissionSystem.nameMission, MissionSystem.DATA_ID.COLLECT_SEED_BREATH, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(MATERIAL_DROP))
        {
            // The type is used directly as an index, so it must be within NumberMaterial's range.
            int typeMaterial = target.GetComponent<MaterialDrop>().type;
            GameManager.NumberMaterial[typeMaterial]++;
            GameManager.AllDropMaterial.Add(typeMaterial);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(MATERIAL_UP_DROP))
        {
            // Upgrade drops carry a type offset by 100, so 103 maps to MaterialUpgrade[3] and,
            // being 3 or more, also advances the ingot event.
            int typeMaterial = target.GetComponent<MaterialDrop>().type - 100;
            GameManager.MaterialUpgrade[typeMaterial]++;
            if (typeMaterial >= 3)
            {
                GameManager.progressCollectIngotEvent += 1;
            }
            // Adding 100 back keeps the offset code, so the list tells upgrade materials from
            // plain ones.
            GameManager.AllDropMaterial.Add(typeMaterial + 100);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(MATERIAL_SPECIAL_DROP))
        {
            // Special drops carry a 1000 offset, so 1002 maps to MaterialCondition[2].
            int typeMaterial = target.GetComponent<MaterialDrop>().type - 1000;
            GameManager.MaterialCondition[typeMaterial]++;
            GameManager.AllDropMaterial.Add(typeMaterial + 1000);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(ANCIENT_TOKEN_DROP))
        {
            // Ancient tokens have no type and are recorded under the fixed code 2000.
            GameManager.totalAncientToken++;
            GameManager.AllDropMaterial.Add(2000);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(CANDY_DROP))
        {
            // numberItemEvent slots are 0 for candy, 1 for snowball and 2 for hat, recorded as
            // codes 3000 to 3002.
            GameManager.numberItemEvent[0]++;
            GameManager.AllDropMaterial.Add(3000);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(SNOWBALL_DROP))
        {
            GameManager.numberItemEvent[1]++;
            GameManager.AllDropMaterial.Add(3001);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(HAT_DROP))
        {
            GameManager.numberItemEvent[2]++;
            GameManager.AllDropMaterial.Add(3002);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(OPENINVEN_DROP))
        {
            // Recorded under code 3007.
            GameManager.ItemOpenInvenEvent++;
            GameManager.AllDropMaterial.Add(3007);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(CHANGEITEM_DROP))
        {
            // The ChangeItem tag increments numberSnowman and is recorded as 3006.
            GameManager.numberSnowman++;
            GameManager.AllDropMaterial.Add(3006);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(KEYBOSSEVENT_DROP))
        {
            // Recorded under code 3008.
            GameManager.key_KillBossEvent++;
            GameManager.AllDropMaterial.Add(3008);
            Destroy(target.gameObject);
        }
    }


}
