/*
 * Runs an event shop that sells seven hero skins and one pet for 30 special leaves each. Slots 0–6
 * map through idSkinHero to hero skin ids, and slot 7 is the pet stored at
 * GameManager.levelPet[5]. A buy button records the slot and opens a confirmation board filled
 * with that slot's name and description. Confirming spends the leaves, unlocks the item, then
 * rebuilds the sold-out states and the leaf counter.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class ShopEventController : MonoBehaviour
{
    /// <summary>
    /// Maps event slots 0–6 to hero skin ids, e.g. slot 2 sells the skin of hero 3. Slot 7, the
    /// pet, has no entry, so only indices below 7 may read this table.
    /// </summary>
    int[] idSkinHero = { 0, 1, 3, 5, 9, 4, 8 };
    /// <summary>
    /// Slot set by OnclickBuyShopEvent and read later by SetInfoBoardBuy and OnclickOKBoard, so the
    /// board must be opened before OK is pressed.
    /// </summary>
    int idBtn;
    public Text textLeaf;
    public GameObject NotiBuy;
    public Image ImageItem;
    public Text textNameItem;
    public Text textDes;
    public Text textPrice;
    /// <summary>
    /// soldOut, btnBuySmall and btnBuyBig are indexed by slot 0–7 and each needs at least eight
    /// entries.
    /// </summary>
    public GameObject[] soldOut;
    public GameObject[] btnBuySmall;
    public Button[] btnBuyBig;
    public Transform pointParent;
    public Sprite[] spriteBuy;
    // Start is called before the first frame update
    void Start()
    {
        SetShopEvent();
        SettextLeaf();
    }

    public void OnclickViewSkin(int idbtn)
    {
        // idbtn must be 0–6, because it indexes idSkinHero.
        GameObject pa = Instantiate(Resources.Load("SelectMap/ViewSkin")) as GameObject;
        pa.GetComponent<ViewSkinHero>().idHr = idSkinHero[idbtn];
        pa.transform.SetParent(pointParent);
        pa.transform.localScale = Vector3.one;
        pa.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        pa.SetActive(true);
    }
    public void OnclickBuyShopEvent(int idShop)
    {
        idBtn = idShop;
        NotiBuy.SetActive(true);
        SetInfoBoardBuy();
    }
    void SetInfoBoardBuy()
    {
        ImageItem.sprite = spriteBuy[idBtn];
        ImageItem.SetNativeSize();
        // Slots below 7 are skins. The description key numbers heroes from 1, so hero id 3 gives
        // "HeroDescription/Hero_name4".
        if (idBtn < 7)
        {
            ImageItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            textNameItem.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Skin_" + GameManager.nameHeroI2[idSkinHero[idBtn]] + "_0");
            textDes.text = string.Format(I2.Loc.ScriptLocalization.Get("HeroDescription/DesSkin"), I2.Loc.ScriptLocalization.Get("HeroDescription/Hero_name" + (idSkinHero[idBtn] + 1)));
        }
        else
        {
            ImageItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            textNameItem.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Pet_name5");
            textDes.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Pet_description5");
        }
        // The shown price is the fixed 30 that OnclickOKBoard deducts.
        textPrice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") +" 30";
    }
    public void OnclickCloseBoard()
    {
        NotiBuy.SetActive(false);
    }
    public void OnclickOKBoard()
    {
        NotiBuy.SetActive(false);
        // With fewer than 30 leaves nothing is spent or unlocked, and only a toast is shown.
        if ((int)GameManager.totalLeafSpecial >= 30)
        {
            GameManager.totalLeafSpecial -= 30;
            if (idBtn < 7)
            {
                SkinHeroes skH = DataController.GetSkinHero(idSkinHero[idBtn]);
                skH.unlock = 1;
            }
            else
            {
                GameManager.levelPet[5] = 1;
            }
            // Rebuilding the slots turns the bought item into sold out so it can't be bought
            // twice.
            SetShopEvent();
            SettextLeaf();
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughMaterial"), 0, 0, pointParent);
        }
    }
    void SetShopEvent()
    {
        for (int i = 0; i < 7; i++)
        {
            SkinHeroes skH = DataController.GetSkinHero(idSkinHero[i]);
            // A skin with unlock 0 is still for sale. Any other value shows it as sold out and
            // disables its big button.
            if ((int)skH.unlock == 0)
            {
                soldOut[i].SetActive(false);
                btnBuySmall[i].SetActive(true);
                btnBuyBig[i].interactable = true;
            }
            else
            {
                soldOut[i].SetActive(true);
                btnBuySmall[i].SetActive(false);
                btnBuyBig[i].interactable = false;
            }
        }
        // The pet counts as owned once its level is not 0.
        if ((int)GameManager.levelPet[5] == 0)
        {
            soldOut[7].SetActive(false);
            btnBuySmall[7].SetActive(true);
            btnBuyBig[7].interactable = true;
        }
        else
        {
            soldOut[7].SetActive(true);
            btnBuySmall[7].SetActive(false);
            btnBuyBig[7].interactable = false;
        }
    }
    void SettextLeaf()
    {
        textLeaf.text = GameManager.totalLeafSpecial.ToString();
    }
    //Click Button Back
    public void OnclickBack()
    {
        Destroy(gameObject);
    }
}
