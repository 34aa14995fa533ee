/*
 * Lets the player load a saved game from the server after signing in with Google (through Social)
 * or Facebook, comparing local and server progress before local data is replaced. A sign-in button
 * leads to UserLogin, which fetches the record. An empty reply makes CreateUser upload the local
 * data and then run UserLogin again. A found record is cached in userGetData and _userStandard and
 * shown next to the local values. Confirm has to come after that fetch, because it only applies
 * the cache when both fields are set. The sign-in identity is shared through GameManager statics:
 * isLogin 2 or 3 and the matching platform id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using I2.Loc;
using Facebook.Unity;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class LoginMenuDialog : MonoBehaviour
{
	public LoginController _loginController;
	public Transform _loginScene;
	public GameObject Board;
	public GameObject _choiceDataServer;
	public GameObject _notiSave;
	public GameObject _confirmSave;
	public Text desNoticeLoadSave;
	public Text desRedNoticeLoadSave;
	public Text desConfirmLoadSave;
	public Text desRedConfirmLoadSave;
	public Text _desTypeNotice;
	public Text _titleChoiceData;
	public Text _txtBtnConFirmNotice;
	public Text _txtBtnConFirm;
	public Text _levelLocal;
	public Text _coinLocal;
	public Text _diamondLocal;
	public Text _nameLocal;

	public Text _levelServer;
	public Text _coinServer;
	public Text _diamondServer;
	public Text _nameServer;
	public Text _idServer;
	/// <summary>
	/// typeAccount records which sign-in button was used: 0 for Facebook, 1 for Google.
	/// </summary>
	public int typeAccount;
	public int typeSaveLoad;

	/// <summary>
	/// Set by a successful UserLogin and read by Confirm. Stays null until a server record has been
	/// parsed.
	/// </summary>
	UserGetData userGetData;
	UserStandard _userStandard;
	/// <summary>
	/// Each time the dialog opens, OnEnable shows the second entry and hides the first.
	/// </summary>
	public GameObject[] btnGG_GC;

	/// <summary>
	/// CloseDialog shrinks the dialog to scale 0 before deactivating it, so this tween grows it
	/// back from 0 on every reopen. The sub-panels are also reset to the data-choice view.
	/// </summary>
	private void OnEnable()
	{
		btnGG_GC [1].SetActive (true);
		btnGG_GC [0].SetActive (false);
		typeSaveLoad = 1;
		_choiceDataServer.SetActive (true);
		_notiSave.SetActive (false);
		_confirmSave.SetActive (false);
		_titleChoiceData.text = ScriptLocalization.Get ("UIText/txt_Dialog_TilteLoadGame");
		gameObject.transform.DOScale (1, 0.5f).SetEase (Ease.OutBack);



	}

	public void ClickChoiceGoogleLoad()
	{
		typeAccount = 1;
		// An existing Google session is reused only when isLogin is 3 and both ids are non-empty.
		// Otherwise the platform sign-in runs, and on success it stores the id as both userGGId
		// and userId before fetching.
		if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty && GameManager.userId != string.Empty) {
			StartCoroutine (UserLogin (GameManager.userGGId));
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					GameManager.userGGId = Social.localUser.id;
					GameManager.isLogin = 3;
					GameManager.userId = GameManager.userGGId;
					Debug.Log ("Login with Google" + GameManager.userGGId);
					StartCoroutine(UserLogin (GameManager.userGGId));
				} else {
					GameManager.ShowNotification ("Login Failed! Please check your connection and try again!", transform);
				}
			});
		}
	}

	public void ClickChoiceFacebookLoad()
	{
		typeAccount = 0;
		Debug.Log (GameManager.isLogin + " va " + GameManager.userFBId);
		// Uses the same reuse rule as Google, but keyed on isLogin 2 and userFBId. Every other
		// case goes through the Facebook login, which reports back in AuthCallback.
		if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty && GameManager.userId != string.Empty) {
			StartCoroutine (UserLogin (GameManager.userFBId));
		} else {
			var permissions = new List<string>(){"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(permissions, AuthCallback);
		}
	}

	private void AuthCallback (ILoginResult result) {
		// Success is judged by FB.IsLoggedIn, not by the result argument. The access token's user
		// id becomes both userFBId and userId.
		if (FB.IsLoggedIn) 
		{
			var aToken = AccessToken.CurrentAccessToken;
			GameManager.userFBId = aToken.UserId;
			Debug.Log("Login with Facebook" + GameManager.userFBId);
			GameManager.isLogin = 2; //2: fb, 3: gg
			GameManager.userId = GameManager.userFBId;
			StartCoroutine (UserLogin (GameManager.userFBId));
		} 
		else 
		{
			GameManager.ShowNotification ("Login Failed! Please check your connection and try again!", transform);
		}
	}

	/// <summary>
	/// This is the step after the comparison panel: it shows the confirmation panel with its
	/// localized texts. The data itself is only applied later, in Confirm.
	/// </summary>
	public void ConfirmNotice()
	{
		_confirmSave.SetActive (true);
		_txtBtnConFirm.text = ScriptLocalization.Get ("UIText/txt_Dialog_btnLoad");
		desConfirmLoadSave.text = ScriptLocalization.Get ("UIText/txt_Dialog_comfirmLoadServer");
		desRedConfirmLoadSave.text = ScriptLocalization.Get ("UIText/txt_Dialog_notificationLoadServer");
	}

	public void CloseNoticeDialog()
	{
		_notiSave.SetActive (false);
	}

	public void CloseConfirmDialog()
	{
		_confirmSave.SetActive (false);
	}

	public void CloseChoiceDialog()
	{
		_choiceDataServer.SetActive (false);
	}

	public void CloseDialog ()
	{
		MasterAudio.PlaySound ("UISFX", 1.0f, null, 0.0f, "closeDialog");
		gameObject.transform.DOScale (0, 0.5f).SetEase (Ease.OutBack).OnComplete (() => {
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Both cached objects are set only after UserLogin has parsed a server record, so calling this
	/// earlier only shows the network notification.
	/// </summary>
	public void Confirm()
	{if (userGetData != null && _userStandard != null) {

			GameObject loading = Instantiate (Resources.Load ("Loading")) as GameObject;
			loading.transform.SetParent (transform);
			loading.transform.localPosition = Vector3.zero;
			loading.transform.localScale = Vector3.one;

			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/loadDataServerSuccess"), _loginScene.transform);

			// Standard data and event data are applied first. After that, each stored list that is
			// non-empty replaces the matching DataController list, and an empty string leaves the
			// local list as it is.
			UserStandard.ParseUserData (_userStandard);
			EventSpecial.ParseEventData (JsonUtility.FromJson<EventSpecial> (userGetData.eventSpecial));
			GameManager.userName = userGetData.userName;
			if (userGetData.itemBags != string.Empty) {
				// Each list can arrive in one of two JSON shapes. Text that contains
				// currentCryptoKey is read straight into the runtime type; any other text is read
				// as the Obs type and converted with CreateList.
				if (userGetData.itemBags.Contains ("currentCryptoKey")) {
					DataController.ItemBags = JsonHelper.FromJson<ItemController> (userGetData.itemBags).ToList ();
				} else {
					List<ItemControllerObs> itemBagGet = JsonHelper.FromJson<ItemControllerObs> (userGetData.itemBags).ToList ();
					DataController.ItemBags = ItemController.CreateList (itemBagGet);
				}
			}
			if (userGetData.heroInfo != string.Empty) {
				if (userGetData.heroInfo.Contains ("currentCryptoKey")) {
					DataController.ListHeroInfo = JsonHelper.FromJson<HeroInfo> (userGetData.heroInfo).ToList ();
				} else {
					List<HeroInfoObs> listInfoGet = JsonHelper.FromJson<HeroInfoObs> (userGetData.heroInfo).ToList ();
					DataController.ListHeroInfo = HeroInfo.CreateList (listInfoGet);
				}
			}
			if (userGetData.missionSystem != string.Empty) {
				if (userGetData.missionSystem.Contains ("currentCryptoKey")) {
					DataController.ListMissionSystem = JsonHelper.FromJson<MissionMain> (userGetData.missionSystem).ToList ();
				} else {
					List<MissionMainObs> listMissionGet = JsonHelper.FromJson<MissionMainObs> (userGetData.missionSystem).ToList ();
					DataController.ListMissionSystem = MissionMain.CreateList (listMissionGet);
				}
			}
			if (userGetData.missionDaily != string.Empty) {
				if (userGetData.missionDaily.Contains ("currentCryptoKey")) {
					DataController.ListMissionDaily = JsonHelper.FromJson<MissionMain> (userGetData.missionDaily).ToList ();
				} else {
					List<MissionMainObs> listMissionDaily = JsonHelper.FromJson<MissionMainObs> (userGetData.missionDaily).ToList ();
					DataController.ListMissionDaily = MissionMain.CreateList (listMissionDaily);
				}
			}
			if (userGetData.listMissionEvent != string.Empty) {
				if (userGetData.listMissionEvent.Contains ("currentCryptoKey")) {
					DataController.ListMissionEvent = JsonHelper.FromJson<MissionMain> (userGetData.listMissionEvent).ToList ();
				} else {
					List<MissionMainObs> listMissionGet = JsonHelper.FromJson<MissionMainObs> (userGetData.listMissionEvent).ToList ();
					DataController.ListMissionEvent = MissionMain.CreateList (listMissionGet);
				}
			}
			if (userGetData.itemRefresh != string.Empty) {
				// Here the key has to appear more than 12 times, as counted by WordCount. With 12
				// or fewer occurrences the text is read in the Obs format.
				if (userGetData.itemRefresh.Contains ("currentCryptoKey") && WordCount(userGetData.itemRefresh, "currentCryptoKey") > 12) {
					DataController.ListItemRefresh = JsonHelper.FromJson<ItemsRefresh> (userGetData.itemRefresh).ToList ();
				} else {
					List<ItemsRefreshObs> listItemGet = JsonHelper.FromJson<ItemsRefreshObs> (userGetData.itemRefresh).ToList ();
					DataController.ListItemRefresh = ItemsRefresh.CreateList (listItemGet);
				}
			}
			if (userGetData.listSkinHeroes != string.Empty) {
				if (userGetData.listSkinHeroes.Contains ("currentCryptoKey")) {
					DataController.ListSkinHeroes = JsonHelper.FromJson<SkinHeroes> (userGetData.listSkinHeroes).ToList ();
				} else {
					List<SkinHeroesObs> listInfoGet = JsonHelper.FromJson<SkinHeroesObs> (userGetData.listSkinHeroes).ToList ();
					DataController.ListSkinHeroes = SkinHeroes.CreateList (listInfoGet);
				}
			}

			// newMonster has no empty check and is always parsed as an int array.
			DataController.ListNewMonster = JsonHelper.FromJson<int> (userGetData.newMonster).ToList ();

			Destroy (loading);
			// Mail is cleared and the isLogin preference is set before OnClickStart moves on from
			// the login scene.
			SystemMailController.listMail.Clear ();
			PlayerPrefs.SetInt ("isLogin", 1);
			_loginController.OnClickStart ();
			GameManager.isBlock = int.Parse (userGetData.isBlock);
			// After the server's isBlock value is applied, GameManager gem and level totals above
			// these thresholds set it to 1, whatever the server sent.
			if (GameManager.totalGem > 98000 || (GameManager.levelTeam < 10 && GameManager.totalGem > 9200)) {
				GameManager.isBlock = 1;
			}
		} else {
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), transform);
		}
	}

	/// <summary>
	/// Counts non-overlapping occurrences from how much shorter the text gets when they are
	/// removed. A 16-character word found 13 times removes 208 characters, and 208 / 16 gives 13.
	/// </summary>
	public static int WordCount(String s, String word) {
		return (s.Length - s.Replace(word, string.Empty).Length) / word.Length;
	}

	IEnumerator UserLogin(string userID)
	{
		// An empty id stops the coroutine before any request is sent.
		if (userID == string.Empty) {
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), this.transform);
			yield break;
		}
		GameObject loading = Instantiate (Resources.Load ("Loading")) as GameObject;
		loading.transform.SetParent (this.transform);
		loading.transform.localPosition = Vector3.zero;
		loading.transform.localScale = Vector3.one;
		// The id is URL-escaped and sent as a query parameter of a GET request.
		var uploadUrl = "https://game-backend.example/SaveDataUser.php?GetUserData&userID="+WWW.EscapeURL(userID);
		WWW w = new WWW(uploadUrl);
		yield return w;
		// The reply picks the branch. A transport error, or text containing "error at", is
		// reported as a network problem. "0" means no record exists. Any other text is taken as
		// the user's JSON record.
		if (w.error != null)
		{
			Debug.Log("Error" + w.error.ToString());
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), this.transform);
		}
		else if(w.text == "0")
		{
			// Each local list is converted to its Obs form and serialized, so the new server
			// record starts from the current local progress. CreateUser runs this fetch again once
			// the server answers "1".
			StartCoroutine (CreateUser (GameManager.userId, GameManager.userName, string.Empty, Application.platform.ToString (), Application.version,
				JsonUtility.ToJson(UserStandard.CreateUserInfo()),
				JsonHelper.ToJson<ItemControllerObs>(ItemController.CreateList (DataController.ItemBags).ToArray (), true),
				JsonHelper.ToJson<HeroInfoObs>(HeroInfo.CreateList (DataController.ListHeroInfo).ToArray (), true),
				JsonHelper.ToJson<MissionMainObs>(MissionMain.CreateList (DataController.ListMissionSystem).ToArray (), true),
				JsonHelper.ToJson<MissionMainObs>(MissionMain.CreateList (DataController.ListMissionDaily).ToArray (), true),
				JsonHelper.ToJson<ItemsRefreshObs>(ItemsRefresh.CreateList (DataController.ListItemRefresh).ToArray (), true),
				JsonHelper.ToJson<int>(DataController.ListNewMonster.ToArray (), true),
				JsonHelper.ToJson<MissionMainObs>(MissionMain.CreateList (DataController.ListMissionEvent).ToArray (), true),
				JsonUtility.ToJson(EventSpecial.CreateDataEvent()),
				JsonHelper.ToJson<SkinHeroesObs>(SkinHeroes.CreateList (DataController.ListSkinHeroes).ToArray (), true)));
		}
		else if (w.text.Contains ("error at")) {
			Debug.Log ("Login Failed" + w.text);
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), this.transform);
		}
		else
		{
			// standardData arrives as a JSON string inside the record, so it is parsed a second
			// time. Both results are kept for Confirm.
			userGetData = JsonUtility.FromJson<UserGetData> (w.text);
			_userStandard = JsonUtility.FromJson<UserStandard> (userGetData.standardData);

			_notiSave.SetActive (true);
			desNoticeLoadSave.text = ScriptLocalization.Get ("UIText/txt_Dialog_desConfirmLoad");
			_txtBtnConFirmNotice.text = ScriptLocalization.Get ("UIText/txt_Dialog_btnLoad");

			// Local values come from GameManager and server values from the parsed record, shown
			// side by side for the player to compare.
			_levelLocal.text = "Lv:"+GameManager.levelTeam;
			_coinLocal.text = GameManager.totalCoin + string.Empty;
			_diamondLocal.text = GameManager.totalGem + string.Empty;
			_nameLocal.text = GameManager.userName + string.Empty;

			_levelServer.text = "Lv:" + _userStandard.levelTeam;
			_coinServer.text = _userStandard.totalCoin + string.Empty;
			_diamondServer.text = _userStandard.totalGem + string.Empty;
			_nameServer.text = userGetData.userName + string.Empty;

			_idServer.text = "ID: " + userGetData.userID + string.Empty;
		}
		// The loading overlay is removed on every path that got as far as the request.
		Destroy (loading);
	}

	IEnumerator CreateUser(string userID, string userName, string email, string platform, string version, string standardData, string itemBags,
		string heroInfo, string missionSystem, string missionDaily, string itemRefresh, string newMonster, string listMissionEvent,
		string eventSpecial, string listSkinHeroes)
	{
		// When the active platform's id is known, it replaces the userID argument, and
		// GameManager.userId is updated to match.
		if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty) {
			userID = GameManager.userGGId;
			GameManager.userId = userID;
		} else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty) {
			userID = GameManager.userFBId;
			GameManager.userId = userID;
		} 

		GameObject loading = Instantiate (Resources.Load ("Loading")) as GameObject;
		loading.transform.SetParent (this.transform.transform);
		loading.transform.localPosition = Vector3.zero;
		loading.transform.localScale = Vector3.one;

		WWWForm form = new WWWForm();
		// The empty RegisterNewUser field marks the POST as a registration. The other fields carry
		// the serialized data built in UserLogin.
		form.AddField("RegisterNewUser", string.Empty);
		form.AddField("userID", userID);
		form.AddField("userName", userName);
		form.AddField("email", email);
		form.AddField("platform", platform);
		form.AddField("version", version);
		form.AddField ("standardData", standardData);
		form.AddField("itemBags", itemBags);
		form.AddField("heroInfo", heroInfo);
		form.AddField("missionSystem", missionSystem);
		form.AddField("missionDaily", missionDaily);
		form.AddField("itemRefresh", itemRefresh);
		form.AddField("listMissionEvent", listMissionEvent);
		form.AddField("newMonster", newMonster);
		form.AddField("eventSpecial", eventSpecial);
		form.AddField("listSkinHeroes", listSkinHeroes);

		var uploadUrl = "https://game-backend.example/SaveDataUser.php";
		WWW w = new WWW(uploadUrl, form);
		yield return w;
		if (w.error != null)
		{
			Debug.Log("Error" + w.error.ToString());
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), this.transform);
		}
		else if(w.text == "1")
		{
			// Only a reply of "1" counts as success. The record is then fetched again through
			// UserLogin, which can now find it and show the comparison panels.
			if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty) {
				StartCoroutine (UserLogin (GameManager.userGGId));
			} else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty) {
				StartCoroutine (UserLogin (GameManager.userFBId));
			} 
		}
		else
		{
			Debug.Log("Error" + w.text.ToString());
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/networkProblems"), this.transform);
		}
		Destroy (loading);
	}
}
