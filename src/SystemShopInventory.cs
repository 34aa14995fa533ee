/*
 * Runs the inventory screen around its SystemInventoryController. Awake writes the coin, gem and
 * soul totals before the first frame, and Update rewrites them every frame. Start slides the
 * panels in, and when the bag's slide ends it calls EndAnimStart on the inventory. Going back
 * updates the hero and main screens if they are linked, slides the panels out and destroys this
 * object. Notices and the craft screen are placed under pointParent.
 */
using DG.Tweening;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SystemShopInventory : MonoBehaviour
{

    public SystemHeroController _systemHr;
    public MainController _Main;
    public Transform pointParent;
    public int idHr;
    public Text textCoin, textGem, textSoul;
    public RectTransform top, bgBag;

    public SystemInventoryController _systemInven;

    private GameObject Noti;

    private void Awake()
    {
        SetTextGemAndCoin();
    }

    // Use this for initialization
    void Start()
    {
        AnimStart();
    }

    //Start anim 
    private void AnimStart()
    {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutBack);
        bgBag.DOAnchorPosX(560, 0.5f).SetEase(Ease.OutBack).OnComplete(FinishAnimStart);
    }

    private void AnimEnd()
    {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.InBack);
        bgBag.DOAnchorPosX(1560, 0.25f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    private void FinishAnimStart()
    {
        _systemInven.EndAnimStart();
    }

    private void Update()
    {
        SetTextGemAndCoin();
    }

    private void SetTextGemAndCoin()
    {
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalStone);
    }

    //On click Back
    public void OnclickBack()
    {
        if (_systemHr != null)
        {
            // The hero screen and MainController are optional links. Each is updated only when it
            // is assigned.
            _systemHr.SettextLevelHero(1);
        }
        if (_Main != null)
        {
            _Main.SetTutorial();
            _Main.SetPointRedInven();
        }
        AnimEnd();
    }

    //Destroy Object 
    private void DestroyObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Only one notice exists at a time: an existing one is destroyed first. typeNoti 0 makes a
    /// toast 300 units above the centre, and any other value makes a full notice at the centre.
    /// type is passed on as the notice kind, along with an optional object.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti, GameObject _obj = null)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        }
        else
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        if (_obj != null)
        {
            Noti.GetComponent<NotificeController>()._Object = _obj;
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    public void OnclickCraft()
    {
        // The craft screen opens in mode 1 and reuses this screen's pointParent and
        // MainController. This screen is then destroyed at once, with no exit slide and without
        // the back-button updates.
        GameObject _obj = Instantiate(Resources.Load("SelectMap/systemCraftAndUpgrade")) as GameObject;
        SystemCraftAndUpgrade script = _obj.GetComponent<SystemCraftAndUpgrade>();
        script.pointParent = pointParent;
        script.type = 1;
        if (_Main != null)
        {
            script._Main = _Main;
        }
        SetChild(_obj);
        Destroy(gameObject);
    }

    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        // Resets position, scale and anchored offset so the child sits centred and at full size
        // under pointParent, whatever prefab it came from.
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
