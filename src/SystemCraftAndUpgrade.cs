/*
 * Drives the crafting and upgrade screen. On start it slides the top and middle panels into place
 * and activates the tab chosen by type, then rereads the currency totals every frame. Clicking a
 * material fills a shared info panel whose way-gain half starts collapsed on every open and only
 * slides out through OnclickDetail. Toasts and stage windows are loaded from Resources and
 * parented under pointParent. Going back slides both panels off screen and destroys the whole
 * object once the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Globalization;

public class SystemCraftAndUpgrade : MonoBehaviour
{
    /// <summary>
    /// Index of the tab shown first; Start passes it to OnclickBtnAll.
    /// </summary>
    public int type;
    /// <summary>
    /// btnAll and systemAll are matched by index, and OnclickBtnAll loops over btnAll.Length, so
    /// systemAll needs at least as many entries.
    /// </summary>
    public Button[] btnAll;
    public GameObject[] systemAll;
    public GameObject Info;
    public GameObject btnDetail;
    /// <summary>
    /// ShowInfoMateral always loops over five entries, so at least five buttons must be assigned.
    /// </summary>
    public BtnWayGainMaterial[] buttonWayGain;
    public Image ImageItem;
    public Sprite[] SpriteFrame;
    public Sprite[] SpriteBg;
    /// <summary>
    /// Index 0 is the sprite for the selected tab button, index 1 the sprite for all the others.
    /// </summary>
    public Sprite[] spriteBtn;
    public Text textCoin, textGem, textSoul, textDes, textUseTo, textName;
    public RectTransform bgInfo, bgWayGain;
    public RectTransform middle;
    public RectTransform top;

    public Transform pointParent;
    public MainController _Main;

    /// <summary>
    /// Holds the current toast so that a new one can replace it.
    /// </summary>
    GameObject Noti;
    /// <summary>
    /// Caches the stage window prefab after the first load; each call instantiates a fresh copy
    /// from it.
    /// </summary>
    GameObject _windowStage;

    //--------------
    // Infomation of material
    //--------------
    int[][] stageGainMaterial = new int[][] {
        new int[] { 1,  5,  7,  8, 10}, new int[] { 2,  4,  8,  9, 10}, new int[] { 6,  8,  9, 11}, new int[] { 4,  5,  7,  8,  9}, new int[] { 8, 10, 11},
        new int[] {13, 14, 15, 17, 18}, new int[] {14, 15, 16, 22, 23}, new int[] {16, 17, 19, 21, 23}, new int[] {18, 19, 20, 23}, new int[] {20, 21, 22, 23},
        new int[] {25, 26, 27, 30, 31}, new int[] {26, 27, 28, 33, 35}, new int[] {30, 32, 33, 34, 35}, new int[] {28, 29, 30, 31, 34}, new int[] {32, 33, 34, 35},
        new int[] {37, 38, 39, 41, 42}, new int[] {38, 39, 40, 43, 44}, new int[] {40, 41, 42, 46, 47}, new int[] {42, 43, 44, 45, 47}, new int[] {43, 44, 45, 46},
        new int[] {44, 45, 46, 47}, new int[] {49, 50, 51, 53, 54}, new int[] {50, 51, 52, 55, 57}, new int[] {54, 56, 57, 58, 59}, new int[] {52, 53, 54, 58, 59},
        new int[] {56, 57, 58, 59}, new int[] {61, 62, 63, 65, 66}, new int[] {62, 63, 64, 65, 67}, new int[] {64, 65, 66, 67, 70}, new int[] {66, 67, 68, 69, 70},
        new int[] {67, 68, 69, 70}, new int[] {68, 69, 70, 71}, new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
        new int[5], new int[5], new int[5], new int[5], new int[5], new int[5] ,new int[] {12}, new int[] {24}, new int[] {36}, new int[] {48}, new int[] {60}, new int[] {72}
    };
    /// <summary>
    /// Indexed by the material category (0 to 2) given to ShowInfoMateral, to build localization
    /// keys.
    /// </summary>
    string[] _nameTypeMaterial = { "Material", "MaterialUpgrade", "MaterialSpecial" };

    // Start is called before the first frame update
    void Start()
    {
        // The panels start sliding in while the starting tab is switched on in the same frame.
        AnimStart();
        OnclickBtnAll(type);
    }


    //-------------
    // Aimation UI
    //-------------

    void AnimStart()
    {
        top.DOAnchorPosY(467f, 0.5f).SetEase(Ease.OutSine);
        middle.DOAnchorPosY(0f, 0.5f).SetEase(Ease.OutSine);
    }
    void AnimEnd()
    {
        top.DOAnchorPosY(700f, 0.25f).SetEase(Ease.Linear);
        // Only the middle tween triggers destruction, 0.25 s after Back is pressed. Both tweens
        // share that duration, so the top one has also finished.
        middle.DOAnchorPosY(-1000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Totals are reread every frame, so changes made elsewhere show up without any event.
        SetTextGemCoinSoul();
    }

    void SetTextGemCoinSoul()
    {
        // The German culture groups thousands with dots, so 1234567 shows as 1.234.567 whatever
        // the device locale.
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }

    public void OnclickBack()
    {
        // When _Main is unset, the red-dot refresh is skipped but the exit animation still runs.
        if(_Main != null)
        {
            _Main.SetPointRedInven();
        }
        AnimEnd();
    }
    /// <summary>
    /// Exactly one tab ends up selected: its button is disabled, uses spriteBtn[0] and has its
    /// panel active. An idBtn outside the range leaves every panel hidden and every button enabled.
    /// </summary>
    public void OnclickBtnAll(int idBtn)
    {
        for (int a = 0; a < btnAll.Length; a++)
        {
            Image btnImage = btnAll[a].GetComponent<Image>();
            if (a == idBtn)
            {
                btnAll[a].interactable = false;
                btnImage.sprite = spriteBtn[0];
                systemAll[a].SetActive(true);
            }
            else
            {
                btnAll[a].interactable = true;
                btnImage.sprite = spriteBtn[1];
                systemAll[a].SetActive(false);
            }
        }
        
    }


    public void OnclickDetail()
    {
        // The detail button is hidden so the slide can only start once per opening;
        // ShowInfoMateral shows it again.
        btnDetail.SetActive(false);
        bgWayGain.gameObject.SetActive(true);
        bgInfo.DOAnchorPosX(-450, 0.5f).SetEase(Ease.Linear);
        bgWayGain.DOAnchorPosX(450, 0.5f).SetEase(Ease.Linear);
    }
    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time; the previous one is destroyed before the new one
        // appears.
        if (Noti != null)
        {
            Destroy(Noti);
        }

        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        // SetParent keeps the world position by default, so position and scale are reset after
        // parenting. The toast is then placed 200 units above the anchor.
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 200f, 0f);

        // The parameter type, not the field of the same name, tells the toast which notice to
        // show.
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    //--------------------------------
    // Wine dow Information of material
    //--------------------------------


    #region WindowStaticInfoMaterial

    public void ShowInfoMateral(int _typeMaterial, int _type)
    {
        Info.SetActive(true);

        // Every open starts collapsed: the way-gain panel is hidden and both panels return to the
        // origin, undoing any earlier OnclickDetail slide.
        btnDetail.SetActive(true);
        bgWayGain.gameObject.SetActive(false);
        bgInfo.anchoredPosition = Vector2.zero;
        bgWayGain.anchoredPosition = Vector2.zero;

        switch (_typeMaterial)
        {
            case 0:
                SetImageMaterial(_type);
                for (int a = 0; a < 5; a++)
                {
                    // The length of the row decides how many buttons show, up to five, so a
                    // four-entry row leaves the fifth button hidden.
                    if (a < stageGainMaterial[_type].Length)
                    {
                        buttonWayGain[a].gameObject.SetActive(true);
                        buttonWayGain[a].SetText(stageGainMaterial[_type][a], 0);
                    }
                    else
                    {
                        buttonWayGain[a].gameObject.SetActive(false);
                    }
                }
                break;
            case 1:
                // Each category has its own sprite range: material 3 loads Material3 in category
                // 0, Material103 in category 1 and Material1003 in category 2.
                SetImageMaterial(_type + 100);
                for (int a = 0; a < 5; a++)
                {
                    // Categories 1 and 2 show a single button, which receives the material id
                    // itself and the category number.
                    if (a < 1)
                    {
                        buttonWayGain[a].gameObject.SetActive(true);
                        buttonWayGain[a].SetText(_type, 1);
                    }
                    else
                    {
                        buttonWayGain[a].gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                SetImageMaterial(_type + 1000);
                for (int a = 0; a < 5; a++)
                {
                    if (a < 1)
                    {
                        buttonWayGain[a].gameObject.SetActive(true);
                        buttonWayGain[a].SetText(_type, 2);
                    }
                    else
                    {
                        buttonWayGain[a].gameObject.SetActive(false);
                    }
                }
                break;
        }

        // Resizes the image to the sprite just loaded.
        ImageItem.SetNativeSize();
        // Keys combine the category name with the id; category 1 and id 3 give
        // UIText/txt_MaterialUpgrade_3. A category outside 0 to 2 skips the switch but throws here
        // when indexing _nameTypeMaterial.
        textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + _nameTypeMaterial[_typeMaterial] + "_" + _type);
        textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_" + _nameTypeMaterial[_typeMaterial] + "_" + _type);
        textUseTo.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeMaterial[_typeMaterial] + "_" + _type);
    }

    public void OnclickHideInfo()
    {
        Info.SetActive(false);
    }

    void SetImageMaterial(int _typeMat)
    {
        Sprite img = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
        ImageItem.sprite = img;
    }
    #endregion

    public void ShowDialogWindowStage(int idStage)
    {
        // Integer division groups 1-based stage ids by twelve: stages 1 to 12 give map 0, and
        // stage 13 gives map 1.
        int idMap = (idStage - 1) / 12;
        if (_windowStage == null)
        {
            _windowStage = Resources.Load<GameObject>("SelectMap/WindowStage");
        }
        GameObject obj = Instantiate(_windowStage);
        WindowStageController _window = obj.GetComponent<WindowStageController>();
        _window.idMap = idMap;
        _window.pointParent = pointParent;
        SetChild(obj);
    }
    public void SetChild(GameObject child)
    {
        // Applies the same placement reset as the toast, so the child sits centred at unit scale,
        // and activates it only after it is placed.
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
        child.SetActive(true);
    }
}
