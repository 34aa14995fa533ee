/*
 * Binds one event mission to a row with a progress bar, a description and Go/Receive/Received
 * controls. SetMissionEvent must run first because every other method reads the stored mission.
 * The row uses starMission below 1 to mean not yet received. Receiving increments starMission and
 * numberSnowman and then redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionEvent : MonoBehaviour {
MissionMain _Mission;
public GameObject btnReceive;
public GameObject Received;
public GameObject btnGo;
public Image clipProgress;
public Text textDesMission;
public Text textProgress;
public SystemEventController _systemEvent;
public void SetMissionEvent (MissionMain _mis) {
_Mission = _mis;
SetTextNameMission();
SetBtnAndBonus();
}
void SetTextNameMission () {
// Missions are zero-based but the keys are one-based, so idMission 0 reads
// "Mission/Des_EventMission_1".
textDesMission.text = I2.Loc.ScriptLocalization.Get("Mission/Des_EventMission_" + (_Mission.idMission+1));
}
public void SetBtnAndBonus () {
if(_Mission.starMission < 1){
// Progress at or above the target is shown capped, so 12 of 10 reads "10/10" with a full bar.
if(_Mission.progress >= GameManager.maxprogressEvent[_Mission.idMission]){
btnReceive.SetActive(true);
btnGo.SetActive(false);
textProgress.text = GameManager.maxprogressEvent[_Mission.idMission] + "/" + GameManager.maxprogressEvent[_Mission.idMission];
clipProgress.fillAmount = 1;
}
else {
btnReceive.SetActive(false);
btnGo.SetActive(true);
// The float cast keeps this from being integer division: progress 3 of 10 gives 0.3, not 0.
clipProgress.fillAmount = ((float)_Mission.progress/(int)GameManager.maxprogressEvent[_Mission.idMission]);
textProgress.text = _Mission.progress + "/" + GameManager.maxprogressEvent[_Mission.idMission];
}
Received.SetActive(false);
}
else {
btnReceive.SetActive(false);
Received.SetActive(true);
btnGo.SetActive(false);
clipProgress.fillAmount = 1;
// This branch hides the progress text, and the other branch never turns it back on.
textProgress.gameObject.SetActive(false);
}
}
public void OnclickReceive () {
// No progress check is made here, because the Receive button is only shown once the target is
// reached.
_Mission.starMission += 1;
GameManager.numberSnowman += 1;
SetBtnAndBonus();
}
public void OnclickGo () {
_systemEvent.GotoMission(_Mission.idMission);
}
}
