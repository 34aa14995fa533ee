/*
 * Drives one pet card in the pet screen, from the pet's id in typePet and its level in
 * GameManager.levelPet. Start writes the localized name, then SetInfoAgain picks the buy or equip
 * layout. A level of zero or less means the pet is not owned. The click handlers pass typePet to
 * the shared SystemPetController, which changes the equipped pet and calls SetInfoAgain on the
 * cards again.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InfoPerPet : MonoBehaviour
{

    public int typePet;
    public Text textNamePet, textEquip;
    public GameObject btnBuy;
    public Button btnEquip;
    public SystemPetController _systemPet;

    // Use this for initialization
    void Start()
    {
        SetTextNamePet();
        SetInfoAgain();
    }



    /// <summary>
    /// Pet 5 takes a separate path that never touches btnBuy, so that pet gets no buy button even
    /// when it is not owned.
    /// </summary>
    public void SetInfoAgain()
    {
        if (typePet != 5)
        {
            SetBtnBuyAndEquip();
        }
        else 
        {
            SetBtnBuyAndEquipPetNoBuy();
        }
    }

    private void SetTextNamePet()
    {
        textNamePet.text = ScriptLocalization.Get("HeroDescription/Pet_name" + typePet);
    }

    //pet no buy
    private void SetBtnBuyAndEquipPetNoBuy()
    {
        if (GameManager.levelPet[typePet] <= 0)
        {
            btnEquip.gameObject.SetActive(false);
        }
        else
        {
            btnEquip.gameObject.SetActive(true);
            // The equipped pet gets a disabled button reading "Equiped", so it cannot be equipped
            // again. Every other owned pet gets an active "Equip" button.
            if (_systemPet.checkIdPet(typePet))
            {
                textEquip.text = ScriptLocalization.Get("UIText/txt_Button_Equiped");
                btnEquip.interactable = false;
            }
            else
            {
                textEquip.text = ScriptLocalization.Get("UIText/txt_Button_Equip");
                btnEquip.interactable = true;
            }
        }
    }

    //show the buy button if the pet is not owned
    private void SetBtnBuyAndEquip()
    {
        // For example, a level of 0 shows btnBuy and hides the equip button. A level of 1 hides
        // btnBuy and shows the equip button.
        if (GameManager.levelPet[typePet] <= 0)
        {
            btnBuy.SetActive(true);
            btnEquip.gameObject.SetActive(false);
        }
        else
        {
            btnBuy.SetActive(false);
            btnEquip.gameObject.SetActive(true);
            if (_systemPet.checkIdPet(typePet))
            {
                textEquip.text = ScriptLocalization.Get("UIText/txt_Button_Equiped");
                btnEquip.interactable = false;
            }
            else
            {
                textEquip.text = ScriptLocalization.Get("UIText/txt_Button_Equip");
                btnEquip.interactable = true;
            }
        }
    }

    public void OnclickMySeft()
    {
        _systemPet.showInfoPet(typePet);
    }

    public void OnclickBuy()
    {
        // Pet 1 opens the in-game purchase question. Every other id goes to BuyPetDolar, which
        // acts only for ids 2 to 4.
        if (typePet == 1)
        {
            _systemPet.ShowQuestion(typePet);
        }
        else
        {
            _systemPet.BuyPetDolar(typePet);
        }
    }

    public void OnclickEquip()
    {
        _systemPet.CheckPetEquip(typePet);
    }
}
