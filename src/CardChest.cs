using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of an opened chest (OpenChest): it draws an item from the chest, puts it in the bag
/// and shows it. SureItem is the guaranteed card of a ten-chest (at least a rare colour),
/// RandomItem an ordinary draw, RandomItemRed a card of the red-item chest.
/// </summary>
public class CardChest : MonoBehaviour
{
    public SetDataItemsInGame _SetIt;
    public Image imageItem;
    public Image imageFrame;
    public Sprite[] spriteFrame;

    /// <summary>The item the card gave, or null when there was none to give.</summary>
    public ItemController itemGet;

    // Colour odds of an ordinary draw, in percent: common, rare, epic.
    private static readonly int[] chanceColour = { 70, 25, 5 };

    public void SureItem()
    {
        int colour = Random.Range(0, 100) < 80 ? 1 : 2;
        AddItem(RandomType(), LevelIDOfChest(), colour);
    }

    public void RandomItem()
    {
        AddItem(RandomType(), LevelIDOfChest(), RandomColour());
    }

    public void RandomItemRed()
    {
        // The red-item chest gives the special "Red" equipment (item type 1) of the team's tier.
        AddItem(1, Mathf.Clamp((int)GameManager.levelTeam / 7, 0, 10), 2);
    }

    int LevelIDOfChest()
    {
        OpenChest chest = GetComponentInParent<OpenChest>();
        int idChest = chest != null ? chest.idChest : 0;
        return Mathf.Clamp(idChest, 0, 10);
    }

    // Equipment types that drop as in a battle: weapon (0) or armour pieces (3..8).
    int RandomType()
    {
        int type = Random.Range(2, 9);
        return type == 2 ? 0 : type;
    }

    int RandomColour()
    {
        int roll = Random.Range(0, 100);
        for (int i = 0; i < chanceColour.Length; i++)
        {
            if (roll < chanceColour[i])
            {
                return i;
            }
            roll -= chanceColour[i];
        }
        return 0;
    }

    void AddItem(int type, int levelID, int colour)
    {
        // Weapons belong to a hero: one of the first heroes the player owns.
        int heroID = 0;
        if (type == 0)
        {
            heroID = Random.Range(0, 4);
            for (int tries = 0; tries < 8 && GameManager.levelHero[heroID] <= 0; tries++)
            {
                heroID = Random.Range(0, 4);
            }
        }
        itemGet = GiveItem(type, levelID, colour, heroID, _SetIt);
        if (itemGet == null)
        {
            return;
        }
        if (imageItem != null)
        {
            imageItem.sprite = Resources.Load<Sprite>("ImageItem/" + itemGet.nameImage);
        }
        if (imageFrame != null && colour < spriteFrame.Length)
        {
            imageFrame.sprite = spriteFrame[colour];
        }
    }

    /// <summary>
    /// Puts a new item made from the template (type, set levelID, colour, hero of a weapon) in the
    /// bag, its stats rolled by setIt when there is one. Null when no template matches.
    /// </summary>
    public static ItemController GiveItem(int type, int levelID, int colour, int heroID, SetDataItemsInGame setIt)
    {
        ItemController template = DataController.GetInfoItemBytype(type, levelID, colour, heroID);
        if (template == null)
        {
            Debug.Log("CardChest: no item of type " + type + ", set " + levelID + ", colour " + colour);
            return null;
        }
        int idSubStat = -1, idSubStat2 = -1, idSpecial = -1, percentSpecial = 0;
        float hp = template.HP, atk = template.ATK, armor = template.Armor, antiMagic = template.AntiMagic, speed = template.Speed;
        float atkSpeed = template.AtkSpeed, dodge = template.Dodge, crit = template.Crit, critDamage = template.CritDamage;
        float subHP = 0f, subAntiMagic = 0f, subSpeed = 0f, subAtkSpeed = 0f, subDodge = 0f, subCrit = 0f;
        int subATK = 0, subArmor = 0;
        if (setIt != null)
        {
            setIt.RandomStatItem(template);
            hp = setIt.HP; atk = setIt.ATK; armor = setIt.Armor; antiMagic = setIt.AntiMagic; speed = setIt.Speed;
            atkSpeed = setIt.AtkSpeed; dodge = setIt.Dodge; crit = setIt.Crit; critDamage = setIt.CritDamage;
            subHP = setIt.subHP; subATK = setIt.subATK; subArmor = setIt.subArmor; subAntiMagic = setIt.subAntiMagic;
            subSpeed = setIt.subSpeed; subAtkSpeed = setIt.subAtkSpeed; subDodge = setIt.subDodge; subCrit = setIt.subCrit;
            idSubStat = setIt.idSubStat; idSubStat2 = setIt.idSubStat2; idSpecial = setIt.idSpecial; percentSpecial = setIt.percentSpecial;
        }
        ItemController item = ItemController.Create(GameManager.countList, type, levelID, colour, heroID, 0, (int)template.requied, -1,
            DataController.ItemBags.Count, template.nameImage, hp, atk, armor, antiMagic, speed, atkSpeed, dodge, crit, critDamage,
            subHP, subATK, subArmor, subAntiMagic, subSpeed, subAtkSpeed, subDodge, subCrit,
            "0", "0", "0", "0", "0", "0", "0", "0",
            template.priceUp, template.priceUpGem, (int)template.priceSell, idSubStat, idSubStat2, idSpecial, percentSpecial,
            "0", "0", 0, 0, 0, 0);
        DataController.ItemBags.Add(item);
        GameManager.countList++;
        return item;
    }
}
