/*
 * Drives a daily-dungeon screen: on start it slides three panels in, shows the remaining key count
 * and selects the first difficulty tab. Choosing a difficulty or a weekday writes shared
 * GameManager state and redraws the reward icons, the highlighted day and the per-material
 * quantity labels. Start spends one key and loads the "Loading" scene when at least one battle
 * slot is filled, otherwise it opens hero picking. Popups are parented under pointParent with
 * their layout reset, and Back slides the panels out and destroys this object once the tweens end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using UnityEngine.EventSystems;

public class DeadCityController : MonoBehaviour {

    float currentTime;

    public GameObject systemHero;
    public Text TextKey;
    public RectTransform left;
    public RectTransform right;
    public RectTransform top;
    public Image[] btnNormalHardHell;
    public Image[] imageBgDay;
    public Image[] imageMaterial;
    public GameObject[] bonusMaterial;
    public Text[] _textNumberMaterial;
    public Sprite[] spriteBtn;
    public Sprite[] spriteBtnDay;
    public Material _Gray;    
    public Transform pointParent;
    public MainController _Main;
    public PickHero _pickHero;

    int dayofWeek;
    int total;
    int number;
    int idmaterial;
   GameObject Noti;
    void Start()
    {
        // DayOfWeek casts Sunday to 0 through Saturday to 6, which are the cases SetBonusFollowDay
        // handles.
        dayofWeek = (int)System.DateTime.Now.DayOfWeek;
        AnimWhenStart();
        SetText();
        // Tab 0 has no level check, so this always passes and fills the reward display for today.
        OnclickBtnNormalHardHell(0);
        
    }

    void SetBonus()
    {        
        SetBonusFollowDay(dayofWeek);
    }

    /// <summary>
    /// Sunday (0) sets total to 3 and idDay 6. Monday to Saturday set total to 1, cycle idmaterial
    /// 0,1,2,0,1,2 and set idDay one below the weekday. For example, Thursday (4) gives material 0
    /// and idDay 3. Sunday leaves idmaterial untouched, which is harmless because total 3 shows
    /// every material.
    /// </summary>
    void SetBonusFollowDay(int _dayWeek)
    {
        switch (_dayWeek)
        {
            case 0:
                total = 3;
                GameManager.idDay = 6;
                break;
            case 1:
                total = 1;
                idmaterial = 0;
                GameManager.idDay = 0;
                break;
            case 2:
                total = 1;
                idmaterial = 1;
                GameManager.idDay = 1;
                break;
            case 3:
                total = 1;
                idmaterial = 2;
                GameManager.idDay = 2;
                break;
            case 4:
                total = 1;
                idmaterial = 0;
                GameManager.idDay = 3;
                break;
            case 5:
                total = 1;
                idmaterial = 1;
                GameManager.idDay = 4;
                break;
            case 6:
                total = 1;
                idmaterial = 2;
                GameManager.idDay = 5;
                break;
        }
        // Modes 0, 1 and 2 give quantities 2, 5 and 4. Modes 0 and 1 load sprites from Material100
        // upward and mode 2 from Material103 upward, so imageMaterial[1] in mode 2 gets
        // Material104. Any other mode keeps the previous number and sprites.
        switch ((int)GameManager.key_EasyHardHelllOtherMode)
        {
            case 0:
                number = 2;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    Sprite sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (100 + i));
                    imageMaterial[i].sprite = sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
            case 1:
                number = 5;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    Sprite sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (100 + i));
                    imageMaterial[i].sprite = sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
            case 2:
                number = 4;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    Sprite sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (103 + i));
                    imageMaterial[i].sprite = sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
        }

        // The entry at idDay gets spriteBtnDay[0] and the rest get [1]. Monday (idDay 0) marks the
        // first entry and Sunday the seventh.
        for (int i = 0; i < imageBgDay.Length; i++)
        {
            if (i == (int)GameManager.idDay)
            {
                imageBgDay[i].sprite = spriteBtnDay[0];
            }
            else
            {
                imageBgDay[i].sprite = spriteBtnDay[1];
            }
        }

        // _textNumberMaterial is indexed in step with bonusMaterial, so it must be at least as
        // long.
        for (int i = 0; i < bonusMaterial.Length; i++)
        {
            if(total < 3)
            {
                if (i == idmaterial)
                {
                    bonusMaterial[i].SetActive(true);
                    _textNumberMaterial[i].text = "x" + number.ToString();
                }
                else
                {
                    bonusMaterial[i].SetActive(false);
                }
            }
            else
            {
                bonusMaterial[i].SetActive(true);
                _textNumberMaterial[i].text = "x" + number.ToString();
            }
        }
    }

    /// <summary>
    /// Tabs 1 and 2 need team level 25 and 38. Below that, notification 30 or 31 appears and the
    /// mode stays unchanged.
    /// </summary>
    public void OnclickBtnNormalHardHell(int id)
    {
        if(id == 1 && (int)GameManager.levelTeam < 25)
        {
            ShowNotifice(30, 1);
            return;
        }
        else if(id == 2 && (int)GameManager.levelTeam < 38)
        {
            ShowNotifice(31, 1);
            return;
        }

        GameManager.key_EasyHardHelllOtherMode = id;
        SetBonus();
        // The selected tab stops taking raycasts, so it cannot be re-clicked, while every other
        // tab is re-enabled.
        for (int i = 0; i < btnNormalHardHell.Length; i++)
        {
            if (i == id)
            {
                btnNormalHardHell[i].raycastTarget = false;
                btnNormalHardHell[i].sprite = spriteBtn[0];
            }
            else
            {
                btnNormalHardHell[i].raycastTarget = true;
                btnNormalHardHell[i].sprite = spriteBtn[1];
            }
        }
    }

    /// <summary>
    /// This previews another weekday's rewards, and through SetBonus it also rewrites
    /// GameManager.idDay for that day.
    /// </summary>
    public void OnclickBtnAllDay(int _day)
    {
        dayofWeek = _day;
        SetBonus();
    }

    void AnimWhenStart()
    {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutSine);
        left.DOAnchorPosX(-420, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(520, 0.5f).SetEase(Ease.OutSine);

    }

    void AnimEnd()
    {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
        left.DOAnchorPosX(-1600, 0.25f).SetEase(Ease.Linear);
        // Only the last tween carries OnComplete, which works because all three tweens last 0.25s
        // and finish together.
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);

    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }


    void SetText()
    {
        TextKey.text = GameManager.key_dailyDungeon.ToString();
    }

    public void ShowInfoDeadCake()
    {
        GameManager.ShowInfoMode(ScriptLocalization.Get("UIText/txt_AUI_DeadCity"), ScriptLocalization.Get("DailyDungeon/Des_DeadCakeCity"), _Main.pointMid);
    }

    /// <summary>
    /// Any earlier notification is destroyed first, so only one exists at a time. A typeNoti of 0
    /// loads the toast prefab and places it 300 units up, while any other value loads the full
    /// prefab at the centre. The type value is forwarded to NotificeController.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti=0)
    {
        if (Noti != null) Destroy(Noti);
        if(typeNoti == 0)
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        else
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;

        SetChild(Noti);
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    /// <summary>
    /// Walks the whole subtree depth-first and resizes the Image on every object named imgMode.
    /// </summary>
    void ChangeNativeSizeRecursively(Transform trans)
    {
        if (trans.name.Equals("imgMode"))
        {
            trans.GetComponent<Image>().SetNativeSize();
        }
        foreach (Transform child in trans)
        {
            ChangeNativeSizeRecursively(child);
        }
    }

    /// <summary>
    /// Needs a key count above zero; with none left, notification 24 is shown instead.
    /// </summary>
    public void OnclickStart()
    {
        if ((int)GameManager.key_dailyDungeon > 0)
        {
            // With no hero placed, the picker opens at slot 0 and no key is spent.
            if(checkNumberHeroBattle() == 0 )
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                // The key is deducted before the scene load, so it is consumed even if the dungeon
                // is later abandoned.
                GameManager.key_dailyDungeon -= 1;
                EventManager.TriggerEvent("MissionEvent", 7, 1);
                EventManager.TriggerEvent("MissionSystem", 1010, 1);
                GameManager.indexLoading = 3;
                SceneManager.LoadScene("Loading");
            }
        }
        else
        {
            ShowNotifice(24);//thong bao ko du nguyen lieu 
        }
    }

    /// <summary>
    /// Counts battle slots not marked -1, which is the empty marker.
    /// </summary>
    int checkNumberHeroBattle()
    {
        int value = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                value += 1;
            }
        }
        return value;
    }

    public void OnclickModify()
    {
        // The back-reference and pointParent are set before SetChild activates the panel.
        GameObject go = Instantiate(systemHero);
        SystemHeroController controller = go.GetComponent<SystemHeroController>();
        controller._deadCity = this;
        controller.pointParent = pointParent;
        SetChild(go);
    }

    /// <summary>
    /// Zero sizeDelta and anchoredPosition make the child exactly cover pointParent when its
    /// anchors stretch. It is activated last, after the layout is in place.
    /// </summary>
    void SetChild(GameObject child)
    {
        Transform trans = child.transform;
        RectTransform rect = child.GetComponent<RectTransform>();
        trans.SetParent(pointParent);
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    public void OnclickBack()
    {
        AnimEnd();
    }

    /// <summary>
    /// Offsets the slot index by the same base used for the icons, 103 in mode 2 and 100 otherwise,
    /// so the info shown matches the displayed material.
    /// </summary>
    public void OnclickInfo(int id)
    {
        if((int)GameManager.key_EasyHardHelllOtherMode == 2)
        {
            ShowInfo(id + 103);
        }
        else
        {
            ShowInfo(id + 100);
        }
    }
    public void ShowInfo(int _idMat)
    {
        // Parented to the root rather than pointParent and shifted 200 units right.
        GameObject _Show = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform.root);
        _Show.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        _Show.GetComponent<DialogInfoMaterial>().ShowDialog(_idMat, 0, false);
    }


    /// <summary>
    /// Forwards to _pickHero so team power and hero boxes are recomputed through this controller.
    /// </summary>
    public void SetAgainPower()
    {
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }

    public void SetSkeletonAgain()
    {
        _pickHero.SetSkeletonStart();
    }
}
