/*
 * Shows the end-of-run result screen. Start displays a loading overlay and fetches the player's
 * saved record. On success it stores the best round, shows the coin total, and posts this run's
 * round, time and hero formation. A successful post animates the board in and fills in the current
 * round, best round and time. A connection error or a "0" reply shows a toast and returns to the
 * Loading scene after 1 s, and a "-1" reply to the fetch returns at once. The overlay and toasts
 * are parented under _UIGamePlay.pointMid through SetChild.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemClearChaoGate : MonoBehaviour
{
    public int numberRound;
    public int Time;
    private int HightRound;
    public Text textTime;
    public Text textHightRound;
    public Text textCurRound;
    public Text textCoin;
    private GameObject Loading;
    public RectTransform board;
    public UIChaoGateController _UIGamePlay;
    private GameObject Noti;

    private void Start()
    {
        ShowLoading();
        StartCoroutine(GetUserData());
    }

    private void PostUserDataOnSV()
    {
        SetText();
        // Empty battle slots (-1) stay -1 in both arrays. Each filled slot also records the level
        // of that hero id.
        int[] arrId = new int[3] { -1, -1, -1 };
        int[] arrLv = new int[3] { -1, -1, -1 };
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                arrId[i] = GameManager.heroesBattle[i];
                arrLv[i] = GameManager.levelHero[GameManager.heroesBattle[i]];
            }
        }
        FormationChaoGate _formation = new FormationChaoGate(arrId, arrLv);
        StartCoroutine(PostUserData(_formation));
    }

    private void ShowLoading()
    {
        Loading = (Instantiate(Resources.Load("LoadingChaoGate"), new Vector3(0f, 0f, -2f), Quaternion.identity) as GameObject);
        SetChild(Loading);
    }

    private IEnumerator PostUserData(FormationChaoGate _formation)
    {
        WWWForm form = new WWWForm();
        form.AddField("SetUserDataEndless", string.Empty);
        form.AddField("userID", GameManager.userId);
        form.AddField("userName", GameManager.userName);
        form.AddField("roundClear", numberRound);
        form.AddField("timeClear", Time);
        // The formation is sent as a JSON string.
        form.AddField("formation", JsonUtility.ToJson(_formation));

        string uploadUrl = "https://game-server.example/Endless.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            if (Loading != null)
                Destroy(Loading);
            ShowNotifice((int)TypeNotifice.ErrorConnectingServer);

            Invoke("OnclickHome", 1f);
        }
        else
        {
            if (w.text == "0")
            {                
                ShowNotifice((int)TypeNotifice.ServerError);

                Invoke("OnclickHome", 1f);
            }
            else
            {
                // Scales the board up and slides it to y 0 over 0.25 s with an overshooting ease.
                board.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                board.DOAnchorPosY(0f, 0.25f).SetEase(Ease.OutBack);                
                SetTextCurStage();
            }
            if (Loading != null)
                Destroy(Loading);
        }
    }

    private IEnumerator GetUserData()
    {
        string uploadUrl = "https://game-server.example/Endless.php?GetUserDataEndless&userID=" + GameManager.userId;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            ShowNotifice((int)TypeNotifice.ErrorConnectingServer);

            if (Loading != null)
                Destroy(Loading);
            Invoke("OnclickHome", 1f);
        }
        else
        {
            if (w.text == "0")
            {
                ShowNotifice((int)TypeNotifice.ServerError);

                Invoke("OnclickHome", 1f);
            }
            else if (w.text == "-1")
            {
                OnclickHome();
            }
            else
            {
                // Keeps the stored roundClear as the previous best, then posts this run.
                DataUserChaoGate _requestUserData = JsonUtility.FromJson<DataUserChaoGate>(w.text);
                HightRound = _requestUserData.roundClear;
                PostUserDataOnSV();
            }
        }
    }

    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time: the previous one is destroyed, and the new one sits 300
        // units above the centre.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        SetChild(Noti);
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    private void SetText()
    {
        // Repeats the per-wave payouts of the spawner's SetCoin: 4 coins per full ten rounds, plus
        // 2 at a remainder of 3 or more and 2 more at 6 or more. Example: 27 rounds gives 8 + 2 +
        // 2 = 12.
        int _addCoin1 = numberRound / 10;
        int _ultreRound = numberRound % 10;
        int addRound = 0;
        addRound = _addCoin1 * 4;
        if (_ultreRound >= 3)
            addRound = addRound + 2;
        if (_ultreRound >= 6)
            addRound = addRound + 2;
        int totalCoin = addRound;
        textCoin.text = totalCoin.ToString();
    }

    private void SetTextCurStage()
    {
        textCurRound.text = numberRound.ToString();
        // Shows whichever is higher, the stored best or this run.
        if (HightRound > numberRound)
        {
            textHightRound.text = HightRound.ToString();
        }
        else
        {
            textHightRound.text = numberRound.ToString();
        }
        SettextTime();
    }

    private void SettextTime()
    {
        // Formats seconds as h:mm:ss with hours wrapping at 24. Example: 3725 becomes 1:02:05.
        int seconds = Time % 60;
        int minutes = (Time / 60) % 60;
        int hours = (Time / 3600) % 24;
        textTime.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        // Differs from OnclickHome only by also setting indexMain to 1 before loading the scene.
        GameManager.indexLoading = 0;
        GameManager.indexMain = 1;
        SceneManager.LoadScene("Loading");
    }

    private void SetChild(GameObject child)
    {
        // A zero sizeDelta makes the child exactly fill its anchor region under the parent.
        child.transform.SetParent(_UIGamePlay.pointMid);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
