/*
 * Drives the world-boss selection screen. Start parses the server payload for season progress,
 * remaining time and boss HP JSON, slides the side panels in and shows key counts. It then maps
 * dayOfWeek to GameManager.idDay and a default boss slot. Each of the three bosses is open on two
 * days plus idDay 6, when all three are open. Closed bosses are grayed and ignore clicks, while
 * open ones show their HP percentage. OnclickStart spends a key and loads the "Loading" scene only
 * when a guardian hero is set and the selected boss still has HP. The serializable classes at the
 * end describe the server payload.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Serializable so that JsonUtility can fill it. Each entry is one ranked player with a damage
/// total.
/// </summary>
[Serializable]
public class PlayerWorldBoss
{
    public string userID;
    public string userName;
    public int damage;
    public string standardData;
}

[Serializable]
public class TopRankWorldBoss
{
    public PlayerWorldBoss[] rank;
}

public class WorldBossController : MonoBehaviour
{
    public Text[] textKey;
    public Transform pointParent;
    public Transform selectBoss;
    public RectTransform left;
    public RectTransform right;
    public PickHeroWorldBoss _pickHero;
    public Image[] ImageBoss;
    public Text[] textBoss;
    public Transform[] posBoss;
    public Material _Gray;
    private int idBtn;
    public Image _progressSeason;
    public Text _timeEndSeason;
    public ServerWorldBoss _dataServer;
    public int dayOfWeek;
    public GameObject[] healthBarObjects; // [0=Monday/Thursday/Sunday, 1=Tuesday/Friday/Sunday, 2=Wednesday/Saturday/Sunday]
    public Image[] healthBars;           // [0=monday/thursday/sunday bar, 1=tuesday/friday/sunday bar, 2=wednesday/saturday/sunday bar]
    public Text[] healthPercent;
    private ListDataBoss listBossData;
    private GameObject systemHero;

    void Start()
    {
        // ParseServerData has to run before SetBossDay, which reads listBossData.
        ParseServerData();
        AnimWhenStart();
        SetText();
        Debug.Log(_dataServer.dataBoss);
        SetBossDay();

        // set boss text
        textBoss[0].text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day2") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day5") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_DayCN");
        textBoss[1].text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day3") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day6") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_DayCN");
        textBoss[2].text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day4") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Day7") + ", " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_DayCN");
    }

    private void ParseServerData()
    {
        // Fill is end / (end + start). For example, 300 and 700 give 0.3, and both zero gives NaN.
        _progressSeason.fillAmount = _dataServer.timeEndSeason * 1f / (_dataServer.timeEndSeason + _dataServer.timeStartSeason);
        // timeEndSeason is split using divisors of 1440 and 60. For example, 3000 gives 2, 2 and
        // 0.
        int hours = _dataServer.timeEndSeason / 1440;
        int minute = (_dataServer.timeEndSeason - hours * 1440) / 60;
        int second = _dataServer.timeEndSeason - hours * 1440 - minute * 60;
        _timeEndSeason.text = string.Format(I2.Loc.ScriptLocalization.Get("Notification/arenaRemaining"), hours, minute, second);
        Debug.Log(_dataServer.dataBoss);
        // The dataBoss string is itself JSON and must contain a dataBoss array. SetBossDay reads
        // entries 0 to 2, and OnclickStart reads the selected slot.
        listBossData = JsonUtility.FromJson<ListDataBoss>(_dataServer.dataBoss);
    }

    void SetBossDay()
    {
        // set boss
        switch (dayOfWeek)
        {
            // dayOfWeek 1 maps to idDay 0 and dayOfWeek 0 maps to idDay 6. For idDay 0 to 5, idBtn
            // is idDay % 3, and idDay 6 defaults to slot 0. Any value outside 0 to 6 leaves both
            // unchanged.
            case 0: // ChuNhat
                GameManager.idDay = 6;
                idBtn = 0;
                break;
            case 1: // Thu2
                GameManager.idDay = 0;
                idBtn = 0;
                break;
            case 2: // Thu3
                GameManager.idDay = 1;
                idBtn = 1;
                break;
            case 3: // Thu4
                GameManager.idDay = 2;
                idBtn = 2;
                break;
            case 4: // Thu5
                GameManager.idDay = 3;
                idBtn = 0;
                break;
            case 5: // Thu6
                GameManager.idDay = 4;
                idBtn = 1;
                break;
            case 6: // Thu7
                GameManager.idDay = 5;
                idBtn = 2;
                break;
        }

        // set image and health bar
        if (GameManager.idDay == 0 || GameManager.idDay == 3 || GameManager.idDay == 6)
        {
            // Slot 0 opens for idDay 0, 3 and 6, slot 1 for 1, 4 and 6, and slot 2 for 2, 5 and 6.
            // An open slot drops the gray material and accepts clicks.
            ImageBoss[0].material = null;
            ImageBoss[0].raycastTarget = true;

            healthBarObjects[0].SetActive(true);
            // The ratio is rounded to two decimals, so 37512 / 50000 = 0.75024 shows as 0.75 and
            // "75%". A current HP of zero or below is forced to 0.
            float barValue = (float)listBossData.dataBoss[0].currentHP / (float)listBossData.dataBoss[0].maxHP;
            if (listBossData.dataBoss[0].currentHP > 0)
            {
                barValue = (float)Math.Round((double)barValue, 2);
            }
            else
            {
                barValue = 0;
            }
            healthBars[0].fillAmount = barValue;
            healthPercent[0].text = barValue * 100f + "%";
        }
        else
        {
            // With raycastTarget off, clicks pass through the image, so a closed boss cannot be
            // selected.
            ImageBoss[0].material = _Gray;
            ImageBoss[0].raycastTarget = false;

            healthBarObjects[0].SetActive(false);
        }

        if (GameManager.idDay == 1 || GameManager.idDay == 4 || GameManager.idDay == 6)
        {
            ImageBoss[1].material = null;
            ImageBoss[1].raycastTarget = true;

            healthBarObjects[1].SetActive(true);
            // Uses the same rounding as slot 0, applied to the second boss entry.
            float barValue = (float)listBossData.dataBoss[1].currentHP / (float)listBossData.dataBoss[1].maxHP;
            if (listBossData.dataBoss[1].currentHP > 0)
            {
                barValue = (float)Math.Round((double)barValue, 2);
            }
            else
            {
                barValue = 0;
            }
            healthBars[1].fillAmount = barValue;
            healthPercent[1].text = barValue * 100f + "%";
        }
        else
        {
            ImageBoss[1].material = _Gray;
            ImageBoss[1].raycastTarget = false;

            healthBarObjects[1].SetActive(false);
        }

        if (GameManager.idDay == 2 || GameManager.idDay == 5 || GameManager.idDay == 6)
        {
            ImageBoss[2].material = null;
            ImageBoss[2].raycastTarget = true;

            healthBarObjects[2].SetActive(true);
            // Uses the same rounding again, for the third boss entry.
            float barValue = (float)listBossData.dataBoss[2].currentHP / (float)listBossData.dataBoss[2].maxHP;
            if (listBossData.dataBoss[2].currentHP > 0)
            {
                barValue = (float)Math.Round((double)barValue, 2);
            }
            else
            {
                barValue = 0;
            }
            healthBars[2].fillAmount = barValue;
            healthPercent[2].text = barValue * 100f + "%";
        }
        else
        {
            ImageBoss[2].material = _Gray;
            ImageBoss[2].raycastTarget = false;

            healthBarObjects[2].SetActive(false);
        }

        // Preselects the day's slot and locks heroes in the picker for that same slot.
        OnclickSelectBoss(idBtn);
        SetLockHero(idBtn);
    }

    private void SetLockHero(int idBtn)
    {
        _pickHero.SetLockHero(idBtn);
    }

    void SetText()
    {
        for (int i = 0; i < textKey.Length; i++)
        {
            // Each label shows the key count over 1. textKey must not be longer than
            // key_worldBoss.
            textKey[i].text = GameManager.key_worldBoss[i] + "/1";
        }
    }

    void AnimWhenStart()
    {
        // Slides the panels in over 0.5 s. AnimEnd slides them out to ±1600 and destroys the whole
        // object only when the right-hand tween completes.
        left.DOAnchorPosX(-420f, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(520f, 0.5f).SetEase(Ease.OutSine);
    }

    void AnimEnd()
    {
        left.DOAnchorPosX(-1600, 0.25f).SetEase(Ease.Linear);
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(this.gameObject);
    }

    public void OnclickBack()
    {
        AnimEnd();
    }

    /// <summary>
    /// Stores the choice in GameManager, then moves the marker under posBoss[id] and resets its
    /// scale and anchor. id must be a valid index into posBoss.
    /// </summary>
    public void OnclickSelectBoss(int id)
    {
        this.idBtn = id;
        GameManager.idWorldBoss = idBtn;
        selectBoss.SetParent(posBoss[idBtn]);
        selectBoss.localScale = Vector3.one;
        selectBoss.GetComponent<RectTransform>().anchoredPosition = UnityEngine.Vector2.zero;
    }

    public void OnclickStart()
    {
        // Checks run in this order: a key for the selected boss, then a guardian hero
        // (idHrOtherMode not -1), then HP above 0. A key is spent only when all three pass.
        // LoadScene finishes on a later frame, so the mission event below still fires.
        if (GameManager.key_worldBoss[idBtn] > 0)
        {
            // check has.main hero
            if (GameManager.idHrOtherMode == -1)
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/DontHaveGuardianBattle"), 0, 0, pointParent);
            }
            else
            // check boss dead
            if (listBossData.dataBoss[idBtn].currentHP > 0)
            {
                GameManager.key_worldBoss[idBtn] -= 1;
                GameManager.indexLoading = 7;
                SceneManager.LoadScene("Loading");
                EventManager.TriggerEvent("MissionEvent", 12, 1);
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/bossDead"), 0, 0, pointParent);
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), 0, 0, pointParent);
        }
    }

    public void OnclickModify()
    {
        // The prefab is loaded once and cached, but each click instantiates a new copy.
        if (systemHero == null)
        {
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
        }
        var go = Instantiate(systemHero);
        var system = go.GetComponent<SystemHeroController>();
        // Gives the panel this controller and the shared UI parent.
        system._worldBoss = this;
        system.pointParent = pointParent;
        SetChild(go);
    }

    /// <summary>
    /// Same centring as in MapExtensionController, but under pointParent. The root needs a
    /// RectTransform.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = UnityEngine.Vector2.zero;
        child.SetActive(true);
    }

    public void SetAgainPower()
    {
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }

    public void ShowInfoItem(int id)
    {
        // Parented to this object rather than pointParent, so the dialog is destroyed along with
        // the screen.
        var go = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform).GetComponent<DialogInfoMaterial>();
        go.ShowDialog(id, 0, false);
    }

    public void OnclickRankReward()
    {
        var go = Instantiate(Resources.Load("SelectMap/RankWorldBoss")) as GameObject;
        SetChild(go);
    }

    public void SetSkeletonAgain()
    {
        _pickHero.CheckSkeleton();
    }
}

[Serializable]
public class ServerWorldBoss
{
    /// <summary>
    /// A JSON string that ParseServerData decodes into ListDataBoss.
    /// </summary>
    public string dataBoss;
    public int timeEndSeason;
    public int timeStartSeason;
    public int isOpen;
    public string AndroidVersion;
    public string IOSVersion;
}

[Serializable]
public class DataBoss
{
    /// <summary>
    /// Floats are used for both values; the health bar divides currentHP by maxHP.
    /// </summary>
    public float maxHP;
    public float currentHP;
}

[Serializable]
public class ListDataBoss
{
    public DataBoss[] dataBoss;
}
