/*
 * Drives a shop panel with a one-time fish bone pack, two gem-priced material bundles and two
 * store-bought bundles. Start fills the price labels from the store products and hides the
 * one-time pack once levelHero[7] is above zero. Gem bundles go through a confirm dialog: the
 * click checks the balance and remembers the id, then OnclickOK charges the gems and grants the
 * rewards. Store bundles go straight to InappController.Buy.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;
using DarkTonic.MasterAudio;

public class ShopBundle : MonoBehaviour
{
    public GameObject PackFishBone;
    public SystemShopController _ShopCon;
    public GameObject NotificeBuy;
    public Text _txtPriceKarma, _txtPriceBundle1, _txtPriceBundle2;
    public int idBundle;
    /// <summary>
    /// Gem prices indexed by bundle id: 0 costs 150 and 1 costs 700.
    /// </summary>
    ObscuredInt[] priceGemMaterialBundle = new ObscuredInt[] { 150, 700};
    void Start()
    {
        SetPackOneTimePurchase();
    }

    void SetPackOneTimePurchase()
    {
        if (GameManager.levelHero[7] > 0)
        {
            PackFishBone.SetActive(false);
        }
        // The argument is already a string, so the label shows the store's localized price text as
        // given.
        _txtPriceKarma.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier").metadata.localizedPriceString);
        _txtPriceBundle1.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle1").metadata.localizedPriceString);
        _txtPriceBundle2.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle2").metadata.localizedPriceString);
    }
    public void OnclickBuyFishBone()
    {
        if(GameManager.levelHero[7] == 0)
        {
            InappController.Buy("com.mirorex.legend.guardians.kamadier");
        }
    }
    public void BuyKamardierSuccess()
    {
        SetPackOneTimePurchase();
    }
    public void OnClickRestore()
    {
        InappController.RestorePurchases();
    }
    public void OnclickBuyStartingBundle()
    {

    }
    /// <summary>
    /// Ids 0 and 1 are gem bundles, and with too few gems notice 13 is shown instead of the dialog.
    /// Ids 2 and 3 start store purchases, and higher ids do nothing.
    /// </summary>
    public void OnclickBuyMaterial(int _idBundle)
    {
        if (_idBundle < 2)
        {
            if (GameManager.totalGem >= priceGemMaterialBundle[_idBundle])
            {
                idBundle = _idBundle;
                NotificeBuy.SetActive(true);
                MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
            }
            else
            {
                _ShopCon.ShowNotifice(13, 0);
            }
        }
        else if (_idBundle == 2)
        {
            InappController.Buy("com.mirorex.legend.guardians.bundle1");
        }
        else if (_idBundle == 3)
        {
            InappController.Buy("com.mirorex.legend.guardians.bundle2");
        }
    }
    /// <summary>
    /// Id 0 adds 5 to materials 0 to 2. Id 1 adds 5 to materials 3 to 5, 15 in all to the ingot
    /// event progress and 5000 coins. Any other id only shows the reward notice.
    /// </summary>
    public void AfterBuyBundleMaterial(int id)
    {
        switch (id){
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    GameManager.MaterialUpgrade[i] += 5;
                }
                break;
            case 1:
                for (int i = 3; i < 6; i++)
                {
                    GameManager.MaterialUpgrade[i] += 5;
                    GameManager.progressCollectIngotEvent += 5;
                }
                GameManager.totalCoin += 5000;
                break;
        }
        ShowNotificeReward(id);
    }

    void ShowNotificeReward(int id)
    {
        GameObject obj = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        obj.GetComponent<NotificeReward>().SetReward(3, id);
        _ShopCon.SetChild(obj);
    }
    /// <summary>
    /// Charges the price of the id stored by OnclickBuyMaterial and counts it toward the gem
    /// spending event before granting the rewards.
    /// </summary>
    public void OnclickOK()
    {
        GameManager.totalGem -= priceGemMaterialBundle[idBundle];
        GameManager.progressSpendGemEvent += priceGemMaterialBundle[idBundle];
        AfterBuyBundleMaterial(idBundle);
        NotificeBuy.SetActive(false);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
    }
    public void OnclickNo()
    {
        NotificeBuy.SetActive(false);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
    }
}
