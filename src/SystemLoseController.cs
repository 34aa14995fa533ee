/*
 * Drives the defeat screen. Enabling it bumps the play counters, and Start hides the board, fills
 * in the coin text and drop icons, logs the loss and waits for the Spine lose animation. When that
 * animation completes, an ad may show, then a coroutine slides the animation away and reveals the
 * board. The board's tween end starts the mission checks, which finish by counting up the battle
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Facebook.Unity;

public class SystemLoseController : MonoBehaviour
{
    public int curStage;
    /// <summary>
    /// One flag per mission, 0 meaning incomplete. CheckMission indexes this array by
    /// checkMission's positions, so checkMission must not be longer than it.
    /// </summary>
    public int[] isCompleteMission = new int[3];
    public SkeletonGraphic skeletonLose;
    public GameObject starSkeletonLose,Board, ItemDropShow, MaterialDropShow,bonusCoin;
    public UIGamePlayTest _UIGamePlay;
    public Transform pointParentItem;
    public TextMissionGamePlay textMission;
    public Text textTimeDuration;
    public Text textCoin;
    public Image[] checkMission;
    public Sprite[] imgMission;
    private int _time;
    /// <summary>
    /// Holds each dropped material id once, in first-seen order.
    /// </summary>
    private List<int> listTam = new List<int>();
    private void OnEnable()
    {
        // countPlay feeds the every-fourth-play ad check in AnimComplete.
        GameManager.countPlay += 1;
        GameManager.countShowPromo++;

    }

    void Start()
    {
        GameManager.indexPickStage = curStage;

        // AnimComplete now runs each time an entry of the lose animation completes.
        skeletonLose.AnimationState.Complete += AnimComplete;
        Board.SetActive(false);
        textMission.HideText();
        SetTextCoin();
        ShowItemDrop();

        // Difficulty is encoded in the hundreds: stage 7 on difficulty 2 is logged as
        // LoseStage_207.
        LogLoseStageEvent((int)((int)GameManager.stage + 100 * (int)GameManager.key_EasyHardHelll));
    }
    public void LogLoseStageEvent(int stage)
    {
        FB.LogAppEvent("LoseStage_" + stage);
    }
    private void ShowItemDrop()
    {
        for (int i = 0; i < DataController.ItemDropShow.Count; i++)
        {
            ItemController it = DataController.GetInfoItemBytype(DataController.ItemDropShow[i].type, DataController.ItemDropShow[i].levelID, DataController.ItemDropShow[i].colour, DataController.ItemDropShow[i].heroID);

            GameObject item = Instantiate(ItemDropShow);
            item.transform.SetParent(pointParentItem);
            item.transform.localScale = Vector3.one;

            item.GetComponent<ItemDropShowWin>().SetData(it);

        }
        // Materials can repeat in AllDropMaterial; each distinct id gets one icon showing its
        // count, so [5, 3, 5] gives 5×2 and then 3×1.
        for (int i = 0; i < GameManager.AllDropMaterial.Count; i++)
        {
            if (!listTam.Contains(GameManager.AllDropMaterial[i]))
            {
                listTam.Add(GameManager.AllDropMaterial[i]);
            }
        }
        for (int i = 0; i < listTam.Count; i++)
        {
            int so = checkNumberInList(listTam[i]);
            GameObject itemMaterial = Instantiate(MaterialDropShow);
            itemMaterial.transform.SetParent(pointParentItem);
            itemMaterial.transform.localScale = Vector3.one;
            itemMaterial.GetComponent<MaterialDropShowWin>().SetDataMaterialDrop(listTam[i], so);
        }
    }

    private int checkNumberInList(int id)
    {
        int x = 0;
        for (int i = 0; i < GameManager.AllDropMaterial.Count; i++)
        {
            if (GameManager.AllDropMaterial[i]==id)
            {
                x++;
            }
        }
        return x;
    }
    private IEnumerator CheckMission()
    {
        for (int i = 0; i < checkMission.Length; i++)
        {
            // Missions appear 0.3 s apart; imgMission[0] marks an incomplete mission and
            // imgMission[1] a complete one.
            yield return new WaitForSeconds(0.3f);
            textMission.SetNamePerMission(curStage, i);
            if (isCompleteMission[i] == 0)
            {
                checkMission[i].sprite = imgMission[0];
            }
            else
            {
                checkMission[i].sprite = imgMission[1];
            }
        }
        SetTextTime();
    }

    private void SetTextCoin()
    {
        if ((int)GameManager.coinStage > 0)
        {
            // Integer division floors the 30% bonus: 47 coins gives 14 extra and shows 61.
            int x = ((int)GameManager.coinStage * 3) / 10;
            textCoin.text = ((int)GameManager.coinStage + x).ToString();
        }
        else
        {
            bonusCoin.SetActive(false);
        }
    }
    void AnimComplete(Spine.TrackEntry entry)
    {
        starSkeletonLose.transform.localPosition = new Vector3(0, -145, 0);
        // An ad shows on every fourth play, and only once key_stageEasy is above 4.
        if (GameManager.countPlay % 4 == 0 && (int)GameManager.key_stageEasy > 4)
        {
            AdsVideoController.ShowAdFull();
        }
        StartCoroutine(AfterAnim());
    }
    private IEnumerator AfterAnim()
    {
        yield return new WaitForSeconds(0.75f);
        skeletonLose.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
        Board.SetActive(true);
        Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
        Board.transform.DOLocalMoveY(0, 0.25f).SetEase(Ease.Linear).OnComplete(AfterMoveY);
    }

    private void AfterMoveY()
    {
        StartCoroutine(CheckMission());
    }
    public int SetTime
    {
        get { return _time; }
        set
        {
            _time = value;
            string m;
            string s;
            // Formats the value as mm:ss with zero padding, so 125 becomes 02:05; minutes are not
            // capped, so 6000 shows 100:00.
            if (_time % 60 < 10)
            {
                s = ":0" + _time % 60;
            }
            else
            {
                s = ":" + _time % 60;
            }
            if (_time / 60 < 10)
            {
                m = "0" + _time / 60;
            }
            else
            {
                m = _time / 60 + "";
            }
            textTimeDuration.text = m + s;
        }
    }
    private void SetTextTime()
    {
        int time = (int)_UIGamePlay.timeBattle - (int)_UIGamePlay.curTimeBattle;

        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 2f, null, 0f, "expScroll", null, false, false);
        // The tween starts from the current _time and calls the SetTime setter on each update, so
        // the label counts up to the result over 2 seconds.
        DOTween.To(() => SetTime, x => SetTime = x, time, 2f).SetEase(Ease.Linear);

    }
    public void OnclickMenu()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    #region------------- Replay
    public void OnclickReplay()
    {
        // Replay goes ahead only when checkEnergyListHero returns false; otherwise notice 18 is
        // shown and the scene stays.
        if (!_UIGamePlay.checkEnergyListHero(curStage))
        {
            GameManager.indexLoading = 1;
            GameManager.stage = curStage;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            _UIGamePlay.ShowNotifice(18);
        }
    }
    #endregion 
    public void OnclickSelectMap()
    {
        // The flash prefab is loaded from Resources and centred under pointMid in both local and
        // anchored position.
        GameObject flashselectmap = Instantiate(Resources.Load("SelectMap/LoadingFlash")) as GameObject;
        flashselectmap.transform.SetParent(_UIGamePlay.pointMid);
        flashselectmap.transform.localScale = Vector3.one;
        flashselectmap.transform.localPosition = Vector3.zero;
        flashselectmap.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
