/*
 * Shows a potion's stack count: SetInfoPotion stores the given potion and writes its number into
 * textNumber, and the label is refreshed only by that call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionBag : MonoBehaviour {
	public SystemInventoryController _Inventory;
    private PotionController potion;
	public Image ImgItem;
	public Text textNumber;

    public void OnclickMySelf()
    {
		
    }

    public void SetInfoPotion(PotionController _pot)
    {
        potion = _pot;
        SetTextPotion();
    }

    void SetTextPotion()
    {
        textNumber.text = potion.number.ToString();
    }

    void checkEnergyHero()
    {

    }
}
