/*
 * Runs a dungeon entry screen. On Start it shows the key count, slides the top, left and right
 * panels in, and selects difficulty 0. Starting spends one key, fires two mission events and loads
 * the Loading scene, but only when a key is left and at least one hero slot is filled; an empty
 * team opens hero picking instead. Difficulties 1 and 2 are locked below team levels 24 and 41.
 * Back slides the panels out and then destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoldDungeon : MonoBehaviour
{
    /// <summary>
    /// Parent for the notices, info popups and hero system screen created here.
    /// </summary>
    public Transform pointParent;

    /// <summary>
    /// Prefab cache, filled the first time OnclickModify runs.
    /// </summary>
    private GameObject systemHero;
    public Image[] btnNormalHardHell;

    public Text TextKey;

    public Material _Gray;
    public RectTransform left, right, top;

    public Sprite[] spriteBtn;
    
    public PickHero _pickHero;

    // Use this for initialization
    void Start()
    {
        SetText();
        AnimWhenStart();
        // Id 0 has no level gate, so the first button is always selected on start.
        OnclickBtnNormalHardHell(0);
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
        // Destruction waits for the right panel; all three tweens last 0.25 s, so they end
        // together.
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void ShowInfoItem(int id)
    {
        GameObject prefab = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        DialogInfoMaterial dialog = prefab.GetComponent<DialogInfoMaterial>();
        dialog.ShowDialog(id, 0, false);
    }

    public void ShowInfoChaosGate()
    {
        GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_ChaoGate"),
            I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_ChaosGate"), pointParent);
    }

    void SetText()
    {
        TextKey.text = GameManager.key_goldDungeon.ToString();
    }

    public void OnclickStart()
    {
        if (GameManager.key_goldDungeon > 0)
        {
            // An empty team opens hero picking and keeps the key.
            if (checkNumberHeroBattle() == 0)
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                // GameManager fields are set before LoadScene so they remain after this screen is
                // unloaded.
                GameManager.key_goldDungeon -= 1;

                EventManager.TriggerEvent("MissionEvent", 9, 1);
                EventManager.TriggerEvent("MissionSystem", 1011, 1);

                GameManager.indexLoading = 5;
                SceneManager.LoadScene("Loading");
            }
            return;
        }

        AdsVideoController.singleton.ShowNotifice(
            I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), transform: pointParent);
    }

    int checkNumberHeroBattle()
    {
        int count = 0;

        // Slots holding -1 are empty; every other value counts as a placed hero.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }

        return count;
    }

    public void OnclickModify()
    {
        if (systemHero == null) systemHero = Resources.Load<GameObject>("SelectMap/systemHero");

        GameObject temp = Instantiate(systemHero);
        var script = temp.GetComponent<SystemHeroController>();
        script._goldDungeon = this;
        script.pointParent = pointParent;
        SetChild(temp);
    }

    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        child.SetActive(true);
    }

    public void OnclickBack()
    {
        AnimEnd();
    }

    public void OnclickBtnNormalHardHell(int id)
    {
        // With levelTeam 30, id 1 passes, while id 2 shows notice 1 and leaves the current
        // selection and stored difficulty unchanged.
        if (id == 1 && GameManager.levelTeam < 24)
        {
            ShowNotifice(0);
            return;
        }

        if (id == 2 && GameManager.levelTeam < 41)
        {
            ShowNotifice(1);
            return;
        }

        GameManager.key_EasyHardHelllOtherMode = id;

        // The chosen button gets spriteBtn[0] and ignores raycasts, so it can't be clicked again;
        // the others get spriteBtn[1] and stay clickable.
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
    /// Type 0 is the locked-hard notice; any other value shows the locked-hell notice.
    /// </summary>
    public void ShowNotifice(int type)
    {
        if (type == 0)
        {
            AdsVideoController.singleton.ShowNotifice(
                I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hardGoldDungeon"), 1,
                transform: pointParent);
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(
                I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hellGoldDungeon"), 1,
                transform: pointParent);
        }
    }

    /// <summary>
    /// Asks PickHero to recompute team power and rebuild its hero boxes.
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
