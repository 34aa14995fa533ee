/*
 * Drives a localized notice dialog in one of two display modes chosen by type. A type of -1 or 2
 * slides the board in from the left, holds it 1.5 seconds, then slides and fades it out before
 * destroying itself. Any other set type pops the board in by scale and waits for a button press.
 * Unless type is -1, the text and button layout come from typeNotifice; with -1, callers supply
 * the text through SetTextForNoti. The Yes button hands off to a SystemInventoryController on
 * _Object.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NotificeController : MonoBehaviour
{
    /// <summary>
    /// Message index used by SettextNotifice; values outside 0–35 leave the text as authored.
    /// </summary>
    public int typeNotifice;
    /// <summary>
    /// -1 means the caller supplies the text and the board slides in; 2 also slides but fills the
    /// text from typeNotifice; any other value scales the board in.
    /// </summary>
    public int type = -1;
    /// <summary>
    /// When nonzero, SetTextForNoti also passes its button choice to SetbtnNotifice.
    /// </summary>
    public int typeNotificeDialog;
    /// <summary>
    /// Button groups; SetbtnNotifice hides one of them and leaves the other visible.
    /// </summary>
    public GameObject typeOK;
    public GameObject typeNOYES;
    public GameObject Board;
    public Button btnYes;
    public Button btnNo;
    /// <summary>
    /// Object whose SystemInventoryController handles Yes; it must be assigned before Yes is
    /// pressed.
    /// </summary>
    public GameObject _Object;
    public Text textNotifice;

    void Start()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "openDialog", null, false);
        if (type != -1)
        {
            if (type != 2)
            {
                // Starts from zero scale so the board grows to full size in a quarter second.
                Board.transform.localScale = Vector3.zero;
                Board.transform.DOScale(1f, 0.25f).SetEase(Ease.Linear);
            }
            else
            {
                Board.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 0);
                // After sliding in, CompleteMoveX starts the timed exit, so this mode closes
                // itself without a button.
                Board.transform.DOLocalMoveX(0, 0.15f).SetEase(Ease.OutBack).OnComplete(CompleteMoveX);
            }
            SettextNotifice();
        }
        else
        {
            Board.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 0);
            Board.transform.DOLocalMoveX(0, 0.15f).SetEase(Ease.OutBack).OnComplete(CompleteMoveX);
        }

    }

    /// <summary>
    /// Sets the message directly; the button choice is applied only when typeNotificeDialog is
    /// nonzero, otherwise both groups stay as authored.
    /// </summary>
    public void SetTextForNoti(string textNoti, int btnNoti)
    {
        textNotifice.text = textNoti;
        if (typeNotificeDialog != 0)
        {
            SetbtnNotifice(btnNoti);
        }
    }

    private void CompleteMoveX()
    {
        StartCoroutine(AfterMoveX());
    }

    /// <summary>
    /// Waits 1.5 seconds, then slides 80 units right while fading the board image to 0.6 alpha, and
    /// destroys the dialog when the move ends.
    /// </summary>
    private IEnumerator AfterMoveX()
    {
        yield return new WaitForSeconds(1.5f);
        Board.transform.DOLocalMoveX(80, 0.15f).SetEase(Ease.OutBack).OnComplete(DestroyObject);
        Board.GetComponent<Image>().DOFade(0.6f, 0.15f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Maps typeNotifice to a localization key. Cases that call SetbtnNotifice(0) show only OK,
    /// cases that pass 1 show only No/Yes, and the rest keep the prefab's button layout.
    /// </summary>
    private void SettextNotifice()
    {
        switch (typeNotifice)
        {
            case 0:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_hard");
                SetbtnNotifice(0);
                break;

            case 1:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_hell");
                SetbtnNotifice(0);
                break;

            case 2:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_nextVersion");
                SetbtnNotifice(0);
                break;

            case 3:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_weaponhero");
                break;
            case 4:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_level");
                break;
            case 5:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_maxUpgrade");
                break;
            case 6:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGold");
                break;
            case 7:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_fullBagChest");
                break;
            case 8:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_fullEnergy");
                break;
            case 9:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughSoul");
                break;
            case 10:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_needUnlockMap");
                SetbtnNotifice(0);
                break;
            case 11:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_OpenBox");
                SetbtnNotifice(1);
                break;
            case 12:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_SellClothes");
                SetbtnNotifice(1);
                break;
            case 13:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGem");
                break;
            case 14:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_fullBag");
                break;
            case 15:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughPointSkill");
                break;
            case 16:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughMaterial");
                break;
            case 17:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_UpgradeNotSuccess");
                break;
            case 18:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_HeroesnotEnoughEnergy");
                break;
            case 19:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_EasyNotHaveChallenge");
                break;
            case 20:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_UnlockHeroes");
                break;
            case 21:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_errorProblem");
                break;
            case 22:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notConnection");
                break;
            case 23:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoCoin");
                break;
            case 24:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey");
                break;
            case 25:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughRefreshShop");
                break;
            case 26:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_doneRewardChaoGate");
                break;
            case 27:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_textError");
                break;
            case 28:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_textSpecial");
                break;
            case 29:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_nothingText");
                break;
            case 30:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_hardDeadCity");
                SetbtnNotifice(0);
                break;
            case 31:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_hellDeadCity");
                SetbtnNotifice(0);
                break;
            case 32:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_noti_normalDeadCity");
                SetbtnNotifice(0);
                break;
            case 33:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_enougnRefreshKeyArena");
                break;
            case 34:
                textNotifice.text = ScriptLocalization.Get("UIText/txt_dialog_title_confirmQuickSell");
                SetbtnNotifice(1);
                break;
            case 35:
                textNotifice.text = ScriptLocalization.Get("Notification/MaxLevelGuardian");
                break;
        }
    }

    /// <summary>
    /// 0 hides the No/Yes group so only OK remains; any other value hides OK.
    /// </summary>
    private void SetbtnNotifice(int typeT)
    {
        if (typeT == 0)
        {
            typeNOYES.SetActive(false);
        }
        else
        {
            typeOK.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks the board with a back ease over half a second, then destroys the dialog.
    /// </summary>
    public void OnclickOK()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "closeDialog", null, false);
        Board.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    private void DestroyObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Closes at once, without the shrink animation.
    /// </summary>
    public void OnclickNo()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "closeDialog", null, false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Confirms through the inventory controller when _Object has one; the dialog is destroyed
    /// either way, and no close sound is played.
    /// </summary>
    public void OnclickYes()
    {
        if (_Object.GetComponent<SystemInventoryController>() != null)
        {
            _Object.GetComponent<SystemInventoryController>().OnclickOk();
        }
        Destroy(gameObject);
    }
}
