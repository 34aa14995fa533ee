/*
 * Sells hero bundles: ids 0 to 2 cost 200 gems inside the game, and id 3 and above go to the store
 * purchase of the soul guardian bundle. A click stores the id and opens the info dialog, and
 * OnclickOK settles the purchase and closes the dialog on every path. Reward notices are created
 * from the NotificeReward resource and placed under the shop's pointParent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Globalization;

public class ShopBundleHero : MonoBehaviour {

    public GameObject InfoBuyBundle;
    private int idBundle;
    public SystemShopController _ShopCon;
    public Text _txtPriceBundle;

    void Start()
    {
        _txtPriceBundle.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle.soulguardian").metadata.localizedPriceString);
    }

    public void OnclickBuyBundle(int id)
    {
        idBundle = id;
        InfoBuyBundle.SetActive(true);
    }

    /// <summary>
    /// Each gem bundle grants 30 ancient tokens, 8000 coins, 5 energy and 15 fragments, but the
    /// fragment slot differs: bundle 0 uses index 1, bundle 1 index 0 and bundle 2 index 2. Too few
    /// gems shows notice 13.
    /// </summary>
    public void OnclickOK()
    {
        if (idBundle<3)
        {
            if (GameManager.totalGem >= 200)
            {
                GameManager.totalGem -= 200;
                GameManager.progressSpendGemEvent += 200;
                switch (idBundle)
                {
                    case 0:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[1] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.totalEnergy += 5;
                        break;
                    case 1:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[0] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.totalEnergy += 5;
                        break;
                    case 2:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[2] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.totalEnergy += 5;
                        break;
                }
                ShowNotificeReward(idBundle);
            }
            else
            {
                _ShopCon.ShowNotifice(13, 0);
            }
        }
        else
        {
            InappController.Buy("com.mirorex.legend.guardians.bundle.soulguardian");
        }
        InfoBuyBundle.SetActive(false);
    }

    public void BuySuccessBundleSoulGuardian()
    {
        ShowNotificeReward(3);
    }

    void ShowNotificeReward(int id)
    {
        GameObject obj = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        obj.GetComponent<NotificeReward>().SetReward(2, id);
        SetChild(obj);
    }

    public void OnclickClose()
    {
        InfoBuyBundle.SetActive(false);
    }
    /// <summary>
    /// Resets the scale to one and centres the anchored position after reparenting, so the notice
    /// sits at the parent's origin at normal size.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(_ShopCon.pointParent);
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
