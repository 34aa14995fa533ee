/*
 * Counts down the time left in the weekly event from a saved start time, ticking once per second,
 * and switches the left-side tabs using sprites taken from the event controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeeklyEvent : MonoBehaviour {
	public SystemEventController _systemEvent;
	public GameObject[] systemLeft;
	public Image[] btnTabs;
	public Text _txtTimeEvent;
	int timeEvent;
	private void Awake(){
		SetTimeEvent ();
		OnclickTabAll (0);
	}

	public void OnclickTabAll(int idTab){
		for (int i = 0; i < systemLeft.Length; i++) {
			if (i == idTab) {
				systemLeft[i].SetActive (true);
				btnTabs[i].sprite = _systemEvent.bgAll [0];
			} else {
				systemLeft[i].SetActive (false);
				btnTabs[i].sprite = _systemEvent.bgAll [1];
			}
		}
	}

	void SetTimeEvent(){
		System.DateTime _currentDate = System.DateTime.Now;
		System.DateTime _oldDate = System.DateTime.FromBinary(System.Convert.ToInt64((string)GameManager._saveTimeEventWeek));

		System.TimeSpan differenceDate = _currentDate - _oldDate;
		// The saved value is a DateTime binary stored as a numeric string. The time left is one
		// week (604800 s) minus the elapsed days, hours, minutes and seconds. After 2 days and 3
		// hours, 604800 - 172800 - 10800 = 421200.
		timeEvent = 7 * 24 * 60 * 60 - differenceDate.Seconds - 60 * differenceDate.Minutes - 60 * 60 * differenceDate.Hours - differenceDate.Days * 24 * 60 * 60;
		RunTimeInvoke ();
	}

	void RunTimeInvoke(){
		CancelInvoke ("RunTimeSingle");
		// Cancelling first keeps a repeat call from stacking a second countdown. The zero delay
		// means the first tick subtracts a second at once.
		InvokeRepeating ("RunTimeSingle", 0, 1f);
	}
	void RunTimeSingle(){
		timeEvent--;
		if (timeEvent <= 0) {
			timeEvent = 0;
			CancelInvoke ("RunTimeSingle");
		}
		SetTextTime ();
	}
	void SetTextTime(){
		int temSec = timeEvent % 60;
		int temMin = (timeEvent / 60) % 60;
		int temHour = (timeEvent / 3600);
		// Hours get three digits because a week is up to 168 hours, so 421199 seconds shows as
		// "116:59:59".
		_txtTimeEvent.text = string.Format ("{0:000}", temHour) + ":" + string.Format ("{0:00}", temMin) + ":" + string.Format ("{0:00}", temSec);
	}
}
