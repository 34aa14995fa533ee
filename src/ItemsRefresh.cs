/*
 * Holds one shop item's identity, placement, stats, sub-stats and prices in two parallel shapes.
 * ItemsRefresh keeps its numbers in the anti-cheat ObscuredInt and ObscuredFloat types, while
 * ItemsRefreshObs keeps them as plain int and float, except valuePrice. The static Create and
 * CreateList overloads copy field by field between the two shapes through the library's implicit
 * conversions, so a list in one shape can be turned into the other and back. Two more Create
 * factories build an ItemsRefresh straight from 39 positional arguments. No state is shared, and
 * every call returns new objects.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

/// <summary>
/// Obscured form of an item record. The plain ItemsRefreshObs must keep a field of the same name
/// for every field here, because the converters below copy by name in both directions.
/// </summary>
[Serializable]
public class ItemsRefresh
{
	public ObscuredInt ItemID;
	public ObscuredInt typeShop;
	public ObscuredInt numberShop;
	public ObscuredInt type;
	public ObscuredInt levelID;
	public ObscuredInt colour;
	public ObscuredInt heroID;
	public ObscuredInt levelItem;
	public ObscuredInt requied;
	public ObscuredInt isUse;
	public ObscuredInt posList;
	public string nameImage;
	public ObscuredFloat HP;
	public ObscuredFloat ATK;
	public ObscuredFloat Armor;
	public ObscuredFloat AntiMagic;
	public ObscuredFloat Speed;
	public ObscuredFloat AtkSpeed;
	public ObscuredFloat Dodge;
	public ObscuredFloat Crit;
	public ObscuredFloat CritDamage;
	/// <summary>
	/// subATK and subArmor are integers, while the other sub-stats are floats, and the positional
	/// factories take them as int too.
	/// </summary>
	public ObscuredInt subATK;
	public ObscuredInt subArmor;
	public ObscuredFloat subAntiMagic;
	public ObscuredFloat subSpeed;
	public ObscuredFloat subAtkSpeed;
	public ObscuredFloat subDodge;
	public ObscuredFloat subHP;
	public ObscuredFloat subCrit;
	/// <summary>
	/// priceUp and priceUpGem are strings. Nothing here parses them; they are passed along
	/// unchanged, by reference, in every conversion.
	/// </summary>
	public string priceUp;
	public string priceUpGem;
	public ObscuredInt priceSell;
	public ObscuredInt idSubStat;
	public ObscuredInt idSubStat2;
	public ObscuredInt idSpecial;
	public ObscuredInt percentSpecial;
	public ObscuredInt soldOut;
	public ObscuredInt idPrice;
	/// <summary>
	/// valuePrice has the same ObscuredInt type in both shapes, so it is assigned directly with no
	/// conversion.
	/// </summary>
	public ObscuredInt valuePrice;

	/// <summary>
	/// Builds a new list of the same length and in the same order, converting each plain element
	/// through Create. An empty input gives an empty list. A null list throws at the Count read,
	/// and a null element throws inside Create.
	/// </summary>
	public static List<ItemsRefresh> CreateList(List<ItemsRefreshObs> _itemlist)
	{
		List<ItemsRefresh> newitemlist = new List<ItemsRefresh>();
		for (int i = 0; i < _itemlist.Count; i++)
		{
			newitemlist.Add(Create(_itemlist[i]));
		}
		return newitemlist;
	}

	/// <summary>
	/// Mirror of the overload above, from obscured to plain form. The list and its elements are new
	/// objects, so editing the result does not touch the source records.
	/// </summary>
	public static List<ItemsRefreshObs> CreateList(List<ItemsRefresh> _itemlist)
	{
		List<ItemsRefreshObs> newitemlist = new List<ItemsRefreshObs>();
		for (int i = 0; i < _itemlist.Count; i++)
		{
			newitemlist.Add(Create(_itemlist[i]));
		}
		return newitemlist;
	}

	/// <summary>
	/// Copies all 39 fields from the plain record into a new obscured one. Each int or float is
	/// wrapped by the implicit conversion to ObscuredInt or ObscuredFloat. A field added to both
	/// classes but left out here would silently keep its default of zero or null.
	/// </summary>
	public static ItemsRefresh Create(ItemsRefreshObs itemRefresh)
	{
		return new ItemsRefresh
		{
			ItemID = itemRefresh.ItemID,
			typeShop = itemRefresh.typeShop,
			numberShop = itemRefresh.numberShop,
			type = itemRefresh.type,
			levelID = itemRefresh.levelID,
			colour = itemRefresh.colour,
			heroID = itemRefresh.heroID,
			levelItem = itemRefresh.levelItem,
			requied = itemRefresh.requied,
			isUse = itemRefresh.isUse,
			posList = itemRefresh.posList,
			nameImage = itemRefresh.nameImage,
			HP = itemRefresh.HP,
			ATK = itemRefresh.ATK,
			Armor = itemRefresh.Armor,
			AntiMagic = itemRefresh.AntiMagic,
			Speed = itemRefresh.Speed,
			AtkSpeed = itemRefresh.AtkSpeed,
			Dodge = itemRefresh.Dodge,
			Crit = itemRefresh.Crit,
			CritDamage = itemRefresh.CritDamage,
			subHP = itemRefresh.subHP,
			subATK = itemRefresh.subATK,
			subArmor = itemRefresh.subArmor,
			subAntiMagic = itemRefresh.subAntiMagic,
			subSpeed = itemRefresh.subSpeed,
			subAtkSpeed = itemRefresh.subAtkSpeed,
			subDodge = itemRefresh.subDodge,
			subCrit = itemRefresh.subCrit,
			priceUp = itemRefresh.priceUp,
			priceUpGem = itemRefresh.priceUpGem,
			priceSell = itemRefresh.priceSell,
			idSubStat = itemRefresh.idSubStat,
			idSubStat2 = itemRefresh.idSubStat2,
			idSpecial = itemRefresh.idSpecial,
			percentSpecial = itemRefresh.percentSpecial,
			soldOut = itemRefresh.soldOut,
			idPrice = itemRefresh.idPrice,
			valuePrice = itemRefresh.valuePrice,
		};
	}

	/// <summary>
	/// Reverse copy, obscured to plain. Each obscured value is read back to int or float by
	/// implicit conversion.
	/// </summary>
	public static ItemsRefreshObs Create(ItemsRefresh itemRefresh)
	{
		return new ItemsRefreshObs
		{
			ItemID = itemRefresh.ItemID,
			typeShop = itemRefresh.typeShop,
			numberShop = itemRefresh.numberShop,
			type = itemRefresh.type,
			levelID = itemRefresh.levelID,
			colour = itemRefresh.colour,
			heroID = itemRefresh.heroID,
			levelItem = itemRefresh.levelItem,
			requied = itemRefresh.requied,
			isUse = itemRefresh.isUse,
			posList = itemRefresh.posList,
			nameImage = itemRefresh.nameImage,
			HP = itemRefresh.HP,
			ATK = itemRefresh.ATK,
			Armor = itemRefresh.Armor,
			AntiMagic = itemRefresh.AntiMagic,
			Speed = itemRefresh.Speed,
			AtkSpeed = itemRefresh.AtkSpeed,
			Dodge = itemRefresh.Dodge,
			Crit = itemRefresh.Crit,
			CritDamage = itemRefresh.CritDamage,
			subHP = itemRefresh.subHP,
			subATK = itemRefresh.subATK,
			subArmor = itemRefresh.subArmor,
			subAntiMagic = itemRefresh.subAntiMagic,
			subSpeed = itemRefresh.subSpeed,
			subAtkSpeed = itemRefresh.subAtkSpeed,
			subDodge = itemRefresh.subDodge,
			subCrit = itemRefresh.subCrit,
			priceUp = itemRefresh.priceUp,
			priceUpGem = itemRefresh.priceUpGem,
			priceSell = itemRefresh.priceSell,
			idSubStat = itemRefresh.idSubStat,
			idSubStat2 = itemRefresh.idSubStat2,
			idSpecial = itemRefresh.idSpecial,
			percentSpecial = itemRefresh.percentSpecial,
			soldOut = itemRefresh.soldOut,
			idPrice = itemRefresh.idPrice,
			valuePrice = itemRefresh.valuePrice,
		};
	}

	/// <summary>
	/// Parameter order differs from field declaration order: subHP is argument 22, right after
	/// CritDamage, while the field is declared after subDodge. A positional caller must follow this
	/// signature, with argument 23 as subATK. valuePrice alone is taken already obscured.
	/// </summary>
	public static ItemsRefresh Create(int ItemID, int typeShop, int numberShop, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage,
										 float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP,
										 int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2,
			                               int idSpecial, int percentSpecial, int soldOut, int idPrice, ObscuredInt valuePrice)
	{
		return new ItemsRefresh
		{
			ItemID = ItemID,
			typeShop = typeShop,
			numberShop = numberShop,
			type = type,
			levelID = levelID,
			colour = colour,
			heroID = heroID,
			levelItem = levelItem,
			requied = requied,
			isUse = isUse,
			posList = posList,
			nameImage = nameImage,
			HP = HP,
			ATK = ATK,
			Armor = Armor,
			AntiMagic = AntiMagic,
			Speed = Speed,
			AtkSpeed = AtkSpeed,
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
			priceUp = priceUp,
			priceUpGem = priceUpGem,
			priceSell = priceSell,
			idSubStat = idSubStat,
			idSubStat2 = idSubStat2,
			idSpecial = idSpecial,
			percentSpecial = percentSpecial,
			soldOut = soldOut,
			idPrice = idPrice,
			valuePrice = valuePrice,
		};
	}
}
/// <summary>
/// Plain-typed twin of ItemsRefresh, used as the source or target of the converters above.
/// </summary>
[Serializable]
public class ItemsRefreshObs
{
	public int ItemID;
	public int typeShop;
	public int numberShop;
	public int type;
	public int levelID;
	public int colour;
	public int heroID;
	public int levelItem;
	public int requied;
	public int isUse;
	public int posList;
	public string nameImage;
	public float HP;
	public float ATK;
	public float Armor;
	public float AntiMagic;
	public float Speed;
	public float AtkSpeed;
	public float Dodge;
	public float Crit;
	public float CritDamage;
	public int subATK;
	public int subArmor;
	public float subAntiMagic;
	public float subSpeed;
	public float subAtkSpeed;
	public float subDodge;
	public float subHP;
	public float subCrit;
	public string priceUp;
	public string priceUpGem;
	public int priceSell;
	public int idSubStat;
	public int idSubStat2;
	public int idSpecial;
	public int percentSpecial;
	public int soldOut;
	public int idPrice;
	/// <summary>
	/// Kept as ObscuredInt here too, unlike the other numeric fields of this class.
	/// </summary>
	public ObscuredInt valuePrice;
	/// <summary>
	/// Despite being declared on this class, the factory returns an ItemsRefresh, not an
	/// ItemsRefreshObs. Its signature and argument order match the factory on ItemsRefresh.
	/// </summary>
	public static ItemsRefresh Create(int ItemID, int typeShop, int numberShop, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage,
									  float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP,
									  int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2,
									  int idSpecial, int percentSpecial, int soldOut, int idPrice, ObscuredInt valuePrice)
	{
		return new ItemsRefresh
		{
			ItemID = ItemID,
			typeShop = typeShop,
			numberShop = numberShop,
			type = type,
			levelID = levelID,
			colour = colour,
			heroID = heroID,
			levelItem = levelItem,
			requied = requied,
			isUse = isUse,
			posList = posList,
			nameImage = nameImage,
			HP = HP,
			ATK = ATK,
			Armor = Armor,
			AntiMagic = AntiMagic,
			Speed = Speed,
			AtkSpeed = AtkSpeed,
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
			priceUp = priceUp,
			priceUpGem = priceUpGem,
			priceSell = priceSell,
			idSubStat = idSubStat,
			idSubStat2 = idSubStat2,
			idSpecial = idSpecial,
			percentSpecial = percentSpecial,
			soldOut = soldOut,
			idPrice = idPrice,
			valuePrice = valuePrice,
		};
	}

}
