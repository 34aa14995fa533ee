/*
 * Runs a ticket-paid prize wheel: a click spends one ticket, a weighted roll picks an outcome, and
 * a coroutine then eases the wheel onto that outcome's segment before the reward is paid and the
 * button is enabled again. The rolled index stays in idLucky from the roll until the payout, and
 * the spinning flag keeps StartSpin from rolling again while the wheel turns. Event points fill a
 * 300-point bar that turns into special leaves, and every reward is shown through the shared event
 * controller's notice popups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

namespace Obreria
{
	public class SpineWheelEvent : MonoBehaviour
	{
		[Header("UI Properties")]
		public Button spinButton;
		public Text textTicket;
		public Text textpointEvent;

		public const string COINS_COUNT = "COINS_COUNT";

		[Space(20), Header("Fortune Wheel Properties")]
		public Transform wheelToRotate;
		public Transform wheelPartsParent;

		private int _selectReward = 0;
		private int _coins = 0;
		int count = 0;

		/// <summary>
		/// A pool of five sources is built in Awake so that tick sounds can overlap while the wheel
		/// passes its pegs quickly.
		/// </summary>
		private AudioSource[] audSource;
		private LuckyChild[] wheelParts;

		public bool spinning = false;
		private float anglePerReward;
		private float anglePerLight;

		public SystemEventController _systemEvent;

		/// <summary>
		/// idLucky carries the outcome picked by RandomLuckyCircle through the spin until
		/// ReceiveBonus pays it out.
		/// </summary>
		int idLucky = 0, ida = 0;

		public int rewardCount
		{
			get { return FortuneWheelConfig.Instance.prizes.Length; }
		}

		public int Coins
		{
			get { return _coins; }
			set { _coins = value; }
		}
		public int SelectedReward{
			get { return _selectReward; }
			set { _selectReward = Mathf.Clamp (value, 0, FortuneWheelConfig.Instance.prizes.Length); }
		}

		private void OnEnable(){
			SettextTicket ();
			SetTextPointEvent();
		}
		private static LuckyCircle _instance;
		public static LuckyCircle Instance{
			get{
				if (_instance == null) {
					_instance = GameObject.FindObjectOfType<LuckyCircle> ();
				}
				return _instance;
			}
		}
		/// <summary>
		/// The ticket is spent and the mission counter is raised before the spin starts. The button
		/// stays disabled until ReceiveBonus turns it back on, so further clicks cannot spend
		/// tickets while the wheel is turning.
		/// </summary>
		public void onClickSpinNow(){
			if (GameManager.numberSnowman >= 1) {
				GameManager.numberSnowman -= 1;
				EventManager.TriggerEvent ("MissionSystem", 1013, 1);
				spinButton.interactable = false;
				StartSpin ();
				SettextTicket ();
			} else {
				AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/notEnougn_Ticket"), 0, 0, _systemEvent.pointParent);
			}
		}

		void Awake()
		{
			spinning = false;

			//fix angle
			anglePerReward = 360 / rewardCount;
			// The step angle above comes from whole-number division of 360 by the prize count.
			// Segment i is turned to -i steps, so rotating the wheel forward by k steps brings
			// segment k to the zero mark. With 12 prizes the step is 30 degrees. The parent must
			// hold at least rewardCount LuckyChild children, or the indexing here fails.
			wheelParts = wheelPartsParent.GetComponentsInChildren<LuckyChild>();
			for (int i = 0; i < rewardCount; i++) {
				wheelParts [i].transform.localEulerAngles = new Vector3 (0, 0, i * -anglePerReward);
			}

			// These sources only play the tick clip and are started from code, so they must not
			// play on awake or loop.
			audSource = new AudioSource[5];
			for (int i = 0; i < 5; i++) {
				AudioSource tempSource = gameObject.AddComponent<AudioSource>();
				tempSource.playOnAwake = false;
				tempSource.loop = false;
				audSource [i] = tempSource;
			}
		}

		void RandomLuckyCircle()
		{
			// The roll falls in 0 to 1000 and is matched against rising cut-offs. Outcome 0 covers
			// the first 200 (20%), outcome 1 the next 180 (18%), outcome 2 up to 507.5, and so on.
			// For example, a roll of 450 is not below 380 but is below 507.5, so it gives outcome
			// 2.
			float min = 0, max = 1000;
			float rd = UnityEngine.Random.Range (min, max);
			if (rd < 200) {
				idLucky = 0;
			} else if (rd < 380) {
				idLucky = 1;
			} else if (rd < 507.5f) {
				idLucky = 2;
			} else if (rd < 567.5f) {
				idLucky = 3;
			} else if (rd < 687.5f) {
				idLucky = 4;
			} else if (rd < 807.5f) {
				idLucky = 5;
			} else if (rd < 927.5f) {
				idLucky = 6;
			} else if (rd < 947.5f) {
				idLucky = 7;
			} else if (rd < 997.5f) {
				idLucky = 8;
			} else if (rd < 999.5f) {
				idLucky = 9;
			} else if (rd < 999.5f) {
				idLucky = 10;
			} else {
				idLucky = 11;
			}
		}
		#region Control Animation

		public void StartSpin()
		{
			if (!spinning) {
				RandomLuckyCircle ();
				// The target angle is whole turns, plus the chosen segment's offset, minus 4 to 13
				// degrees so the wheel stops inside the segment rather than on its edge. With
				// speedMultiplier 5, outcome 2, a 30-degree step and a random 7, the target is
				// 1800 + 60 - 7 = 1853.
				float maxAngle =360 * FortuneWheelConfig.Instance.speedMultiplier + idLucky * anglePerReward - UnityEngine.Random.Range (4, 14);

				StartCoroutine (RotateWheel (FortuneWheelConfig.Instance.duration, maxAngle));
			}
		}

		private IEnumerator RotateWheel(float time, float maxAngle)
		{
			spinning = true;

			float timer = 0.0f;
			float startAngle = wheelToRotate.transform.eulerAngles.z;
			// The travel is measured from the current resting angle, so the end angle is the
			// absolute target whatever the start. Starting at 300 with target 1853, the wheel
			// travels 1553 degrees and ends at 1853, which is 53 degrees on the dial.
			maxAngle = maxAngle - startAngle;

			while (timer < time) {
				// The curve maps elapsed time from 0 to 1 onto the share of travel covered, and
				// this sets the easing of the spin.
				float angle = maxAngle * FortuneWheelConfig.Instance.animationCurve.Evaluate (timer / time);
				wheelToRotate.transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + startAngle);
				timer += Time.deltaTime;
				yield return 0;
			}
			// The loop usually stops short of timer == time, so the wheel is snapped to the exact
			// target before the payout, keeping the pointer on the rolled segment.
			wheelToRotate.transform.eulerAngles = new Vector3 (0.0f, 0.0f, maxAngle + startAngle);
			GivePrize ();
		}

		private void GivePrize()
		{
			spinning = false;
			SelectedReward = 0;
			ReceiveBonus ();
			Invoke ("ShowNotificeBonus", 1);
		}
		void OpenButtonSpine(){
			spinButton.interactable = true;
		}

		void ReceiveBonus(){
			// Each case pays what sits at that wheel index. The first number passed to ShowBonus
			// is the reward type the notice popup draws. The point cases also float a "+N" label
			// and check the 300-point conversion.
			switch (idLucky) {
			case 0:
				GameManager.totalCoin += 2000;
				ShowBonus (0, 2000);
				break;
			case 1:
				GameManager.totalStone +=50;
				ShowBonus (2, 50);
				break;
			case 2:
				GameManager.pointEvent += 20;
				ShowTextPoint (0);
				AfterAddPoint ();
				break;
			case 3:
				GameManager.pointEvent += 80;
				ShowTextPoint (1);
				AfterAddPoint ();
				break;
			case 4:
				GameManager.MaterialFragment [0] +=5;
				ShowBonus (5, 5);
				break;
			case 5:
				GameManager.MaterialFragment [1] +=5;
				ShowBonus (6, 5);
				break;
			case 6:
				GameManager.MaterialFragment [2] +=5;
				ShowBonus (7, 5);
				break;
			case 7:
				GameManager.pointEvent += 180;
				ShowTextPoint (2);
				AfterAddPoint ();
				break;
			case 8:
				GameManager.totalBlackPearl +=4;
				ShowBonus (17, 4);
				break;
			case 9:
				GameManager.pointEvent += 300;
				ShowTextPoint (3);
				AfterAddPoint ();
				break;
			case 10:
				// Outcome 10 grants a chest by spawning the chest-opening popup set to chest 7,
				// one unit, under the shared popup parent.
				GameObject tesObj = Instantiate (Resources.Load ("SelectMap/OpenChest")) as GameObject;
				tesObj.GetComponent<OpenChest> ().idChest = 7;
				tesObj.GetComponent<OpenChest>().numberBuy = 1;
				SetChild (tesObj);
				break;
			case 11:
				GameManager.levelPet [5]+=1000;
				ShowBonus (19, 1);
				break;
			}
			OpenButtonSpine ();
			SetTextPointEvent();
		}

		void ShowBonus(int _type, int _number){
			_systemEvent.ShowNotificeReward (_type, _number, string.Empty);
		}

		#endregion
		internal void HitStart(SpriteRenderer sp)
		{
			PlayHitClip ();
		}
		public void PlayHitClip()
		{
			// The first idle source plays the tick. If all five are busy, this tick is dropped.
			for (int i = 0; i < audSource.Length; i++) {
				if (!audSource [i].isPlaying) {
					audSource [i].clip = FortuneWheelConfig.Instance.tingSound;
					audSource [i].Play ();
					break;
				}
			}
		}

		void SettextTicket(){
			textTicket.text = "x" + GameManager.numberSnowman.ToString ();
		}
		void SetTextPointEvent(){
			textpointEvent.text = GameManager.pointEvent + "/300";
			// The bar fills by points out of 300, so 150 points shows a half-full bar.
			clipPoint.fillAmount = GameManager.pointEvent / 300f;
		}

		public Image clipPoint;


		public Text _textPoint;

		public void OnclickShowInfo(int _idMat){
			//Open Info
			GameObject matInfo = Instantiate (Resources.Load ("_MaterialShow/DialogInfo") as GameObject, transform.root);
			matInfo.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (200, 0);
			matInfo.GetComponent<DialogInfoMaterial> ().ShowDialog(_idMat, 0, false);
		}
		void SetChild(GameObject child){
			child.transform.SetParent (_systemEvent.pointParent);
			child.transform.localScale = Vector3.one;
			child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			child.SetActive (true);
		}
		int cost =300;
		/// <summary>
		/// Only one conversion happens per call. At 250 points, winning 80 gives 330, which drops
		/// to 30 and adds 3 leaves. At 290, winning 300 gives 590, which leaves 290 after the one
		/// conversion.
		/// </summary>
		void AfterAddPoint(){
			if(GameManager.pointEvent >=cost){
				GameManager.pointEvent-=cost;
				GameManager.totalLeafSpecial+=3;
				_systemEvent.ShowNotificeReward (20, 3, string.Empty);
				SetTextPointEvent ();
			}
		}

		void ShowTextPoint(int id){
			switch (id) {
			case 0:
				_textPoint.text = "+20";
				break;
			case 1:
				_textPoint.text = "+80";
				break;
			case 2:
				_textPoint.text = "+180";
				break;
			case 3:
				_textPoint.text = "+300";
				break;
			}
			// The label rises to y 130 over one second. On completion it is cleared and put back
			// at y 50, ready for the next gain.
			_textPoint.GetComponent<RectTransform> ().DOAnchorPosY (130, 1).SetEase (Ease.Linear).OnComplete(CompleteFlyText);
		}
		void CompleteFlyText(){
			_textPoint.text = string.Empty;
			_textPoint.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
		}
	}

}
