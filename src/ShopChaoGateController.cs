/*
 * Runs an eight-slot shop whose stock is rolled once and then reused: the first Start fills
 * DataController.ListItemChaoGate and bumps a GameManager flag, and later Starts redisplay that
 * list. Clicking a slot opens a purchase panel filled from the clicked ItemsRefresh. Confirming
 * deducts totalCoinChao, credits the reward by typeShop, marks the item sold and refreshes every
 * slot's button. A refresh rerolls the whole list for gems, up to three times.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopChaoGateController : MonoBehaviour
{
	public ChaoGateController _chaoGate;
	public ItemShop[] itemS;
	public GameObject InfoBuy;
	public GameObject SoulHeroes;
	public Image ImageItem;
	public Sprite SpriteEnergy;
	public Sprite[] SpriteFragment;
	public Text textDes;
	public Text textNumber;
	public Text textName;
	public Text textDesOther;
	public Text textPrice;
	private int randomIdType;
	/// <summary>
	/// typeShop, numberShop, idType and valuePrice are scratch values that SetPriceandTypeShop
	/// writes and InstanceItemBonusSLL reads straight after, so the two calls must stay paired for
	/// each slot.
	/// </summary>
	private int typeShop;
	private int randomType;
	private int randomLevelID;
	private int idHero;
	private int valuePrice;
	private int idType;
	private int numberShop;
	private string[] _nameType = new string[] { "MaterialSoul_7", "MaterialFragment_", "SoulEnergy", "MaterialUpgrade_", "MaterialSpecial_" };
	private ItemsRefresh itemRf;
	private ItemsRefresh _itemClick;
	/// <summary>
	/// Gem cost per refresh, indexed by countRefreshChaoGate: 50, 150, then 300.
	/// </summary>
	private ObscuredInt[] gem = new ObscuredInt[] { 50, 150, 300 };
	public GameObject NotificeRefresh;
	public Text textNotifice;
	void Start()
	{
		checkItemChaoGateStart();
	}
	// In lan dau tien vao pass thi set gia tri item ngau nhien hien thi
	// Lan 2 tro di cu vao pass thi load data da co list
	void checkItemChaoGateStart()
	{
		if (GameManager.checkItemChaoGate == 0)
		{
			InstanceItemBonusSLL();
			GameManager.checkItemChaoGate++;
		}
		else
		{
			// Assumes the stored list and itemS each hold at least eight entries, as
			// InstanceItemBonusSLL writes them.
			for (int i = 0; i < 8; i++)
			{
				itemS[i].SetImageShopChaoGate(DataController.ListItemChaoGate[i]);
			}
		}
	}
	public void ShowUIBuyItem(ItemsRefresh _itRf)
	{
		_itemClick = _itRf;
		InfoBuy.SetActive(true);
		SetBoardInfoBuy();
	}
	//_typeShop : 0- soul hero; 1-mate Frag/Upgr; 2- Energy; 3-mateUp; 4-mateSpe
	void SetBoardInfoBuy()
	{
		// Soul offers show the hero panel instead of a sprite; other kinds load a numbered sprite,
		// so typeShop 3 with type 2 loads Material102.
		if (_itemClick.typeShop == 0)
		{
			SoulHeroes.SetActive(true);
		}
		else
		{
			SoulHeroes.SetActive(false);
			if (_itemClick.typeShop == 1)
			{
				SetImageMaterial(150 + _itemClick.type);
			}
			else if (_itemClick.typeShop == 2)
			{
				SetImageMaterial(1000 + 2);
			}
			else
			{
				if (_itemClick.typeShop == 3)
				{
					SetImageMaterial(_itemClick.type + 100);
				}
				else
				{
					SetImageMaterial(_itemClick.type + 1000);
				}
			}
			ImageItem.SetNativeSize();
		}
		SetTextFollowType(_itemClick.typeShop);
	}

	void SetTextFollowType(int _typeSh)
	{
		textNumber.text = "x" + _itemClick.numberShop.ToString();
		// Soul and energy use one key each; other kinds append the type, so fragment type 1 reads
		// InfoItem/Des_MaterialFragment_1.
		if (_typeSh == 0 || _typeSh == 2)
		{
			textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_" + _nameType[_typeSh]);
			textDesOther.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameType[_typeSh]);
			textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + _nameType[_typeSh]);
		}
		else
		{
			textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_" + _nameType[_typeSh] + _itemClick.type);
			textDesOther.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameType[_typeSh] + _itemClick.type);
			textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + _nameType[_typeSh] + _itemClick.type);
		}
		textPrice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + _itemClick.valuePrice;
	}
	void SetImageMaterial(int _typeMat)
	{
		Sprite _spriteTemp = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
		ImageItem.sprite = _spriteTemp;
	}

	public void CheckBtnBuy()
	{
		for (int i = 0; i < 8; i++)
		{
			itemS[i].SetBtnSoldOut();
		}
	}
	void SetChild(GameObject child)
	{
		child.transform.SetParent(_chaoGate.pointParent);
		child.transform.localScale = Vector3.one;
		child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		child.SetActive(true);
	}


	//quay so item trong danh sach
	void InstanceItemBonusSLL()
	{
		// Slots 0 to 3 are fixed offers; slots 4 to 7 each roll independently, so they can repeat.
		DataController.ListItemChaoGate.Clear();
		for (int i = 0; i < 8; i++)
		{
			if (i < 4)
			{
				switch (i)
				{
					case 0:
						SetPriceandTypeShop(0, 3, 0, 20);
						break;
					case 1:
						SetPriceandTypeShop(1, 10, 0, 30);
						break;
					case 2:
						SetPriceandTypeShop(1, 10, 1, 30);
						break;
					case 3:
						SetPriceandTypeShop(1, 10, 2, 30);
						break;
				}
			}
			else
			{
				// The roll is 0 to 8 with equal chance: 0 energy, 1 to 6 upgrade material of type
				// roll minus one (roll 5 gives type 4, amount 1, price 15), 7 and 8 special
				// materials.
				getIdType();
				if (randomIdType == 0)
				{
					SetPriceandTypeShop(2, 5, 0, 2);
				}
				else if (randomIdType >= 1 && randomIdType < 4)
				{
					SetPriceandTypeShop(3, 2, randomIdType - 1, 10);
				}
				else if (randomIdType >= 4 && randomIdType < 7)
				{
					SetPriceandTypeShop(3, 1, randomIdType - 1, 15);
				}
				else if (randomIdType == 7)
				{
					SetPriceandTypeShop(4, 1, 0, 60);
				}
				else if (randomIdType == 8)
				{
					SetPriceandTypeShop(4, 1, 1, 180);
				}

			}
			// Each item is saved and shown in the same step, keeping the stored list and visible
			// slots in the same order.
			itemRf = ItemsRefresh.Create(i, typeShop, numberShop, idType, 0, 0, 0, 0, 0, 0, 0, "0", 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f, 0f, 0f, "0", "0", 0, 0, 0, 0, 0, 0, 0, valuePrice);
			DataController.ListItemChaoGate.Add(itemRf);
			itemS[i].SetImageShopChaoGate(itemRf);
		}
	}
	// gia tri vat pham duoc xac dinh trong day
	void SetPriceandTypeShop(int _typeShop, int _numberShop, int _idtype, int _valueCoinChao)
	{
		numberShop = _numberShop;
		typeShop = _typeShop;
		idType = _idtype;
		valuePrice = _valueCoinChao;
	}
	// random vat pham
	void getIdType()
	{
		randomIdType = Random.Range(0, 9);
	}
	public void Onclickrefresh()
	{
		// Shows the price of the next refresh; once three refreshes are used, notice 25 appears
		// instead.
		if (GameManager.countRefreshChaoGate < 3)
		{
			NotificeRefresh.SetActive(true);
			textNotifice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_refreshwith") + " <color=#038719>" + gem[GameManager.countRefreshChaoGate] + "</color>";
		}
		else
		{
			// van quay got can noi.
			_chaoGate.ShowNotifice(25);
		}
	}
	// buy 2 coin
	public void OnclickOK()
	{
		// On too few coins notice 23 appears; the panel closes either way.
		if (GameManager.totalCoinChao >= _itemClick.valuePrice)
		{
			GameManager.totalCoinChao = GameManager.totalCoinChao - _itemClick.valuePrice;
			// _typeShop : 
			//0- soul hero; 
			//1-mate Frag/Upgr; 
			//2- Energy; 
			//3-mateUp;
			//4-mateSpe; 
			switch (_itemClick.typeShop)
			{
				case 0:
					// Soul purchases always credit the hero with id 7.
					HeroInfo _hero = DataController.GetHeroByID(7);
					_hero.soul = _hero.soul + _itemClick.numberShop;
					break;
				case 1:
					GameManager.MaterialFragment[_itemClick.type] += _itemClick.numberShop;
					break;
				case 2:
					GameManager.totalEnergy += _itemClick.numberShop;
					break;
				case 3:
					GameManager.MaterialUpgrade[_itemClick.type] += _itemClick.numberShop;
					// Upgrade types 3 and above also advance the ingot event by the amount bought.
					if (_itemClick.type >= 3)
					{
						//count material for progress event
						GameManager.progressCollectIngotEvent += _itemClick.numberShop;
					}
					break;
				case 4:
					GameManager.MaterialCondition[_itemClick.type] += _itemClick.numberShop;
					break;
			}
			// After marking the clicked item sold, every slot re-evaluates its button.
			_itemClick.soldOut = 1;
			CheckBtnBuy();
		}
		else
		{
			_chaoGate.ShowNotifice(23);
		}
		InfoBuy.SetActive(false);
	}
	public void OnclickNo()
	{
		InfoBuy.SetActive(false);
	}
	public void OnclickOKNotifice()
	{
		// The current counter sets both the check and the charge before it is incremented, so
		// refreshes cost 50, 150, 300; with too few gems the dialog stays open and nothing
		// changes.
		if (GameManager.totalGem >= gem[GameManager.countRefreshChaoGate])
		{
			GameManager.totalGem -= (ObscuredInt)gem[GameManager.countRefreshChaoGate];
			//count spend gem for progress event
			GameManager.progressSpendGemEvent += (ObscuredInt)gem[GameManager.countRefreshChaoGate];
			GameManager.countRefreshChaoGate++;
			InstanceItemBonusSLL();
			NotificeRefresh.SetActive(false);
		}
	}
	public void OnclickNoNotifice()
	{
		NotificeRefresh.SetActive(false);
	}
}
