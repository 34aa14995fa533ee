/*
 * Rebuilds an owned item's stats from its base template. ResetOldItems looks up the base item for
 * the same type, level, colour and hero and copies its image name. SetStat then zeroes the local
 * stat fields, copies the main stats the item type uses and rolls one sub stat, or two for DRED
 * items. CalculateUpgrade writes upgraded main stats back onto the owned item from the base
 * values, the colour growth rate and the item level. Material items are left untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class ResetAllOldItem : MonoBehaviour {

    private int idSubStat, idSubStat2;
    private int subATK, ATK;
    private int subArmor, Armor;
    private float subAntiMagic, subSpeed;
    private float subAtkSpeed, subDodge;
    private float subHP, AntiMagic, Speed, AtkSpeed, HP, Crit, CritDamage, Dodge;
    private float subCrit;
    private ItemController _itemBase;
    private ItemController _itemCurrent;

    public void SetStat()
    {
        ATK = 0; Armor = 0; AntiMagic = 0f; Speed = 0f; AtkSpeed = 0f; HP = 0f; Dodge = 0f;
        Crit = 0; CritDamage = 0f;

        subATK = 0; subArmor = 0; subAntiMagic = 0f; subSpeed = 0f; subAtkSpeed = 0f; subDodge = 0f;
        subHP = 0f; subCrit = 0f;

        if (_itemBase.type != ItemController.TypeItem.Potion)
        {
            SetStatItem();
            SetSubStat();
        }
    }
    /// <summary>
    /// Indexed by (int)TypeItem, each row lists the sub stat ids allowed for that type, using the
    /// ids of SetRandomSubStat: 0 ATK, 1 HP, 2 Armor, 3 AtkSpeed, 4 Speed, 5 AntiMagic, 6 Dodge, 7
    /// Crit.
    /// </summary>
    private int[][] SubFollowType = new int[][] {
        new int[] {0,3,7 },new int[] {0},new int[] {0},new int[] {1,2,3,4},new int[] {0,1,2,4},
        new int[] {1,2,4,6},new int[] {0,1,2,4},
        new int[] {2,3,4,6},new int[] {1,2,3,6}
    };
    /// <summary>
    /// Copies only the main stats each weapon or gear type carries; the int stats are truncated by
    /// the casts, and types without a case keep the zeroes set by SetStat.
    /// </summary>
    void SetStatItem()
    {
        switch (_itemBase.type)
        {
            case ItemController.TypeItem.Sword:
                ATK = (int)_itemBase.ATK; Crit = (int)_itemBase.Crit; HP = _itemBase.HP; Armor = (int)_itemBase.Armor; AtkSpeed = _itemBase.AtkSpeed;
                break;
            case ItemController.TypeItem.Potion:
                break;
            case ItemController.TypeItem.Bow:
                Armor = (int)_itemBase.Armor; ATK = (int)_itemBase.ATK;
                break;
            case ItemController.TypeItem.Staff:
                CritDamage = _itemBase.CritDamage; ATK = (int)_itemBase.ATK;
                break;
            case ItemController.TypeItem.CrossBow:
                Armor = (int)_itemBase.Armor; AtkSpeed = _itemBase.AtkSpeed;
                break;
            case ItemController.TypeItem.Wind:
                AntiMagic = _itemBase.AntiMagic; HP = _itemBase.HP;
                break;
            case ItemController.TypeItem.Armor:
                HP = _itemBase.HP; Armor = (int)_itemBase.Armor;
                break;
            case ItemController.TypeItem.Hat:
                Armor = (int)_itemBase.Armor; Speed = _itemBase.Speed;
                break;
        }
    }
    List<int> listFake = new List<int>();
    /// <summary>
    /// Picks one allowed sub stat at random. For DRED items the other allowed ids are gathered in
    /// listFake and a second, different one is drawn, e.g. a row {1,2,3,4} with a first pick of 2
    /// leaves {1,3,4} for the second.
    /// </summary>
    void SetSubStat()
    {
        listFake.Clear();
        int y =Random.Range(0, SubFollowType[(int)_itemBase.type].Length);
        idSubStat = SubFollowType[((int)_itemBase.type)][y];
        SetRandomSubStat(idSubStat);
        if (_itemBase.colour == ITEMCOLOR.DRED)
        {
            for (int i = 0; i < SubFollowType[(int)_itemBase.type].Length; i++)
            {
                if(idSubStat!= SubFollowType[((int)_itemBase.type)][i])
                {
                    listFake.Add(SubFollowType[((int)_itemBase.type)][i]);
                }
            }    
            int x = Random.Range(0, listFake.Count);
            idSubStat2 = listFake[x];
            SetRandomSubStat(idSubStat2);
        }
    }

    /// <summary>
    /// Each range string is "min-max". Random.Range with ints excludes the upper bound, so max + 1
    /// makes it inclusive, e.g. "3-7" yields 3 through 7. Ids outside 0 to 7 change nothing.
    /// </summary>
    void SetRandomSubStat(int _idSub)
    {
        switch (_idSub)
        {
            case 0:
                string[] ATKStr = _itemBase.stringsubATK.Split('-');
                subATK = Random.Range(int.Parse(ATKStr[0]), int.Parse(ATKStr[1]) + 1);
                break;
            case 1:
                string[] HPStr = _itemBase.stringsubHP.Split('-');
                subHP = Random.Range(int.Parse(HPStr[0]), int.Parse(HPStr[1]) + 1);
                break;
            case 2:
                string[] ArmorStr = _itemBase.stringsubArmor.Split('-');
                subArmor = Random.Range(int.Parse(ArmorStr[0]), int.Parse(ArmorStr[1]) + 1);
                break;
            case 3:
                string[] AtkSpeedStr = _itemBase.stringsubAtkSpeed.Split('-');
                subAtkSpeed = Random.Range(int.Parse(AtkSpeedStr[0]), int.Parse(AtkSpeedStr[1]) + 1);
                break;
            case 4:
                string[] SpeedStr = _itemBase.stringsubSpeed.Split('-');
                subSpeed = Random.Range(int.Parse(SpeedStr[0]), int.Parse(SpeedStr[1]) + 1);
                break;
            case 5:
                string[] AntiMagicStr = _itemBase.stringsubAntiMagic.Split('-');
                subAntiMagic = Random.Range(int.Parse(AntiMagicStr[0]), int.Parse(AntiMagicStr[1]) + 1);
                break;
            case 6:
                string[] DodgeStr = _itemBase.stringsubDodge.Split('-');
                subDodge = Random.Range(int.Parse(DodgeStr[0]), int.Parse(DodgeStr[1]) + 1);
                break;
            case 7:
                string[] CritStr = _itemBase.stringsubCrit.Split('-');
                subCrit = Random.Range(int.Parse(CritStr[0]), int.Parse(CritStr[1]) + 1);
                break;
        }
    }
   /// <summary>
   /// Material items are skipped entirely; otherwise the passed item is modified in place and kept
   /// as _itemCurrent.
   /// </summary>
   public void ResetOldItems(ItemController _itemOld)
    {
        if (_itemOld.type != ItemController.TypeItem.Material)
        {
            _itemCurrent = _itemOld;
            _itemBase = DataController.GetInfoItemBytype((int)_itemCurrent.type, _itemCurrent.levelID, (int)_itemCurrent.colour, _itemCurrent.heroID);
            _itemCurrent.nameImage = _itemBase.nameImage;
            SetStat();
            CalculateUpgrade();
        }
    }
    int hs;
    /// <summary>
    /// Growth per level is hs percent of the base stat: BORN 10, UNCOMMON 20, DRED 35, while any
    /// other colour keeps hs from the previous call. Example: base ATK 100, UNCOMMON, levelItem 3
    /// gives 100 + 20 × 3 = 160. Staff CritDamage instead rises by 1 per level.
    /// </summary>
    void CalculateUpgrade()
    {
        switch (_itemCurrent.colour)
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
        }
        _itemCurrent.ATK = _itemBase.ATK + (_itemBase.ATK * hs / 100f) * (int)_itemCurrent.levelItem;
        _itemCurrent.HP = _itemBase.HP + (_itemBase.HP * hs / 100) * (int)_itemCurrent.levelItem;
        _itemCurrent.Armor = _itemBase.Armor + (_itemBase.Armor * hs / 100) * (int)_itemCurrent.levelItem;
        _itemCurrent.AtkSpeed = _itemBase.AtkSpeed+(_itemBase.AtkSpeed * hs / 100) * (int)_itemCurrent.levelItem;
        _itemCurrent.Speed = _itemBase.Speed + (_itemBase.Speed * hs / 100) * (int)_itemCurrent.levelItem;
        _itemCurrent.AntiMagic = _itemBase.AntiMagic + (_itemBase.AntiMagic * hs / 100) * (int)_itemCurrent.levelItem;
        if (_itemCurrent.type == ItemController.TypeItem.Staff)
            _itemCurrent.CritDamage = _itemBase.CritDamage +  (int)_itemCurrent.levelItem;
    }
}
