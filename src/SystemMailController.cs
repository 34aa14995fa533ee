/*
 * Shows an in-game mailbox: a scrolling list of mail buttons, a detail panel for the selected
 * mail, and claim or delete actions. Awake merges server mail, marked by type -1, into the static
 * local list. RefreshMail rebuilds the buttons from that list and selects one, and ShowDataMail
 * fills the detail panel and records _currentData, which GetRewardOrDelete then acts on. Local
 * mail is rewarded at once through GameManager, while server mail is first confirmed by a form
 * post in PostRewardServer and is marked rewarded only if that request returns no error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Serializable data for one mail; idReward and countReward are parallel arrays read by the same
/// index, and isRewarded is 0 until claimed and 1 after.
/// </summary>
[Serializable]
public class MailSystem
{
    public int id;
    public int type;
    public string _title;
    public string _time;
    public string _content;
    public int[] idReward;
    public int[] countReward;
    public int isRewarded;
    public MailSystem(int id, int type, string _title, string _time, string _content, int[] idReward, int[] countReward, int isRewarded)
    {
        this.id = id;
        this.type = type;
        this._title = _title;
        this._time = _time;
        this._content = _content;
        this.idReward = idReward;
        this.countReward = countReward;
        this.isRewarded = isRewarded;
    }
}
/// <summary>
/// Serializable wrapper around an array of mails.
/// </summary>
[Serializable]
public class ListMailSystem
{
    public MailSystem[] emailReward;
}
public class SystemMailController: MonoBehaviour
{
    public Text _txtTitle;
    public Material _grayMat;
    public GameObject _mailButton;
    public Text _content;
    public Image _received;
    public GameObject _rewardObject;
    public Transform _scrollMail;
    public Transform _posReward;
    public Text _txtGetReward;
    public List<MailSystem> listMailLocal = new List<MailSystem>();
    public List<GameObject> _listMailButton = new List<GameObject>();
    public Button _btnGetReward;
    public Button _btnGetAllReward;
    public Button _btnDel;
    /// <summary>
    /// Static, so the list outlives this component; Awake makes listMailLocal refer to this same
    /// list, so changes through either name affect both.
    /// </summary>
    public static List<MailSystem> listMail = new List<MailSystem>();
    public static List<MailSystem> listMailServer = new List<MailSystem>();
    public MailSystem _currentData;
    public GameObject _parentMail;
    public MainController _mainController;
    /// <summary>
    /// Set while a single server claim is in flight, so pressing the claim button again does not
    /// send a second post.
    /// </summary>
    private bool _claiming;
    private void Awake()
    {
        // Assigns the reference, not a copy.
        listMailLocal = listMail;
        for (int i = 0; i < listMailServer.Count; i++)
        {
            // Type -1 marks a mail as server mail; the check below uses this mark together with
            // id, so a later Awake does not add the same server mail twice.
            listMailServer[i].type = -1;
            MailSystem server = listMailServer[i];
            if (!listMailLocal.Exists(m => m.type == -1 && m.id == server.id))
            {
                listMailLocal.Add(server);
            }
        }
    }
    void OnEnable()
    {
        // Unity stops a component's coroutines when its object is disabled, so a claim cut off
        // mid-request would otherwise leave this flag stuck at true.
        _claiming = false;
        RefreshMail();
    } 
    void RefreshMail()
    {
        foreach (Transform item in _scrollMail)
        {
            Destroy(item.gameObject);
        }
        // Sorts by isRewarded descending: claimed mails (1) come first and unclaimed ones (0)
        // last.
        listMailLocal.Sort(delegate (MailSystem p1, MailSystem p2) {
            return p2.isRewarded.CompareTo(p1.isRewarded);
        });
        _listMailButton.Clear();
        // Buttons are built from the end of the list, so unclaimed mail sits at the top of the
        // scroll and _listMailButton[0] belongs to listMailLocal[Count - 1]. Example: isRewarded
        // values 0,1,0 sort to 1,0,0, and buttons are made for indices 2,1,0.
        for (int i = listMailLocal.Count - 1; i >= 0; i--)
        {
            GameObject ok = Instantiate(_mailButton, _scrollMail);
            ok.GetComponent<MailButton>()._dataMail = listMailLocal[i];
            ok.GetComponent<MailButton>().Refresh();
            ok.GetComponent<MailButton>()._systemMail = this;
            _listMailButton.Add(ok);
        }
        if (listMailLocal.Count > 0)
        {
            // Selects the top button, which the reversed loop pairs with the last list entry.
            ShowDataMail(listMailLocal[listMailLocal.Count - 1], _listMailButton[0]);
            _parentMail.SetActive(true);
        }
        else
        {
            _parentMail.SetActive(false);
        }
    }
    public void GetAllReward()
    {
        StartCoroutine(GetAllMailReward());
       
    }
    IEnumerator GetAllMailReward()
    {
        // Each server claim is awaited, so one request finishes before the next starts; local mail
        // is granted immediately.
        for (int i = 0; i < listMailLocal.Count; i++)
        {
            if (listMailLocal[i].isRewarded == 0)
            {
                if (listMailLocal[i].type == -1)
                {
                    yield return StartCoroutine(PostRewardServer(listMailLocal[i].id, i));
                }
                else
                {
                    GameManager.GetYourReward(listMailLocal[i].idReward, listMailLocal[i].countReward, transform.root);
                    listMailLocal[i].isRewarded = 1;
                }
            }
        }
        if (listMailLocal.Count > 0)
        {
            ShowDataMail(listMailLocal[listMailLocal.Count - 1], _listMailButton[0]);
            _parentMail.SetActive(true);
        }
        else
        {
            _parentMail.SetActive(false);
        }
        // Rebuilds the buttons so that claimed mails move to their sorted place.
        RefreshMail();
    }
    /// <summary>
    /// index is the mail's position in listMailLocal; it is read after the request returns in order
    /// to grant the rewards.
    /// </summary>
    IEnumerator PostRewardServer(int idMail, int index)
    {
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        WWWForm form = new WWWForm();
        form.AddField("POSTMailReward", "");
        form.AddField("userID", GameManager.userId);
        form.AddField("id", idMail);
        string uploadUrl = "https://game-server.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;
        if (loading != null)
        {
            Destroy(loading);
        }
        // On an error the mail keeps isRewarded 0, so it can be claimed again later.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error" + w.error);
            GameManager.ShowNotification(w.error, transform);
        }
        else
        {
            GameManager.GetYourReward(listMailLocal[index].idReward, listMailLocal[index].countReward, transform.root);
            listMailLocal[index].isRewarded = 1;
        }
    }
    IEnumerator ClaimServerMail(MailSystem data)
    {
        _claiming = true;
        yield return StartCoroutine(PostRewardServer(data.id, listMailLocal.IndexOf(data)));
        _claiming = false;
        // The panel is updated only if the request succeeded and the player still has this mail
        // selected; otherwise it is showing a different mail.
        if (data.isRewarded == 1 && _currentData == data)
        {
            _txtGetReward.text = ScriptLocalization.Get("UIText/txt_Mail_Delete");
            _received.gameObject.SetActive(true);
        }
    }
    public void CloseMail()
    {
        gameObject.SetActive(false);
        // Hides the mailbox, then updates the red notification point.
        _mainController.SetPointRedMailNotification();
    }
    public void ShowDataMail(MailSystem _data, GameObject _btnObj)
    {
        _content.text = _data._content;
        _txtTitle.text = _data._title;
        if (_data.isRewarded == 0)
        {
            _received.gameObject.SetActive(false);
        }
        else
        {
            _received.gameObject.SetActive(true);
        }
        foreach (Transform item in _posReward)
        {
            Destroy(item.gameObject);
        }
        // Each reward icon is loaded from a Resources prefab named after its item id and is given
        // the count at the same index.
        for (int i = 0; i < _data.idReward.Length; i++)
        {
            GameObject b = Instantiate(Resources.Load("_MaterialShow/icon" + _data.idReward[i]) as GameObject, _posReward);
            b.GetComponent<IconMaterial>().SetInfo(_data.idReward[i], _data.countReward[i], true);
        }

        // Highlights only the button that was passed in and unhighlights every other child of the
        // scroll.
        foreach (Transform item in _scrollMail)
        {
            if (item.gameObject == _btnObj)
            {
                item.GetComponent<MailButton>().ActiveMail();
            }
            else
            {
                item.GetComponent<MailButton>().DeActiveMail();
            }
        }
        _currentData = _data;
        if (_data.isRewarded == 0)
        {
            _txtGetReward.text = ScriptLocalization.Get("UIText/txt_Mail_Claim");
        }
        else
        {
            _txtGetReward.text = ScriptLocalization.Get("UIText/txt_Mail_Delete");
        }
    }
    /// <summary>
    /// Acts on the selected mail: an unclaimed mail is claimed and a claimed mail is deleted.
    /// </summary>
    public void GetRewardOrDelete()
    {
        if (_currentData.isRewarded == 0)
        {
            if (_currentData.type == -1)
            {
                if (!_claiming)
                {
                    StartCoroutine(ClaimServerMail(_currentData));
                }
            }
            else
            {
                GameManager.GetYourReward(_currentData.idReward, _currentData.countReward, transform.root);
                _currentData.isRewarded = 1;
                _txtGetReward.text = ScriptLocalization.Get("UIText/txt_Mail_Delete");
                _received.gameObject.SetActive(true);
            }
        }
        else
        {
            // Deletion removes the mail's button, its entry in listMailLocal, and its entry in the
            // static list for its kind.
            Destroy(_listMailButton[listMailLocal.IndexOf(_currentData)]);
            _listMailButton.RemoveAt(listMail.IndexOf(_currentData));
            listMailLocal.Remove(_currentData);
            // Server mail is also removed from listMailServer, so a later Awake does not add it
            // back.
            if (_currentData.type == -1)
            {
                listMailServer.Remove(_currentData);
            }
            else
            {
                listMail.Remove(_currentData);
            }
            if (listMailLocal.Count > 0)
            {
                ShowDataMail(listMailLocal[listMailLocal.Count - 1], _listMailButton[0]);
                _parentMail.SetActive(true);
            }

            else
            {
                _parentMail.SetActive(false);
            }
            RefreshMail();
        }
    }
}
