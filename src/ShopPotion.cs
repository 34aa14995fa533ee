/*
 * Sells support potions for gems through a confirm step. OnclickBuyPotion checks the balance and
 * remembers idBuy, and OnclickOK charges that price and adds potions. The board slides in on start
 * and slides out before destroying itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ShopPotion : MonoBehaviour

{
    public GameObject Notifice;
    int idBuy;
    public Text textPrice;
    /// <summary>
    /// Ids 0 to 4 cost 50 for a pack of 2, and ids 5 to 9 cost 200 for a pack of 10. Each pack is
    /// for potion id modulo 5.
    /// </summary>
    ObscuredInt[] priceBuyPotion = { 50, 50, 50, 50, 50, 200, 200, 200, 200, 200 };
    public RectTransform board;
    public WindowStageController _windowStage;
    public Transform pointParent;

    private void Start()
    {
        board.DOAnchorPosX(0, .5f).SetEase(Ease.OutSine);
    }

    public void OnclickBuyPotion(int id)
    {
        if (GameManager.totalGem >= priceBuyPotion[id])
        {
            idBuy = id;
            Notifice.SetActive(true);
            SetBoardNotifice();
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGem"), 0, 0, pointParent);
        }
    }
    void SetBoardNotifice()
    {
        textPrice.text = ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + priceBuyPotion[idBuy];
    }

    public void OnclickOK()
    {
        // The price spent also counts toward the gem-spending event progress.
        GameManager.totalGem = GameManager.totalGem - priceBuyPotion[idBuy];
        GameManager.progressSpendGemEvent += priceBuyPotion[idBuy];
        AfterBuySuccess();
        Notifice.SetActive(false);
    }

    public void OnclickNo()
    {
        Notifice.SetActive(false);
    }

    void AfterBuySuccess()
    {
        // Id 7, for example, adds 10 to potion 2. The stage window's potion text is refreshed
        // afterward when one is assigned.
        switch (idBuy)
        {
            case 0:
                GameManager.numberPotionSupport[0] += 2;
                break;
            case 1:
                GameManager.numberPotionSupport[1] += 2;
                break;
            case 2:
                GameManager.numberPotionSupport[2] += 2;
                break;
            case 3:
                GameManager.numberPotionSupport[3] += 2;
                break;
            case 4:
                GameManager.numberPotionSupport[4] += 2;
                break;
            case 5:
                GameManager.numberPotionSupport[0] += 10;
                break;
            case 6:
                GameManager.numberPotionSupport[1] += 10;
                break;
            case 7:
                GameManager.numberPotionSupport[2] += 10;
                break;
            case 8:
                GameManager.numberPotionSupport[3] += 10;
                break;
            case 9:
                GameManager.numberPotionSupport[4] += 10;
                break;
        }
        if (_windowStage != null)
        {
            _windowStage.SettextPotion();
        }
    }

    public void OnclickClose()
    {
        // Slides off screen to x -2000 in a quarter second, and the object is destroyed only when
        // the tween completes.
        board.DOAnchorPosX(-2000, .25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
