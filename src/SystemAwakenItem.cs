/*
 * Runs the awaken screen for one target item, _ItemAwake. Items from the bag are listed as
 * candidates, up to six are queued as fodder, and awakening spends gold to turn their summed exp
 * into awaken levels. Queuing and unqueuing keep expAwaken and goldAwaken as running totals, with
 * exp and gold from GetExpAndGoldAwaken used as scratch values. OnclickAwaken takes the fodder out
 * of DataController.ItemBags and starts checkLevel, which alternates with checkLevelUp through a
 * delayed bar tween. That chain ends when the exp falls below the next threshold or the cap of 10
 * × (colour + 1) is reached, and isLevelUp blocks queuing and leaving while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;

public class SystemAwakenItem : MonoBehaviour
{
	/// <summary>
	/// Exp the target would hold after awakening: SetImage starts it from the target's stored exp,
	/// and it rises or falls as fodder is queued or removed.
	/// </summary>
	private ObscuredInt expAwaken;
	private ObscuredInt goldAwaken;

	public RectTransform top;
	public RectTransform right;
	public RectTransform left;
	public Transform pointParent;

	public Transform content;
	public Transform[] cotentItemAwaken;
	public SystemInventoryController _Inventory;
	public Image[] imageItem;
	public Image[] ImageBgItem;
	public Image[] ImageFrameItem;
	public Image clipExpAwaken;
	public Text textTotalCoin, textSoul, textGem;
	public Text textProgressAwaken;
	public Text textGold;
	public Text[] textLevelAwaken;
	public Text[] textlevel;
	public Text[] textCsAwaken;
	public GameObject _ItemAwaken;
	public GameObject _ItemToAwaken;
	GameObject _IconItemPick;
	public GameObject selectItem;
	public Sprite[] spriteBgItem;
	public Sprite[] spriteFrameItem;
	ItemController _itemBase;
	public ItemController _ItemAwake;
	ItemController _ItemPick;
	public DetailItemController _detailItem;

	private string[] DesSpecial = new string[] { "Damage", "HP", "Armor", "CritRate", "Speed", "ResistMagic", "Pene", "Evasion", "DamageSkill", "Exp", "Gold", "CDSkill", "CritDamage", "EffectResist", "BackStab", "AttackSpeed" };
	/// <summary>
	/// Exp a consumed item adds for its own awaken level, indexed by that item's levelAwaken; it
	/// holds entries for levels 0 to 30.
	/// </summary>
	int[] explevelAwaken = { 0, 55, 66, 79, 95, 114, 137, 164, 197, 236, 284, 341, 409, 490, 588, 706, 847, 1017, 1220, 1464, 1757, 2109, 2530, 3036, 3644, 4372, 5247, 6296, 7555, 9066, 10880 };
	int _expItem;
	float _exp;
	DG.Tweening.Tween _tween3;

	List<GameObject> ListAllItem = new List<GameObject>();
	List<ItemController> ListUseToAwaken = new List<ItemController>();
	/// <summary>
	/// Maps the target's item type, as an index 0 to 8, to a stat case in StatAwaken; type 3 maps
	/// to 7, which shows the Evasion text.
	/// </summary>
	int[] IdAwaken = new int[] { 0, 0, 0, 7, 9, 3, 4, 1, 5 };
	/// <summary>
	/// Exp left to store on the target once leveling stops; it equals expAwaken after each level-up
	/// subtraction.
	/// </summary>
	int _expThua;
	bool isLevelUp;
	int exp;
	int gold;
	public GameObject Arrow;
	public GameObject bgAfter;
	void Start()
	{
		AnimStart();
		if (selectItem != null) {
			selectItem.SetActive(false);
			selectItem.transform.SetParent(this.transform);
		}		
		ListUseToAwaken.Clear();
		SetImage();
		InstanceItem();
		// The de-DE culture groups thousands with dots, so 1234567 shows as 1.234.567; Update
		// formats the coin total the same way every frame.
		textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
		textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
	}

	void AnimStart()
	{
		top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutSine);
		left.DOAnchorPosX(-480, 0.5f).SetEase(Ease.OutSine);
		right.DOAnchorPosX(390, 0.5f).SetEase(Ease.OutSine);
	}

	void AnimEnd()
	{
		top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
		left.DOAnchorPosX(-1480, 0.25f).SetEase(Ease.Linear);
		right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}

	void DestroyObject()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		textTotalCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
	}

	void DeleteChild()
	{
		foreach (Transform data in content)
		{
			Destroy(data.gameObject);
		}
	}

	void InstanceItem()
	{
		DeleteChild();
		ListAllItem.Clear();
		// A bag item is listed only if it is not a material, has isUse of -1, is not the target
		// itself and is not already queued.
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			if (DataController.ItemBags[i].type != ItemController.TypeItem.Material && DataController.ItemBags[i].isUse == -1 && DataController.ItemBags[i] != _ItemAwake && !checkListToAwake(DataController.ItemBags[i]))
			{
				GameObject obj = Instantiate(_ItemAwaken);
				ItemAwaken awaken = obj.GetComponent<ItemAwaken>();
				awaken._systemAwakenItem = this;
				awaken.SetInfo(DataController.ItemBags[i]);
				ListAllItem.Add(obj);
			}
		}
		SapXep();
	}

	bool checkListToAwake(ItemController _item)
	{
		bool check = false;
		for (int i = 0; i < ListUseToAwaken.Count; i++)
		{
			if (ListUseToAwaken[i] == _item)
			{
				check = true;
				break;
			}
		}
		return check;
	}

	/// <summary>
	/// Orders candidates by colour descending, then type ascending, then levelID descending, then
	/// ItemID ascending. The chained CompareTo calls reduce to this because each outer key that
	/// compared equal gives an inner 0, and x.CompareTo(0) keeps the sign of x. For example, equal
	/// colours with types 2 and 5 give (-1).CompareTo(0), which is negative, so type 2 comes first.
	/// </summary>
	class Sort : IComparer<GameObject>
	{
		int IComparer<GameObject>.Compare(GameObject a, GameObject b)
		{
			int colorItem = a.GetComponent<ItemAwaken>().colorItem;
			int colorItem2 = b.GetComponent<ItemAwaken>().colorItem;
			if (colorItem == colorItem2)
			{
				int typeOfItem = a.GetComponent<ItemAwaken>().typeOfItem;
				int typeOfItem2 = b.GetComponent<ItemAwaken>().typeOfItem;
				if (typeOfItem == typeOfItem2)
				{
					int levelID = a.GetComponent<ItemAwaken>().levelID;
					int levelID2 = b.GetComponent<ItemAwaken>().levelID;
					if(levelID == levelID2)
					{
						int ItemID = a.GetComponent<ItemAwaken>().ItemID;
						int ItemID2 = b.GetComponent<ItemAwaken>().ItemID;
						return ItemID.CompareTo(ItemID2).CompareTo(levelID2.CompareTo(levelID).CompareTo(typeOfItem.CompareTo(typeOfItem2).CompareTo(colorItem2.CompareTo(colorItem))));
					}
					else return levelID2.CompareTo(levelID).CompareTo(typeOfItem.CompareTo(typeOfItem2).CompareTo(colorItem2.CompareTo(colorItem)));
				}
				else return typeOfItem.CompareTo(typeOfItem2).CompareTo(colorItem2.CompareTo(colorItem));
			}
			else return colorItem2.CompareTo(colorItem);
		}
	}

	void SapXep()
	{
		ListAllItem.Sort(new Sort());
		for (int i = 0; i < ListAllItem.Count; i++)
		{
			ListAllItem[i].transform.SetParent(content);
			ListAllItem[i].transform.localScale = Vector3.one;
			ListAllItem[i].transform.localPosition = Vector3.zero;
		}
	}
	public void SetInfomationItem(ItemController ItemPick, GameObject _objItem)
	{
		_IconItemPick = _objItem;
		_ItemPick = ItemPick;
		_itemBase = DataController.GetInfoItemBytype((int)_ItemPick.type, _ItemPick.levelID, _ItemPick.colour, _ItemPick.heroID);
		if (selectItem != null) {
			selectItem.SetActive(true);
			selectItem.transform.SetParent(_objItem.transform);
			selectItem.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			selectItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 8f);
		}
		_detailItem.gameObject.SetActive(true);
		_detailItem.SetInfomationItemAwaken(ItemPick);

	}

	public void OnclickUseToAwaken()
	{
		// The awaken cap grows with colour: colour 0 allows levels below 10, and colour 2 allows
		// levels below 30.
		if ((int)_ItemAwake.levelAwaken < 10 * ((int)_ItemAwake.colour + 1))
		{
			if (!isLevelUp)
			{
				if (ListUseToAwaken.Count < 6)
				{
					ListUseToAwaken.Add(_ItemPick);
					// Only the picked icon is destroyed and the candidate list is not rebuilt;
					// InstanceItem would leave the item out anyway now that it is queued.
					Destroy(_IconItemPick);
					_detailItem.OnclickCloseCompare();
					InstanceItemToAwaken();
					GetExpAndGoldAwaken(_ItemPick);
					goldAwaken += gold;
					expAwaken += exp;
					SetClipandProgress();
				}
				else
				{
					_detailItem.OnclickCloseCompare();
					AdsVideoController.singleton.ShowNotifice(LocalizationManager.GetTranslation("Notification/FullSlotAwakenItem"), 0, 0, pointParent);
				}
			}
		}
		else
		{
			AdsVideoController.singleton.ShowNotifice(LocalizationManager.GetTranslation("UIText/txt_dialog_noti_maxUpgrade"), 0, 0, pointParent);
		}
	}
	void DeleteChildItemAwaken()
	{
		for (int i = 0; i < cotentItemAwaken.Length; i++)
		{
			if (cotentItemAwaken[i].childCount > 0)
			{
				Destroy(cotentItemAwaken[i].GetChild(0).gameObject);
			}
		}
	}
	void InstanceItemToAwaken()
	{
		DeleteChildItemAwaken();
		for (int i = 0; i < ListUseToAwaken.Count; i++)
		{
			GameObject obj = Instantiate(_ItemToAwaken);
			obj.transform.SetParent(cotentItemAwaken[i]);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 4f);
			ItemAwaken awaken = obj.GetComponent<ItemAwaken>();
			awaken._systemAwakenItem = this;
			awaken.SetInfo(ListUseToAwaken[i]);
		}
	}
	public void RemoveListUseToAwaken(ItemController _items)
	{
		// After InstanceItem the item is back among the candidates because it is no longer queued.
		// Its exp and gold are recomputed and subtracted, which undoes the earlier addition
		// because those values depend only on the item's fields.
		ListUseToAwaken.Remove(_items);
		InstanceItem();
		InstanceItemToAwaken();
		GetExpAndGoldAwaken(_items);
		goldAwaken -= gold;
		expAwaken -= exp;
		SetClipandProgress();
	}
	public void OnclickBack()
	{
		if (!isLevelUp)
		{
			AnimEnd();
		}
	}

	public void OnclickAwaken()
	{
		if ((int)_ItemAwake.levelAwaken < 10 * ((int)_ItemAwake.colour + 1))
		{
			if (ListUseToAwaken.Count > 0)
			{
				// If coins are short, nothing happens and no notice is shown.
				if (GameManager.totalCoin >= goldAwaken)
				{
					GameManager.totalCoin -= goldAwaken;
					// _expThua starts as the full total, so a pass with no level-up stores it
					// unchanged; _expItem keeps the target's exp from before this awakening.
					_expThua = expAwaken;
					_expItem = _ItemAwake.expAwaken;
					for (int i = 0; i < ListUseToAwaken.Count; i++)
					{
						// The consumed items leave the bag, and SortPostList below renumbers
						// posList to close the gaps.
						DataController.ItemBags.Remove(ListUseToAwaken[i]);
					}
					DeleteChildItemAwaken();
					ListUseToAwaken.Clear();
					InstanceItem();
					checkLevel();
					goldAwaken = 0;
					SortPostList();
				}
			}
			else
			{
				AdsVideoController.singleton.ShowNotifice(LocalizationManager.GetTranslation("Notification/NoSlotAwakenItem"), 0, 0, pointParent);
			}
		}
		else
		{
			AdsVideoController.singleton.ShowNotifice(LocalizationManager.GetTranslation("UIText/txt_dialog_noti_maxUpgrade"), 0, 0, pointParent);
		}
	}

	public float runClipExp
	{
		get { return _exp; }
		// The fill is the tweened exp over the current level's threshold, so the bar fills as the
		// tween approaches _expItem.
		set { _exp = value; clipExpAwaken.fillAmount = _exp / GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken]; }
	}

	void checkLevel()
	{
		if ((int)_ItemAwake.levelAwaken < 10 * ((int)_ItemAwake.colour + 1))
		{
			// Each pass spends one threshold. With a threshold of 100 and 250 exp, this branch
			// leaves 150 and fills the bar; after checkLevelUp raises the level, the next pass
			// compares 150 with the next level's threshold.
			if (expAwaken >= GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken])
			{
				isLevelUp = true;
				_expItem = GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
				_expThua = expAwaken - GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
				expAwaken = expAwaken - GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
				// The tween waits one second, runs for 0.2 s and then calls checkLevelUp, which
				// calls checkLevel again, so level-ups play one after another.
				_tween3 = DOTween.To(() => runClipExp, x =>
				{
					runClipExp = x;
				}, _expItem, 0.2f).SetEase(Ease.InOutSine).SetDelay(1).OnComplete(checkLevelUp);
			}
			else
			{
				isLevelUp = false;
				_expItem += _expThua;
				// The leftover exp is written back to the target, and then the inventory screen is
				// rebuilt to show the change.
				_ItemAwake.expAwaken = _expThua;
				_Inventory.InstanceItemStart();
				_Inventory.SetItemFollowHero();
				_Inventory.SetTextInfo(0);
				SetClipandProgress();
			}
		}
		else
		{
			isLevelUp = false;
			_ItemAwake.expAwaken = 0;
			_Inventory.InstanceItemStart();
			_Inventory.SetItemFollowHero();
			_Inventory.SetTextInfo(0);
			SetClipandProgress();
		}
	}

	void checkLevelUp()
	{
		_expItem = 0;
		_exp = 0;
		clipExpAwaken.fillAmount = 0;
		// The level is raised only after the bar has finished filling, so the texts and the next
		// checkLevel use the new level.
		_ItemAwake.levelAwaken += 1;
		textProgressAwaken.text = expAwaken + "/" + GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
		SetTextLevelAwaken();
		checkLevel();
		var anima = bgAfter.GetComponent<Coffee.UIExtensions.UIShiny>();
		anima.Play();
	}

	void GetExpAndGoldAwaken(ItemController _Item)
	{
		int type = 0;
		exp = 0;
		gold = 0;
		exp += explevelAwaken[(int)_Item.levelAwaken];
		if ((int)_Item.type == 0)
		{
			type = (int)_Item.levelID;
		}
		else
		{
			// Other types group levelID in pairs: 0 gives 0, 1 and 2 give 1, 3 and 4 give 2, and
			// so on up to 9 and 10 giving 5. So levelID 6 looks up group 3, and 11 or more falls
			// back to 0.
			if ((int)_Item.levelID == 0)
			{
				type = 0;
			}
			else if ((int)_Item.levelID < 3)
			{
				type = 1;
			}
			else if ((int)_Item.levelID < 5)
			{
				type = 2;
			}
			else if ((int)_Item.levelID < 7)
			{
				type = 3;
			}
			else if ((int)_Item.levelID < 9)
			{
				type = 4;
			}
			else if ((int)_Item.levelID < 11)
			{
				type = 5;
			}
		}
		ItemAwakenInfo _info = DataController.GetListItemInfoAwaken(type, (int)_Item.colour, (int)_Item.levelItem);
		exp += _info.expAwaken;
		gold += _info.goldAwaken;
	}
	void SetImage()
	{
		// Seeds the running total with the exp the target already holds, so queued fodder adds to
		// it.
		expAwaken = _ItemAwake.expAwaken;
		Sprite _images = Resources.Load<Sprite>("ImageItem/" + _ItemAwake.nameImage);
		// The target is drawn twice with the same sprite, background, frame and level text;
		// spriteBgItem and spriteFrameItem are indexed by colour + 1.
		for (int i = 0; i < 2; i++)
		{
			imageItem[i].sprite = _images;
			imageItem[i].SetNativeSize();
			ImageBgItem[i].sprite = spriteBgItem[(int)_ItemAwake.colour + 1];
			ImageBgItem[i].SetNativeSize();
			ImageFrameItem[i].sprite = spriteFrameItem[(int)_ItemAwake.colour + 1];
			ImageFrameItem[i].SetNativeSize();
			textlevel[i].text = (int)_ItemAwake.levelItem > 0 ? _ItemAwake.levelItem.ToString() : string.Empty;
		}
		SetTextLevelAwaken();
		SetClipandProgress();
	}
	void SortPostList()
	{
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			DataController.ItemBags[i].posList = i;
		}
	}

	void SetClipandProgress()
	{
		if ((int)_ItemAwake.levelAwaken < 10 * ((int)_ItemAwake.colour + 1))
		{
			if (expAwaken < GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken])
			{
				// The cast makes the division fractional, so 40 of 160 exp fills a quarter of the
				// bar. At or above the threshold the bar shows full until checkLevel runs.
				clipExpAwaken.fillAmount = (float)expAwaken / GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
			}
			else
			{
				clipExpAwaken.fillAmount = 1;
			}
			textProgressAwaken.text = expAwaken + "/" + GameManager.maxExpItemAwaken[_ItemAwake.levelAwaken];
		}
		else
		{
			clipExpAwaken.fillAmount = 1;
			textProgressAwaken.text = string.Empty;
		}
		textGold.text = goldAwaken.ToString();
	}

	void SetTextLevelAwaken()
	{
		// At the cap, the arrow and next-level panel are hidden and the next-level stat is not
		// refreshed.
		if ((int)_ItemAwake.levelAwaken >= 10 * ((int)_ItemAwake.colour + 1))
		{
			Arrow.SetActive(false);
			bgAfter.SetActive(false);
		}
		else
		{
			StatAwaken(IdAwaken[(int)_ItemAwake.type], textCsAwaken[1], _ItemAwake.levelAwaken + 1);
		}
		if ((int)_ItemAwake.levelAwaken == 0)
		{
			textLevelAwaken[0].gameObject.SetActive(false);
		}
		else
		{
			textLevelAwaken[0].gameObject.SetActive(true);
			textLevelAwaken[0].text = _ItemAwake.levelAwaken.ToString();
		}
		textLevelAwaken[1].text = (_ItemAwake.levelAwaken + 1).ToString();
		StatAwaken(IdAwaken[(int)_ItemAwake.type], textCsAwaken[0], (int)_ItemAwake.levelAwaken);
	}
	
	/// <summary>
	/// Writes the awaken bonus for one level as "+ percent% name", with the name looked up under
	/// UIText/txt_ plus a DesSpecial entry. Stat 9 uses CritDamage, and stat 8 or any unlisted
	/// value leaves the text unchanged.
	/// </summary>
	void StatAwaken(int _stat, Text textCs, int _level)
	{
		switch (_stat)
		{
			case 0:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[0]);
				break;
			case 1:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[1]);
				break;
			case 2:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[4]);
				break;
			case 3:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[3]);
				break;
			case 4:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[2]);
				break;
			case 5:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[5]);
				break;
			case 6:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[15]);
				break;
			case 7:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[7]);
				break;
			case 9:
				textCs.text = "+ " + GameManager.percentItemAwaken[_level] + "% " + LocalizationManager.GetTranslation("UIText/txt_" + DesSpecial[12]);
				break;
		}
	}
}
