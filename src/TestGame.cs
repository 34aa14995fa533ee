/*
 * A test helper. When isTest is ticked in the inspector, Start signs in with a fixed id as the
 * Facebook id with isLogin 2. AddItemToList adds an item with rolled stats to the player's bag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TestGame : MonoBehaviour
{
	[UnityEngine.SerializeField]
	private string _userName;

	public static bool isLocalTest = false;
	public bool isTest = false;

	private int type;
	private int heroId;
	private int levelID;

	public SetDataItemsInGame _SetIt;

	void Start ()
	{
		// The static copy lets other code read the test flag without holding a reference to this
		// component.
		isLocalTest = isTest;
		if (isTest) {
			GameManager.userId = "g00000000000000000000";
			GameManager.userFBId = GameManager.userId;
			GameManager.isLogin = 2;
		}
	}

	public void AddItemToList (ItemController itemGet)
	{
		// RandomStatItem runs before the _SetIt stat fields are read into the new item.
		_SetIt.RandomStatItem (itemGet);
		// countList becomes the item's id and is raised after the add. The current bag count is
		// passed as its position: with 5 items, the new one gets 5 and lands at index 5.
		ItemController itemBag = ItemController.Create ((int)GameManager.countList,
			                         type,
			                         levelID,
			                         2,
			                         heroId,
			                         15,
			                         1,
			                         -1,
			                         DataController.ItemBags.Count,
			                         itemGet.nameImage,
			                         _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed,
			                         _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage,
			                         _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed,
			                         _SetIt.subDodge, _SetIt.subCrit,
			                         "0", "0", "0", "0", "0", "0", "0", "0",
			                         itemGet.priceUp,
			                         itemGet.priceUpGem,
			                         (int)itemGet.priceSell,
			                         _SetIt.idSubStat,
			                         _SetIt.idSubStat2,
			                         _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0f, 0, 0);


		// The same instance is added to both the bag and the drop-show list.
		DataController.ItemBags.Add (itemBag);
		DataController.ItemDropShow.Add (itemBag);
		GameManager.countList++;
	}
}
