/*
 * Drives a hero's comment board with a "Hot" and a "New" tab, paged comment lists fetched from a
 * web backend, and a full-view panel used both to read one comment and to write or edit the
 * player's own. RefreshCommentList clears the board, then GetListComment loads the player's own
 * comment first (signed-in users only), and after that the current tab's page of public comments.
 * Pulling the list past its bottom and releasing raises the page offset and appends the next ten
 * entries. Likes and dislikes are queued in static lists and posted by SendDataCommentServer
 * before each tab switch, hero change or refresh; on success they are merged into the GameManager
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommentListController : MonoBehaviour, IDropHandler
{
        // Pull for Load More
        private const float PULL_VALUE = 0.05f;
        public Text BottomLabel;
        /// <summary>
        /// Set by OnMaxScroll only while the list is dragged past the release threshold; OnDrop
        /// reads it and then clears it.
        /// </summary>
        private bool _isCanLoadDown;
        private RectTransform _content;

        [Header("PopUp BlackBoard List Comments")]
        public GameObject boardFullComment;
        public GameObject ObjComment;
        public SystemHeroController _systemHero;
        public GameObject _scrollHot, _scrollNew;

        public Transform pointParent, pointParentNew;
        // Hot(0) or New(1) comment
        public int typeHotNew;

        [Header("PopUp BlackBoard Show Full")]
        public static int typeLocal;
        public Material _Gray;
        public Image[] imageHotNew;

        public Sprite[] SpriteBtn;
        public Text contentFull, userNameFull, levelFull, txtLikeFull, txtDisLikeFull, txtTimeFull;
        public Image _avatarFull;
        public Sprite[] _spriteAvatar;

        public string idHr;

        public List<CommentHero> _listCommentHero = new List<CommentHero>();
        public List<CommentHero> _listCommentHeroNew = new List<CommentHero>();

        public InputField _contentInputField;
        public Image _btnLike, _btnDisLike;
        public Button _btnSendComment, _btnEditComment;
        public Sprite[] btnSprite;
        public Text _myCommentRemaining;

        // Store a copy of id comment
        public int idCommentShow;
        /// <summary>
        /// _myCommentHero is the player's own comment from the server; _myCommentHeroShowFull is
        /// whichever comment the full panel is showing, or null for a new one.
        /// </summary>
        public CommentHero _myCommentHero, _myCommentHeroShowFull;
        // Instance of My Comment
        public GameObject _myCommentHeroIns;

        /// <summary>
        /// Paging offsets for the Hot and New tabs; each step adds 10, and the first page starts at
        /// 0.
        /// </summary>
        private int lengHotItem, lengNewItem;
        private const string _fmt = "yyyy-MM-dd HH:mm";
        /// <summary>
        /// Copies the confirmed likes and dislikes into the local lists that drive the like
        /// buttons. It then resets the board and state for heroID and starts loading again. Each
        /// call adds the GameManager entries again; SendDataCommentServer empties the local lists
        /// after a successful post, so that the next refresh copies them again.
        /// </summary>
        public void RefreshCommentList(string heroID)
        {
            foreach (var like in GameManager._listLikeComment)
            {
                _listLikeComment.Add(like);
            }
            foreach (var dislike in GameManager._listDislikeComment)
            {
                _listDislikeComment.Add(dislike);
            }
            DeleteChild();
            idHr = heroID;
            CloseFullBoard();
            _listCommentHero.Clear();
            _listCommentHeroNew.Clear();
            _myCommentHero = null;
            _myCommentHeroShowFull = null;
            _myCommentHeroIns = null;
            StartCoroutine(GetListComment());
        }
        /// <summary>
        /// Sends pending comment data through the scene's SaveGameController, when one exists, as
        /// the board closes.
        /// </summary>
        void OnDisable()
        {
            if (FindObjectOfType<SaveGameController>() != null)
                FindObjectOfType<SaveGameController>().SendCommentData(_systemHero.transform);
        }
        /// <summary>
        /// Guests, and users with an empty id, have no comment of their own, so they go straight to
        /// the public list. Signed-in users fetch their own comment first, and that call then
        /// chains to the public list.
        /// </summary>
        IEnumerator GetListComment()
        {
            if (GameManager.userId.Contains("guest") || GameManager.userId == string.Empty)
            {
                yield return StartCoroutine(GetCommentThisHero(idHr));
            }
            else
            {
                yield return StartCoroutine(GetMyCommentInThisHero(idHr, GameManager.userId));
            }
        }

        /// <summary>
        /// Asks the backend for this user's comment on the hero. A reply of "0" shows a network
        /// notice and loads nothing more. A reply of "-1" means the user has no comment, so only
        /// the public list is loaded. Any other reply is parsed as a CommentHero, placed at the top
        /// of the list, and then followed by the public list.
        /// </summary>
        IEnumerator GetMyCommentInThisHero(string heroID, string userID)
        {
            DeleteChild();
            // A loading overlay stays centred on the board until the request finishes.
            GameObject loading = Instantiate((GameObject)Resources.Load("Loading")) as GameObject;
            loading.transform.SetParent(this.transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;

            string uploadUrl = "https://game-backend.example/HeroComment.php?GetCommentHeroUserID=1&&heroID=" + heroID + "&&userID=" + userID;
            WWW w = new WWW(uploadUrl);
            yield return w;
            Destroy(loading);
            if (w.error != null)
            {
                Debug.Log("Error : " + w.error);
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
            }
            else
            {
                if (w.text == "0")
                {
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
                }
                else if (w.text == "-1")
                {
                    StartCoroutine(GetCommentThisHero(idHr));
                }
                else
                {
                    _myCommentHero = JsonUtility.FromJson<CommentHero>(w.text);
                    // InstanceComment sees that this is _myCommentHero, records the instance and
                    // moves it to the top of the list.
                    InstanceComment(_myCommentHero, false);
                    StartCoroutine(GetCommentThisHero(idHr));
                }
            }
        }

        /// <summary>
        /// Fetches one page of ten comments for the current tab, appends them to that tab's list,
        /// and creates rows only for entries at or after the current offset. Example: with
        /// lengHotItem 10 the request asks for positions 10 to 19, and rows are built for list
        /// indices 10 and up, so the earlier entries are not duplicated.
        /// </summary>
        IEnumerator GetCommentThisHero(string heroID)
        {
            GameObject loading = Instantiate((GameObject)Resources.Load("Loading")) as GameObject;
            loading.transform.SetParent(this.transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;

            string uploadUrl = "https://game-backend.example/HeroComment.php?GetTopCommentWorld=1&&heroID=" + heroID + "&&min=" + lengHotItem + "&&max=" + (lengHotItem + 9);
            // The New tab uses a different query with its own offset; the Hot tab is the default.
            if (typeHotNew != 0)
            {
                uploadUrl = "https://game-backend.example/HeroComment.php?GetLastestCommentWorld=1&&heroID=" + heroID + "&&min=" + lengNewItem + "&&max=" + (lengNewItem + 9);
            }
            WWW w = new WWW(uploadUrl);
            yield return w;
            Destroy(loading);
            if (w.error != null)
            {
                Debug.Log(w.error);
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
            }
            else
            {
                // The reply must be JSON with a "topComment" array matching TopCommentHero.
                TopCommentHero _top = JsonUtility.FromJson<TopCommentHero>(w.text);
                for (int i = 0; i < _top.topComment.Length; i++)
                {
                    if (typeHotNew == 0)
                    {
                        _listCommentHero.Add(_top.topComment[i]);
                    }
                    else
                    {
                        _listCommentHeroNew.Add(_top.topComment[i]);
                    }
                }
            }
            // The row loops below also run after a failed request, over whatever the list already
            // holds from the current offset on.
            int indexHot = 0;
            if (typeHotNew == 0)
            {
                for (int i = 0; i < _listCommentHero.Count; i++)
                {
                    // Entries before lengHotItem already have rows from earlier pages.
                    if (i >= lengHotItem)
                    {
                        // The player's own comment is left out here because GetMyCommentInThisHero
                        // already placed it at the top.
                        if (_listCommentHero[i].userID != GameManager.userId)
                        {
                            // indexHot grows on every list position, including skipped ones. So
                            // only positions 0 to 2 get the hot label, and those are reached only
                            // while lengHotItem is 0.
                            if (typeHotNew == 0 && indexHot < 3)
                            {
                                InstanceComment(_listCommentHero[i], true);
                            }
                            else
                            {
                                InstanceComment(_listCommentHero[i], false);
                            }
                        }
                    }
                    indexHot++;
                }
            }
            else
            {
                for (int i = 0; i < _listCommentHeroNew.Count; i++)
                {
                    if (i >= lengNewItem)
                    {
                        if (_listCommentHeroNew[i].userID != GameManager.userId)
                        {
                            InstanceComment(_listCommentHeroNew[i], false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches the full panel between edit mode (send and edit buttons, character counter and
        /// an editable field) and read-only mode (upload time shown, field locked). In read-only
        /// mode the avatar is set to the player's own; ShowFullComment then overwrites it with the
        /// shown comment's avatar.
        /// </summary>
        private void CheckCreateComment(bool isCreateComment)
        {
            if (isCreateComment)
            {
                _btnSendComment.gameObject.SetActive(true);
                _btnEditComment.gameObject.SetActive(true);
                _myCommentRemaining.gameObject.SetActive(true);

                txtTimeFull.gameObject.SetActive(false);
                _contentInputField.interactable = true;
                // Turning the field's raycast target off along with interactable stops taps on it
                // from reaching the input field.
                _contentInputField.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                _btnSendComment.gameObject.SetActive(false);
                _btnEditComment.gameObject.SetActive(false);
                _myCommentRemaining.gameObject.SetActive(false);

                txtTimeFull.gameObject.SetActive(true);
                _avatarFull.sprite = _spriteAvatar[(int)GameManager.idAvatar];
                _contentInputField.interactable = false;
                _contentInputField.GetComponent<Image>().raycastTarget = false;
            }
            MyCommentRemaining();

        }

        public void MyCommentRemaining()
        {
            // The counter is 1000 minus the current text length. Example: 250 characters shows
            // 750.
            _myCommentRemaining.text = I2.Loc.ScriptLocalization.Get("UIText/txt_CharacterRemaining") + ": " + (1000 - _contentInputField.text.Length);
        }

        /// <summary>
        /// Resets only the current tab's paging offset, but destroys the rows under both tab
        /// parents.
        /// </summary>
        private void DeleteChild()
        {
            if (typeHotNew == 0)
            {
                lengHotItem = 0;
            }
            else
            {
                lengNewItem = 0;
            }

            foreach (Transform child in pointParent)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in pointParentNew)
            {
                Destroy(child.gameObject);
            }

        }

        /// <summary>
        /// Creates one row under the current tab's parent and hands it the comment and this
        /// controller before SetData fills it.
        /// </summary>
        private void InstanceComment(CommentHero _commentHero, bool isHot)
        {
            GameObject _ins = Instantiate(ObjComment, (typeHotNew == 0) ? pointParent : pointParentNew);
            _ins.GetComponent<CommentController>()._commentHero = _commentHero;
            _ins.GetComponent<CommentController>()._listComment = this;
            _ins.GetComponent<CommentController>().SetData();
            if (isHot)
            {
                _ins.GetComponent<CommentController>()._labelHot.SetActive(true);
            }
            _ins.transform.localScale = Vector3.one;
            // A reference check, so only the exact object held in _myCommentHero counts as the
            // player's own row. That row is remembered and moved first in the list.
            if (_commentHero == _myCommentHero)
            {
                _myCommentHeroIns = _ins;
                _ins.transform.SetAsFirstSibling();
            }

        }

        public void CloseFullBoard()
        {
            boardFullComment.SetActive(false);
            // Clears the highlight only on rows of the current tab.
            foreach (Transform child in (typeHotNew == 0) ? pointParent : pointParentNew)
            {
                child.GetComponent<CommentController>().SetShowFull(false);
            }
        }

        public void OnclickReturnComment()
        {
            _systemHero.AfterReturn();
        }

        public void OnclickEditComment()
        {
            _contentInputField.Select();
            _contentInputField.ActivateInputField();
        }

        /// <summary>
        /// Called with the scroll position. Example: y = -0.07 shows the "pull" label and leaves
        /// loading disarmed; y = -0.12 shows the "release" label and arms loading. Any y of -0.05
        /// or above hides the label.
        /// </summary>
        public void OnMaxScroll(Vector2 valueScroll)
        {
            _isCanLoadDown = false;
            float value = 0;

            value = valueScroll.y;
            if (value < -PULL_VALUE)
            {
                BottomLabel.gameObject.SetActive(true);
                BottomLabel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_labelPull");
                if (value < -0.1f)
                {
                    BottomLabel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_labelRelease");
                    _isCanLoadDown = true;
                }
            }
            else
            {
                BottomLabel.gameObject.SetActive(false);
            }


        }

        /// <summary>
        /// Loads the next page only if the release threshold was reached during the drag, then
        /// disarms so that one drag loads at most one page.
        /// </summary>
        public void OnDrop(PointerEventData eventData)
        {
            if (_isCanLoadDown)
            {
                LoadMoreData();
            }
            _isCanLoadDown = false;

        }

        /// <summary>
        /// Moves the current tab's offset forward by one page of 10 and fetches it. Rows already
        /// shown stay in place.
        /// </summary>
        private void LoadMoreData()
        {
            if (typeHotNew == 0)
            {
                lengHotItem += 10;
            }
            else
            {
                lengNewItem += 10;
            }
            StartCoroutine(GetCommentThisHero(idHr));
        }

        public void OnclickWriteComment()
        {
            // idHr must parse as an integer index into GameManager.levelHero. Writing is allowed
            // only when that hero's level is above zero.
            if ((int)GameManager.levelHero[int.Parse(idHr)] > 0)
            {
                // Guests get a login dialog, sized to fill the board, plus a sign-in notice.
                if (GameManager.userId.Contains("guest") || GameManager.userId == string.Empty)
                {
                    GameObject _dialog = Instantiate((GameObject)Resources.Load("_UI/Dialog/DialogLogin"), transform) as GameObject;
                    _dialog.GetComponent<LoginDialog>()._parent = gameObject;
                    _dialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                    _dialog.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/required_Signin"), 0, 0, transform);
                    return;
                }
                // Names shorter than 3 characters, or containing "user_", send the player to the
                // name entry dialog first.
                if (GameManager.userName.Length < 3 || GameManager.userName == string.Empty || GameManager.userName.Contains("user_"))
                {
                    ShowEnterName();
                    return;
                }

                // Opens the player's existing comment for editing, or a blank one if there is
                // none.
                if (_myCommentHero != null)
                {
                    ShowFullComment(_myCommentHero, true);
                }
                else
                {
                    ShowFullComment(null, true);
                }
                _btnSendComment.gameObject.SetActive(true);
                _btnEditComment.gameObject.SetActive(true);


            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_UnlockHeroes"), 0, 0, transform);
            }

        }

        public void ShowEnterName()
        {
            GameObject _dialog = Instantiate((GameObject)Resources.Load("EnterName")) as GameObject;
            // The name dialog is given the ChaoGateController on this same GameObject.
            _dialog.GetComponent<EnterNameChaoGate>()._chaoGate = GetComponent<ChaoGateController>();
            _dialog.transform.SetParent(transform);
            _dialog.transform.localPosition = Vector3.zero;
            _dialog.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Switches to the Hot tab at its first page. SaveDataComment then posts pending votes and,
        /// after the post completes, refreshes the list.
        /// </summary>
        public void OnclickHotComment()
        {
            SetImageBtn(0);
            typeHotNew = 0;
            lengHotItem = 0;
            _scrollHot.SetActive(true);
            _scrollNew.SetActive(false);
            DeleteChild();
            SaveDataComment();

        }

        /// <summary>
        /// Unlike the tab handlers, this resets to the Hot tab without deleting rows first;
        /// RefreshCommentList clears them after the save completes.
        /// </summary>
        public void ChangeHero(int _idHr)
        {
            SetImageBtn(0);
            typeHotNew = 0;
            lengHotItem = 0;
            _scrollHot.SetActive(true);
            _scrollNew.SetActive(false);
            StartCoroutine(ChangeLocalHero(_idHr));
        }

        IEnumerator ChangeLocalHero(int _idHr)
        {
            // Hero ids are kept as strings; the int is converted by string concatenation.
            idHr = _idHr + string.Empty;
            yield return StartCoroutine(SaveData());
            SetImageBtn(0);
        }

        public void SaveDataComment()
        {
            StartCoroutine(SaveData());
        }

        /// <summary>
        /// Posts pending like and dislike changes first and then refreshes, so the reloaded counts
        /// and button states include the player's latest votes. The refresh runs whether or not the
        /// post succeeded.
        /// </summary>
        IEnumerator SaveData()
        {
            yield return StartCoroutine(SendDataCommentServer(transform));
            RefreshCommentList(idHr);
        }

        public void OnclickNewComment()
        {
            SetImageBtn(1);
            lengNewItem = 0;
            typeHotNew = 1;
            _scrollHot.SetActive(false);
            _scrollNew.SetActive(true);
            DeleteChild();
            SaveDataComment();
        }

        /// <summary>
        /// The player's own row existing means a comment exists on the server, so it is updated by
        /// id; otherwise a new one is created with the system language.
        /// </summary>
        public void SendComment()
        {

            if (_myCommentHeroIns != null)
            {
                if (idCommentShow != 0 && idCommentShow != -1)
                {
                    StartCoroutine(UpdateMyComment(idCommentShow, GameManager.userId, GameManager.userName, (int)GameManager.levelTeam, GameManager.idAvatar + string.Empty, contentFull.text));
                }
            }
            else
            {
                StartCoroutine(CreateMyComment(idHr, GameManager.userId, GameManager.userName, (int)GameManager.levelTeam, GameManager.idAvatar + string.Empty, contentFull.text, Application.systemLanguage.ToString()));
            }
        }

        /// <summary>
        /// Posts a new comment as a form. A reply of exactly "1" means success and triggers a full
        /// refresh, which loads the new comment as the player's own. Any other reply, or a network
        /// error, shows the failure notice.
        /// </summary>
        IEnumerator CreateMyComment(string heroID, string userID, string userName, int userLevel, string avatarID, string content, string language)
        {
            GameObject loading = Instantiate((GameObject)Resources.Load("Loading")) as GameObject;
            loading.transform.SetParent(this.transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;

            WWWForm form = new WWWForm();
            form.AddField("CreateNewComment", string.Empty);
            form.AddField("heroID", heroID);
            form.AddField("userID", userID);
            form.AddField("userName", userName);
            form.AddField("userLevel", userLevel);
            form.AddField("avatarID", avatarID);
            form.AddField("content", content);
            form.AddField("language", language);

            string uploadUrl = "https://game-backend.example/HeroComment.php";
            WWW w = new WWW(uploadUrl, form);
            yield return w;
            Destroy(loading);
            if (w.error != null)
            {
                Debug.Log(w.error);
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentFailed"), 0, 0, transform);

            }
            else
            {
                if (w.text == "1")
                {
                    RefreshCommentList(idHr);
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentSuccess"), 0, 0, transform);
                }
                else
                {
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentFailed"), 0, 0, transform);
                }
            }
        }

        /// <summary>
        /// Same flow as CreateMyComment, but the comment is addressed by id and no hero or language
        /// is sent.
        /// </summary>
        IEnumerator UpdateMyComment(int idComment, string userID, string userName, int userLevel, string avatarID, string content)
        {
            GameObject loading = Instantiate((GameObject)Resources.Load("Loading")) as GameObject;
            loading.transform.SetParent(this.transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;

            WWWForm form = new WWWForm();
            form.AddField("UpdateComment", string.Empty);
            form.AddField("idComment", idComment);
            form.AddField("userID", userID);
            form.AddField("userName", userName);
            form.AddField("userLevel", userLevel);
            form.AddField("avatarID", avatarID);
            form.AddField("content", content);

            string uploadUrl = "https://game-backend.example/HeroComment.php";
            WWW w = new WWW(uploadUrl, form);
            yield return w;
            Destroy(loading);
            if (w.error != null)
            {
                Debug.Log(w.error);
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentFailed"), 0, 0, transform);

            }
            else
            {
                if (w.text == "1")
                {
                    RefreshCommentList(idHr);
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentSuccess"), 0, 0, transform);
                }
                else
                {
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/sendCommentFailed"), 0, 0, transform);
                }
            }
        }

        /// <summary>
        /// Fills the full panel from _myCommentHeroShowFull. Each like or dislike button shows
        /// btnSprite[0] when the comment's id is in the matching local list, and btnSprite[1]
        /// otherwise. With no comment, both buttons show btnSprite[1].
        /// </summary>
        public void RefreshShowFull()
        {
            if (_myCommentHeroShowFull != null)
            {
                _contentInputField.text = _myCommentHeroShowFull.content;
                userNameFull.text = _myCommentHeroShowFull.userName;
                levelFull.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + _myCommentHeroShowFull.userLevel;
                txtLikeFull.text = _myCommentHeroShowFull.likeCount + string.Empty;
                txtDisLikeFull.text = _myCommentHeroShowFull.dislikeCount + string.Empty;
                txtTimeFull.text = _myCommentHeroShowFull.timeUpload;
                // avatarID must be a valid index into _spriteAvatar.
                _avatarFull.sprite = _spriteAvatar[_myCommentHeroShowFull.avatarID];
                if (_listDislikeComment.Contains(_myCommentHeroShowFull.id))
                {
                    _btnDisLike.sprite = btnSprite[0];
                }
                else
                {
                    _btnDisLike.sprite = btnSprite[1];
                }

                if (_listLikeComment.Contains(_myCommentHeroShowFull.id))
                {
                    _btnLike.sprite = btnSprite[0];
                }
                else
                {
                    _btnLike.sprite = btnSprite[1];
                }
                MyCommentRemaining();
            }
            else
            {
                _btnDisLike.sprite = btnSprite[1];
                _btnLike.sprite = btnSprite[1];
            }
        }

        /// <summary>
        /// CheckCreateComment runs first, so the fields filled after it win. A null comment, or one
        /// with an empty userID, opens a blank template with the player's name, level and avatar
        /// and an id of -1.
        /// </summary>
        public void ShowFullComment(CommentHero _commentHero, bool isCreate)
        {
            CheckCreateComment(isCreate);

            if (_commentHero != null && _commentHero.userID != string.Empty)
            {
                idCommentShow = _commentHero.id;
                _contentInputField.text = _commentHero.content;
                userNameFull.text = _commentHero.userName;
                levelFull.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + _commentHero.userLevel;
                txtLikeFull.text = _commentHero.likeCount + string.Empty;
                txtDisLikeFull.text = _commentHero.dislikeCount + string.Empty;
                txtTimeFull.text = _commentHero.timeUpload;
                _avatarFull.sprite = _spriteAvatar[_commentHero.avatarID];

            }
            else
            {
                idCommentShow = -1;
                _contentInputField.text = string.Empty;
                userNameFull.text = GameManager.userName;
                levelFull.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam;
                txtLikeFull.text = "0";
                txtDisLikeFull.text = "0";
                txtTimeFull.text = string.Empty;
                _avatarFull.sprite = _spriteAvatar[(int)GameManager.idAvatar];
            }

            // Highlights the row whose comment id matches the shown comment and clears the others;
            // a null comment clears every row.
            foreach (Transform child in (typeHotNew == 0) ? pointParent : pointParentNew)
            {
                if (_commentHero != null && child.GetComponent<CommentController>()._commentHero.id == _commentHero.id)
                {
                    child.GetComponent<CommentController>().SetShowFull(true);
                }
                else
                {
                    child.GetComponent<CommentController>().SetShowFull(false);
                }
            }
            _myCommentHeroShowFull = _commentHero;
            RefreshShowFull();
            boardFullComment.SetActive(true);

        }

        /// <summary>
        /// The selected tab gets SpriteBtn[0] and is made non-interactable, so it can't be clicked
        /// again. Every other tab gets SpriteBtn[1] and stays clickable.
        /// </summary>
        public void SetImageBtn(int id)
        {
            for (int i = 0; i < imageHotNew.Length; i++)
            {
                if (i == id)
                {
                    imageHotNew[i].sprite = SpriteBtn[0];
                    imageHotNew[i].GetComponent<Button>().interactable = false;
                }
                else
                {
                    imageHotNew[i].sprite = SpriteBtn[1];
                    imageHotNew[i].GetComponent<Button>().interactable = true;
                }
            }
        }

        #region store Like Unlike Dislike and Likecount DislikeCount for Send Data
        // Store Data like Hero
        public static List<int> _listLike = new List<int>();
        public static List<int> _listUnlike = new List<int>();
        public static List<int> _listDislike = new List<int>();
        public static List<int> _listUndislike = new List<int>();

        // list save local 
        public static List<int> _listDislikeComment = new List<int>();
        public static List<int> _listLikeComment = new List<int>();

        #endregion


        /// <summary>
        /// Posts the four pending vote lists, each as JSON. Each list is wrapped in DataLikeComment
        /// because JsonUtility cannot serialize a bare array. Example: _listLike {5, 9} is sent as
        /// {"_dataLikeHero":[5,9]}. The loading overlay goes under the given parent, and notices go
        /// under this board.
        /// </summary>
        public IEnumerator SendDataCommentServer(Transform parent)
        {
            GameObject loading = Instantiate((GameObject)Resources.Load("Loading")) as GameObject;
            loading.transform.SetParent(parent);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;

            WWWForm form = new WWWForm();
            form.AddField("SendDataComment", string.Empty);
            form.AddField("idCommentLike", JsonUtility.ToJson(new DataLikeComment(_listLike.ToArray())));
            form.AddField("idCommentUnlike", JsonUtility.ToJson(new DataLikeComment(_listUnlike.ToArray())));
            form.AddField("idCommentDislike", JsonUtility.ToJson(new DataLikeComment(_listDislike.ToArray())));
            form.AddField("idCommentUndislike", JsonUtility.ToJson(new DataLikeComment(_listUndislike.ToArray())));

            string uploadUrl = "https://game-backend.example/HeroComment.php";
            WWW w = new WWW(uploadUrl, form);
            yield return w;
            Destroy(loading);
            if (w.error != null)
            {
                Debug.Log(w.error);
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
            }
            else
            {
                // On a reply of "1" the changes are merged into the GameManager lists. New likes
                // and dislikes are added only when absent, and unlikes and undislikes are removed.
                // Any other reply leaves the pending lists in place for the next post.
                if (w.text == "1")
                {
                    foreach (var like in _listLike)
                    {
                        if (!GameManager._listLikeComment.Contains(like))
                        {
                            GameManager._listLikeComment.Add(like);
                        }
                    }
                    foreach (var unlike in _listUnlike)
                    {
                        GameManager._listLikeComment.Remove(unlike);
                    }

                    foreach (var dislike in _listDislike)
                    {
                        if (!GameManager._listDislikeComment.Contains(dislike))
                        {
                            GameManager._listDislikeComment.Add(dislike);
                        }
                    }
                    foreach (var undislike in _listUndislike)
                    {
                        GameManager._listDislikeComment.Remove(undislike);
                    }

                    _listLike.Clear();
                    _listUnlike.Clear();
                    _listDislike.Clear();
                    _listUndislike.Clear();
                    // The local copies are cleared as well, so the next RefreshCommentList copies
                    // the updated GameManager lists again.
                    _listLikeComment.Clear();
                    _listDislikeComment.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Shape of a comment list reply: JsonUtility fills topComment from a JSON key of the same
    /// name.
    /// </summary>
    [System.Serializable]
    public class TopCommentHero
    {
        public CommentHero[] topComment;
    }

    /// <summary>
    /// One comment as sent by the backend; JsonUtility matches fields to JSON keys by name.
    /// avatarID is used as an index into the avatar sprite array.
    /// </summary>
    [System.Serializable]
    public class CommentHero
    {
            public int id;
            public string heroID;
            public string userID;
            public string userName;
            public int userLevel;
            public int avatarID;
            public string content;
            public int likeCount;
            public int dislikeCount;
            public string timeUpload;
            public string language;
            public int isBlock;

            public CommentHero(int id, string heroID, string userID, string userName, int userLevel, int avatarID, string content, int likeCount, int dislikeCount, string timeUpload, string language, int isBlock)
            {
                this.id = id;
                this.heroID = heroID;
                this.userID = userID;
                this.userName = userName;
                this.userLevel = userLevel;
                this.avatarID = avatarID;
                this.content = content;
                this.likeCount = likeCount;
                this.dislikeCount = dislikeCount;
                this.timeUpload = timeUpload;
                this.language = language;
                this.isBlock = isBlock;
            }
    }
    /// <summary>
    /// Wraps an int array so that JsonUtility can serialize it as an object with a single array
    /// field.
    /// </summary>
    [System.Serializable]
    public class DataLikeComment
    {
            public int[] _dataLikeHero;

            public DataLikeComment(int[] _dataLikeHero)
            {
                this._dataLikeHero = _dataLikeHero;
            }
    }
