/*
 * Runs a gem-spending reward track with four thresholds. Each threshold from
 * GameManager.maxProgressSpendingGem is compared with the shared progressSpendGemEvent. Its claim
 * flag in BonusSpendGemEvent is 0 while unclaimed and 1 once claimed. Collecting adds fixed
 * currency amounts and shows them through the controller's multi-reward popup. The rows are then
 * redrawn and the controller's monthly red-point check runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpendingGemEvent : MonoBehaviour {
public Text[] textProgress;
public Image[] clipProgress;
public Text[] textName;
public GameObject[] btnCollect;
public GameObject[] Collected;
public SystemEventController _systemEvent;
void Start () {
SetProgressAndName();
}
void SetProgressAndName () {
// The threshold array drives the loop, so the flag, text, bar and button arrays must each be at
// least as long.
for (int i = 0; i < GameManager.maxProgressSpendingGem.Length; i++)
{
if(GameManager.BonusSpendGemEvent[i] == 0){
if(GameManager.progressSpendGemEvent >= GameManager.maxProgressSpendingGem[i]){
btnCollect[i].SetActive(true);
Collected[i].SetActive(false);
clipProgress[i].fillAmount = 1;
textProgress[i].text = GameManager.maxProgressSpendingGem[i] + "/" + GameManager.maxProgressSpendingGem[i];
}
else {
btnCollect[i].SetActive(false);
Collected[i].SetActive(false);
// For example, 150 gems spent toward a 300 threshold fills half the bar. A threshold of 0 would
// already fall into the branch above.
clipProgress[i].fillAmount = (float)((int)GameManager.progressSpendGemEvent / (float)GameManager.maxProgressSpendingGem[i]);
textProgress[i].text = GameManager.progressSpendGemEvent + "/" + GameManager.maxProgressSpendingGem[i];

}
}
else {
btnCollect[i].SetActive(false);
Collected[i].SetActive(true);
clipProgress[i].fillAmount = 1;
textProgress[i].text = GameManager.maxProgressSpendingGem[i] + "/" + GameManager.maxProgressSpendingGem[i];
}
// The localized text takes the threshold as argument {0}.
textName[i].text =  string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_Event_SpendingGems"),GameManager.maxProgressSpendingGem[i].ToString());
}
}
public void OnclickCollect (int id) {
// The flag is set before paying out, so a repeated click on a claimed row does nothing. No
// progress check is made here, because the Collect button only shows once the threshold is
// reached.
if(GameManager.BonusSpendGemEvent[id] == 0){
GameManager.BonusSpendGemEvent[id] = 1;
switch(id){
case 0:
GameManager.totalBlackPearl += 100;
GameManager.totalTicketRaid += 10;
int[] number1 ={100,10};
// Type codes pair by index with the amounts: here 15 goes with 100 and 14 with 10, matching the
// two totals added just above.
int[] type1 = {15,14};
_systemEvent.ShowNotificeRewardMulti(type1,number1);
break;
case 1:
GameManager.totalBlackPearl += 200;
GameManager.totalTicketRaid += 20;
int[] number2 ={200,20};
int[] type2 = {15,14};
_systemEvent.ShowNotificeRewardMulti(type2,number2);
break;
case 2:
GameManager.totalBlackPearl += 300;
GameManager.totalTicketRaid += 30;
int[] number3 ={300,30};
int[] type3 = {15,14};
_systemEvent.ShowNotificeRewardMulti(type3,number3);
break;
case 3:
GameManager.totalTicketRaid += 50;
GameManager.totalLeafSpecial += 15;
int[] number ={50,15};
int[] type ={14,4000};
_systemEvent.ShowNotificeRewardMulti(type,number);
break;
}
SetProgressAndName();
_systemEvent.CheckPointRedMonth();
}
}
}
