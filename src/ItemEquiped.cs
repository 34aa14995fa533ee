/*
 * Drives an equipped-item tile that can be unequipped by long-press dragging. It subscribes to
 * EasyTouch events in OnEnable and unsubscribes in both OnDisable and OnDestroy. TouchStart resets
 * the hold timer. TouchDown accumulates it and, once the press on this tile passes 0.15 s, shows
 * the inventory's shared drag image and makes it follow the finger. TouchUp raycasts at the
 * release point: a drop outside any "UIFrame" or onto a frame whose index differs from the item
 * type unequips the item, while a drop on the matching frame only cancels the drag.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemEquiped : MonoBehaviour
{
	public int ItemID;

	public int typeOfItem;

	public int colorItem;

	private int levelUpgrade;

	private GameObject Info;

	public GameObject obj;

	private GameObject _dragOb;

	private GameObject ob;

	/// <summary>
	/// True from when the hold threshold is passed until HideObject clears it; TouchUp ignores
	/// releases while it is false.
	/// </summary>
	private bool isDrag;

	public Image ImgItem;

	public Image bgItem;

	public Image FrameItem;

	public Text textMeshlevel;

	public Text textLevelAwaken;

	public ItemController _Items;

	public SystemInventoryController SystemInventory;

	/// <summary>
	/// Seconds the current GUI touch has been held, reset on each touch start.
	/// </summary>
	private float crrTime;

	private void OnEnable()
	{
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	private void OnDestroy()
	{
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	private void OnDisable()
	{
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	private void On_TouchStart(Gesture gesture)
	{
		if (!SystemInventory.isQuickSell && gesture.isOverGui)
		{
			crrTime = 0f;
			isDrag = false;
		}
	}

	private void On_TouchDown(Gesture gesture)
	{
		if (SystemInventory.isQuickSell || !gesture.isOverGui)
		{
			return;
		}
		// Called repeatedly while the touch is held. At 60 fps, the hold passes 0.15 s after about
		// ten frames.
		crrTime += Time.deltaTime;
		if (gesture.pickedUIElement == base.gameObject && crrTime > 0.15f && !isDrag)
		{
			_dragOb = base.gameObject;
			// The drag image belongs to SystemInventory and is shared, so it is reset to this
			// item's image, full scale and the tile's position before dragging.
			obj = SystemInventory.obj;
			obj.SetActive(value: true);
			obj.GetComponent<ObjItemController>().ChangeImage(_Items.nameImage);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			obj.transform.position = base.transform.position;
			isDrag = true;
		}
		if (isDrag && obj.activeSelf)
		{
			obj.transform.position = gesture.position;
		}
	}

	private void On_TouchUp(Gesture gesture)
	{
		// Reacts only when the release is over the tile where the drag started and a drag is in
		// progress.
		if (SystemInventory.isQuickSell || gesture == null || !(gesture.pickedUIElement == _dragOb) || !isDrag)
		{
			return;
		}
		// Unequipping needs a free bag slot. When checkCountItem has reached totalSlotBag, the
		// drag is cancelled and notice 14 is shown.
		if (SystemInventory.checkCountItem() < GameManager.totalSlotBag)
		{
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			// Pointer id -1 is the left mouse button in Unity's event system. The raycast uses
			// Input.mousePosition, not the gesture position.
			pointerEventData.pointerId = -1;
			pointerEventData.position = Input.mousePosition;
			bool flag = false;
			System.Collections.Generic.List<RaycastResult> list = new System.Collections.Generic.List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerEventData, list);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].gameObject.CompareTag("UIFrame"))
				{
					ob = list[i].gameObject;
					flag = true;
					break;
				}
			}
			HideObject();
			if (flag)
			{
				int index = ob.GetComponent<IndexController>().index;
				// Dropping onto the frame whose index equals the item's type leaves it equipped.
				if (_Items.type != index)
				{
					SystemInventory.InstanceItemClose(_Items);
					HideMySelf();
				}
			}
			else
			{
				SystemInventory.InstanceItemClose(_Items);
				HideMySelf();
			}
		}
		else
		{
			HideObject();
			SystemInventory.ShowNoti(14);
		}
	}

	private void HideObject()
	{
		if (obj != null)
		{
			obj.SetActive(value: false);
		}
		isDrag = false;
	}

	public void SetInfo(ItemController _items)
	{
		_Items = _items;
		ItemID = (int)_Items.ItemID;
		typeOfItem = (int)_Items.type;
		SetImage();
		Settext();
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

	public void SetInfoAgain()
	{
		Settext();
	}

	private void Settext()
	{
		if (_Items.levelItem > 0)
		{
			textMeshlevel.gameObject.SetActive(value: true);
			textMeshlevel.text = _Items.levelItem.ToString();
		}
		else
		{
			textMeshlevel.gameObject.SetActive(value: false);
		}
	}

	public void OnclickMyseft()
	{
		SystemInventory.SetInfoItem(_Items, base.gameObject);
		SystemInventory.SetSelectItemEquiped(base.gameObject.transform.parent);
	}

	private void SetImage()
	{
		Sprite sprite = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);
		ImgItem.sprite = sprite;
		ImgItem.SetNativeSize();
		bgItem.sprite = SystemInventory.spriteBgItem[_Items.colour + 1];
		bgItem.SetNativeSize();
		FrameItem.sprite = SystemInventory.spiteFrameItem[_Items.colour + 1];
		FrameItem.SetNativeSize();
	}

	/// <summary>
	/// Restores the empty-slot sprites at entry 0 before hiding, so the slot shows as empty.
	/// </summary>
	public void HideMySelf()
	{
		bgItem.sprite = SystemInventory.spriteBgItem[0];
		bgItem.SetNativeSize();
		FrameItem.sprite = SystemInventory.spiteFrameItem[0];
		FrameItem.SetNativeSize();
		base.gameObject.SetActive(value: false);
	}
}
