/*
 * Runs the login dialog. A Facebook or Google sign-in stores the account id in GameManager, then
 * the code asks the save-data server for that user. LoginWithFacebook reaches AuthCallback, while
 * LoginWithGoogle uses an inline callback. Both set GameManager.isLogin (2 for Facebook, 3 for
 * Google), may notify _main, and start UserLogin. UserLogin either closes the dialog or chains
 * into CreateUser, which posts the local game data. Each network step shows a Loading prefab under
 * the dialog and destroys it when the request ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using I2.Loc;

/// <summary>
/// Script này dùng cho dialog login
/// </summary>
public class LoginDialog : MonoBehaviour
{
    public GameObject _parent;
    public MainController _main;
    public GameObject _btnGG;
    public GameObject _btnGC;
    public GameObject _txtGC;
    public GameObject _txtGG;
    /// <summary>
    /// Only the value 1 makes a successful sign-in call _main.OnclickChaoGate before the server
    /// check. It is separate from the typeLogin parameters of the coroutines, which carry the
    /// account type.
    /// </summary>
    public int typeLogin; // 1 - main 

    /// <summary>
    /// Runs each time the dialog is enabled, so the Google button and text are shown and the other
    /// pair is hidden, whatever state was left before.
    /// </summary>
    public void OnEnable()
    {
        _btnGG.SetActive(true);
        _btnGC.SetActive(false);
        _txtGG.SetActive(true);
        _txtGC.SetActive(false);
    }

    public void CloseDialog()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Login bằng FB
    /// </summary>
    public void LoginWithFacebook()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, AuthCallback);
    }

    /// <summary>
    /// Login bằng Google
    /// </summary>
    public void LoginWithGoogle()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                GameManager.userGGId = Social.localUser.id;
                GameManager.userId = Social.localUser.id;
                Debug.Log("Login with Google");
                GameManager.isLogin = 3;
                if (typeLogin == 1)
                {
                    if (_main != null)
                    {
                        _main.OnclickChaoGate();
                    }
                }
                StartCoroutine(UserLogin(GameManager.userId, GameManager.isLogin));
            }
            else
            {
                GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
            }
        });
    }

    /// <summary>
    /// xử lý login FB
    /// </summary>
    /// <param name="result"></param>
    void AuthCallback(ILoginResult result)
    {
        // The result argument isn't read. Failure is judged only from FB.IsLoggedIn and the
        // current access token, so a cancelled login ends in the same notification.
        AccessToken aToken = AccessToken.CurrentAccessToken;
        if (!FB.IsLoggedIn || aToken == null)
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
            return;
        }
        GameManager.userFBId = aToken.UserId;
        GameManager.userId = GameManager.userFBId;
        Debug.Log("Login with Facebook");
        GameManager.isLogin = 2;
        if (typeLogin == 1)
        {
            if (_main != null)
            {
                _main.OnclickChaoGate();
            }
        }
        StartCoroutine(UserLogin(GameManager.userId, GameManager.isLogin));
    }

    /// <summary>
    /// Login vào server, dùng cho sau này khi người dùng đã login user FB,Google + chuyển sang máy khác có dữ liệu sẵn trên server.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="typeLogin"></param>
    IEnumerator UserLogin(string userID, int typeLogin)
    {
       
        // SetParent keeps the world transform, so position and scale are reset to centre the
        // overlay on the dialog. The overlay is destroyed at the end on every branch.
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        // The id is URL-escaped into a GET query, and the response body is only compared as text
        // below.
        string uploadUrl = "https://savedata.example/SaveDataUser.php?GetUserData&userID=" + WWW.EscapeURL(userID);
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
        }
        else
        {
            // A reply of exactly "0" means the server has no record. A default name user_<id> is
            // built, and the current local data, serialized to JSON, is sent through CreateUser;
            // for id 12345 the name is user_12345.
            if (w.text == "0")
            {
                GameManager.userName = "user_" + GameManager.userId;
                // Khi dữ liệu chưa có trên server thì tạo mới user và upload 
                StartCoroutine(CreateUser(GameManager.userId, GameManager.userName, string.Empty, Application.platform.ToString(), Application.version,
                    JsonUtility.ToJson(UserStandard.CreateUserInfo()),
                    JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
                    JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
                    JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
                     JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
                     JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
                     JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true), typeLogin));
            }
            else
            {
                // Any other reply is treated as an existing account unless it contains "error at".
                // Its content isn't loaded here.
                if (w.text.Contains("error at"))
                {
                    GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
                }
                else
                {
                    // Here typeLogin is the parameter, the account type passed in, not the field.
                    // Destroy takes effect after the frame, so the loading cleanup below still
                    // runs.
                    GameManager.isLogin = typeLogin;
                    GameManager.ShowNotification(ScriptLocalization.Get("Notification/loginSuccessful"), _parent.transform);
                    Destroy(gameObject);
                }

            }

        }
        Destroy(loading);
    }

    /// <summary>
    /// Tạo user mới trên server
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="userName"></param>
    /// <param name="email"></param>
    /// <param name="platform"></param>
    /// <param name="version"></param>
    /// <param name="standardData"></param>
    /// <param name="itemBags"></param>
    /// <param name="heroInfo"></param>
    /// <param name="missionSystem"></param>
    /// <param name="missionDaily"></param>
    /// <param name="itemRefresh"></param>
    /// <param name="newMonster"></param>
    /// <param name="typeLogin"></param>
    /// <returns></returns>
    IEnumerator CreateUser(string userID, string userName, string email, string platform, string version, string standardData, string itemBags, string heroInfo, string missionSystem, string missionDaily, string itemRefresh, string newMonster, int typeLogin)
    {
        // The posted id is replaced by the stored Google or Facebook id when isLogin matches that
        // TypeAccount value and the id isn't empty. Otherwise the userID argument is used.
        if (GameManager.isLogin == (int)TypeAccount.Gm500&& GameManager.userGGId != string.Empty )
        {
            userID = GameManager.userGGId;
        }
        else if (GameManager.isLogin == (int)TypeAccount.facebook500&& GameManager.userFBId!= string.Empty)
        {
            userID = GameManager.userFBId;
        }
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform.transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        WWWForm form = new WWWForm();
        // RegisterNewUser is sent with an empty value, and each data argument follows as its own
        // form field.
        form.AddField("RegisterNewUser", string.Empty);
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
        form.AddField("newMonster", newMonster);
        string uploadUrl = "https://savedata.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
        }
        else
        {
            // Only the reply "1" counts as success. Any other text is logged and shown as a
            // network problem, and the dialog stays open.
            if (w.text == "1")
            {
                GameManager.isLogin = typeLogin;
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/loginSuccessful"), _parent.transform);
                // After success, GameManager.userId is set to the same id that was posted, by the
                // same rule used at the start of this method.
                if (GameManager.isLogin == (int)TypeAccount.Gm500&& GameManager.userGGId!= string.Empty)
                {
                    GameManager.userId = GameManager.userGGId;
                }
                else if (GameManager.isLogin == (int)TypeAccount.facebook500 && GameManager.userFBId != string.Empty)
                {
                    GameManager.userId = GameManager.userFBId;
                }
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("Error" + w.text);
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
            }
        }
        Destroy(loading);
    }

}
