using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event exchange's result board: when the gift box (OpenGiftEvent) has opened, it shows what
/// the exchange gave (reward id, how many, the item's name).
/// </summary>
public class ExchangeItemEvent : MonoBehaviour
{
    public GameObject boardBonus;
    public Transform posBonus;
    public Text textNumber;
    public Text textName;

    public void ShowBonus(int type, int number, string nameItem)
    {
        if (boardBonus != null)
        {
            boardBonus.SetActive(true);
        }
        if (posBonus != null)
        {
            // The reward icons are prefabs kept by reward id, as the other reward boards show them.
            foreach (Transform child in posBonus)
            {
                Destroy(child.gameObject);
            }
            Object icon = Resources.Load("_MaterialShow/icon" + type);
            if (icon != null)
            {
                Instantiate(icon, posBonus);
            }
        }
        if (textNumber != null)
        {
            textNumber.text = "x" + number;
        }
        if (textName != null)
        {
            textName.text = nameItem;
        }
    }

    public void OnclickClose()
    {
        if (boardBonus != null)
        {
            boardBonus.SetActive(false);
        }
    }
}
