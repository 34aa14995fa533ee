/*
 * Runs the mission screen. On start it slides the panels in, selects tab 0, writes the coin, gem
 * and soul-stone totals, caches them, and sets the red badges for system and daily missions. The
 * cached numbers in numberCoin, numberGem and numberSoulStone are where RunText starts its
 * counting animation, and SetValue refreshes them when each animation ends. MakeCoinFly spawns
 * reward icons that fly to the matching counter. Each icon gets a reference back to this
 * controller. OnclickClose refreshes the badges on MainController, slides the panels out and
 * destroys the screen.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SystemMissionController : MonoBehaviour
{
    public Image[] btnAll;
    public GameObject[] systemAll;
    public GameObject pointRedQuestSystem;
    public GameObject pointRedQuestDaily;


    public GameObject _coinFly;
    public GameObject _gemFly;
    public GameObject _soulFly;

    public Transform iconCoin, iconGem, iconSoul;

    public RectTransform top, board, resourceCoinGem;
    public Sprite[] spriteBtn;
    public Text textCoin, textGem, textSoulStone;
    /// <summary>
    /// These values are the totals as last shown. RunText counts up from them to the current
    /// GameManager totals.
    /// </summary>
    private int numberCoin, numberGem, numberSoulStone;

    public MainController _Main;

    void Start()
    {
        AnimStart();
        OnclickBtnAll(0);
        SetText();
        // This runs after SetText, so the cache matches the numbers just written and the first
        // RunText starts from the visible value.
        SetValue();
        SetPointRed();
    }

    //for anim
    private void AnimStart()
    {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutBack);
        board.DOAnchorPosY(-112, 0.5f).SetEase(Ease.OutBack);
        resourceCoinGem.DOAnchorPosX(514, 0.5f).SetEase(Ease.OutBack);
    }

    public void MakeCoinFly(Transform _posTransform, int type)
    {
        StartCoroutine(MakeCoins(_posTransform, type));
    }

    /// <summary>
    /// Spawns five icons 0.1 s apart, so the last one appears 0.4 s after the call. Type 0 gives
    /// coins, type 1 gems, and any other value soul stones. Each icon starts at _posTransform, gets
    /// a random tilt and flies to the matching counter icon.
    /// </summary>
    IEnumerator MakeCoins(Transform _posTransform, int type)
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject coinFlyIns;
            Vector3 posFly;
            if (type == 0)
            {
                coinFlyIns = Instantiate(_coinFly) as GameObject;
                posFly = iconCoin.transform.position;
            }
            else if (type == 1)
            {
                coinFlyIns = Instantiate(_gemFly) as GameObject;
                posFly = iconGem.transform.position;
            }
            else
            {
                coinFlyIns = Instantiate(_soulFly) as GameObject;
                posFly = iconSoul.transform.position;
            }
            coinFlyIns.transform.SetParent(transform);
            coinFlyIns.transform.position = _posTransform.position;
            if (type == 0)
            {
                // The coin sprite is drawn at 0.3 scale, while gems and soul stones use 0.8.
                coinFlyIns.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            }
            else
            {
                coinFlyIns.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            coinFlyIns.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360)));
            coinFlyIns.GetComponent<ResourcesFly>().Fly(posFly);
            // stt holds the icon's spawn order (0 to 4), and _systemMission points back to this
            // controller for the fly script.
            coinFlyIns.GetComponent<ResourcesFly>().stt = i;
            coinFlyIns.GetComponent<ResourcesFly>()._systemMission = GetComponent<SystemMissionController>();
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SetText()
    {
        // The de-DE culture groups thousands with dots, so 12345 shows as "12.345".
        textCoin.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalCoin);
        textGem.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalGem);
        textSoulStone.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalStone);
    }

    /// <summary>
    /// Works as a tab bar. The tab at id gets spriteBtn[0] and its panel is shown, and every other
    /// tab gets spriteBtn[1] and is hidden. systemAll must have at least as many entries as btnAll.
    /// </summary>
    public void OnclickBtnAll(int id)
    {
        for (int i = 0; i < btnAll.Length; i++)
        {
            if (i == id)
            {
                btnAll[i].sprite = spriteBtn[0];
                systemAll[i].SetActive(true);
            }
            else
            {
                btnAll[i].sprite = spriteBtn[1];
                systemAll[i].SetActive(false);
            }
        }
    }

    public void OnclickBtnArenaQuest()
    {
        ShowNotifice(2);
    }


    public void ShowNotifice(int type)
    {
        // A zero sizeDelta makes the notice's rect equal to its anchor area, and a zero
        // anchoredPosition puts it on those anchors.
        GameObject gameObject = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        gameObject.transform.SetParent(transform);
        gameObject.transform.localScale = Vector3.one;
        gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        gameObject.GetComponent<NotificeController>().typeNotifice = type;
    }


    public void OnclickClose()
    {
        if (_Main != null)
        {
            _Main.SetPointRed();
        }
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.InBack);
        // All three tweens last 0.25 s, so destroying the screen when the board's tween completes
        // happens once the exit slide has finished.
        board.DOAnchorPosY(-1112, 0.25f).SetEase(Ease.InBack).OnComplete(DestroyObject);
        resourceCoinGem.DOAnchorPosX(1514, 0.25f).SetEase(Ease.InBack);
    }

    //Destroy Object 
    private void DestroyObject()
    {
        Destroy(gameObject);
    }


    /// <summary>
    /// typeText 0 animates coins, 1 gems and 2 soul stones. Any other value does nothing.
    /// </summary>
    public void RunText(int typeText)
    {
        switch (typeText)
        {
            case 0:
                SetTextDotween(textCoin, numberCoin, GameManager.totalCoin);
                break;
            case 1:
                SetTextDotween(textGem, numberGem, GameManager.totalGem);
                break;
            case 2:
                SetTextDotween(textSoulStone, numberSoulStone, GameManager.totalStone);
                break;
        }
    }

    private void SetTextDotween(Text text, int start, int end)
    {
        // Counts linearly from start to end over 0.75 s and writes each whole value. When the
        // count ends, SetValue caches the new totals so the next animation starts from them.
        DOTween.To(delegate (float value)
        {
            text.text = ((int)value).ToString();
        }, start, end, 0.75f).SetEase(Ease.Linear).OnComplete(SetValue);
    }

    private void SetValue()
    {
        numberCoin = GameManager.totalCoin;
        numberGem = GameManager.totalGem;
        numberSoulStone = GameManager.totalStone;

    }

    public void SetPointRedAgain()
    {
        // The first tab's MissionSystem refreshes its own badges before this screen's totals are
        // counted again.
        systemAll[0].GetComponent<MissionSystem>().SetPointRed();
        SetPointRed();
    }

    public void SetPointRed()
    {
        int checkSystem = 0;
        int checkDaily = 0;
        // A system mission counts as claimable when it still has a star tier left and its progress
        // has reached that tier's maxprogress. For example, if dataMission holds 3 rows for id 4
        // and the record's star is 2, then 2 < 3, so the row with id 4 and star 2 is looked up and
        // compared. A star of 3 would skip the mission.
        for (int i = 0; i < DataController.ListMissionSystem.Count; i++)
        {
            if ((int)DataController.ListMissionSystem[i].starMission < CSVReader.dataMission.Where(x => (int)x.id == DataController.ListMissionSystem[i].idMission).Count())
            {
                DataMission temp = CSVReader.dataMission.ToList().Find(x => (int)x.id == DataController.ListMissionSystem[i].idMission && (int)x.star == DataController.ListMissionSystem[i].starMission);
                if (temp != null)
                {
                    if ((float)DataController.ListMissionSystem[i].progress >= (int)temp.maxprogress)
                    {
                        checkSystem++;
                    }
                }
            }
        }
        for (int i = 0; i < DataController.ListMissionDaily.Count; i++)
        {
            // A daily mission is considered only while its star is below 1 and its id is one of
            // today's ids in GameManager.idMissionDaily.
            if ((int)DataController.ListMissionDaily[i].starMission < 1)
            {
                if (checkInMissiondaily((int)DataController.ListMissionDaily[i].idMission))
                {
                    DataMission temp = CSVReader.dataMission.ToList().Find(x => (int)x.id == DataController.ListMissionDaily[i].idMission && (int)x.star == DataController.ListMissionDaily[i].starMission);
                    if (temp != null)
                    {
                        if ((float)DataController.ListMissionDaily[i].progress >= (int)temp.maxprogress)
                        {
                            checkDaily++;
                        }
                    }
                }
            }
        }

        if (checkSystem > 0)
        {
            pointRedQuestSystem.SetActive(true);
        }
        else
        {
            pointRedQuestSystem.SetActive(false);
        }
        if (checkDaily > 0)
        {
            pointRedQuestDaily.SetActive(true);
        }
        else
        {
            pointRedQuestDaily.SetActive(false);
        }
    }

    /// <summary>
    /// Linear search that stops at the first match. It returns false when idMissionDaily is empty.
    /// </summary>
    private bool checkInMissiondaily(int id)
    {
        bool check = false;
        for (int i = 0; i < GameManager.idMissionDaily.Length; i++)
        {
            if (id == GameManager.idMissionDaily[i])
            {
                check = true;
                break;
            }
        }
        return check;
    }
}
