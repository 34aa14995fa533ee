/*
 * Shows the summon-milestone rows of the weekly event and pays each row's fixed reward once. Row i
 * pairs the threshold maxProgressSummonEvent[i] with the claim flag BonusSummonEvent[i], where 0
 * means unclaimed and 1 claimed. Every UI array must be at least as long as the threshold list.
 * After a claim, the rows are redrawn and the controller recomputes the weekly red dot.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SummonEvent : MonoBehaviour {
	public Text[] textProgress;
	public Image[] clipProgress;
	public Text[] textName;
	public GameObject[] btnCollect;
	public GameObject[] Collected;
	public SystemEventController _systemEvent;
	void Start () {
		SetProgressAndName ();
	}
	void SetProgressAndName(){
		// A row is in one of three states. Unclaimed and reached: the collect button shows and the
		// bar is full. Unclaimed and short: only the fraction shows, so progress 12 of 20 gives a
		// 0.6 bar and "12/20". Claimed: the button is hidden and the bar is full.
		for (int i = 0; i < GameManager.maxProgressSummonEvent.Length; i++) {
			if (GameManager.BonusSummonEvent [i] == 0) {
				if (GameManager.progressSummonEvent >= GameManager.maxProgressSummonEvent [i]) {
					btnCollect [i].SetActive (true);
					Collected [i].SetActive (false);
					clipProgress [i].fillAmount = 1;
					textProgress [i].text = GameManager.maxProgressSummonEvent [i] + "/" + GameManager.maxProgressSummonEvent [i];
				} else {
					btnCollect [i].SetActive (false);
					Collected [i].SetActive (false);
					clipProgress [i].fillAmount = GameManager.progressSummonEvent / (float)GameManager.maxProgressSummonEvent [i];
					textProgress [i].text = GameManager.progressSummonEvent + "/" + GameManager.maxProgressSummonEvent [i];
				}
			} else {
				btnCollect [i].SetActive (false);
				Collected [i].SetActive (true);
				clipProgress [i].fillAmount = 1;
				textProgress [i].text = GameManager.maxProgressSummonEvent [i] + "/" + GameManager.maxProgressSummonEvent [i];
			}
			textName [i].text = string.Format (ScriptLocalization.Get ("Mission/Des_MainMission_63"), GameManager.maxProgressSummonEvent [i].ToString ());
		}
	}

	public void OnclickCollect(int id){
		if (GameManager.BonusSummonEvent [id] == 0) {
			// The flag is set before the reward is added, so a repeated call for the same row pays
			// nothing. Progress is not checked here; the collect button only appears on reached
			// rows.
			GameManager.BonusSummonEvent [id] = 1;
			switch (id) {
			case 0:
				GameManager.totalCoin += 8000; 
				GameManager.totalTicketRaid += 8;
				int[] tmInt = {8000, 8 };
				int[] id1 = {0, 14 };
				_systemEvent.ShowNotificeRewardMulti (id1, tmInt);
				break;
			case 1:
				GameManager.totalCoin += 15000; 
				GameManager.totalTicketRaid += 20;
				int[] tmInt1 = {15000, 20 };
				int[] id2 = {0, 14 };
				_systemEvent.ShowNotificeRewardMulti (id2, tmInt1);
				break;
			case 2:
				GameManager.totalCoin += 30000; 
				GameManager.totalTicketRaid += 35;
				int[] tmInt2 = {30000, 35 };
				int[] id3 = {0, 14 };
				_systemEvent.ShowNotificeRewardMulti (id3, tmInt2);
				break;
			case 3:
				GameManager.totalLeafSpecial += 5;
				_systemEvent.ShowNotificeReward (20, 5, string.Empty);
				break;
			}
			SetProgressAndName ();
		}
		// This runs even when the row was already claimed, so the red dot always matches the saved
		// flags.
		_systemEvent.CheckPointRedWeek ();
	}

}
