/*
 * Runs a login reward track from GameManager.BonusLoginEvent, where each slot is 0 for
 * unavailable, 1 for ready to collect, or 2 for collected. Start turns that state into tick and
 * button visibility. OnclickCollect pays out a fixed reward for a ready slot and moves it to
 * collected.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoginEvent : MonoBehaviour {
public GameObject[] btnCollect;
public GameObject[] ticked;
void Start () {
checkBtnCollect();

}
void checkBtnCollect () {
// ticked and btnCollect must be at least as long as BonusLoginEvent, because all three are indexed
// with the same i.
for (int i = 0; i < GameManager.BonusLoginEvent.Length; i++)
{
if(GameManager.BonusLoginEvent[i] == 0){
ticked[i].SetActive(false);
btnCollect[i].SetActive(false);
}
else if(GameManager.BonusLoginEvent[i] == 1){
ticked[i].SetActive(false);
btnCollect[i].SetActive(true);
}
else {
ticked[i].SetActive(true);
btnCollect[i].SetActive(false);
}
}
}
public void OnclickCollect (int id) {
// Only state 1 pays out, so a second click or a click on a locked slot does nothing. An id above
// 13 has no case, so it is still marked collected but grants nothing.
if(GameManager.BonusLoginEvent[id] == 1){
switch(id){
case 0 :
GameManager.totalCoin += 10000;
break;
case 1:
GameManager.totalEnergy += 50;
break;
case 2:
GameManager.totalStone += 300;
break;
case 3:
GameManager.totalTicket += 30;
break;
case 4:
GameManager.MaterialUpgrade[3]+=20;
// The ingot rewards (cases 4, 8 and 11) also add 20 to progressCollectIngotEvent.
GameManager.progressCollectIngotEvent+=20;
break;
case 5:
GameManager.totalGem += 200;
break;
case 6:
GameManager.MaterialCondition[1]+=1;
break;
case 7:
GameManager.totalAncientToken += 100;
break;
case 8:
GameManager.MaterialUpgrade[4]+=20;
GameManager.progressCollectIngotEvent+=20;
break;
case 9:
GameManager.totalTicketRaid += 20;
break;
case 10:
GameManager.MaterialCondition[0]+=2;
break;
case 11:
GameManager.MaterialUpgrade[5]+=20;
GameManager.progressCollectIngotEvent+=20;
break;
case 12:
GameManager.totalGem += 400;
break;
case 13:
GameManager.MaterialCondition[1]+=2;
break;
}
GameManager.BonusLoginEvent[id] = 2;
ticked[id].SetActive(true);
btnCollect[id].SetActive(false);
}
}

}
