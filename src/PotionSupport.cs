/*
 * Shows the owned count and localized bonus of each of five support potions, and lets the player
 * mark or unmark a potion for use. A potion can be marked only while its count is above zero.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PotionSupport : MonoBehaviour
{
    public Text[] textTitle;
    string[] desTitle = { "Damage", "HP", "Armor", "CritRate", "Speed"};
    int[] percentTitle = { 10, 20, 10, 10, 25 };
    public Text[] number;
    public GameObject[] ticked;
    public WindowStageController _window;
    // Use this for initialization
    void Start()
    {
        SetText();
    }

    public void SetText()
    {
        for (int i = 0; i < number.Length; i++)
        {
            number[i].text = "x" + GameManager.numberPotionSupport[i].ToString();
            // desTitle, percentTitle and textTitle share the loop index, so index 4 reads as +25%
            // with the localized Speed label.
            textTitle[i].text = "+"+percentTitle[i] +"% "+ ScriptLocalization.Get("UIText/txt_" + desTitle[i]);
        }
    }
    /// <summary>
    /// Flips idPotionSupport[id] between -1 and 1 together with its tick mark. The count itself is
    /// not spent here.
    /// </summary>
    public void UsePotion(int id)
    {
        if (GameManager.numberPotionSupport[id] > 0)
        {
            if (GameManager.idPotionSupport[id] == -1)
            {
                ticked[id].SetActive(true);
                GameManager.idPotionSupport[id] = 1;
            }
            else
            {
                ticked[id].SetActive(false);
                GameManager.idPotionSupport[id] = -1;
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughMaterial"), 0, 0, _window.pointParent);
        }
    }
}
