/*
 * Runs the Chaos Gate screen. On Start it shows a loading spinner, fetches the player's record
 * from the game server, slides the panels in and starts a countdown to the next 20:00 local reset.
 * A player whose name is empty or contains "user_" is sent to the name dialog, and its Send call
 * looks up country and time zone and then creates the player's server record with one key. Most
 * request coroutines destroy the spinner when they finish. On a network error they show a notice
 * and destroy this whole screen. Buttons open the shop, rank list and reward view, claim the rank
 * reward, or post an energy decrease before loading the battle through the Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using SimpleJSON;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ChaoGateController : MonoBehaviour
{
    public Transform pointParent;
    private float count;
    private float a;
    GameObject systemHero;
    public GameObject UIShop, UIChaoGate, UIRank;
    private GameObject Loading;
    public GameObject _btnClaim;
    public Button BtnRank, BtnShop;
    public Material _Gray;
    public Text TextKey, TextCoinChao, textMyRankingNow, textRankReward;
    public RectTransform left, right, top, btnstart, btnAll;
    private string Mycountry, MytimeZone, MyName;
    /// <summary>
    /// Keys the player holds. Starting a battle needs more than zero, and Update shows the value
    /// every frame.
    /// </summary>
    private ObscuredInt numberKey;
    private ObscuredInt yourRank, rankReward;
    /// <summary>
    /// Filled by ReceiveBonusRank from the rank tier. isReward is 1 while a rank reward can still
    /// be claimed.
    /// </summary>
    private ObscuredInt coinChaoReward, gemReward, isReward;
    public MainController _Main;
    private TopRank _topRank;
    public UITopChaoGate[] _UITOP;
    public PickHero _pickHero;
    public Text _resetTimeTxt;
    /// <summary>
    /// Seconds left until the next 20:00 local time. It is set once by RunTimeInvoke and then
    /// counted down once a second.
    /// </summary>
    private int _timeCD;
    private GameObject Noti;
    public GameObject UIReward;
    private void Start()
    {
        ShowLoading();
       StartCoroutine(GetUserData());
        count = 6f;
        SetText();
        RunTimeInvoke();
    }

    /// <summary>
    /// Slides the top, left and right panels from wherever the scene placed them to their on-screen
    /// anchored positions over half a second.
    /// </summary>
    private void AnimWhenStart()
    {
        top.DOAnchorPosY(469f, 0.5f).SetEase(Ease.OutSine); 
        left.DOAnchorPosX(-420f, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(520f, 0.5f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Moves the panels off screen. The tween on the right panel destroys the whole screen when it
    /// completes, so all three tweens should run for the same time.
    /// </summary>
    void AnimEnd()
    {
        top.DOAnchorPosY(700f, 0.25f).SetEase(Ease.Linear) ;
        left.DOAnchorPosX(-1600f, 0.25f).SetEase(Ease.Linear);
        right.DOAnchorPosX(1600f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    private void DestroyObject()
    {
        Destroy(gameObject);
    }

     /// <summary>
     /// Works out the seconds to the next 20:00, then restarts the one-second tick. Cancelling
     /// first stops a second repeating invoke from doubling the countdown speed.
     /// </summary>
     void RunTimeInvoke()
    {
        DateTime now = DateTime.Now;
        int timeSecond = -now.Second; // giây
        int timeMinute = -now.Minute; // phút
        int timeHour = 20 - now.Hour ; // giờ
        // From 20:00 onward the target is tomorrow's 20:00. For example, at 21:30:15 the hour term
        // is 23, and 23*3600 - 30*60 - 15 = 80985 seconds, which is 22:29:45.
        if (now.Hour >= 20)
        {
            timeHour = 20 + (24 - now.Hour);
        }
        _timeCD = timeSecond + timeMinute * 60 + timeHour * 3600;
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0, 1);
    }

    /// <summary>
    /// Ticks once a second. When the countdown passes zero it wraps to a full day, so the display
    /// never goes negative.
    /// </summary>
    private void RunTimeSingle()
    {
        _timeCD--;
        if (_timeCD < 0)
        {
            _timeCD += 24 * 3600;
        }
        int dieu = _timeCD % 60; //co so du
        int tru = (_timeCD / 60) % 60;
        int chia = _timeCD / 3600;
        // Shown as H:MM:SS. For example, 6270 seconds gives 1 hour, 44 minutes and 30 seconds,
        // displayed as "1:44:30".
        _resetTimeTxt.text = string.Format("{0:0}:{1:00}:{2:00}", chia, tru, dieu);
    }

    public void ShowInfoItem(int id)
    {
        GameObject dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0, false);
    }
    /// <summary>
    /// Each call creates a new spinner and overwrites the Loading reference. The coroutines destroy
    /// only the most recent one.
    /// </summary>
    private void ShowLoading()
    {
        Loading = Instantiate(Resources.Load("LoadingChaoGate"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        SetChild(Loading);
    }
    public void ShowInfoChaosGate()
    {
        GameManager.ShowInfoMode(ScriptLocalization.Get("UIText/txt_AUI_ChaoGate"), ScriptLocalization.Get("DailyDungeon/Des_ChaosGate"), _Main.pointMid);
    }

    /// <summary>
    /// Callback from the name dialog. It stores the chosen name globally and then registers the
    /// player on the server.
    /// </summary>
    public void Send(string name)
    {
        MyName = name;
        GameManager.userName = name;
        StartCoroutine(SendmyRank());
    }

    /// <summary>
    /// Reads the player's record. The reply "0" only shows a notice. The reply "-1" means there is
    /// no record yet, so the player either names themselves or is registered. Any other reply is
    /// the record as JSON.
    /// </summary>
    IEnumerator GetUserData()
    {
        string uploadUrlEnless = "https://game.example/Endless.php?GetUserDataEndless&userID=" + GameManager.userId;
        WWW wEnless = new WWW(uploadUrlEnless);
        yield return wEnless;
        if (wEnless.error != null)
        {
            Debug.Log("Error : " + wEnless.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {   
            
            if (Loading != null)
            {
                Destroy(Loading);
            }
            // Only the "-1" branch and the record branch play the intro slide-in.
            if (wEnless.text == "0")
            {
                ShowNotifice(21, 0);
            }else if(wEnless.text == "-1")
            {   if (GameManager.userName.Contains("user_") || GameManager.userName == string.Empty)
                {
                    ShowEnterName();
                }
                else
                {
                    Send(GameManager.userName);
                }
               
                AnimWhenStart();
            }
            else
            {
                // A player with an existing record but no chosen name gets the name dialog, and
                // the record is not read.
                if (GameManager.userName.Contains("user_")|| GameManager.userName == string.Empty)
                {
                    ShowEnterName();
                }
                else
                {
                    // Copies the key count, the claim flag and the reward rank. The claim button
                    // is visible only while isReward is 1.
                    DataUserChaoGate _data = JsonUtility.FromJson<DataUserChaoGate>(wEnless.text);
                    numberKey = _data.goldKey;
                    isReward = _data.isReward;
                    rankReward = _data.rankReward;
                    if (isReward == 1)
                    {
                        _btnClaim.SetActive(true);
                    }
                    else
                    {
                        _btnClaim.SetActive(false);
                    }
                    // When the server flags a refresh, this coroutine waits for the refresh to
                    // finish before the panels slide in.
                    if (_data.isRefresh == 1)
                    {
                        yield return StartCoroutine(PostRefresh());
                    }
                } 
                AnimWhenStart();
            }
       }
    }

    /// <summary>
    /// Asks the server to refresh the player's data. On the reply "1" it resets the local refresh
    /// and item counters and sets the keys to one. A network error is ignored apart from removing
    /// the spinner.
    /// </summary>
    IEnumerator PostRefresh()
    {
        ShowLoading();
        WWWForm form = new WWWForm();
        form.AddField("UserRefresh", string.Empty);
        form.AddField("userID", GameManager.userId);
        string uploadUrl = "https://game.example/Endless.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (Loading != null)
        {
            Destroy(Loading);
        }
       
        if (w.error != null)
        {
          
        }
        else
        {
   
            if (w.text == "1")
            {
                GameManager.countRefreshChaoGate = 0;
                numberKey = 1;
                GameManager.checkItemChaoGate = 0;
            }

        }
    }
    /// <summary>
    /// Opens the name dialog and links it back to this controller, so that its accept button calls
    /// Send.
    /// </summary>
    public void ShowEnterName()
    {
        GameObject dialog = Instantiate(Resources.Load("EnterName")) as GameObject;
        dialog.GetComponent<EnterNameChaoGate>()._chaoGate = this.GetComponent<ChaoGateController>();
        SetChild(dialog);
    }

    /// <summary>
    /// Builds the formation to upload. Empty slots stay -1 in both arrays, and the level of each
    /// filled slot is looked up by its hero id.
    /// </summary>
    IEnumerator SendmyRank()
    {
        ShowLoading();
        int[] heroesBattle = new int[]{ -1, -1, -1 };
        int[] levelHeroesBattle = new int[]{ -1, -1, -1 };
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                heroesBattle[i] = GameManager.heroesBattle[i];
                levelHeroesBattle[i] = GameManager.levelHero[GameManager.heroesBattle[i]];
            }
        }

        FormationChaoGate _formation = new FormationChaoGate(heroesBattle, levelHeroesBattle);

        // The country and time zone are needed before the record can be created. An empty country
        // code aborts the flow and closes the screen.
        yield return StartCoroutine(GetLocalTime());
        if (string.IsNullOrEmpty(Mycountry))
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            ShowNotifice(22, 0);
            Destroy(gameObject);
            yield break;
        }
        // A new record starts with zero rounds and zero time cleared, and the country code is sent
        // in lower case.
        yield return StartCoroutine(CreateUserDataEndless(GameManager.userId, MyName, 0, 0, _formation, Mycountry.ToLower(), MytimeZone));
        if (Loading != null)
        {
            Destroy(Loading);
        }
    }
     /// <summary>
     /// Posts a new player record. The reply is parsed as an integer. Zero only shows a notice, and
     /// any other value gives the player one key and an unranked position.
     /// </summary>
     IEnumerator CreateUserDataEndless(string _userId, string _nameL, int _roundClear, int _timeClear, FormationChaoGate _formation, string countryL, string timeZoneL)
    {
     

        WWWForm form = new WWWForm();
        form.AddField("CreateUserDataEndless", string.Empty);
        form.AddField("userID", _userId);
        form.AddField("userName", _nameL);
        form.AddField("roundClear", _roundClear);
        form.AddField("timeClear", _timeClear);
        form.AddField("formation", JsonUtility.ToJson(_formation));
        form.AddField("country", countryL);
        form.AddField("timeZone", timeZoneL);
        string uploadUrl = "https://game.example/Endless.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {
            if (int.Parse(w.text) == 0)
            {
                ShowNotifice(21, 0);
            }
            else
            {
                numberKey = 1;
                yourRank = 0;
            }
            if (Loading != null)
            {
                Destroy(Loading);
            }
        }

    }

    /// <summary>
    /// Looks up the device's country and time zone by IP and stores them in Mycountry and
    /// MytimeZone for SendmyRank.
    /// </summary>
    IEnumerator GetLocalTime()
    {
        string uploadUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {
            
            JSONNode my = JSON.Parse(w.text);
            // The time zone is taken from the text of the "time_zone" object. For {"k":"v",...},
            // splitting on commas gives {"k":"v", splitting that on ':' gives "v", and the text
            // between the first pair of quotes is v.
            var Mcountry = my["time_zone"].ToString().Split(',');
            var mtimeZone = Mcountry[0].Split(':');
            MytimeZone = mtimeZone[1].Split('"')[1];
            Debug.Log(MytimeZone);
            Mycountry = (string)my["country_code"];

        }
    }

    /// <summary>
    /// Loads the leaderboard, opens the rank panel and fills one row widget per entry. The player's
    /// own rank is fetched alongside it without waiting.
    /// </summary>
    IEnumerator GetTopRankEndless()
    {
        string uploadUrl = "https://game.example/Endless.php?GetTopRankEndless";
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {
            _topRank = JsonUtility.FromJson<TopRank>(w.text);
            // Not awaited, so yourRank may still hold its old value while the rows are being
            // filled.
            StartCoroutine(GetMyRanking());
            UIRank.SetActive(true);
            for (int i = 0; i < _topRank.topRank.Length; i++)
            {
                _UITOP[i].SetTopChaoGate(_topRank.topRank[i]);
            }
            if (Loading != null)
            {
                Destroy(Loading);
            }

        }
    }

    /// <summary>
    /// Fetches the player's own position. The reply "-1" is stored as 0, which SetTextRanking shows
    /// as unranked.
    /// </summary>
    IEnumerator GetMyRanking()
    {
        string uploadUrl = "https://game.example/Endless.php?GetUserRankEndless&userID=" + GameManager.userId;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {
            if (w.text == "0")
            {
                ShowNotifice(21, 0);
            }
            else if (w.text == "-1")
            {
                yourRank = 0;
            }    
            else
            {
                yourRank = int.Parse(w.text); 
            }    
            if (Loading != null)
            {
                Destroy(Loading);
            }

        }
    }

     /// <summary>
     /// Claims the rank reward. On success the server replies with the rank number, which picks the
     /// reward tier. Clearing isReward and hiding the button stops a second claim from this screen.
     /// </summary>
     IEnumerator PostReward()
    {
    
        WWWForm form = new WWWForm();
        form.AddField("UserGetReward", string.Empty);
        form.AddField("userID", GameManager.userId);
        string uploadUrl = "https://game.example/Endless.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {

            if (w.text == "0")
            {
                ShowNotifice(21, 0);
            }else if(w.text == "-1"){
                ShowNotifice(26, 0);
            }
            else
            {
                ReceiveBonusRank(int.Parse(w.text));
                isReward = 0;
                _btnClaim.SetActive(false);
                ShowNotificeReward();
            }
            if (Loading != null)
            {
                Destroy(Loading);
            }

        }
    }

    /// <summary>
    /// Asks the server to spend energy for a run. On success it marks the Chaos Gate as the scene
    /// to load next, raises two mission events and switches to the Loading scene.
    /// </summary>
    IEnumerator PostBattleChaoGate()
    {
        WWWForm form = new WWWForm();
        form.AddField("DecreaseEnergy", string.Empty);
        form.AddField("userID", GameManager.userId);
        string uploadUrl = "https://game.example/Endless.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error : " + w.error);
            ShowNotifice(22, 0);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(this.gameObject);
        }
        else
        {
            if (w.text == "0")
            {
                ShowNotifice(21, 0);
            }
            else
            {
               
                GameManager.indexLoading = (int)GameConstants.StateScene.CHAOGATE;
                EventManager.TriggerEvent("MissionEvent", MissionSystem.DATA_ID.PLAY_NORMAL_LEVEL, 1);
                EventManager.TriggerEvent("MissionSystem", 1009, 1);
                SceneManager.LoadScene("Loading");
            }
            if (Loading != null)
            {
                Destroy(Loading);
            }

        }
    }
    /// <summary>
    /// Shows the coins and gems that ReceiveBonusRank has just set, so it must run after that call.
    /// </summary>
    private void ShowNotificeReward()
    {
        GameObject dialog = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        dialog.GetComponent<NotificeReward>().SetReward(0, 0, coinChaoReward, gemReward, string.Empty);
        SetChild(dialog);
    }

    /// <summary>
    /// Maps a rank to a reward and adds it to the global totals. Ranks of zero or below grant
    /// nothing. For example, rank 42 falls in the under-51 tier and gives 13 coins and 0 gems,
    /// while rank 2000 gives 3 coins.
    /// </summary>
    private void ReceiveBonusRank(int myrank)
    {
        if (myrank > 0)
        {
            if (myrank == 1)
            {
                coinChaoReward = 30;
                gemReward = 20;
            
            }
            else if (myrank == 2)
            {
                coinChaoReward = 25;
                gemReward = 10;
            
            }
            else if (myrank == 3)
            {
                coinChaoReward = 20;
                gemReward = 5;
            
            }
            else if (myrank < 11)
            {
                coinChaoReward = 15;
                gemReward = 2;
            
            }
            else if (myrank < 51)
            {
                coinChaoReward = 13;
                gemReward = 0;
            
            }
            else if (myrank < 101)
            {
                coinChaoReward = 11;
                gemReward = 0;
            
            }
            else if (myrank < 201)
            {
                coinChaoReward = 9;
                gemReward = 0;
            
            }
            else if (myrank < 501)
            {
                coinChaoReward = 7;
                gemReward = 0;
            
            }
            else if (myrank < 1001)
            {
                coinChaoReward = 5;
                gemReward = 0;
            
            }
            else
            {
                coinChaoReward = 3;
                gemReward = 0;
            
            }
            GameManager.totalCoinChao += coinChaoReward;
            GameManager.totalGem += gemReward;
        }
    }

    /// <summary>
    /// Refreshes the key and coin labels every frame, so changes made by the coroutines or by other
    /// screens show up right away.
    /// </summary>
    void Update()
    {

        SetText();
    }

    private void SetText()
    {
        TextKey.text = numberKey.ToString();

        TextCoinChao.text = GameManager.totalCoinChao.ToString();
    }
    /// <summary>
    /// Keeps at most one notice on screen by destroying the previous one. typeNoti 0 makes a toast
    /// placed 300 units above the centre, and any other value makes the full notice. type is passed
    /// to the notice unchanged.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti = 0)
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
        SetChild(Noti);
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
    /// <summary>
    /// Walks the whole transform tree depth-first and resizes every Image on an object named
    /// "imgMode" to its sprite's native size.
    /// </summary>
    void ChangeNativeSizeRecursively(Transform trans)
    {
        if (trans.name.Equals("imgMode"))
        {
            trans.GetComponent<Image>().SetNativeSize();
        }

        foreach (Transform tran in trans)
        {
            ChangeNativeSizeRecursively(tran);
        }
    }

    /// <summary>
    /// With no keys it shows a notice. With keys but an empty team it opens the hero picker at slot
    /// 0 instead of starting the battle.
    /// </summary>
    public void OnclickStart()
    {
        if (numberKey > 0)
        {
            if (checkNumberHeroBattle() == 0)
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                ShowLoading();
                StartCoroutine(PostBattleChaoGate());
            }
        }
        else
        {
            ShowNotifice(24, 0);
        }
    }

    /// <summary>
    /// Counts the team slots that hold a hero, which are the entries that are not -1.
    /// </summary>
    private int checkNumberHeroBattle()
    {
        int _count = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _count++;
            }
        }
        return _count;
    }

    /// <summary>
    /// Loads the hero-setup prefab on first use and caches it. Each click then instantiates a fresh
    /// copy and points it back at this controller and the shared parent.
    /// </summary>
    public void OnclickModify()
    {
        if (systemHero == null)
        {
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
        }
        GameObject go = Instantiate(systemHero);

        SystemHeroController SystemHero = go.GetComponent<SystemHeroController>();
        SystemHero._chaoGate = this;
        SystemHero.pointParent = pointParent;
        SetChild(go);
    }

    /// <summary>
    /// Places a popup under pointParent at scale 1 and centred, then activates it. The child must
    /// have a RectTransform.
    /// </summary>
    void SetChild(GameObject child)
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
    public void OnclickShop()
    {
        UIShop.SetActive(true);
    }
    /// <summary>
    /// Shows a spinner that GetTopRankEndless removes once the leaderboard arrives.
    /// </summary>
    public void OnclickRank()
    {
        ShowLoading();
        StartCoroutine(GetTopRankEndless());
    }
    public void OnclickCloseShopAndRank()
    {
        UIRank.SetActive(false);
        UIShop.SetActive(false);
        UIReward.SetActive(false);
    }
    /// <summary>
    /// Posts a claim only while the flag is 1, so pressing again after a claim does nothing.
    /// </summary>
    public void OnclickClaimReward()
    {
        if (isReward == 1)
        {
            ShowLoading();
            StartCoroutine(PostReward());
        }
    }
    public void OnclickViewReward()
    {
        UIReward.SetActive(true);
        SetTextRanking();
    }
    public void OnclickCloseViewReward()
    {
        UIReward.SetActive(false);
    }

    /// <summary>
    /// A rank of 0 means unranked. In that case both labels show "--" and the claim button is
    /// hidden.
    /// </summary>
    public void SetTextRanking()
    {
        if (yourRank != 0)
        {
            textMyRankingNow.text = yourRank.ToString();
            textRankReward.text = (rankReward).ToString();
        }
        else
        {
            textMyRankingNow.text = "--";
            textRankReward.text = "--";
            _btnClaim.SetActive(false);
        }
    }

    /// <summary>
    /// Asks the hero picker to recompute the team power and rebuild its hero boxes, for example
    /// after the formation has been changed elsewhere.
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

/// <summary>
/// Wraps the leaderboard array in an object, because JsonUtility cannot deserialize a top-level
/// JSON array.
/// </summary>
[System.Serializable]
public class TopRank
{
    public DataUserChaoGate[] topRank;
}

/// <summary>
/// Mirrors the server's player record. JsonUtility fills the fields by name, so they must match the
/// JSON keys exactly.
/// </summary>
[System.Serializable]
public class DataUserChaoGate
{
    public string userID;
    public string userName;
    public int goldKey;
    public int rankReward;
    public int isReward;
    public int isRefresh;
    public int roundClear;
    public int timeClear;
    public string formation;
    public string country;
    public string timeZone;
    public int isBlock;
    public DataUserChaoGate(string userID, string userName, int goldKey,int rankReward, int isReward,int isRefresh, int roundClear, int timeClear, string formation, string country, string timeZone, int isBlock)
    {
        this.userID = userID;
        this.userName = userName;
        this.goldKey = goldKey;
        this.rankReward = rankReward;
        this.isReward = isReward;
        this.isRefresh = isRefresh;
        this.roundClear = roundClear;
        this.timeClear = timeClear;
        this.formation = formation;
        this.country = country;
        this.timeZone = timeZone;
        this.isBlock = isBlock;
    }
}
