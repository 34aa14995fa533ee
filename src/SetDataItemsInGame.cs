/*
 * Rolls the stats, sub-stats, special bonus and shop price for one item described by an
 * ItemController. RandomStatItem is the entry point: it stores the item, zeroes the stat fields,
 * and for anything but a potion runs SetStatItem, SetNumberSpecial and GetPrice in that order. The
 * lookup tables are indexed by the integer value of the item's type, and SetNumberSpecial reads
 * SubFollowType and the two special tables row by row. Results are left in the public fields for
 * other code to read; nothing is returned.
 */
using System.Collections.Generic;
using Framework.UI;
using UnityEngine;
using UnityEngine.UI;

public class SetDataItemsInGame : MonoBehaviour
{
    /// <summary>
    /// Sub-stat ids picked from SubFollowType. idSubStat2 is only rolled for DRED items and is not
    /// reset by RandomStatItem, so on other items it keeps its value from an earlier roll.
    /// </summary>
    public int idSubStat, idSubStat2;
    public int idSpecial, percentSpecial;
    public int subATK, ATK, subArmor, Armor;
    public float subAntiMagic, subSpeed, subAtkSpeed, subDodge, subHP, AntiMagic, Speed, AtkSpeed, HP, Crit, CritDamage, Dodge, subCrit;
    ItemController itemGet;
    public int idPrice, valuePriceShop;
    /// <summary>
    /// Candidate special ids per item type, one row per type value. Each entry pairs by position
    /// with the threshold at the same position in percentSpecialFollowType, so matching rows in the
    /// two tables must keep the same length.
    /// </summary>
    private int[][] SpecialFollowType = new int[][]
    {
        new int[] { 0, 3, 12, 14 },
        new int[] { 0 },
        new int[] { 0 },
        new int[] { 1, 2, 7, 9, 10 },
        new int[] { 5, 11, 12 },
        new int[] { 0, 3, 9, 10, 12, 15 },
        new int[] { 2, 4, 7, 10, 11, 13 },
        new int[] { 1, 2, 5, 7, 9, 10},
        new int[] { 1, 2, 4, 7, 9, 13 }
    };
    /// <summary>
    /// Cumulative thresholds on a 0 to 100 roll: an entry wins when the roll is below its threshold
    /// and not below the one before it. In row 3, {20,40,60,80,100}, each of the five ids gets a
    /// 20-point band. In row 5 the 79 to 80 band gives its fifth id a 1-point chance.
    /// </summary>
    private float[][] percentSpecialFollowType = new float[][]
    {
        new float[] { 40f, 50f, 80f, 100f },
        new float[] { 0f },
        new float[] { 0f },
        new float[] { 20f,  40f,  60f,  80f , 100},
        new float[] { 25f, 30f,  100f },
        new float[] { 20f,  39f,  59f, 79f, 80f , 100f },
        new float[] { 25f, 50f, 73f, 98f , 99f  , 100f },
        new float[] { 20f,  40f,  41f,  61f, 81f , 100 },
        new float[] { 20f , 40f , 60f , 80f , 99  , 100 }
    };

    /// <summary>
    /// Sub-stat ids each item type may roll, one row per type value. Every id here has a case in
    /// SetRandomSubStat.
    /// </summary>
    private int[][] SubFollowType = new int[][]
    {
         new int[] { 0, 3, 7 },
        new int[] { 0 },
        new int[] { 0 },
        new int[] { 1, 2, 3, 4 },
        new int[] { 0, 1, 2, 4 },
        new int[] { 1 , 2 , 4 , 6 },
        new int[] { 0, 1, 2, 4 },
        new int[] { 2, 3, 4, 6 },
        new int[] { 1, 2, 3, 6 }
    };

    /// <summary>
    /// Scratch list reused by SetNumberSpecial. It is cleared at the start of each call so ids from
    /// the previous item don't leak in.
    /// </summary>
    List<int> listFake = new List<int>();

    /// <summary>
    /// Clears all main and sub stats plus the special before rolling, so values from the previously
    /// rolled item can't carry over. For a potion the stats stay zero and GetPrice isn't called, so
    /// idPrice and valuePriceShop keep whatever they held.
    /// </summary>
    public void RandomStatItem(ItemController _it)
    {
        // Stored in a field because every later step reads the item's type, colour, level and stat
        // strings from it.
        itemGet = _it;
        ATK = 0;
        Armor = 0;
        AntiMagic = 0;
        Speed = 0;
        AtkSpeed = 0;
        HP = 0;
        Dodge = 0;
        Crit = 0;
        CritDamage = 0;

        subATK = 0;
        subArmor = 0;
        subAntiMagic = 0;
        subSpeed = 0;
        subAtkSpeed = 0;
        subDodge = 0;
        subHP = 0;
        subCrit = 0;
        percentSpecial = 0;
        idSpecial = 0;

        if (itemGet.type != ItemController.TypeItem.Potion)
        {
            SetStatItem();
            SetNumberSpecial();
            GetPrice();
        }
    }

