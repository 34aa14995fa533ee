/*
 * Drives a daily-reward panel made of two parts that slide in when it opens. The first part lists
 * six timed gifts, each unlocked once GameManager.countDailyCollect reaches its threshold in
 * timeCanReceive. The second part is a rewarded-video gift on a 299-second cooldown. CollectItem
 * stores the chosen slot in indexAds and shows an ad, so that WatchVideoSuccessCollect can later
 * mark that slot received and add its rewards to GameManager. For the video gift, RandomGiftVideo
 * shows the icon for GameManager.typeAds and picks between the watch button and a countdown, which
 * UpdateTime refreshes every second. The cooldown state lives in static fields, so it carries over
 * when the dialog is reopened.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using DarkTonic.MasterAudio;

public class DailyCollectDialog : MonoBehaviour
{
    public GameObject[] _btnCollect;
    public GameObject[] _txtTimeRemain;
    public GameObject[] _txtReceived;
    public Text[] _timeRemaining;
    /// <summary>
    /// Thresholds in seconds, compared with GameManager.countDailyCollect after casting to int.
    /// Index i lines up with the per-slot UI arrays, with GameManager.dailyCollect and with the
    /// DailyCollect cases in WatchVideoSuccessCollect.
    /// </summary>
    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] timeCanReceive = { 300, 900, 1800, 3600, 5400, 7200 };

    /// <summary>
    /// Time the video gift was last claimed. The year-2000 default makes the first check after
    /// launch exceed 299 seconds, so the video gift is offered at once.
    /// </summary>
    public static System.DateTime timeReceiveAds = new System.DateTime(2000, 1, 1, 0, 0, 0);
    public Text _txtTimeRemainNextAds;
    public GameObject _btnWatchVideo;
    public GameObject _txtReceivedVideo;
    public GameObject collectDialog;
    public GameObject watchVideoDialog;
    public GameObject[] _itemScroll;
    /// <summary>
    /// Set by RandomGiftVideo once the cooldown has passed, and cleared by WatchVideoSuccess.
    /// Because it is static, it survives closing and reopening the dialog.
    /// </summary>
    public static bool isReceiveAds;
    /// <summary>
    /// Slot picked in CollectItem and read later by WatchVideoSuccessCollect, because the ad call
    /// in between takes no slot argument.
    /// </summary>
    int indexAds;
    /// <summary>
    /// Index into materialSprite and GameManager.NumberMaterial, rolled when typeAds is 6. It is
    /// static so that WatchVideoSuccess grants the same material whose sprite was shown.
    /// </summary>
    public static int typeMaterial = 0;//ramdom material
    public Sprite[] materialSprite;
    public Image[] _itemRandom;

    public MainController _main;

    void OnEnable()
    {
        // Both panels start off-screen and tween inward. The second panel's 0.3-second delay
        // matches the delay on the second scroll sound.
        collectDialog.transform.localPosition = new Vector3(-1685, 0f, 0f);
        watchVideoDialog.transform.localPosition = new Vector3(1335f, 0f, 0f);
        // Slots are reordered before the slide-in, so received gifts already sit at the bottom
        // when the panel appears.
        SortItem();
        collectDialog.transform.DOLocalMoveX(-304f, 0.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
        MasterAudio.PlaySound("UISFX", 1f, null, 0.3f, "openPaperScroll");
        watchVideoDialog.transform.DOLocalMoveX(656f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        RandomGiftVideo();
    }

    public void CloseDialog()
    {

        _main.SetPointRedGift();
        gameObject.SetActive(false);

    }

    public void ShowInfoItem(int id)
    {
        GameObject loadPrefabs = Instantiate((GameObject)Resources.Load<GameObject>("_MaterialShow/DialogInfo"), transform);
        loadPrefabs.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0, false);
    }

    /// <summary>
    /// Runs every frame and gives each slot exactly one of three views: received, countdown, or
    /// collect button. For example, with a threshold of 300 and a count of 120, the remaining 180
    /// seconds show as "00:03:00".
    /// </summary>
    void Update()
    {
        for (int i = 0; i < timeCanReceive.Length; i++)
        {
            if (GameManager.dailyCollect[i] == (int)DailyCollectItem.Show)
            {
                if (GameManager.countDailyCollect >= (int)timeCanReceive[i])
                {
                    _txtReceived[i].SetActive(false);
                    _txtTimeRemain[i].SetActive(false);
                    _btnCollect[i].SetActive(true);
                }
                else
                {
                    System.TimeSpan timeSpan = System.TimeSpan.FromSeconds((int)timeCanReceive[i] - GameManager.countDailyCollect);
                    _timeRemaining[i].text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    _txtReceived[i].SetActive(false);
                    _txtTimeRemain[i].SetActive(true);
                    _btnCollect[i].SetActive(false);
                }
            }
            else
            {
                _txtReceived[i].SetActive(true);
                _txtTimeRemain[i].SetActive(false);
                _btnCollect[i].SetActive(false);
            }

        }
    }

    public void CollectItem(int index)
    {
        indexAds = index;
        // The reward is not granted here. It is granted in WatchVideoSuccessCollect, using
        // indexAds.
        AdsVideoController.ShowAdsDailyCollect(transform.root);
    }

    /// <summary>
    /// Moves received slots to the end in reverse order while unreceived slots keep their relative
    /// order. For example, with three items where only slot 0 is received: slot 0 goes to sibling
    /// index 2, slot 1 to index 0 and slot 2 to index 1, giving the order 1, 2, 0.
    /// GameManager.dailyCollect needs at least _itemScroll.Length entries.
    /// </summary>
    void SortItem()
    {
        int index = 0;
        for (int i = 0; i < _itemScroll.Length; i++)
        {
            if (GameManager.dailyCollect[i] == (int)DailyCollectItem.Receive)
            {
                _itemScroll[i].transform.SetSiblingIndex(_itemScroll.Length - index - 1);
                index++;
            }
            else
            {
                _itemScroll[i].transform.SetSiblingIndex(i - index);
            }
        }
    }

    void RandomGiftVideo()
    {
        // Shows only the icon whose index equals GameManager.typeAds and hides all the others.
        for (int i = 0; i < _itemRandom.Length; i++)
        {
            if (i == GameManager.typeAds)
            {
                _itemRandom[i].gameObject.SetActive(true);
            }
            else
            {
                _itemRandom[i].gameObject.SetActive(false);
            }
        }
        // Type 6 is the random-material gift. Its icon sprite is swapped to a randomly rolled
        // material, and typeMaterial remembers which one was chosen.
        if (GameManager.typeAds == 6)
        {
            typeMaterial = UnityEngine.Random.Range(0, materialSprite.Length);
            _itemRandom[GameManager.typeAds].sprite = materialSprite[typeMaterial];
            _itemRandom[GameManager.typeAds].SetNativeSize();
        }

        // The cooldown is checked only while the gift is locked. Once isReceiveAds is true, it
        // stays true until WatchVideoSuccess clears it.
        if (!isReceiveAds)
        {
            //when the item can receive
            if ((System.DateTime.Now - timeReceiveAds).TotalSeconds > 299)
            {
                _txtReceivedVideo.SetActive(false);
                isReceiveAds = true;

                _txtTimeRemainNextAds.gameObject.SetActive(false);
            }
        }


        if (isReceiveAds)
        {
            // The gift counts as ready if either the Google Mobile Ads rewarded video is loaded or
            // Unity Ads reports the "rewardedVideo" placement ready.
            if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || Advertisement.IsReady("rewardedVideo"))
            {
                //Show btnWatchVideo
                _btnWatchVideo.SetActive(true);

                _txtTimeRemainNextAds.gameObject.SetActive(false);

            }
            else
            {
                // No ad is ready, so a new one is requested and the countdown text is kept
                // running. CancelInvoke before InvokeRepeating stops a second UpdateTime loop from
                // stacking on top of the first.
                AdsVideoController.RequestRewardBasedVideo();
                _btnWatchVideo.SetActive(false);
                _txtTimeRemainNextAds.gameObject.SetActive(true);
                CancelInvoke("UpdateTime");
                InvokeRepeating("UpdateTime", 0f, 1f);
            }

            _txtReceivedVideo.SetActive(false);
        }
        else
        {
            CancelInvoke("UpdateTime");
            InvokeRepeating("UpdateTime", 0f, 1f);
            _btnWatchVideo.SetActive(false);
            _txtReceivedVideo.SetActive(true);

        }
    }

    /// <summary>
    /// Recomputes the remaining cooldown each second. For example, 60 seconds after a claim,
    /// resultTime is 239, which shows as "03:59". After the cooldown ends, the button is enabled
    /// only when an ad reports ready. isReceiveAds is set only by RandomGiftVideo, not here.
    /// </summary>
    void UpdateTime()
    {
        double resultTime = 299 - (System.DateTime.Now - timeReceiveAds).TotalSeconds;

        if (resultTime <= 0)
        {
            if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || Advertisement.IsReady("rewardedVideo"))
            {
                _btnWatchVideo.SetActive(true);

                _txtTimeRemainNextAds.gameObject.SetActive(false);
            }

        }
        else
        {
            _txtTimeRemainNextAds.gameObject.SetActive(true);
            // The localized string receives the mm:ss value as its {0} argument.
            _txtTimeRemainNextAds.text = string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_nextVideo"), string.Format("{0:00}:{1:00}", (int)(resultTime / 60), (int)(resultTime % 60)));
        }
    }
    public void WatchVideo()
    {

        AdsVideoController.ShowAdsDaily(transform.root);
    }
    /// <summary>
    /// The guard means a second call for an already received slot grants nothing. Each case passes
    /// item ids and counts to GameManager.GetYourNoReward and then adds the rewards to the
    /// GameManager fields directly.
    /// </summary>
    public void WatchVideoSuccessCollect()
    {
        if (GameManager.dailyCollect[indexAds] != (int)DailyCollectItem.Receive)
        {
            GameManager.dailyCollect[indexAds] = (int)DailyCollectItem.Receive;
            switch (indexAds)
            {
                case (int)DailyCollect.D300:
                    int[] getYourId = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.Stone };
                    int[] getYourNumber = new int[] { 100, 5 };
                    GameManager.GetYourNoReward(getYourId, getYourNumber, transform.root);
                    GameManager.totalCoin += 100;
                    GameManager.totalStone += 5;

                    break;
                case (int)DailyCollect.D900:
                    int[] getYourId1 = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.Stone, (int)GiftItem.Energy };
                    int[] getYourNumber1 = new int[] { 100, 10, 2 };
                    GameManager.GetYourNoReward(getYourId1, getYourNumber1, transform.root);
                    GameManager.totalCoin += 100;
                    GameManager.totalStone += 10;
                    GameManager.totalEnergy += 2;
                    break;
                case (int)DailyCollect.D1800:
                    int[] getYourId2 = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.Stone, (int)GiftItem.Energy, (int)GiftItem.DiamondPack };
                    int[] getYourNumber2 = new int[] { 200, 10, 2, 5 };
                    GameManager.GetYourNoReward(getYourId2, getYourNumber2, transform.root);
                    GameManager.totalCoin += 200;
                    GameManager.totalStone += 10;
                    GameManager.totalEnergy += 2;
                    GameManager.totalGem += 5;
                    break;
                case (int)DailyCollect.D3600:
                    int[] getYourId3 = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.Stone, (int)GiftItem.Energy, (int)GiftItem.DiamondPack, (int)GiftItem.MaterialUpgrade };
                    int[] getYourNumber3 = new int[] { 200, 15, 3, 10, 2 };
                    GameManager.GetYourNoReward(getYourId3, getYourNumber3, transform.root);
                    GameManager.totalCoin += 200;
                    GameManager.totalStone += 15;
                    GameManager.totalEnergy += 3;
                    GameManager.totalGem += 10;
                    // The ids GiftItem.MaterialUpgrade, MaterialUpgrade + 1 and MaterialUpgrade +
                    // 2 pair with Upgrade.Weapon, Accessory and Craft in these cases and in
                    // WatchVideoSuccess.
                    GameManager.MaterialUpgrade[(int)Upgrade.Weapon] += 1;
                    break;
                case (int)DailyCollect.D5400:
                    int[] getYourId4 = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.Stone, (int)GiftItem.Energy, (int)GiftItem.DiamondPack, (int)GiftItem.MaterialUpgrade + 1 };
                    int[] getYourNumber4 = new int[] { 400, 15, 5, 15, 2 };
                    GameManager.GetYourNoReward(getYourId4, getYourNumber4, transform.root);
                    GameManager.totalCoin += 400;
                    GameManager.totalStone += 15;
                    GameManager.totalEnergy += 5;
                    GameManager.totalGem += 15;
                    GameManager.MaterialUpgrade[(int)Upgrade.Accessory] += 1;
                    break;
                case (int)DailyCollect.D7200:
                    int[] getYourId5 = new int[] { (int)GiftItem.RdCoin, (int)GiftItem.RaidTicket, (int)GiftItem.PowerGem, (int)GiftItem.DiamondPack, (int)GiftItem.MaterialUpgrade + 2, (int)GiftItem.Ticket };
                    int[] getYourNumber5 = new int[] { 500, 1, 1, 20, 2, 2 };
                    GameManager.GetYourNoReward(getYourId5, getYourNumber5, transform.root);
                    GameManager.totalCoin += 500;
                    GameManager.totalTicketRaid += 1;
                    GameManager.MaterialCondition[(int)ConditionType.Gem] += 1;
                    GameManager.totalGem += 20;
                    GameManager.MaterialUpgrade[(int)Upgrade.Craft] += 1;
                    GameManager.totalTicket += 2;
                    break;
                default: break;
            }
        }
    }
    /// <summary>
    /// Grants the video gift for the current typeAds, which ranges from 0 to 7 and has one case per
    /// value. It then restarts the cooldown and rolls the next gift.
    /// </summary>
    public void WatchVideoSuccess()
    {

        switch (GameManager.typeAds)
        {
            case 0:
                GameManager.GetYourNoReward((int)GiftItem.RdCoin, 200, transform.root);
                GameManager.totalCoin += 200;
                break;
            case 1://gem
                GameManager.GetYourNoReward((int)GiftItem.DiamondPack, 5, transform.root);
                GameManager.totalGem += 5;
                break;
            case 2://stn
                GameManager.GetYourNoReward((int)GiftItem.Stone, 15, transform.root);
                GameManager.totalStone += 15;
                break;
            case 3:
                GameManager.GetYourNoReward((int)GiftItem.MaterialUpgrade, 1, transform.root);
                GameManager.MaterialUpgrade[(int)Upgrade.Weapon] += 1; //gemm
                break;
            case 4:
                GameManager.GetYourNoReward((int)GiftItem.MaterialUpgrade + 1, 1, transform.root);
                GameManager.MaterialUpgrade[(int)Upgrade.Accessory] += 1;//key
                break;
            case 5:
                GameManager.GetYourNoReward((int)GiftItem.MaterialUpgrade + 2, 1, transform.root);
                GameManager.MaterialUpgrade[(int)Upgrade.Craft] += 1;
                break;
            case 6:
                //Random Material
                GameManager.GetYourNoReward((int)GiftItem.MaterialCraft + typeMaterial, 4, transform.root);
                // typeMaterial is bounded by materialSprite.Length, so NumberMaterial must have at
                // least that many entries.
                GameManager.NumberMaterial[typeMaterial] += 4;
                break;
            case 7:
                GameManager.GetYourNoReward((int)GiftItem.Energy, 5, transform.root);
                GameManager.totalEnergy += 5;
                break;
            default: break;
        }
        _txtReceivedVideo.SetActive(true);
        _btnWatchVideo.SetActive(false);
        isReceiveAds = false;
        // The 299-second cooldown counts from this moment.
        timeReceiveAds = System.DateTime.Now;
        // Random.Range with integer bounds excludes 8, so the next type is always one of the cases
        // above. Because isReceiveAds is now false, RandomGiftVideo takes the countdown branch.
        GameManager.typeAds = UnityEngine.Random.Range(0, 8);
        RandomGiftVideo();
        CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 0f, 1f);
    }
}
