/*
 * Drives the player info panel. On start it fills in currency, team level and experience, cup
 * count, avatar, arena record and medal from static GameManager state, and it also runs the cloud
 * save and load flow. Upload or download first sets typeSaveLoad and opens a provider choice. The
 * Google or Facebook handlers then set typeAccount, sign in if needed and start UserLogin, which
 * fetches the server record for that ID. A missing record leads through name entry to CreateUser,
 * which registers local data and repeats UserLogin; a found record is cached and shown beside
 * local values, and Confirm then uploads the local snapshot or applies the server data and reloads
 * the Main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Reads and writes static player state on GameManager and DataController rather than keeping its
/// own copy; only the fetched server record and the two mode flags live on the instance.
/// </summary>
public class InfoCharacterController : MonoBehaviour
{
    public GameObject Board;
    public Text textCoin, textGem, textSoul, textEnergy, textExp, textLevelTeam, textCup;
    public Text _playerID, textWinCurrent, textLoseCurrent, textTotalWin, textTotalLose, textRanking;
    public InputField _playerName;
    public Text _playerNameTxt;
    public Image ClipExp, ImageAvatar, ImageMedal;
    public Image[] ImageStar;

    public MainController _Main;
    public SystemSkillTreeController _skillTree;
    public Text versionTxt;
    public GameObject _choiceDataServer, _notiSave, _confirmSave, starThua, starRank;
    public Text desNoticeLoadSave, desRedNoticeLoadSave, desConfirmLoadSave, desRedConfirmLoadSave, _desTypeNotice,
        _titleChoiceData, _txtBtnConFirmNotice, _txtBtnConFirm, textStarThua;

    public Text _levelLocal, _coinLocal, _diamondLocal, _nameLocal, _levelServer, _coinServer, _diamondServer,
        _nameServer;

    /// <summary>
    /// typeAccount: 0 means Facebook and 1 means Google; it is set by the choice handlers and read
    /// by UserLogin and Confirm to pick the ID and wording. typeSaveLoad: 0 is save (upload) and 1
    /// is load (download); it is set by UploadDataUser and DownloadDataUser.
    /// </summary>
    public int typeAccount = 0, typeSaveLoad = 0;
    /// <summary>
    /// Server record from the last successful UserLogin. Confirm's load path applies it only when
    /// both this and _userStandard were parsed; otherwise it shows a network notice.
    /// </summary>
    UserGetData userGetData = null;
    UserStandard _userStandard = null;
    public Sprite[] spriteMedal;
    public Sprite[] spriteStars;
    public GameObject[] btnGG_GC;
    public GameObject _btnFB, _btnGG;
    /// <summary>
    /// Prefab cache filled on the first avatar-change click, so later clicks skip Resources.Load.
    /// </summary>
    private GameObject _pickAvatar;

    void Start()
    {
        btnGG_GC[1].SetActive(true);
        btnGG_GC[0].SetActive(false);
        // Board starts at zero scale and pops to full size over half a second; OnclickClose
        // reverses this before destroying the panel.
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1f, .5f).SetEase(Ease.OutBack);
        // Each setter reads GameManager directly, so the panel reflects state at the moment it
        // opens. Apart from the public SetAvatar, these setters are private and run only here.
        SetText();
        CalculateCup();
        SetAvatar();
        SetTextRanking();
        SetMedalArena();
        // An empty userId means no account is bound, so a localized notice replaces the ID.
        if (GameManager.userId != string.Empty)
        {
            _playerID.text = "ID:" + GameManager.userId +string.Empty;
        }
        else
        {
            _playerID.text = ScriptLocalization.Get("UIText/txt_AUI_AccountNotBinding");
        }

        _playerName.text = GameManager.userName;
    }

    /// <summary>
    /// Instantiates a fresh picker on each click under _Main.pointMid and hands it this controller.
    /// _Main must be set here, unlike in SetAvatar, where it is null-checked.
    /// </summary>
    public void OnclickChangeAvatar()
    {
        if (_pickAvatar == null)
        {
            _pickAvatar = Resources.Load<GameObject>("SelectMap/PickAvatar");
        }

        GameObject _PickAvatar = Instantiate(_pickAvatar);
        _PickAvatar.GetComponent<PickAvatar>()._infoCha = GetComponent<InfoCharacterController>();
        _PickAvatar.transform.SetParent(_Main.pointMid);
        _PickAvatar.transform.localScale = Vector3.one;
        _PickAvatar.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Loads the sprite whose resource path ends in GameManager.idAvatar, e.g. id 3 gives
    /// ImageAvatar/ava3. It then asks the main screen and skill tree, when referenced, to refresh
    /// their own avatars so all three stay in step.
    /// </summary>
    public void SetAvatar()
    {
        Sprite _avatar = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        ImageAvatar.sprite = _avatar;
        ImageAvatar.SetNativeSize();
        if (_Main != null)
        {
            _Main.SetAvatar();
        }

        if (_skillTree != null)
        {
            _skillTree.SetAvatar();
        }
    }

    /// <summary>
    /// A rank of 0 is shown as two dashes rather than a number.
    /// </summary>
    private void SetTextRanking()
    {
        textWinCurrent.text = GameManager.countWinArena.ToString();
        textLoseCurrent.text = GameManager.countLoseArena.ToString();
        textTotalWin.text = GameManager.countTotalWinArena.ToString();
        textTotalLose.text = GameManager.countTotalLoseArena.ToString();
        textRanking.text = GameManager.rankArena == 0 ? "--" : GameManager.rankArena.ToString();
    }
    /// <summary>
    /// Splits the arena star total into a medal tier of 15 stars each and a position inside that
    /// tier. Totals of 105 and above cap at 104, and the excess is shown as a plain count instead
    /// of star icons: 110 gives tier 104/15 = 6 with 6 extra stars in textStarThua.
    /// </summary>
    private void SetMedalArena()
    {
        int countStarArena = (int)GameManager.countStarArena;
        int star_thua = 0;
        if(countStarArena>=105)
        {
            // 104 is the last value of tier 6 (90 to 104), so spriteMedal needs indices 0 to 6.
            star_thua = countStarArena - 104;
            countStarArena = 104;
        }
        // Example: 37 stars gives medal index 2 and in-tier index 7.
        int index_medal = countStarArena/15;
        int index_count_star = countStarArena %15;
        
        ImageMedal.sprite = spriteMedal[index_medal];
        ImageMedal.SetNativeSize();
        if (star_thua == 0)
        {
            starThua.SetActive(false);
            starRank.SetActive(true);
            // The 15 in-tier steps form three bands of five, each with its own lit sprite (0, 1,
            // 2) and sprite 3 as unlit. Within a band, index minus band start plus one stars light
            // up. Index 7 lies in the second band, so stars 0 to 2 use spriteStars[1] and the rest
            // use spriteStars[3]; index 0 already lights one star.
            if (index_count_star < 5)
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= index_count_star)
                    {
                        ImageStar[i].sprite = spriteStars[0];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];

                    }

                    ImageStar[i].SetNativeSize();
                }
            }
            else if (index_count_star < 10)
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= index_count_star - 5)
                    {
                        ImageStar[i].sprite = spriteStars[1];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];

                    }

                    ImageStar[i].SetNativeSize();
                }
            }
            else
            {
                for (int i = 0; i < ImageStar.Length; i++)
                {
                    if (i <= index_count_star - 10)
                    {
                        ImageStar[i].sprite = spriteStars[2];
                    }
                    else
                    {
                        ImageStar[i].sprite = spriteStars[3];
                    }

                    ImageStar[i].SetNativeSize();
                }
            }
        }
        else
        {
            starThua.SetActive(true);
            starRank.SetActive(false);
            textStarThua.text = star_thua.ToString();
        }
    }

    /// <summary>
    /// Counts every nonzero entry across the easy, hard and hell bonus arrays, walking by the easy
    /// array's length. Hard and hell reads are length-checked, so shorter arrays cause no error,
    /// but their entries past the easy length are not counted. Example: easy {1,0,2}, hard {3},
    /// empty hell gives 3, shown against a fixed 216.
    /// </summary>
    private void CalculateCup()
    {
        int number = 0;
        for (int i = 0; i < GameManager.bonusEasy.Length; i++)
        {
            if (GameManager.bonusEasy[i] != 0)
            {
                number++;
            }

            if (GameManager.bonusHard.Length > i && GameManager.bonusHard[i] != 0)
            {
                number++;
            }

            if (GameManager.bonusHell.Length > i && GameManager.bonusHell[i] != 0)
            {
                number++;
            }
        }

        textCup.text = number + "/216";
    }

    /// <summary>
    /// Amounts use German culture grouping, so 1234567 coins show as 1.234.567. Below level 70,
    /// experience is shown against maxExpLevelTeam[levelTeam - 1], so level 1 reads index 0 and
    /// levelTeam must be at least 1. From level 70 up, the bar is full and shows the localized max
    /// label.
    /// </summary>
    private void SetText()
    {
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
        textEnergy.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalEnergy);
        textLevelTeam.text = GameManager.levelTeam.ToString();
        if (GameManager.levelTeam < 70)
        {
            textExp.text = GameManager.expTeam + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            ClipExp.fillAmount = (GameManager.expTeam / GameManager.maxExpLevelTeam[GameManager.levelTeam - 1]);
        }
        else
        {
            textExp.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
            ClipExp.fillAmount = (1);
        }
    }

    /// <summary>
    /// Sets save mode and opens the provider choice. When signed in with Facebook (isLogin 2) the
    /// Google button is hidden, and with Google (isLogin 3) the Facebook button is hidden, so
    /// saving goes to the current account. Other isLogin values leave both buttons as they are.
    /// </summary>
    public void UploadDataUser()
    {
        typeSaveLoad = 0;
        if (GameManager.isLogin == 2)
        {
            _btnGG.SetActive(false);
        }
        else if (GameManager.isLogin == 3)
        {
            _btnFB.SetActive(false);
        }

        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteSaveGame");
    }

    /// <summary>
    /// Load mode leaves the provider buttons as they are and only changes the mode and title.
    /// </summary>
    public void DownloadDataUser()
    {
        typeSaveLoad = 1;
        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteLoadGame");
    }

    /// <summary>
    /// Plays the close sound and shrinks the board to 0.3 scale over a quarter second. The whole
    /// panel object is destroyed only when the tween completes.
    /// </summary>
    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closeDialog");
        Board.transform.DOScale(0.3f, .25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    /// <summary>
    /// Takes the text from _playerName rather than the name argument, so it stores whatever the
    /// field holds when called.
    /// </summary>
    public void ChangeName(string name)
    {
        GameManager.userName = _playerName.text;
    }

    /// <summary>
    /// Outside local test mode, the request is refused with a notice unless the app reports a store
    /// install by the expected installer and no cheat flag is set. The refusal returns before
    /// typeAccount changes. The same gate guards the Facebook choice and Confirm.
    /// </summary>
    public void ClickChoiceGoogleLoad()
    {
        if (TestGame.isLocalTest == false)
            if (Application.installMode != ApplicationInstallMode.Store ||
                Application.installerName != "com.android.vending" || DetectedCheatController._cheatData == 1)
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/pvp_Block_mod"), 0, 0,
                    _Main.pointMid);
                return;
            }

        // Reuses the cached Google ID when already signed in with Google and both IDs are known.
        // Otherwise it authenticates through Social; on success it records the ID as both userGGId
        // and userId with isLogin 3, then fetches the server record. Failure only shows a notice.
        typeAccount = 1;
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty && GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userGGId));
        }
        else
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    GameManager.userGGId = Social.localUser.id;
                    Debug.Log("Login with Google");
                    GameManager.isLogin = 3; // LOGIN VOI GOOGLE
                    GameManager.userId = GameManager.userGGId;
                    StartCoroutine(UserLogin(GameManager.userGGId));
                }
                else
                    GameManager.ShowNotification("Login Failed! Please check your connection and try again!",
                        transform);
            });
        }
    }

    /// <summary>
    /// Facebook counterpart of the Google choice: typeAccount 0, the cached ID when isLogin is 2,
    /// and otherwise a login requesting the three listed read permissions with AuthCallback as the
    /// continuation.
    /// </summary>
    public void ClickChoiceFacebookLoad()
    {
        if (TestGame.isLocalTest == false)
            if (Application.installMode != ApplicationInstallMode.Store ||
                Application.installerName != "com.android.vending" || DetectedCheatController._cheatData == 1)
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/pvp_Block_mod"), 0, 0,
                    _Main.pointMid);
                return;
            }

        typeAccount = 0;
        Debug.Log(GameManager.isLogin + " va " + GameManager.userFBId);
        if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty && GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userFBId));
        }
        else
        {
            FB.LogInWithReadPermissions(new List<string>() {"public_profile", "email", "user_friends"}, AuthCallback);
        }
    }

    /// <summary>
    /// Decides by FB.IsLoggedIn rather than by the result argument. On success it stores the access
    /// token's user ID as both userFBId and userId, marks isLogin 2 and starts UserLogin.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            GameManager.userFBId = aToken.UserId;
            Debug.Log("Login with Facebook");
            GameManager.isLogin = 2;
            GameManager.userId = GameManager.userFBId;
            _desTypeNotice.text = ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");
            StartCoroutine(UserLogin(GameManager.userFBId));
        }
        else
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!",
                transform);
        }
    }

    /// <summary>
    /// Second step after the comparison dialog: opens the confirm dialog with save or load wording
    /// chosen from typeSaveLoad. The action itself waits for Confirm.
    /// </summary>
    public void ConfirmNotice()
    {
        _confirmSave.SetActive(true);
        if (typeSaveLoad == 0)
        {
            _txtBtnConFirm.text = ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
            desConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_comfirmOverwriteServer");
            desRedConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_notificationOverwriteServer");
        }
        else
        {
            _txtBtnConFirm.text = ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
            desConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_comfirmLoadServer");
            desRedConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_notificationLoadServer");
        }
    }

    public void CloseChoiceDialog()
    {
        _choiceDataServer.SetActive(false);
    }

    public void CloseNoticeDialog()
    {
        _notiSave.SetActive(false);
    }

    public void CloseConfirmDialog()
    {
        _confirmSave.SetActive(false);
    }

    /// <summary>
    /// Save mode uploads the current local state under the ID of the provider chosen earlier. Load
    /// mode needs the record cached by UserLogin: it writes the standard data into the game and
    /// replaces name, ID and each DataController list with the server copies. It then clears mail
    /// and reloads the Main scene, so screens rebuild from the new data.
    /// </summary>
    public void Confirm()
    {
        if (TestGame.isLocalTest == false)
            if (Application.installMode != ApplicationInstallMode.Store ||
                Application.installerName != "com.android.vending" || DetectedCheatController._cheatData == 1)
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/pvp_Block_mod"), 0, 0,
                    _Main.pointMid);
                return;
            }

        if (typeSaveLoad == 0)
        {
            if (typeAccount == 0)
            {
                UpdateUserData(GameManager.userFBId);
            }
            else
                UpdateUserData(GameManager.userGGId);
        }
        else
        {
            if (userGetData != null && _userStandard != null)
            {
                GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
                loading.transform.SetParent(transform);
                loading.transform.localPosition = Vector3.zero;
                loading.transform.localScale = Vector3.one;
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/loadDataServerSuccess"),
                    transform);
                // All server values are applied before LoadScene so the new Main scene starts from
                // them.
                UserStandard.ParseUserData(_userStandard);
                GameManager.userName = userGetData.userName;
                GameManager.userId = userGetData.userID;
                // Each JSON array string from the server becomes a fresh list; the query only
                // copies its elements.
                DataController.ItemBags =
                    (from item in JsonHelper.FromJson<ItemController>(userGetData.itemBags) select item).ToList();
                DataController.ListHeroInfo = (from item in JsonHelper.FromJson<HeroInfo>(userGetData.heroInfo)
                    select item).ToList();
                DataController.ListMissionSystem =
                    (from item in JsonHelper.FromJson<MissionMain>(userGetData.missionSystem) select item).ToList();
                DataController.ListMissionDaily =
                    (from item in JsonHelper.FromJson<MissionMain>(userGetData.missionDaily) select item).ToList();
                DataController.ListItemRefresh =
                    (from item in JsonHelper.FromJson<ItemsRefresh>(userGetData.itemRefresh) select item).ToList();
                DataController.ListNewMonster =
                    (from item in JsonHelper.FromJson<int>(userGetData.newMonster) select item).ToList();
                DataController.ListSkinHeroes =
                    (from item in JsonHelper.FromJson<SkinHeroes>(userGetData.listSkinHeroes) select item).ToList();

                // Saves whose version string contains 1.0.0 or 1.0.1 also have talents reset on
                // the main screen, when one is referenced. The test is a substring match, so a
                // version such as 1.0.12 also contains 1.0.1 and matches.
                if (userGetData.version.Contains("1.0.1") || userGetData.version.Contains("1.0.0"))
                {
                    if (_Main != null)
                    {
                        _Main.ResetTalent();
                    }
                }

                Destroy(loading);
                SystemMailController.listMail.Clear();
                SceneManager.LoadScene("Main");
            }
            else
            {
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"),
                    transform);
            }
        }
    }

    /// <summary>
    /// Opens the name-entry prefab under _Main.pointMid with this controller attached. UserLogin
    /// uses it when the server has no record and the current name is empty or contains user_.
    /// </summary>
    void ShowEnterName()
    {
        GameObject newMail = Instantiate(Resources.Load("EnterName")) as GameObject;
        newMail.GetComponent<EnterNameChaoGate>()._InfoChar = this;
        newMail.transform.SetParent(_Main.pointMid);
        newMail.transform.localScale = Vector3.one;
        newMail.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        newMail.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Stores the chosen name and points userId at the signed-in provider's ID: Google for isLogin
    /// 3, Facebook for 2, otherwise unchanged. It then registers a new server record built from a
    /// full snapshot of local data, with email sent empty.
    /// </summary>
    public void AcceptName(string _userName)
    {
        GameManager.userName = _userName;
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
        {
            GameManager.userId = GameManager.userGGId;
        }
        else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
        {
            GameManager.userId = GameManager.userFBId;
        }

        StartCoroutine(CreateUser(GameManager.userId, GameManager.userName, "", Application.platform.ToString(),
            Application.version,
            JsonUtility.ToJson(UserStandard.CreateUserInfo()),
            JsonHelper.ToJson(ItemController.CreateList(DataController.ItemBags).ToArray(), true),
            JsonHelper.ToJson(HeroInfo.CreateList(DataController.ListHeroInfo).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionSystem).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionDaily).ToArray(), true),
            JsonHelper.ToJson(ItemsRefresh.CreateList(DataController.ListItemRefresh).ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionEvent).ToArray(), true),
            JsonUtility.ToJson(EventSpecial.CreateDataEvent()),
            JsonHelper.ToJson(SkinHeroes.CreateList(DataController.ListSkinHeroes).ToArray(), true)
            ));
    }

    /// <summary>
    /// Fetches the server record for userID with a GET query while a loading overlay is shown. The
    /// overlay is removed once the response is handled, whatever the outcome. A body of 0 means no
    /// record, so registration starts; a body containing error at is a server failure; anything
    /// else is parsed as UserGetData, whose standardData is itself JSON for UserStandard.
    /// </summary>
    IEnumerator UserLogin(string userID)
    {
        // An empty ID never reaches the server: it shows the network notice, and no overlay is
        // created.
        if (userID == string.Empty)
        {
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"),
                transform);
            yield break;
        }

        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        string uploadUrl = "https://savedata.example/SaveDataUser.php?GetUserData" + "&userID=" + WWW.EscapeURL(userID);
        WWW w = new WWW(uploadUrl);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error" + w.error.ToString());
            GameManager.ShowNotification(w.error, transform);
        }
        else
        {
            if (w.text == "0")
            {
                // A blank name or one containing user_ is treated as unset and asks the player for
                // a name; any other name is registered directly.
                if (GameManager.userName.Contains("user_") || GameManager.userName == string.Empty)
                {
                    ShowEnterName();
                }
                else
                {
                    AcceptName(GameManager.userName);
                }
            }
            else if (w.text.Contains("error at"))
            {
                Debug.Log("Login Failed" + w.text);
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"),
                    transform);
            }
            else
            {
                // Both parses are kept on the instance for Confirm's load path. The dialog then
                // shows local and server level, coins, gems and name side by side so the player
                // can choose.
                userGetData = JsonUtility.FromJson<UserGetData>(w.text);
                _userStandard = JsonUtility.FromJson<UserStandard>(userGetData.standardData);
                _notiSave.SetActive(true);
                // Save wording depends on the provider (typeAccount 0 for Facebook, 1 for Google);
                // load wording is the same for both.
                if (typeSaveLoad == 0)
                {
                    if (typeAccount == 0)
                    {
                        desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");
                    }
                    else
                    {
                        desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desGGSave");
                    }

                    desRedNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desServerSave");
                    _txtBtnConFirmNotice.text = ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
                }
                else
                {
                    desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desConfirmLoad");
                    _txtBtnConFirmNotice.text = ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
                }

                _levelLocal.text = "Lv:" + GameManager.levelTeam;
                _coinLocal.text = GameManager.totalCoin+string.Empty;
                _diamondLocal.text = GameManager.totalGem+string.Empty;
                _nameLocal.text = GameManager.userName + string.Empty;

                _levelServer.text = "Lv:" + _userStandard.levelTeam;
                _coinServer.text = _userStandard.totalCoin + string.Empty;
                _diamondServer.text = _userStandard.totalGem + string.Empty;
                _nameServer.text = userGetData.userName + string.Empty;
            }
        }

        Destroy(loading);
    }

    /// <summary>
    /// Serializes every tracked DataController list, plus a fresh UserStandard and special-event
    /// snapshot, and uploads them through UpdateUser under UserId. Argument order must match
    /// UpdateUser's parameters, since all of them are plain strings.
    /// </summary>
    public void UpdateUserData(string UserId)
    {
        UserStandard _userStandard = UserStandard.CreateUserInfo(); //Lưu đi tất
        StartCoroutine(UpdateUser(UserId, GameManager.userName, "", Application.platform.ToString(),
            Application.version,
            JsonUtility.ToJson(UserStandard.CreateUserInfo()),
            JsonHelper.ToJson(ItemController.CreateList(DataController.ItemBags).ToArray(), true),
            JsonHelper.ToJson(HeroInfo.CreateList(DataController.ListHeroInfo).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionSystem).ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionDaily).ToArray(), true),
            JsonHelper.ToJson(ItemsRefresh.CreateList(DataController.ListItemRefresh).ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true),
            JsonHelper.ToJson(MissionMain.CreateList(DataController.ListMissionEvent).ToArray(), true),
            JsonUtility.ToJson(EventSpecial.CreateDataEvent()),
            JsonHelper.ToJson(SkinHeroes.CreateList(DataController.ListSkinHeroes).ToArray(), true)
        ));
    }

    /// <summary>
    /// Posts the whole snapshot as form fields with a SetUserData marker. A reply of exactly 1 is
    /// treated as failure. Any other reply closes all three save dialogs, resyncs userId to the
    /// signed-in provider and reports success.
    /// </summary>
    public IEnumerator UpdateUser(string userID, string userName, string email, string platform, string version,
        string standardData,
        string itemBags, string heroInfo, string missionSystem,
        string missionDaily,
        string itemRefresh, string newMonster, string listMissionEvent, string eventSpecial, string listSkinHeroes,
        int isBlock = 0)
    {
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        // Large gem totals flag the account: more than 98000 at any level, or more than 9200 below
        // level 10. For example, 9300 gems at level 5 sets isBlock, but at level 12 it does not.
        // The flag is stored on GameManager as well as sent, and a caller's isBlock of 1 is kept
        // either way.
        if (GameManager.totalGem > 98000 || (GameManager.levelTeam < 10 && GameManager.totalGem > 9200))
        {
            isBlock = 1;
            GameManager.isBlock = 1;
        }

        WWWForm form = new WWWForm();
        form.AddField("SetUserData", "");
        Debug.Log("userID" + userID);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("listMissionEvent", listMissionEvent);
        form.AddField("newMonster", newMonster);
        form.AddField("isBlock", isBlock);
        form.AddField("eventSpecial", eventSpecial);
        form.AddField("listSkinHeroes", listSkinHeroes);
        string uploadUrl = "https://savedata.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error" + w.error.ToString());
            GameManager.ShowNotification(w.error, transform);
        }
        else
        {
            if (w.text.ToString() == "1")
            {
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"),
                    transform);
            }
            else
            {
                _choiceDataServer.SetActive(false);
                _notiSave.SetActive(false);
                _confirmSave.SetActive(false);
                if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
                {
                    GameManager.userId = GameManager.userGGId;
                }
                else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
                {
                    GameManager.userId = GameManager.userFBId;
                }

                GameManager.ShowNotification(ScriptLocalization.Get("Notification/saveDataServerSuccess"),
                    transform);
            }

            Debug.Log(w.text.ToString());
        }

        Destroy(loading);
    }

    /// <summary>
    /// Tween completion target for OnclickClose; removes the whole panel object, not just the
    /// board.
    /// </summary>
    void DestroyObject()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Registers a new record with a RegisterNewUser marker and no isBlock field. The userID
    /// argument is replaced by the signed-in provider's ID when one applies. Here a reply of 1
    /// means success and starts UserLogin again, so the stored record is fetched and compared;
    /// other replies are only logged.
    /// </summary>
    IEnumerator CreateUser(string userID, string userName, string email, string platform, string version,
        string standardData,
        string itemBags, string heroInfo, string missionSystem,
        string missionDaily,
        string itemRefresh, string newMonster, string listMissionEvent, string eventSpecial, string listSkinHeroes)
    {
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
        {
            userID = GameManager.userGGId;
        }
        else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
        {
            userID = GameManager.userFBId;
        }

        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        WWWForm form = new WWWForm();
        form.AddField("RegisterNewUser", "");
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("listMissionEvent", listMissionEvent);
        form.AddField("newMonster", newMonster);
        form.AddField("eventSpecial", eventSpecial);
        form.AddField("listSkinHeroes", listSkinHeroes);
        string uploadUrl = "https://savedata.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error" + w.error.ToString());
            GameManager.ShowNotification(w.error, transform);
        }
        else
        {
            if (w.text.ToString() == "1")
            {
                if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
                {
                    StartCoroutine(UserLogin(GameManager.userGGId));
                }
                else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
                {
                    StartCoroutine(UserLogin(GameManager.userFBId));
                }
            }
            else
            {
                Debug.Log("Error" + w.text.ToString());
            }
        }

        Destroy(loading);
    }
}
