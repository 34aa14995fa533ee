/*
 * Shows one stage button inside a stage window. Its global stage number is idStage + 12 * idMap,
 * so stage 3 of map 2 is 27. That number indexes the per-difficulty star and bonus arrays chosen
 * by key_EasyHardHelll, where 0 is easy, 1 hard and 2 hell. SetStage locks or opens the button
 * against the reached stage of the current difficulty, and change highlights it as selected; both
 * redraw the stars and the cup notice.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class StageController : MonoBehaviour
{
    public int idMap;
    public int idStage;
    private int keyStage;

    public Sprite sprite;
    public Sprite spriteLock;
    public Sprite spriteLight;

    public Sprite starGray;
    public Sprite starLightEasy;
    public Sprite starLightHard;
    public Sprite starLightHell;

    public GameObject Lock;
    public GameObject Stars;

    public GameObject textStage;
    public GameObject _window;

    public GameObject NotiCup;

    public Image[] starStages;
    void Start()
    {
        // The button grows from a tenth of its size to full size over one second, with an
        // overshooting ease.
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        transform.DOScale(1f, 1f).SetEase(Ease.OutBack);
    }

    public void OnclickMySelf()
    {
        // Records the global stage number and tells the linked window, when there is one, which
        // local stage was picked.
        GameManager.stage = idStage + 12 * idMap;
        if (_window != null)
        {
            _window.GetComponent<WindowStageController>().changeStage(idStage);
        }
    }

    public void change()
    {
        GameManager.stage = idStage + 12 * idMap;
        GetComponent<Image>().sprite = spriteLight;
        GetComponent<Image>().SetNativeSize();
        checkStars();
        SetNotiCup();
        textStage.GetComponent<Text>().text = ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + (idStage + 1);
    }

    /// <summary>
    /// A difficulty value outside 0 to 2 leaves keyStage from the previous call, which is zero on
    /// first use.
    /// </summary>
    public void SetStage()
    {
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                keyStage = (int)GameManager.key_stageEasy;
                break;
            case 1:
                keyStage = (int)GameManager.key_stageHard;
                break;
            case 2:
                keyStage = (int)GameManager.key_stageHell;
                break;
        }
        Image image = GetComponent<Image>();
        // Stages up to and including the reached number are open. Example: key_stageEasy 14 opens
        // through map 1 stage 2.
        if (idStage + 12 * idMap > keyStage)
        {
            image.sprite = spriteLock;
            image.SetNativeSize();
            image.raycastTarget = false;
            Lock.SetActive(true);
            Stars.SetActive(false);
            textStage.SetActive(false);
        }
        else
        {
            image.sprite = sprite;
            image.SetNativeSize();
            image.raycastTarget = true;
            Lock.SetActive(false);
            Stars.SetActive(true);
            checkStars();
            SetNotiCup();
            textStage.SetActive(true);
            // The label is one-based, so idStage 0 shows Stage 1.
            textStage.GetComponent<Text>().text = ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + (idStage + 1);
        }
    }

    private void checkStars()
    {
        // Star i lights while i is below the stored star count, so 3 stars light images 0 to 2.
        // Any difficulty other than 0 or 1 reads the hell arrays.
        for (int i = 0; i < starStages.Length; i++)
        {
            if ((int)GameManager.key_EasyHardHelll == 0)
            {
                if (i < (int)GameManager.key_starEasy[idStage + 12 * idMap])
                {
                    starStages[i].sprite = starLightEasy;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            else if (GameManager.key_EasyHardHelll == 1)
            {
                if (i < (int)GameManager.key_starHard[idStage + 12 * idMap])
                {
                    starStages[i].sprite = starLightHard;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            else
            {
                if (i < (int)GameManager.key_starHell[idStage + 12 * idMap])
                {
                    starStages[i].sprite = starLightHell;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            starStages[i].SetNativeSize();
        }
    }

    /// <summary>
    /// The cup notice shows only when the stage has 5 stars and its bonus entry is still 0. Other
    /// difficulty values leave the notice unchanged.
    /// </summary>
    public void SetNotiCup()
    {
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                if ((int)GameManager.key_starEasy[idStage + 12 * idMap] == 5 && (int)GameManager.bonusEasy[idStage + 12 * idMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
            case 1:
                if ((int)GameManager.key_starHard[idStage + 12 * idMap] == 5 && (int)GameManager.bonusHard[idStage + 12 * idMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
            case 2:
                if ((int)GameManager.key_starHell[idStage + 12 * idMap] == 5 && (int)GameManager.bonusHell[idStage + 12 * idMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
            default:
                break;
        }
    }
}