    /// <summary>
    /// Copies only the base stats that apply to the item's type; the rest stay at the zero set by
    /// RandomStatItem. ATK, Armor and Crit are cast to int first, which drops any fraction.
    /// </summary>
    private void SetStatItem()
    {
        switch (itemGet.type)
        {
            case ItemController.TypeItem.Sword:
                ATK = (int)itemGet.ATK;
                Crit = (int)itemGet.Crit;
                HP = itemGet.HP;
                Armor = (int)itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;
            case ItemController.TypeItem.Potion:

                break;
            case ItemController.TypeItem.Bow:
                Armor = (int)itemGet.Armor;
                ATK = (int)itemGet.ATK;
                break;
            case ItemController.TypeItem.Staff:
                CritDamage = itemGet.CritDamage;
                ATK = (int)itemGet.ATK;
                break;
            case ItemController.TypeItem.CrossBow:
                Armor = (int)itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;
            case ItemController.TypeItem.Wind:
                AntiMagic = itemGet.AntiMagic;
                HP = itemGet.HP;
                break;
            case ItemController.TypeItem.Armor:
                HP = itemGet.HP;
                Armor = (int)itemGet.Armor;
                break;
            case ItemController.TypeItem.Hat:
                Armor = (int)itemGet.Armor;
                Speed = itemGet.Speed;
                break;
        }
    }
    /// <summary>
    /// Always rolls one sub-stat uniformly from the type's SubFollowType row. Only DRED items go on
    /// to a second, different sub-stat and a special: for row 0, {0,3,7}, a first roll of 3 leaves
    /// {0,7} in listFake, so the second is 0 or 7.
    /// </summary>
    private void SetNumberSpecial()
    {
        listFake.Clear();
        int a = Random.Range(0, SubFollowType[(int)itemGet.type].Length);
        idSubStat = SubFollowType[(int)itemGet.type][a];
        SetRandomSubStat(idSubStat);

        if (itemGet.colour == ITEMCOLOR.DRED)
        {
            for (int i = 0; i < SubFollowType[(int)itemGet.type].Length; i++)
            {
                if (idSubStat != SubFollowType[(int)itemGet.type][i])
                {
                    listFake.Add(SubFollowType[(int)itemGet.type][i]);
                }
            }
            int idFake = Random.Range(0, listFake.Count);
            idSubStat2 = listFake[idFake];
            SetRandomSubStat(idSubStat2);

            // The float Random.Range can return 100, and the modulo turns that into 0, so cKhe
            // lies in [0, 100). The if-chain tests thresholds in order: with row 4, {25,30,100},
            // and cKhe 27 the first test fails and the second picks id 11. If nothing matches,
            // idSpecial stays at the 0 set earlier.
            float cKhe = Random.Range(0f, 100f) % 100f;
            if (cKhe < percentSpecialFollowType[(int)itemGet.type][0])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][0];
            }
            else if (cKhe < percentSpecialFollowType[(int)itemGet.type][1])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][1];
            }
            else if (cKhe < percentSpecialFollowType[(int)itemGet.type][2])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][2];
            }
            else if (cKhe < percentSpecialFollowType[(int)itemGet.type][3])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][3];
            }
            else if (cKhe < percentSpecialFollowType[(int)itemGet.type][4])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][4];
            }
            else if (cKhe < percentSpecialFollowType[(int)itemGet.type][5])
            {
                idSpecial = SpecialFollowType[(int)itemGet.type][5];
            }
            // Must run after idSpecial is chosen, because the bonus range depends on that id.
            SetRandomPercentSpecial();
        }
    }
    /// <summary>
    /// Parses the item's matching range string, written as min-max, and rolls an integer including
    /// both ends. The int Random.Range excludes its maximum, hence the +1, so "5-8" yields 5, 6, 7
    /// or 8. Each string must hold two integers split by a single dash or int.Parse throws. Ids
    /// outside 0 to 7 change nothing.
    /// </summary>
    private void SetRandomSubStat(int _idSub)
    {
        switch (_idSub)
        {
            case 0:
                string[] splintSubATK = itemGet.stringsubATK.Split('-');
                subATK = Random.Range(int.Parse(splintSubATK[0]), int.Parse(splintSubATK[1]) + 1);
                break;
            case 1:
                string[] splintSubHP = itemGet.stringsubHP.Split('-');
                subHP = Random.Range(int.Parse(splintSubHP[0]), int.Parse(splintSubHP[1]) + 1);
                break;
            case 2:
                string[] splintSubArmor = itemGet.stringsubArmor.Split('-');
                subArmor = Random.Range(int.Parse(splintSubArmor[0]), int.Parse(splintSubArmor[1]) + 1);
                break;
            case 3:
                string[] splintSubAtkSpeed = itemGet.stringsubAtkSpeed.Split('-');
                subAtkSpeed = Random.Range(int.Parse(splintSubAtkSpeed[0]), int.Parse(splintSubAtkSpeed[1]) + 1);
                break;
            case 4:
                string[] splintSubSpeed = itemGet.stringsubSpeed.Split('-');
                subSpeed = Random.Range(int.Parse(splintSubSpeed[0]), int.Parse(splintSubSpeed[1]) + 1);
                break;
            case 5:
                string[] splintSubAntiMagic = itemGet.stringsubAntiMagic.Split('-');
                subAntiMagic = Random.Range(int.Parse(splintSubAntiMagic[0]), int.Parse(splintSubAntiMagic[1]) + 1);
                break;
            case 6:
                string[] splintSubDodge = itemGet.stringsubDodge.Split('-');
                subDodge = Random.Range(int.Parse(splintSubDodge[0]), int.Parse(splintSubDodge[1]) + 1);
                break;
            case 7:
                string[] splintSubCrit = itemGet.stringsubCrit.Split('-');
                subCrit = Random.Range(int.Parse(splintSubCrit[0]), int.Parse(splintSubCrit[1]) + 1);
                break;
        }
    }
    /// <summary>
    /// Sets the bonus size for the chosen special. The int Random.Range excludes its upper bound,
    /// so Random.Range(2, 6) gives 2 to 5. Ids with no case, such as 6 and 8, leave percentSpecial
    /// at 0.
    /// </summary>
    private void SetRandomPercentSpecial()
    {
        switch (idSpecial)
        {
            case 0:
                percentSpecial = Random.Range(2, 6);
                break;
            // Ids 1, 2 and 7 share one rule that depends on type: Bow gets 7 to 12, Armor 10 to
            // 20, any other type 4 to 8.
            case 1:
                if (itemGet.type == ItemController.TypeItem.Bow)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == ItemController.TypeItem.Armor)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 2:
                if (itemGet.type == ItemController.TypeItem.Bow)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == ItemController.TypeItem.Armor)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 3:
                percentSpecial = Random.Range(10, 21);
                break;
            case 4:
                percentSpecial = Random.Range(3, 6);
                break;
            case 5:
                percentSpecial = Random.Range(10, 21);
                break;
            case 7:
                if (itemGet.type == ItemController.TypeItem.Bow)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == ItemController.TypeItem.Armor)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 9:
                percentSpecial = Random.Range(5, 21);
                break;
            case 10:
                percentSpecial = Random.Range(10, 26);
                break;
            case 11:
                percentSpecial = Random.Range(2, 11);
                break;
            case 12:
                percentSpecial = Random.Range(20, 41);
                break;
            case 13:
                percentSpecial = Random.Range(10, 21);
                break;
            case 14:
                percentSpecial = Random.Range(20, 26);
                break;
            case 15:
                percentSpecial = Random.Range(1, 4);
                break;
        }
    }
    /// <summary>
    /// Picks one of two price tables at random, then a tier by levelID: below 1, 1 to 2, and 3 to
    /// 4. For levelID 5 or higher idPrice is still rerolled but no branch runs, so valuePriceShop
    /// keeps its previous value.
    /// </summary>
    public void GetPrice()
    {
        idPrice = Random.Range(0, 2);
        if (itemGet.levelID < 1)
        {
            if (idPrice == 0)
            {
                SetValuePrice(3000, 3600, 1500);
            }
            else
            {
                SetValuePrice(150, 180, 75);
            }
        }
        else if (itemGet.levelID < 3)
        {
            if (idPrice == 0)
            {
                SetValuePrice(5850, 7425, 3600);
            }
            else
            {
                SetValuePrice(292, 371, 180);
            }
        }
        else if (itemGet.levelID < 5)
        {
            if (idPrice == 0)
            {
                SetValuePrice(9000, 7800, 6000);
            }
            else
            {
                SetValuePrice(450, 390, 300);
            }
        }
    }
    /// <summary>
    /// Chooses the price by type: Sword takes the first argument, Staff and Wind the second, every
    /// other type the third. The result is then scaled by a random 90 to 119 percent with integer
    /// division, so 3000 becomes 2700 to 3570.
    /// </summary>
    void SetValuePrice(int priceWp, int priceAccessory, int priceArmor)
    {
        if (itemGet.type == ItemController.TypeItem.Sword)
        {
            valuePriceShop = priceWp;
        }
        else if (itemGet.type == ItemController.TypeItem.Staff || itemGet.type == ItemController.TypeItem.Wind)
        {
            valuePriceShop = priceAccessory;
        }
        else
        {
            valuePriceShop = priceArmor;
        }
        valuePriceShop = (valuePriceShop * Random.Range(90, 120)) / 100;
    }
}
