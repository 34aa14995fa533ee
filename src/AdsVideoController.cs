using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Monetization;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using I2.Loc;

public class AdsVideoController : MonoBehaviour
{
	public static AdsVideoController singleton;

#if UNITY_ANDROID
	private string gameId = "YOUR_UNITY_ANDROID_GAME_ID";
#elif UNITY_IPHONE
    private string gameId = "YOUR_UNITY_IOS_GAME_ID";
#else
    private string gameId = "unsupported_platform";
#endif

	public static InterstitialAd interstitial;

	public static AssetBundle _loadingAssetBundle;

	public static int typeAds = 0;

	public static RewardBasedVideoAd rewardBasedVideo;

	private GameObject Noti;

	void Awake ()
	{
		if (singleton != null) {
			Destroy (this.gameObject);
			return;
		}

		singleton = this;

		DontDestroyOnLoad (this.gameObject);
	}

	void Start ()
	{
		Monetization.Initialize (gameId, false);

		string admobId = "YOUR_ADMOB_APP_ID";

		MobileAds.Initialize (admobId);

		InitFullAds ();

		RequestInterstitial ();

		//Khởi tạo assetbundle loading ads
		StartCoroutine (GetAssetBundle ("https://mirorex.com.vn/Loading/loading"));
	}

	private void InitFullAds ()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		//Init Event
		rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		RequestRewardBasedVideo ();
	}

	public static void RequestInterstitial ()
	{
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}

	public static void RequestRewardBasedVideo ()
	{
		string adUnitId = "YOUR_ADMOB_REWARDED_UNIT_ID";
		AdRequest request = new AdRequest.Builder ().Build ();
		rewardBasedVideo.LoadAd (request, adUnitId);
	}

	public static void ShowAdFull ()
	{
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else if (Monetization.IsReady ("video")) {
			ShowAdPlacementContent ad = null;
			ad = Monetization.GetPlacementContent ("video") as ShowAdPlacementContent;

			if (ad != null) {
				ad.Show ();
			}
		}

		RequestInterstitial ();
	}

	public static void ShowRewardedVideo (Transform posParent)
	{
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
			RequestRewardBasedVideo ();
		}else if (Monetization.IsReady ("rewardedVideo")) {
			ShowAdPlacementContent ad = null;
			ad = Monetization.GetPlacementContent ("rewardedVideo") as ShowAdPlacementContent;

			if (ad != null) {
				ad.Show (AdFinished);
			}
		} else {
			GameManager.ShowNotification (ScriptLocalization.Get ("Notification/failedWatchVideo"), posParent);
		}
	}

	public static void AdFinished (ShowResult result)
	{
		if (result == ShowResult.Finished) {
			switch (typeAds) {
			case 0:
				FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccess ();
				break;
			case 1:
				FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccessCollect ();
				break;
			case 2:
				FindObjectOfType<CollectCup> ().OpenCardVideo ();
				break;
			case 3:
				FindObjectOfType<DailyRewards> ().CollectX2Success ();
				break;
			}
		}
	}

	public void HandleRewardBasedVideoLoaded (object sender, System.EventArgs args)
	{
		print ("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		switch (typeAds) {
		case 0:
			FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccess ();
			break;
		case 1:
			FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccessCollect ();
			break;
		case 2:
			FindObjectOfType<CollectCup> ().OpenCardVideo ();
			break;
		case 3:
			FindObjectOfType<DailyRewards> ().CollectX2Success ();
			break;
		}
	}

	public static void AdCallbackhandler (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			switch (typeAds) {
			case 0:
				FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccess ();
				break;
			case 1:
				FindObjectOfType<DailyCollectDialog> ().WatchVideoSuccessCollect ();
				break;
			case 2:
				FindObjectOfType<CollectCup> ().OpenCardVideo ();
				break;
			case 3:
				FindObjectOfType<DailyRewards> ().CollectX2Success ();
				break;
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			break;
		}
	}

	public static void ShowAdsDaily (Transform posParent)
	{
		typeAds = 0;
		ShowRewardedVideo (posParent);
	}

	public static void ShowAdsDailyCollect (Transform posParent)
	{
		typeAds = 1;
		ShowRewardedVideo (posParent);
	}

	public static void ShowAds (Transform posParent)
	{
		typeAds = 2;
		ShowRewardedVideo (posParent);
	}

	public static void ShowAdsDoubleReward (Transform posParent)
	{
		typeAds = 3;
		ShowRewardedVideo (posParent);
	}

	public void ShowNotifice (string message, int typeNoti = 0, int typeBtn = 0, Transform transform = null)
	{
		if (Noti != null)
			Destroy (Noti);

		if (typeNoti == 0) {
			Noti = Instantiate (Resources.Load ("SelectMap/NotificeToast")) as GameObject;
		} else {
			Noti = Instantiate (Resources.Load ("SelectMap/Notifice")) as GameObject;
		}

		Noti.transform.SetParent (transform);
		Noti.transform.localScale = Vector3.one;
		Noti.transform.localPosition = Vector3.zero;
		Noti.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
		Noti.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		if (typeNoti == 0) {
			Noti.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 300, 0);
		}
		Noti.GetComponent<NotificeController> ().typeNotifice = -1;
		Noti.GetComponent<NotificeController> ().typeNotificeDialog = typeNoti;
		Noti.GetComponent<NotificeController> ().SetTextForNoti (message, typeBtn);
	}

	public void ShowRateProf (Transform _posRate)
	{
		GameObject _popup = Instantiate (Resources.Load ("_UI/Dialog/DialogRate"), _posRate) as GameObject;
		_popup.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
	}

	public void RateGame ()
	{
		Application.OpenURL ("market://details?id=com.mirorex.legend.guardians");
		GameManager.isRate = 1;
	}

	IEnumerator GetAssetBundle (string link)
	{
		while (!Caching.ready) {
			yield return null;
		}

		WWW www = WWW.LoadFromCacheOrDownload (link, 0);
		while (!www.isDone) {
			yield return null;
		}

		if (!string.IsNullOrEmpty (www.error)) {
			yield return null;
		} else {
			_loadingAssetBundle = www.assetBundle;
		}
		www.Dispose ();
	}
}
