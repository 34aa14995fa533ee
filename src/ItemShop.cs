/*
 * Fills one shop slot from an ItemsRefresh record and hands that record back to the owning shop
 * controller when the slot is clicked. Filling shows the single child object that matches
 * typeShop, then sets its count or material sprite, the sold-out state and the price. SetImage
 * with SetPrice serves _shopCon, and SetImageShopChaoGate with SetPriceChaoGate serves
 * _shopChaoGate. ItemRf keeps the record between filling and clicking, so a setup method must run
 * before any click handler or SetPrice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemShop : MonoBehaviour
{
	public GameObject[] AllItem;
	public GameObject btnSoldOut; 
	public Button btnBuy, btnBuyBig;
	public SystemShopController _shopCon;
	public ShopChaoGateController _shopChaoGate;
	public Image ImageMaterial, ImageFragment;
	public Image ImagePrice;
    public Text textPrice;
	public Text[] textNumberShop;
	ItemsRefresh ItemRf;

	public void SetImage(ItemsRefresh _itemRf)
	{
		ItemRf = _itemRf;
		for (int i = 0; i < AllItem.Length; i++)
		{
			// typeShop 0 to 3 each have their own child, and every value from 4 up shares child 4,
			// with its sprite chosen below.
			if ((int)ItemRf.typeShop < 4)
			{
				if (i == (int)ItemRf.typeShop)
				{
					AllItem[i].SetActive(true);
				}
				else
				{
					AllItem[i].SetActive(false);
				}
			}
			else
			{
					if(i == 4)
					{
						AllItem[i].SetActive(true);
					}
					else
					{
						AllItem[i].SetActive(false);	
					}
			}
			
		}
		if ((int)ItemRf.typeShop < 3)
		{
			// Only typeShop 2 gets an x prefix, so a count of 5 shows as x5 there and as 5 for
			// types 0 and 1.
			textNumberShop[(int)ItemRf.typeShop].text = ((int)ItemRf.typeShop == 2 ? "x" : string.Empty) + ItemRf.numberShop;
		}
		else
		{
			if ((int)ItemRf.typeShop == 3)
			{
			}
			else
			{
				// The offset picks the sprite range: type 7 loads Material7 for typeShop 4,
				// Material107 for 5, and Material1007 for 6 or higher.
				if ((int)ItemRf.typeShop == 4)
				{
					SetImageMaterial((int)ItemRf.type);
				}
				else if ((int)ItemRf.typeShop == 5)
				{
					SetImageMaterial((int)ItemRf.type + 100);	
				}
				else
				{
					SetImageMaterial((int)ItemRf.type + 1000);	
				}
			ImageMaterial.SetNativeSize();
			textNumberShop[3].text = "x" + ItemRf.numberShop;
			}			
		}
		SetBtnSoldOut();
		SetPrice();
	}
	void SetImageMaterial(int _typeMat)
	{
		Sprite spriteMat = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
		ImageMaterial.sprite = spriteMat;
	}
	public void SetPrice()
	{
		ImagePrice.sprite = _shopCon.spriteBonus[(int)ItemRf.idPrice];
		ImagePrice.SetNativeSize();
		textPrice.text = ItemRf.valuePrice.ToString();
	}
	public void SetBtnSoldOut()
	{
		// Any nonzero soldOut swaps the buy button for the sold-out marker and disables the large
		// button.
		if ((int)ItemRf.soldOut == 0)
		{
			btnSoldOut.SetActive(false);
			btnBuy.gameObject.SetActive(true);
			btnBuyBig.interactable = true;
		}
		else
		{
			btnSoldOut.SetActive(true);
			btnBuy.gameObject.SetActive(false);
			btnBuyBig.interactable = false;
		}
	}

	public void OnclickMySefl()
	{
		_shopCon.ShowUIBuyItem(ItemRf);
	}

	public void SetImageShopChaoGate(ItemsRefresh _itemRf)
	{
		ItemRf = _itemRf;
		for (int i = 0; i < AllItem.Length; i++)
		{
			// Here only typeShop 0 to 2 get their own child, and every higher value shares child
			// 3.
			if ((int)ItemRf.typeShop < 3)
			{
				if (i == (int)ItemRf.typeShop)
				{
					AllItem[i].SetActive(true);
					textNumberShop[i].text = "x" + ItemRf.numberShop;
				}
				else
				{
					AllItem[i].SetActive(false);	
				}
			}
			else
			{
					if(i == 3)
					{
						AllItem[i].SetActive(true);
					}
					else
					{
						AllItem[i].SetActive(false);	
					}
			}
		}
		if((int)ItemRf.typeShop == 1)
		{
			ImageFragment.sprite = _shopChaoGate.SpriteFragment[(int)_itemRf.type];
			ImageFragment.SetNativeSize();
		}
		else
		{
			if ((int)ItemRf.typeShop == 3)
			{
				SetImageMaterial((int)ItemRf.type + 100);
			}
			else
			{
				
				SetImageMaterial((int)ItemRf.type + 1000);	
			}
			ImageMaterial.SetNativeSize();
			textNumberShop[3].text = "x" + ItemRf.numberShop;
		}
		SetBtnSoldOut();
		SetPriceChaoGate();
	}
	void SetPriceChaoGate()
	{
		textPrice.text = ItemRf.valuePrice.ToString();
	}
	public void OnclickMySeflChaoGate()
	{
		_shopChaoGate.ShowUIBuyItem(ItemRf);
	}
}
