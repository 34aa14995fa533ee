/*
 * Switches the tabs of the monthly event panel and counts down the time left. Awake works out the
 * remaining seconds from the saved start time and starts a once-per-second tick. Each tick lowers
 * the count and redraws it as hours:minutes:seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class MonthlyEvent : MonoBehaviour {
public SystemEventController _systemEvent;
public GameObject[] systemLeft;
public Image[] btnTabs;
public Text _txtTimeEvent;
int timeEvent;

void Awake () {
SetTimeEvent();
OnclickTabAll(0);
}
public void OnclickTabAll (int idTab) {
for (int i = 0; i < systemLeft.Length; i++)
{
if(i == idTab){
systemLeft[i].SetActive(true);
// The sprite in bgAll[0] marks the selected tab and bgAll[1] marks the others, so systemLeft and
// btnTabs must be the same length.
btnTabs[i].sprite = _systemEvent.bgAll[0];
}
else {
systemLeft[i].SetActive(false);
btnTabs[i].sprite = _systemEvent.bgAll[1];
}
}
}
void SetTimeEvent () {
System.DateTime curTime = System.DateTime.Now;
System.DateTime saveTime =  System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeEventMonth));
System.TimeSpan difference = curTime.Subtract(saveTime);
// Adding the TimeSpan parts gives the total elapsed seconds, with milliseconds dropped. For
// example, 1 day and 2 hours elapsed gives 2592000 − 7200 − 86400 = 2498400. Past the limit the
// value goes negative until the first tick clamps it to 0.
timeEvent = 2592000 - difference.Seconds - (60*difference.Minutes) - ((3600*difference.Hours)) - (difference.Days*86400);
RunTimeInvoke();
}
void RunTimeInvoke () {
// Cancelling first stops a second call from stacking another repeating timer.
CancelInvoke("RunTimeSingle");
InvokeRepeating("RunTimeSingle", 0, 1);
}
void RunTimeSingle () {
timeEvent = Mathf.Max(0, timeEvent - 1);
SetTextTime();
}
void SetTextTime () {
int seconds = timeEvent % 60;
int minutes = (timeEvent / 60) % 60;
// Hours are not wrapped into days, so 2498399 seconds shows as "693:59:59".
int hours = (int)(timeEvent / 3600);
_txtTimeEvent.text = string.Format("{0:000}:{1:00}:{2:00}", hours,minutes,seconds);
}
}
