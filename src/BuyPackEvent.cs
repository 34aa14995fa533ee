/*
 * Drives a shop panel of six event packs. On start it shows each pack's localized store price and
 * each slot's remaining purchase limit, which enables or greys out that slot's button. Every frame
 * it copies GameManager.numberSnowman into each item-count label. Buying passes the slot's product
 * ID to InappController.Buy. The label and button arrays run in parallel, so slot i matches pack
 * i+1.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class BuyPackEvent : MonoBehaviour
{
    public Text[] _textNumberItemEvent;
    public Text[] _textNumberLimit;
    public Text[] _textPrice;
    public Button[] _button;
    public SystemEventController _systemEvent;
    // Start is called before the first frame update
    void Start()
    {
        SetText();
        SetTextPrice();
    }
    private void Update()
    {
        // This runs every frame so the labels follow numberSnowman changes made elsewhere.
        for (int i = 0; i < _textNumberItemEvent.Length; i++)
        {
            _textNumberItemEvent[i].text= GameManager.numberSnowman.ToString();
        }
    }

    private void SetTextPrice()
    {
        // The argument is the store controller's already localized price text, so
        // InappController.m_StoreController must be initialised before Start runs. Slots 0 to 5
        // map to packs 1 to 6, so _textPrice needs six entries.
        _textPrice[0].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack1").metadata.localizedPriceString);
        _textPrice[1].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack2").metadata.localizedPriceString);
        _textPrice[2].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack3").metadata.localizedPriceString);
        _textPrice[3].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack4").metadata.localizedPriceString);
        _textPrice[4].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack5").metadata.localizedPriceString);
        _textPrice[5].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.pack6").metadata.localizedPriceString);
    }

    public void SetText()
    {
        // The loop runs over _textNumberLimit, so _button and GameManager.limitBuyEvent need at
        // least as many entries. A limit of 0 or less disables the button and applies the grey
        // material, while a positive limit re-enables it and clears the material.
        for (int i = 0; i < _textNumberLimit.Length; i++)
        {
            if (GameManager.limitBuyEvent[i] > 0)
            {
                _button[i].interactable = true;
                _button[i].GetComponent<Image>().material = null;
            }
            else
            {
                _button[i].interactable = false;
                _button[i].GetComponent<Image>().material = _systemEvent._Gray;
            }
            // The label joins the localized limit term, a colon and the raw count.
            _textNumberLimit[i].text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Limit") + ": " + GameManager.limitBuyEvent[i];
        }
    }

    public void OnclickBuy(int idBuy)
    {
        // An idBuy of 0 to 5 selects packs 1 to 6; any other value starts no purchase.
        switch (idBuy)
        {
            case 0:
                InappController.Buy("com.mirorex.legend.guardians.event.pack1");
                break;
            case 1:
                InappController.Buy("com.mirorex.legend.guardians.event.pack2");
                break;
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.event.pack3");
                break;
            case 3:
                InappController.Buy("com.mirorex.legend.guardians.event.pack4");
                break;
            case 4:
                InappController.Buy("com.mirorex.legend.guardians.event.pack5");
                break;
            case 5:
                InappController.Buy("com.mirorex.legend.guardians.event.pack6");
                break;
        }
    }

}
