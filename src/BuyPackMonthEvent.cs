/*
 * Shows localized store prices for five monthly event products and passes a purchase request for
 * the chosen one to InappController.Buy. Slot i in _textPrice and the idBuy argument both map to
 * monthly product i+1. Prices are set once in Start, so they are not refreshed if the store data
 * changes later.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class BuyPackMonthEvent : MonoBehaviour
{
    public Text[] _textNumberLimit;
    public Text[] _textPrice;
    public Button[] _button;
    public SystemEventController _systemEvent;
    // Start is called before the first frame update
    void Start()
    {
        SetTextPrice();
    }

    private void SetTextPrice()
    {
        // Each product's localized price string is read from InappController.m_StoreController, so
        // the store must be initialised before Start, and _textPrice needs at least five entries.
        _textPrice[0].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", 
            InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly1").metadata.localizedPriceString);
        _textPrice[1].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", 
            InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly2").metadata.localizedPriceString);
        _textPrice[2].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", 
            InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly3").metadata.localizedPriceString);
        _textPrice[3].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", 
            InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly4").metadata.localizedPriceString);
        _textPrice[4].text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", 
            InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly5").metadata.localizedPriceString);
    }

    public void OnclickBuy(int idBuy)
    {
        // An idBuy of 0 to 4 maps to monthly products 1 to 5; other values start no purchase.
        switch (idBuy)
        {
            case 0:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly1");
                break;
            case 1:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly2");
                break;
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly3");
                break;
            case 3:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly4");
                break;
            case 4:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly5");
                break;
        }
    }

}
