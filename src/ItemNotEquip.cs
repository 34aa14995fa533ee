/*
 * Drives a bag tile for an unequipped item. SetInfo caches the item's fields and draws its icon,
 * level and, except for types 1 and 2, its awakening badge. A click either selects the item in the
 * inventory or, in quick-sell mode, toggles a tick and adds the item to or removes it from the
 * sell selection. HideTick clears that selection state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemNotEquip : MonoBehaviour
{
	public int ItemID;

	public int typeOfItem;

	public int colorItem;

	public int levelID;

	public int levelAwaken;

	private int levelUpgrade;

	private GameObject Info;

	public GameObject obj;

	private GameObject _dragOb;

	private GameObject ob;

	public GameObject imgTick;

	public SystemInventoryController _Inventory;

	private bool isDrag;

	private bool isSell;

	private ItemController Items;

	public Image ImgItem;

	public Image bgItem;

	public Image FrameItem;

	public Text textMeshlevel;

	public Text textLevelAwaken;

	private float crrTime;

	private void checkWhenWearItem(int _indexItem)
	{
		// An index of -1 means nothing is equipped in that slot, so the item is only instanced.
		// Otherwise the item equipped in the slot for this type is closed first, and then the tile
		// is destroyed.
		if (_indexItem == -1)
		{
			_Inventory.InstanceItem(Items);
		}
		else
		{
			_Inventory.CloseItem((int)Items.type);
			_Inventory.InstanceItem(Items);
		}
		Object.Destroy(base.gameObject);
	}

	private void HideObject()
	{
		// Reopens the inventory scroll before hiding the shared drag image.
		_Inventory.OpenScroll();
		if (obj != null)
		{
			obj.SetActive(value: false);
		}
		isDrag = false;
	}

	public void SetInfoAgain()
	{
		Settext();
	}

	public void SetInfo(ItemController _items)
	{
		Items = _items;
		ItemID = (int)Items.ItemID;
		colorItem = (int)Items.colour;
		typeOfItem = (int)Items.type;
		levelID = (int)Items.levelID;
		levelAwaken = (int)Items.levelAwaken;
		SetImage();
		Settext();
		if (typeOfItem != 1 && typeOfItem != 2)
		{
			SetAwaken();
		}
	}

	private void SetAwaken()
	{
		if (Items.levelAwaken > 0)
		{
			textLevelAwaken.gameObject.SetActive(value: true);
			textLevelAwaken.text = Items.levelAwaken.ToString();
		}
		else
		{
			textLevelAwaken.gameObject.SetActive(value: false);
		}
	}

	private void Settext()
	{
		if (Items.levelItem > 0)
		{
			textMeshlevel.gameObject.SetActive(value: true);
			textMeshlevel.text = Items.levelItem.ToString();
		}
		else
		{
			textMeshlevel.gameObject.SetActive(value: false);
		}
	}

	public void OnclickMyseft()
	{
		if (!_Inventory.isQuickSell)
		{
			_Inventory.SetInfoItem(Items, base.gameObject);
			_Inventory.Setclick();
			// The selection highlight is placed using the tile's grandparent transform.
			_Inventory.SetSelectItemNotEquip(base.gameObject.transform.parent.parent);
			return;
		}
		// isSell mirrors the tick: each click flips it. True adds the item to the quick-sell info,
		// and false removes it.
		isSell = !isSell;
		if (isSell)
		{
			imgTick.SetActive(value: true);
			_Inventory.SetInfoItemBuyQuickSell(Items, base.gameObject);
		}
		else
		{
			_Inventory.HideInfoItem(Items);
			imgTick.SetActive(value: false);
		}
	}

	public void HideTick()
	{
		isSell = false;
		imgTick.SetActive(value: false);
	}

	private void SetImage()
	{
		Sprite sprite = Resources.Load<Sprite>("ImageItem/" + Items.nameImage);
		ImgItem.sprite = sprite;
		ImgItem.SetNativeSize();
		bgItem.sprite = _Inventory.spriteBgItem[Items.colour + 1];
		bgItem.SetNativeSize();
		FrameItem.sprite = _Inventory.spiteFrameItem[Items.colour + 1];
		FrameItem.SetNativeSize();
	}
}
