/*
 * Shows one item as a tile in the awakening screen. SetInfo caches the item and its id, colour,
 * type and level, then draws the level text, icon, background and frame. Tiles whose type is
 * neither 1 nor 2 also get an awakening-level badge. Clicks are passed to SystemAwakenItem, either
 * to show the item's details or to remove it from the list used for awakening.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ItemAwaken : MonoBehaviour
{
	public int ItemID;

	public int colorItem;

	public int levelID;

	public int typeOfItem;

	public SystemAwakenItem _systemAwakenItem;

	private ItemController _Items;

	public Image ImgItem;

	public Image bgItem;

	public Image FrameItem;

	public Text textLevel;

	public Text textLevelAwaken;

	public void SetInfo(ItemController _item)
	{
		_Items = _item;
		ItemID = (int)_Items.ItemID;
		colorItem = (int)_Items.colour;
		typeOfItem = (int)_Items.type;
		levelID = (int)_Items.levelID;
		SetLevel();
		SetImage();
		// For types 1 and 2 the badge is not touched and keeps whatever state the prefab had.
		if (typeOfItem != 1 && typeOfItem != 2)
		{
			SetAwaken();
		}
	}

	private void SetAwaken()
	{
		if (_Items.levelAwaken > 0)
		{
			textLevelAwaken.gameObject.SetActive(value: true);
			textLevelAwaken.text = _Items.levelAwaken.ToString();
		}
		else
		{
			textLevelAwaken.gameObject.SetActive(value: false);
		}
	}

	private void SetLevel()
	{
		if (_Items.levelItem > 0)
		{
			textLevel.text = _Items.levelItem.ToString();
		}
		else
		{
			// A level of 0 or below shows an empty label.
			textLevel.text = string.Empty;
		}
	}

	public void SetInfoAgain()
	{
		SetLevel();
	}

	private void SetImage()
	{
		Sprite sprite = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);
		ImgItem.sprite = sprite;
		ImgItem.SetNativeSize();
		// Sprite arrays are indexed by colour + 1, so a colour of -1 maps to entry 0.
		bgItem.sprite = _systemAwakenItem.spriteBgItem[_Items.colour + 1];
		bgItem.SetNativeSize();
		FrameItem.sprite = _systemAwakenItem.spriteFrameItem[_Items.colour + 1];
		FrameItem.SetNativeSize();
	}

	public void OnclickMySelf()
	{
		_systemAwakenItem.SetInfomationItem(_Items, base.gameObject);
	}

	public void OnclickRemoveMySelf()
	{
		_systemAwakenItem.RemoveListUseToAwaken(_Items);
	}
}
