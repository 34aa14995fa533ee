/*
 * Defines an equipment item record in two matching shapes and converts between them.
 * ItemController keeps its numeric fields in ObscuredInt and ObscuredFloat from the CodeStage
 * Anti-Cheat toolkit, which hold values in an obscured in-memory form. ItemControllerObs holds the
 * same fields as plain int, float and string. The Create overloads and the two CreateList methods
 * copy every field from one shape to the other with casts, so an item can go to the plain shape
 * and back field for field. Adding a field means declaring it in both classes and copying it in
 * all four Create methods; CreateList then picks it up through Create.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class ItemController
{
    /// <summary>
    /// These identity and placement values are ObscuredInt. The conversions cast each one to and
    /// from int, so ItemControllerObs must keep a matching int field of the same name.
    /// </summary>
    public ObscuredInt      ItemID;
    public ObscuredInt      type;
    public ObscuredInt      levelID;
    public ObscuredInt      colour;
    public ObscuredInt      heroID;
    public ObscuredInt      levelItem;
    public ObscuredInt      requied;
    public ObscuredInt      isUse;
    public ObscuredInt      posList;
    /// <summary>
    /// nameImage stays a plain string and is passed by reference in every conversion. Both shapes
    /// of an item point at the same string instance.
    /// </summary>
    public string           nameImage;

    /// <summary>
    /// The main stats are ObscuredFloat, and the Create overloads cast them from and to float. A
    /// value such as 12.5f arrives in ItemControllerObs as 12.5f.
    /// </summary>
    public ObscuredFloat      HP;
    public ObscuredFloat      ATK;
    public ObscuredFloat     Armor;
    public ObscuredFloat     AntiMagic;
    public ObscuredFloat     Speed;
    public ObscuredFloat     AtkSpeed;
    public ObscuredFloat     Dodge;
    public ObscuredFloat      Crit;
    public ObscuredFloat     CritDamage;

    /// <summary>
    /// Among the sub stats, subATK and subArmor are ObscuredInt while the other six are
    /// ObscuredFloat. This split must match ItemControllerObs, or the casts in the conversion
    /// overloads stop compiling. The stringsub fields below are plain strings copied unchanged
    /// alongside them.
    /// </summary>
    public ObscuredInt subATK;
    public ObscuredInt subArmor;
    public ObscuredFloat subAntiMagic;
    public ObscuredFloat subSpeed;
    public ObscuredFloat subAtkSpeed;
    public ObscuredFloat subDodge;
    public ObscuredFloat subHP;
    public ObscuredFloat subCrit;
    
    //subString

    public string stringsubHP;
    public string stringsubATK;
    public string stringsubArmor;
    public string stringsubAntiMagic;
    public string stringsubSpeed;
    public string stringsubAtkSpeed;
    public string stringsubDodge;
    public string stringsubCrit;

    /// <summary>
    /// priceUp and priceUpGem are strings that no method here parses, so whatever text they carry
    /// passes through both shapes as is. priceSell is an obscured int.
    /// </summary>
    public string priceUp;
    public string priceUpGem;
    public ObscuredInt priceSell;

    //subStat
    public ObscuredInt idSubStat;
    public ObscuredInt idSubStat2;
    public ObscuredInt idSpecial;
    public ObscuredInt percentSpecial;
    
    //CraftItem
    public string idMaterial;
    public string numberMaterial; //Danh sách id nguyên liệu và số lượng
    /// <summary>
    /// priceCraft is the only obscured value in the craft group. The material strings and the plain
    /// float numberFailed below are copied without any cast.
    /// </summary>
    public ObscuredInt priceCraft;

    // rơi đồ
    public float numberFailed;

    //Phần luyện khí
    public ObscuredInt levelAwaken;
    /// <summary>
    /// levelAwaken and expAwaken are carried through every conversion. No method here changes them
    /// after an item is built.
    /// </summary>
    public ObscuredInt expAwaken;

    /// <summary>Item types (ItemController.type): 0 weapon, 1 red item, 2 stone, 3..8 set pieces; 9 material.</summary>
    public static class TypeItem
    {
        /// <summary>
        /// The type codes are plain int constants, reached as ItemController.TypeItem.Sword and so
        /// on. They can be compared with the ObscuredInt type field through its implicit int
        /// conversion. No constant here has the value 2.
        /// </summary>
        public const int Sword = 0;
        public const int Potion = 1;
        public const int Bow = 3;
        public const int Staff = 4;
        public const int CrossBow = 5;
        public const int Wind = 6;
        public const int Armor = 7;
        public const int Hat = 8;
        public const int Material = 9;
    }

    /// <summary>
    /// Builds a new ItemController list in the same order, with one Create call per element.
    /// Overload resolution picks Create(ItemControllerObs) from the element type. An empty list
    /// gives an empty list. A null list throws when Count is read, and a null element throws inside
    /// Create when its first field is read.
    /// </summary>
    public static List<ItemController> CreateList(List<ItemControllerObs> _itemlist)
    {
        List<ItemController> listreturn = new List<ItemController>();
        for (int i = 0; i < _itemlist.Count; i++)
        {
            listreturn.Add(Create(_itemlist[i]));
        }
        return listreturn;
    }
    /// <summary>
    /// This is the reverse of the method above and has the same order, count and null behaviour.
    /// Here the element type selects Create(ItemController), which yields ItemControllerObs. A list
    /// of three obscured items becomes three plain items in the same positions.
    /// </summary>
    public static List<ItemControllerObs> CreateList(List<ItemController> _itemlist)
    {
        List<ItemControllerObs> listreturn = new List<ItemControllerObs>();
        for (int i = 0; i < _itemlist.Count; i++)
        {
            listreturn.Add(Create(_itemlist[i]));
        }
        return listreturn;
    }
    /// <summary>
    /// Takes 48 positional arguments whose order mostly follows the fields. One difference: subHP
    /// comes before subATK here, while the fields declare it seventh among the sub stats. Callers
    /// must pass the sub stats in this parameter order. Ints and floats are wrapped into their
    /// obscured types, while strings and numberFailed are stored as given.
    /// </summary>
    public static ItemController Create(int ItemID, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage, float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP, int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string stringsubHP, string stringsubATK, string stringsubArmor, string stringsubAntiMagic, string stringsubSpeed, string stringsubAtkSpeed, string stringsubDodge, string stringsubCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2, int idSpecial, int percentSpecial, string idMaterial, string numberMaterial, int priceCraft, float numberFailed, int levelAwaken, int expAwaken)
    {
        return new ItemController
        {
            ItemID = (ObscuredInt)ItemID,
            type = (ObscuredInt)type,
            levelID = (ObscuredInt)levelID,
            colour = (ObscuredInt)colour,
            heroID = (ObscuredInt)heroID,
            levelItem = (ObscuredInt)levelItem,
            requied = (ObscuredInt)requied,
            isUse = (ObscuredInt)isUse,
            posList = (ObscuredInt)posList,
            nameImage = nameImage,
            HP = (ObscuredFloat)HP,
            ATK = (ObscuredFloat)ATK,
            Armor = (ObscuredFloat)Armor,
            AntiMagic = (ObscuredFloat)AntiMagic,
            Speed = (ObscuredFloat)Speed,
            AtkSpeed = (ObscuredFloat)AtkSpeed,
            Dodge = (ObscuredFloat)Dodge,
            Crit = (ObscuredFloat)Crit,
            CritDamage = (ObscuredFloat)CritDamage,
            subHP = (ObscuredFloat)subHP,
            subATK = (ObscuredInt)subATK,
            subArmor = (ObscuredInt)subArmor,
            subAntiMagic = (ObscuredFloat)subAntiMagic,
            subSpeed = (ObscuredFloat)subSpeed,
            subAtkSpeed = (ObscuredFloat)subAtkSpeed,
            subDodge = (ObscuredFloat)subDodge,
            subCrit = (ObscuredFloat)subCrit,
            stringsubHP = stringsubHP,
            stringsubATK = stringsubATK,
            stringsubArmor = stringsubArmor,
            stringsubAntiMagic = stringsubAntiMagic,
            stringsubSpeed = stringsubSpeed,
            stringsubAtkSpeed = stringsubAtkSpeed,
            stringsubDodge = stringsubDodge,
            stringsubCrit = stringsubCrit,
            priceUp = priceUp,
            priceUpGem = priceUpGem,
            priceSell = (ObscuredInt)priceSell,
            idSubStat = (ObscuredInt)idSubStat,
            idSubStat2 = (ObscuredInt)idSubStat2,
            idSpecial = (ObscuredInt)idSpecial,
            percentSpecial = (ObscuredInt)percentSpecial,
            idMaterial = idMaterial,
            numberMaterial = numberMaterial,
            priceCraft = (ObscuredInt)priceCraft,
            numberFailed = numberFailed,
            levelAwaken = (ObscuredInt)levelAwaken,
            expAwaken = (ObscuredInt)expAwaken
        };

    }

    /// <summary>
    /// Copies every field of a plain item into a new ItemController, wrapping ints and floats in
    /// their obscured types. Strings and numberFailed are assigned as they are, so both objects
    /// share the same string instances. A null _item throws on the first field read.
    /// </summary>
    public static ItemController Create(ItemControllerObs _item)
    {
        return new ItemController
        {
            ItemID = (ObscuredInt)_item.ItemID,
            type = (ObscuredInt)_item.type,
            levelID = (ObscuredInt)_item.levelID,
            colour = (ObscuredInt)_item.colour,
            heroID = (ObscuredInt)_item.heroID,
            levelItem = (ObscuredInt)_item.levelItem,
            requied = (ObscuredInt)_item.requied,
            isUse = (ObscuredInt)_item.isUse,
            posList = (ObscuredInt)_item.posList,
            nameImage = _item.nameImage,
            HP = (ObscuredFloat)_item.HP,
            ATK = (ObscuredFloat)_item.ATK,
            Armor = (ObscuredFloat)_item.Armor,
            AntiMagic = (ObscuredFloat)_item.AntiMagic,
            Speed = (ObscuredFloat)_item.Speed,
            AtkSpeed = (ObscuredFloat)_item.AtkSpeed,
            Dodge = (ObscuredFloat)_item.Dodge,
            Crit = (ObscuredFloat)_item.Crit,
            CritDamage = (ObscuredFloat)_item.CritDamage,
            subHP = (ObscuredFloat)_item.subHP,
            subATK = (ObscuredInt)_item.subATK,
            subArmor = (ObscuredInt)_item.subArmor,
            subAntiMagic = (ObscuredFloat)_item.subAntiMagic,
            subSpeed = (ObscuredFloat)_item.subSpeed,
            subAtkSpeed = (ObscuredFloat)_item.subAtkSpeed,
            subDodge = (ObscuredFloat)_item.subDodge,
            subCrit = (ObscuredFloat)_item.subCrit,
            stringsubHP = _item.stringsubHP,
            stringsubATK = _item.stringsubATK,
            stringsubArmor = _item.stringsubArmor,
            stringsubAntiMagic = _item.stringsubAntiMagic,
            stringsubSpeed = _item.stringsubSpeed,
            stringsubAtkSpeed = _item.stringsubAtkSpeed,
            stringsubDodge = _item.stringsubDodge,
            stringsubCrit = _item.stringsubCrit,
            priceUp = _item.priceUp,
            priceUpGem = _item.priceUpGem,
            priceSell = (ObscuredInt)_item.priceSell,
            idSubStat = (ObscuredInt)_item.idSubStat,
            idSubStat2 = (ObscuredInt)_item.idSubStat2,
            idSpecial = (ObscuredInt)_item.idSpecial,
            percentSpecial = (ObscuredInt)_item.percentSpecial,
            idMaterial = _item.idMaterial,
            numberMaterial = _item.numberMaterial,
            priceCraft = (ObscuredInt)_item.priceCraft,
            numberFailed = _item.numberFailed,
            levelAwaken = (ObscuredInt)_item.levelAwaken,
            expAwaken = (ObscuredInt)_item.expAwaken
        };

    }
    /// <summary>
    /// Reverses the overload above by casting each obscured field back to int or float. Strings and
    /// numberFailed pass through unchanged. Running an item through both overloads therefore
    /// carries every field across, for example an ATK of 40f comes back as 40f.
    /// </summary>
    public static ItemControllerObs Create(ItemController _item)
    {
        return new ItemControllerObs
        {
            ItemID =(int)_item.ItemID                   ,
            type = (int)_item.type                      ,
            levelID= (int)_item.levelID                 ,
            colour =(int)_item.colour                   ,
            heroID= (int)_item.heroID                   ,
            levelItem= (int)_item.levelItem             ,
            requied= (int)_item.requied                 ,
            isUse= (int)_item.isUse                     ,
            posList= (int)_item.posList                 ,
            nameImage=_item. nameImage                  ,
            HP =(float)_item.HP                         ,
            ATK= (float)_item.ATK                       ,
            Armor= (float)_item.Armor                   ,
            AntiMagic= (float)_item.AntiMagic           ,
            Speed= (float)_item.Speed                   ,
            AtkSpeed = (float)_item.AtkSpeed            ,
            Dodge= (float)_item.Dodge                   ,
            Crit= (float)_item.Crit                     ,
            CritDamage= (float)_item.CritDamage         ,
            subHP= (float)_item.subHP                   ,
            subATK = (int)_item.subATK                  ,
            subArmor = (int)_item.subArmor              ,
            subAntiMagic= (float)_item.subAntiMagic     ,
            subSpeed = (float)_item.subSpeed            ,
            subAtkSpeed= (float)_item.subAtkSpeed       ,
            subDodge= (float)_item.subDodge             ,
            subCrit= (float)_item.subCrit               ,
            stringsubHP=_item.stringsubHP               ,
            stringsubATK=_item.stringsubATK             ,
            stringsubArmor=_item.stringsubArmor         ,
            stringsubAntiMagic= _item.stringsubAntiMagic,
            stringsubSpeed=_item.stringsubSpeed         ,
            stringsubAtkSpeed=_item.stringsubAtkSpeed   ,
            stringsubDodge= _item.stringsubDodge        ,
            stringsubCrit=_item.stringsubCrit           ,
            priceUp=_item.priceUp                       ,
            priceUpGem=_item.priceUpGem                 ,
            priceSell= (int)_item.priceSell             ,
            idSubStat= (int)_item.idSubStat             ,
            idSubStat2 =(int)_item.idSubStat2           ,
            idSpecial =(int)_item.idSpecial             ,
            percentSpecial=(int)_item.percentSpecial    ,
            idMaterial= _item.idMaterial                        ,
            numberMaterial = _item.numberMaterial               ,
            priceCraft = (int)_item.priceCraft                  ,
            numberFailed = _item.numberFailed                   ,
            levelAwaken = (int)_item.levelAwaken                ,
            expAwaken = (int)_item.expAwaken
        };
    }

  

}

/// <summary>
/// Plain counterpart of ItemController, with the same field names and grouping but ordinary int,
/// float and string types. Its public fields are what the conversion overloads read and write, and
/// the Serializable attribute lets Unity's serializer store them.
/// </summary>
[System.Serializable]
public class ItemControllerObs
{
     public int     ItemID;
     public int     type;
     public int    levelID;
     public int     colour;
     public int     heroID;
     public int     levelItem;
     public int    requied;
     public int     isUse;
     public int    posList;
     public string  nameImage;

     public float     HP;
     public float     ATK;
     public float     Armor;
     public float     AntiMagic;
     public float     Speed;
     public float     AtkSpeed;
     public float     Dodge;
     public float     Crit;
     public float     CritDamage;

     /// <summary>
     /// subATK and subArmor are int to match ItemController's ObscuredInt fields. Changing either
     /// side's type needs the matching cast changed in both conversion overloads.
     /// </summary>
     public int   subATK;
     public int   subArmor;
     public float subAntiMagic;
     public float subSpeed;
     public float subAtkSpeed;
     public float subDodge;
     public float subHP;
     public float subCrit;

    //subString

    public string stringsubHP;
    public string stringsubATK;
    public string stringsubArmor;
    public string stringsubAntiMagic;
    public string stringsubSpeed;
    public string stringsubAtkSpeed;
    public string stringsubDodge;
    public string stringsubCrit;

    public string priceUp;
    public string priceUpGem;
    public int priceSell;

    //subStat
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;
    
    //CraftItem
    public string idMaterial;
    public string numberMaterial; //Danh sách id nguyên liệu và số lượng
    /// <summary>
    /// priceCraft is a plain int here, cast from and to ItemController's ObscuredInt priceCraft.
    /// </summary>
    public int priceCraft;

    // rơi đồ
    public float numberFailed;

    //Phần luyện khí
    public int levelAwaken;
    public int expAwaken;

    /// <summary>
    /// Builds a plain item from 48 arguments in the same order as ItemController's primitive
    /// Create, including subHP ahead of subATK. Every argument is assigned as is, with no casts or
    /// checks.
    /// </summary>
    public static ItemControllerObs Create(int ItemID, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage, float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP, int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string stringsubHP, string stringsubATK, string stringsubArmor, string stringsubAntiMagic, string stringsubSpeed, string stringsubAtkSpeed, string stringsubDodge, string stringsubCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2, int idSpecial, int percentSpecial, string idMaterial, string numberMaterial, int priceCraft, float numberFailed, int levelAwaken, int expAwaken)
    {
        return new ItemControllerObs
        {
            ItemID = ItemID,
            type = type,
            levelID = levelID,
            colour =colour,
            heroID = heroID,
            levelItem = levelItem,
            requied = requied,
            isUse = isUse,
            posList = posList,
            nameImage =nameImage,
             HP = HP,
             ATK = ATK,
             Armor = Armor,
             AntiMagic = AntiMagic,
             Speed = Speed,
             AtkSpeed =AtkSpeed,
             Dodge = Dodge,
             Crit = Crit,
             CritDamage = CritDamage,
             subHP = subHP,
             subATK = subATK,
             subArmor = subArmor,
             subAntiMagic = subAntiMagic,
             subSpeed = subSpeed,
             subAtkSpeed = subAtkSpeed,
             subDodge = subDodge,
             subCrit = subCrit,
             stringsubHP = stringsubHP,
             stringsubATK = stringsubATK,
             stringsubArmor = stringsubArmor,
             stringsubAntiMagic = stringsubAntiMagic,
             stringsubSpeed = stringsubSpeed,
             stringsubAtkSpeed = stringsubAtkSpeed,
             stringsubDodge = stringsubDodge,
             stringsubCrit = stringsubCrit,
             priceUp = priceUp,
             priceUpGem = priceUpGem,
             priceSell = priceSell,
             idSubStat = idSubStat,
             idSubStat2 = idSubStat2,
             idSpecial = idSpecial,
             percentSpecial = percentSpecial,
             idMaterial =idMaterial,
             numberMaterial = numberMaterial,
             priceCraft = priceCraft,
             numberFailed = numberFailed,
             levelAwaken = levelAwaken,
             expAwaken = expAwaken

        };
    }
}
