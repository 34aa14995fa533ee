/*
 * Drives a social-rewards dialog. On enable it slides two panels in and shows a collect or
 * collected state for a fanpage reward and a group reward, based on flags in GameManager. It also
 * pays rewards for sharing the app, inviting Facebook friends and redeeming a gift code. Share and
 * invite go through the Facebook SDK, and their callbacks read the result and update GameManager
 * counters and the stored friend list. Gift codes are posted to a server by a coroutine only for a
 * Google-signed, non-guest user; otherwise a login dialog is spawned as a child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DialogSocial : MonoBehaviour
{
    public Button _btnCollectFanpage, _btnCollectGroup;

    public Text _txtCollectFanpage, _txtCollectGroup;

    public Transform _panelFanpage, _panelGroup;

    /// <summary>
    /// Index 0 is shown while the reward is unclaimed and index 1 once it is claimed; every toggle
    /// in this class sets one true and the other false, so exactly one of each pair is active.
    /// </summary>
    public GameObject[] dialogPage, dialogGroup;

    public InputField _inputCode;

    /// <summary>
    /// Shown by CheckShare once the one-time share reward has been paid.
    /// </summary>
    public GameObject _txtTomorrow;

    public void OnEnable()
    {
        // Panels settle at x -350 and 350, with the group panel 0.3 s behind; CloseDialog parks
        // them at -1500 and 1500, so a later enable slides them back in from there.
        _panelFanpage.transform.DOLocalMoveX(-350, 0.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("UISFX", 1, null, 0, "openPaperScroll");
        _panelGroup.transform.DOLocalMoveX(350, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        // A flag of 0 means unclaimed; any other value shows the collected state.
        if (GameManager._collectFanpage == 0)
        {
            _txtCollectFanpage.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collect");
            dialogPage[0].SetActive(true);
            dialogPage[1].SetActive(false);
        }
        else
        {
            _txtCollectFanpage.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogPage[1].SetActive(true);
            dialogPage[0].SetActive(false);
        }

        if (GameManager._collectGroup == 0)
        {
            _txtCollectGroup.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collect");
            dialogGroup[0].SetActive(true);
            dialogGroup[1].SetActive(false);
        }
        else
        {
            _txtCollectGroup.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogGroup[1].SetActive(true);
            dialogGroup[0].SetActive(false);
        }

        // Syncs the share label with the shareCollected counter every time the dialog opens.
        CheckShare();
    }

    public void ShareApp()
    {
        // Sharing itself pays nothing; the reward is decided in HandleResultShare when the SDK
        // reports back.
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=com.example.legend.guardians"),
            callback: HandleResultShare);
    }

    private void CallFBLogin()
    {
        // A successful login continues straight to the invite request in HandleResultLogin, so
        // InviteFriends needs only one tap whether or not the user was logged in.
        FB.LogInWithReadPermissions(new List<string> {"public_profile", "email", "user_friends"}, HandleResultLogin);
    }

    protected void HandleResultLogin(IResult result)
    {
        if (result == null)
        {
            return;
        }

        // Errors and cancels end silently here; only a non-empty raw result goes on to the invite
        // request.
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            FB.AppRequest(
                message: I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebook"),
                title: string.Empty,
                callback: HandleResultInvite
            );
        }
    }

    public void InviteFriends()
    {
        if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
        else
        {
            FB.AppRequest(
                message: I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebook"),
                title: string.Empty,
                callback: HandleResultInvite
            );
        }
    }

    protected void HandleResultShare(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Unity" + result.RawResult);

            // Pays only while shareCollected is 0: one reward of index 1 with count 30, after
            // which the counter rises to 1 and later shares are logged but pay nothing.
            if (GameManager.shareCollected == 0)
            {
                int[] index = {1};
                int[] count = {30};
                GameManager.GetYourReward(index, count, transform.root);
                GameManager.shareCollected += 1;
                CheckShare();
            }
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    private void CheckShare()
    {
        if (GameManager.shareCollected == 0)
        {
            _txtTomorrow.SetActive(false);
        }
        else
        {
            _txtTomorrow.SetActive(true);
        }
    }

    protected void HandleResultInvite(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Unity" + result.RawResult);
            // The raw result is parsed into RawResult, whose "to" field holds the invited ids as
            // one comma-separated string.
            var dataResponse = JsonUtility.FromJson<RawResult>(result.RawResult);
            // Once 50 or more friends are stored, nothing further happens for an invite, not even
            // the notification.
            if (dataResponse != null && dataResponse.to != null && GameManager._listNewFriends.Count < 50)
            {
                string[] invitedIds = dataResponse.to.Split(',');

                var validInvitedIds = new List<string>();

                for (int i = 0; i < invitedIds.Length; i++)
                {
                    // Ids already in _listNewFriends are skipped, so inviting the same friend
                    // again earns nothing.
                    if (!GameManager._listNewFriends.Contains(invitedIds[i]))
                    {
                        validInvitedIds.Add(invitedIds[i]);
                    }
                }

                // The notice reports the number of new ids, which can be zero.
                GameManager.ShowNotification(
                    string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebookSuccess"),
                        validInvitedIds.Count),
                    transform.root);

                if (validInvitedIds.Count > 0)
                {
                    // The payout is capped by the free slots below 50: with 45 stored and 3 new, 3
                    // + 45 = 48 < 50 gives 3; with 45 stored and 8 new, 53 ≥ 50 gives 50 − 45 = 5;
                    // with 50 or more new, the starting value 50 − stored is kept.
                    int countFriend = 50 - GameManager._listNewFriends.Count;

                    if (validInvitedIds.Count < 50)
                    {
                        if (validInvitedIds.Count + GameManager._listNewFriends.Count < 50)
                        {
                            countFriend = validInvitedIds.Count;
                        }
                        else
                        {
                            countFriend = 50 - GameManager._listNewFriends.Count;
                        }
                    }

                    int[] index = {1};
                    int[] count = {countFriend};
                    GameManager.GetYourReward(index, count, transform.root);

                    // Every new id is stored, including any beyond the paid cap, so the count
                    // check above stops further payouts once the list reaches 50.
                    for (int i = 0; i < validInvitedIds.Count; i++)
                    {
                        GameManager._listNewFriends.Add(validInvitedIds[i]);
                    }
                }
            }
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    public void SubmitCode()
    {
        // Both the Google value and the Google-or-Facebook value qualify, but the user id must
        // also be non-empty and must not contain "guest".
        if (GameManager.isLogin == (int) eSign.Google || GameManager.isLogin == (int) eSign.GoogleOrFacebook)
        {
            if (GameManager.userId != string.Empty && !GameManager.userId.Contains("guest"))
            {
                StartCoroutine(SendCodeToServer(_inputCode.text));
                return;
            }
        }

        // Not signed in: a login dialog is created as a child of this dialog with typeLogin 0 and
        // a zeroed size and position, and a sign-in notice is shown.
        GameObject prefab =
            Instantiate(Resources.Load("_UI/Dialog/DialogLogin") as GameObject, transform);
        prefab.GetComponent<LoginDialog>()._parent = this.gameObject;
        prefab.GetComponent<LoginDialog>().typeLogin = 0;
        prefab.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        prefab.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        AdsVideoController.singleton.ShowNotifice(
            I2.Loc.ScriptLocalization.Get("Notification/required_Signin"),
            transform: transform);
    }

    /// <summary>
    /// Posts the code and user id as form fields; the reply is either a short status string or
    /// reward JSON, and the WWW object is disposed after either branch.
    /// </summary>
    IEnumerator SendCodeToServer(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("CheckGiftCode", "");
        form.AddField("Code", code);
        form.AddField("UserID", GameManager.userId);

        string uploadUrl = "https://giftcode.example/GiftCode.php";

        WWW w = new WWW(uploadUrl, form);
        yield return w;

        // Check for errors 
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            Debug.Log(w.text);
            // Status "0" is only logged, while "2" to "5" each show their own localized notice;
            // any other reply is parsed as GiftCode JSON.
            if (w.text == "0")
            {
                Debug.Log("Loi roi");
            }
            else if (w.text == "2")
            {
                AdsVideoController.singleton.ShowNotifice(
                    I2.Loc.ScriptLocalization.Get("Notification/GiftCodeIncorrect"),
                    transform: transform);
                Debug.Log("Code khong chinh xac");
            }
            else if (w.text == "3")
            {
                AdsVideoController.singleton.ShowNotifice(
                    I2.Loc.ScriptLocalization.Get("Notification/GiftCodeUsed"),
                    transform: transform);
                Debug.Log("Code da su dung");
            }
            else if (w.text == "4")
            {
                AdsVideoController.singleton.ShowNotifice(
                    I2.Loc.ScriptLocalization.Get("Notification/GiftCodeExpired"),
                    transform: transform);
                Debug.Log("Code da het han");
            }
            else if (w.text == "5")
            {
                AdsVideoController.singleton.ShowNotifice(
                    I2.Loc.ScriptLocalization.Get("Notification/GiftCodeYourUsed"),
                    transform: transform);
                Debug.Log("Ban da su dung code nay roi");
            }
            else
            {
                // On success the input is cleared and a reward popup is created under this dialog
                // with the returned item id and count.
                GiftCode dataResponse = JsonUtility.FromJson<GiftCode>(w.text);
                _inputCode.text = string.Empty;
                GameObject notifice = Instantiate(Resources.Load("NotificeRewardEvent")) as GameObject;
                notifice.GetComponent<NotificeRewardGeneral>().SetBonusMulti(dataResponse._id, dataResponse._count);
                notifice.transform.SetParent(transform);
                notifice.transform.localScale = Vector3.one;
                notifice.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
        }

        w.Dispose();
    }

    public void CollectFanpage()
    {
        // The page link is opened and 50 gems are added at once; setting the flag to 1 keeps this
        // from paying twice.
        if (GameManager._collectFanpage != 1)
        {
            Application.OpenURL("fb://page/100000000000001");
            // The gem total is read as int, increased and wrapped back into ObscuredInt.
            GameManager.totalGem = (ObscuredInt) ((int)GameManager.totalGem + 50);

            GameManager._collectFanpage = 1;
            _txtCollectFanpage.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogPage[1].SetActive(true);
            dialogPage[0].SetActive(false);
        }
    }

    public void CollectGroup()
    {
        if (GameManager._collectGroup != 1)
        {
            Application.OpenURL("fb://group/100000000000002");
            // Same flow as CollectFanpage, but the group pays 100 gems.
            GameManager.totalGem = (ObscuredInt) ((int) GameManager.totalGem + 100);

            GameManager._collectGroup = 1;
            _txtCollectGroup.text =
                I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogGroup[1].SetActive(true);
            dialogGroup[0].SetActive(false);
        }
    }

    /// <summary>
    /// Opens the same links as the collect methods without touching flags or gems.
    /// </summary>
    public void OpenFanpage()
    {
        Application.OpenURL("fb://page/100000000000001");
    }

    public void OpenGroup()
    {
        Application.OpenURL("fb://group/100000000000002");
    }

    public void CloseDialog()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closePaperScroll");
        _panelFanpage.transform.DOLocalMoveX(-1500, 0.5f).SetEase(Ease.InBack);
        // Deactivation waits for the group tween, which has the same 0.5 s length as the fanpage
        // tween, so both panels are off screen first.
        _panelGroup.transform.DOLocalMoveX(1500, 0.5f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); });
    }
}

/// <summary>
/// Shape used by JsonUtility for the invite response; field names must match the JSON keys, and
/// only "to" is read here.
/// </summary>
[Serializable]
public class RawResult
{
    public string to;

    public string request;

    public string callback_id;
}
