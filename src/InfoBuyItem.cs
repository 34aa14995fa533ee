/*
 * Runs a shop purchase popup for one ItemsRefresh entry. Start fills in the name, description,
 * usage text, icon and price, using a currency layout for typeShop values below Item and a
 * material layout for those above it. OnclickOk checks the currency named by idPrice against the
 * GameManager totals and deducts it. AfterBuySuccess then credits the goods by typeShop, fires
 * mission events, marks the entry sold out, asks SystemShopController to refresh its buy buttons
 * and destroys the popup. Equipment purchases go through AddItemToList, which adds only while the
 * bag still has a free slot.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InfoBuyItem : MonoBehaviour
{
	public ItemsRefresh itemRf;

	public SystemShopController _systemShop;

	public Image ImageOther;

	public Image ImagePrice;

	public Text textName;

	public Text textDes;

	public Text textDesOther;

	public Text textPrice;

	public Text textNumberOther;

	public Sprite[] spriteOther;

	public Sprite[] spritePrice;

	/// <summary>
	/// Number of bag items whose isUse is NotUse; AddItemToList recounts it from zero on every
	/// call.
	/// </summary>
	private int countI;

	private int[] idSubVN = new int[8] { 0, 1, 4, 6, 2, 5, 7, 3 };

	/// <summary>
	/// Indexed by typeShop - 4, so the three material ItemType values must be consecutive starting
	/// at 4 to map onto entries 0..2.
	/// </summary>
	private string[] _nameTypeMaterial = new string[3] { "Material", "MaterialUpgrade", "MaterialSpecial" };

	/// <summary>
	/// Together with nameOther, indexed directly by (int)typeShop for the currency types below
	/// Item: nameOther builds the name key, and this array builds the description and usage keys.
	/// </summary>
	private string[] _nameTypeResource = new string[3] { "Coins", "SoulStone", "SoulEnergy" };

	private string[] nameOther = new string[3] { "Gold", "SoulStone", "SoulEnergy" };

	private string[] Des = new string[16]
	{
		"Damage", "HP", "Armor", "CritRate", "Speed", "ResistMagic", "Pene", "Evasion", "DamageSkill", "Exp",
		"Gold", "CDSkill", "CritDamage", "EffectResist", "BackStab", "AttackSpeed"
	};

	private void OnEnable()
	{
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
	}

	private void Start()
	{
		// Depends on ItemType ordering. Values below Item are currencies and go to SetOther, Item
		// itself gets no name or image set here, and any value above Item is treated as a
		// material.
		if (itemRf.typeShop < ItemType.Item)
		{
			SetOther();
		}
		else if (itemRf.typeShop != ItemType.Item)
		{
			SetImageMaterial();
		}
		// The price label is the localized purchase word followed by the raw valuePrice. The
		// sprite chosen below is indexed by the price currency.
		textPrice.text = ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + itemRf.valuePrice;
		ImagePrice.sprite = spritePrice[(int)itemRf.idPrice];
	}

	private void SetImageMaterial()
	{
		textNumberOther.text = "x" + itemRf.numberShop;
		// Example: a MaterialUpgrade (index 1) of type 2 looks up "UIText/txt_MaterialUpgrade_2".
		textName.text = ScriptLocalization.Get("UIText/txt_" + _nameTypeMaterial[(int)(itemRf.typeShop - 4)] + "_" + itemRf.type);
		textDes.text = ScriptLocalization.Get("InfoItem/Des_" + _nameTypeMaterial[(int)(itemRf.typeShop - 4)] + "_" + itemRf.type);
		textDesOther.text = ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeMaterial[(int)(itemRf.typeShop - 4)] + "_" + itemRf.type);
		ImageOther.transform.localScale = new Vector3(1f, 1f, 1f);
		// The sprite number separates the material families by offset. Material type 3 loads
		// "Material3", MaterialUpgrade type 3 loads "Material103", and any other material type 3
		// loads "Material1003".
		if (itemRf.typeShop == ItemType.Material)
		{
			SetImageMaterial((int)itemRf.type);
		}
		else if (itemRf.typeShop == ItemType.MaterialUpgrade)
		{
			SetImageMaterial((int)(itemRf.type + 100));
		}
		else
		{
			SetImageMaterial((int)(itemRf.type + 1000));
		}
		ImageOther.SetNativeSize();
	}

	private void SetImageMaterial(int _typeMat)
	{
		Sprite sprite = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
		ImageOther.sprite = sprite;
	}

	private void SetOther()
	{
		textName.text = ScriptLocalization.Get("UIText/txt_" + nameOther[(int)itemRf.typeShop]);
		textNumberOther.text = "x" + itemRf.numberShop;
		textDes.text = ScriptLocalization.Get("InfoItem/Des_" + _nameTypeResource[(int)itemRf.typeShop]);
		textDesOther.text = ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeResource[(int)itemRf.typeShop]);
		// Currency icons are drawn at half scale, while SetImageMaterial sets the scale to 1 on
		// the same Image.
		ImageOther.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		ImageOther.sprite = spriteOther[(int)itemRf.typeShop];
		ImageOther.SetNativeSize();
	}

	public void OnclickOk()
	{
		// Only Gold and Gem prices are handled here; any other idPrice charges nothing and leaves
		// the popup open.
		switch (itemRf.idPrice)
		{
		case TypePrice.Gold:
			if (GameManager.totalCoin >= itemRf.valuePrice)
			{
				GameManager.totalCoin -= (ObscuredInt)itemRf.valuePrice;
				AfterBuySuccess();
			}
			else
			{
				_systemShop.ShowNotifice(6);
			}
			break;
		case TypePrice.Gem:
			if (GameManager.totalGem >= itemRf.valuePrice)
			{
				GameManager.totalGem -= (ObscuredInt)itemRf.valuePrice;
				// Gem spending also adds the same amount to progressSpendGemEvent.
				GameManager.progressSpendGemEvent += (ObscuredInt)itemRf.valuePrice;
				AfterBuySuccess();
			}
			else
			{
				_systemShop.ShowNotifice(13);
			}
			break;
		}
	}

	/// <summary>
	/// Runs only after the price has been deducted. The entry is marked sold out before CheckBtnBuy
	/// so the shop refresh sees the new state.
	/// </summary>
	private void AfterBuySuccess()
	{
		switch (itemRf.typeShop)
		{
		case ItemType.Coin:
			GameManager.totalCoin += (ObscuredInt)itemRf.numberShop;
			EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, itemRf.numberShop);
			break;
		case ItemType.Gem:
			// The Gem item type credits totalStone, not totalGem.
			GameManager.totalStone += (ObscuredInt)itemRf.numberShop;
			EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_SEED_BREATH, itemRf.numberShop);
			break;
		case ItemType.Energy:
			GameManager.totalEnergy += (ObscuredInt)itemRf.numberShop;
			break;
		case ItemType.Item:
			AddItemToList();
			break;
		case ItemType.Material:
			GameManager.NumberMaterial[(int)itemRf.type] += (ObscuredInt)itemRf.numberShop;
			break;
		case ItemType.MaterialUpgrade:
			GameManager.MaterialUpgrade[(int)itemRf.type] += (ObscuredInt)itemRf.numberShop;
			// Only upgrade materials with type 3 or higher add to progressCollectIngotEvent.
			if (itemRf.type >= 3)
			{
				GameManager.progressCollectIngotEvent += (ObscuredInt)itemRf.numberShop;
			}
			break;
		// Reached by MaterialSpecial and by any other type not listed above, which are credited to
		// MaterialCondition.
		default:
			GameManager.MaterialCondition[(int)itemRf.type] += (ObscuredInt)itemRf.numberShop;
			break;
		}
		checkMission();
		itemRf.soldOut = (ObscuredInt)1;
		_systemShop.CheckBtnBuy();
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
		Object.Destroy(base.gameObject);
	}

	private void checkMission()
	{
		// Fires mission ids 67 and 1003, each with a count of 1, on every successful purchase.
		EventManager.TriggerEvent("MissionSystem", 67, 1);
		EventManager.TriggerEvent("MissionSystem", 1003, 1);
	}

	public void OnclickNo()
	{
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Adds the item only while the count of unused bag items is below totalSlotBag. For example,
	/// with 20 slots and 20 unused items, it shows notice 14 instead.
	/// </summary>
	public void AddItemToList()
	{
		countI = 0;
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			if (DataController.ItemBags[i].isUse == ItemUsed.NotUse)
			{
				countI++;
			}
		}
		if (countI < GameManager.totalSlotBag)
		{
			// GameManager.countList serves as the new item's id and is incremented after the add.
			// The current ItemBags.Count, read before Add, becomes the item's list position.
			ItemController itemController = ItemController.Create(GameManager.countList, (int)itemRf.type, (int)itemRf.levelID, (int)itemRf.colour, (int)itemRf.heroID, 0, (int)itemRf.requied, -1, DataController.ItemBags.Count, itemRf.nameImage, itemRf.HP, itemRf.ATK, itemRf.Armor, itemRf.AntiMagic, itemRf.Speed, itemRf.AtkSpeed, itemRf.Dodge, itemRf.Crit, itemRf.CritDamage, itemRf.subHP, (int)itemRf.subATK, (int)itemRf.subArmor, itemRf.subAntiMagic, itemRf.subSpeed, itemRf.subAtkSpeed, itemRf.subDodge, itemRf.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", itemRf.priceUp, itemRf.priceUpGem, 30, (int)itemRf.idSubStat, (int)itemRf.idSubStat2, (int)itemRf.idSpecial, (int)itemRf.percentSpecial, "0", "0", 0, 0f, 0, 0);
			DataController.ItemBags.Add(itemController);
			GameManager.countList++;
		}
		else
		{
			_systemShop.ShowNotifice(14);
		}
	}
}
