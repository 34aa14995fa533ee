/*
 * Hosts the event screen. It switches between tab panels, keeps the weekly and monthly red dots in
 * step with claimable rewards, and spawns the shared reward notices and popups under one parent.
 * The wheel and summon screens call back into it for notices and red-dot refreshes. Closing it
 * slides the panel away, destroys it, and tells the main screen to refresh its own event dot.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class SystemEventController : MonoBehaviour {
	public RectTransform mainDaily;
	public GameObject[] systemAll;
	public GameObject[] pointRedWeek;
	public GameObject[] pointRedMonth;
	public Transform pointParent;

	public Image[] btnOff;
	public Sprite[] spriteBtn;
	public Material _Gray;
	public MainController _main;
	public SetDataItemsInGame _SetIt;
	public Sprite[] bgAll;

	// Use this for initialization
	void Start () {
		// The panel slides in first, then tab 0 is shown, and then both dot groups are computed
		// from saved progress.
		AnimStart ();
		OnclickBtnAll (0);
		CheckPointRedWeek ();
		CheckPointRedMonth ();
	}

	public void CheckPointRedMonth(){
		pointRedMonth [0].SetActive (false);
		// A dot lights when any milestone is unclaimed (flag 0) and its threshold is reached. The
		// loop stops at the first hit, and the dot is cleared beforehand so it also goes off once
		// everything is claimed.
		for (int i = 0; i < GameManager.BonusMissionSpecialEvent.Length; i++) {
			if ( GameManager.BonusMissionSpecialEvent [i] == 0 &&  GameManager.progressMissionSpecialEvent >=  GameManager.maxProgressMissionSpecial [i]) {
				pointRedMonth [0].SetActive (true);
				break;
			}
		}
		pointRedMonth [1].SetActive (false);
		for (int i = 0; i < GameManager.BonusCollectIngotEvent.Length; i++) {
			if ( GameManager.BonusCollectIngotEvent [i] == 0 &&  GameManager.progressCollectIngotEvent >=  GameManager.maxProgressSummonEvent [i]) {
				pointRedMonth [1].SetActive (true);
				break;
			}
		}
		pointRedMonth [2].SetActive (false);
		for (int i = 0; i < GameManager.BonusSpendGemEvent.Length; i++) {
			if ( GameManager.BonusSpendGemEvent [i] == 0 &&  GameManager.progressSpendGemEvent >=  GameManager.maxProgressSpendingGem [i]) {
				pointRedMonth [2].SetActive (true);
				break;
			}
		}
	}

	public void CheckPointRedWeek(){
		// Week type 0 is the wheel week, whose dot lights from 20 tickets. Any other type uses the
		// summon milestones for the first dot and a nonzero hero-summon flag for the second.
		if (GameManager.typeEventWeek == 0) {
			pointRedWeek [0].SetActive (false);
			if (GameManager.numberSnowman >= 20)
				pointRedWeek [0].SetActive (true);
		} else {
			pointRedWeek [0].SetActive (false);
			for (int i = 0; i < GameManager.BonusSummonEvent.Length; i++) {
				if (GameManager.BonusSummonEvent [i] == 0 && GameManager.progressSummonEvent >= GameManager.maxProgressSummonEvent [i]) {
					pointRedWeek [0].SetActive (true);
					break;
				}
			}
			pointRedWeek [1].SetActive (false);
			if (GameManager.BonusHeroSummonEvent != 0)
				pointRedWeek [1].SetActive (true);

		}
	}
	void AnimStart(){
		mainDaily.DOAnchorPosX (0, 0.5f).SetEase (Ease.OutSine);
	}

	public void ShowInfoItem(int id){
		GameObject tmp = Instantiate (Resources.Load ("_MaterialShow/DialogInfo") as GameObject, transform);
		tmp.GetComponent<DialogInfoMaterial> ().ShowDialog(id, 0 , false );
	}

	public void OnclickBtnAll(int idBtnAll){
		for (int i = 0; i < systemAll.Length; i++) {
			// The open tab's button gets sprite 0 and stops taking raycasts, so it cannot be
			// clicked again. The other buttons get sprite 1 and stay clickable. systemAll and
			// btnOff are indexed together.
			if (i == idBtnAll) {
				systemAll[i].SetActive (true);
				btnOff [i].sprite = spriteBtn [0];
				btnOff [i].raycastTarget = false;
			} else {
				systemAll[i].SetActive (false);
				btnOff [i].sprite = spriteBtn [1];
				btnOff [i].raycastTarget = true;
			}
		}
	}


	public void OnclickClose(){
		DarkTonic.MasterAudio.MasterAudio.FireCustomEvent ("CloseDialog", transform);
		// The panel slides to x -2000 in 0.25 seconds and is destroyed when the tween ends. The
		// main screen's dot refresh runs right away, without waiting for the slide.
		mainDaily.DOAnchorPosX (-2000, 0.25f).SetEase (Ease.Linear).OnComplete(DestroyObject);
		_main.SetPointredEvent ();
	}
	void DestroyObject(){
		Destroy (this.gameObject);
	}

	void GetRandomItemDaily(int typesItemDrop, int levelID ,int idColor , int heroID){
		// The template item gives the fixed fields. RandomStatItem then fills the stat fields on
		// _SetIt that Create reads.
		ItemController daily_drop = DataController.GetInfoItemBytype (typesItemDrop, levelID, idColor, heroID);
		_SetIt.RandomStatItem (daily_drop);
		// ItemBags.Count is read before the Add below, so it equals the new item's index in the
		// bag. countList serves as its id and is advanced only after the item is stored.
		ItemController new_drop = ItemController.Create ((int)GameManager.countList, typesItemDrop, levelID, idColor, heroID, 0, (int)daily_drop.requied, -1, DataController.ItemBags.Count, daily_drop.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", daily_drop.priceUp, daily_drop.priceUpGem, daily_drop.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0f, 0, 0);
		DataController.ItemBags.Add (new_drop);
		GameManager.countList++;
	}
	public void SetChild(GameObject child){
		child.transform.SetParent (pointParent);
		child.transform.localScale = Vector3.one;
		child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		child.SetActive (true);
	}

	public void OnclickLimitEvent(){
		AdsVideoController.singleton.ShowNotifice (I2.Loc.ScriptLocalization.Get ("UIText/txt_dialog_nextVersion"), 1, 0, pointParent);
	}
	public void OnclickShopEvent(){
		GameObject ShopEvent = Instantiate (Resources.Load ("SelectMap/ShopEvent")) as GameObject;
		ShopEvent.GetComponent<ShopEventController> ().pointParent = pointParent;
		SetChild (ShopEvent);
	}

	/// <summary>
	/// Both notice methods spawn the same prefab and only differ in single or paired reward data.
	/// SetChild places the notice at the centre of pointParent at unit scale.
	/// </summary>
	public void ShowNotificeReward(int type, int number, string _nameImage){
		GameObject NotificeReward = Instantiate (Resources.Load ("NotificeRewardEvent")) as GameObject;
		NotificeReward.GetComponent<NotificeRewardGeneral> ().SetBonus (type, number, _nameImage);
		SetChild (NotificeReward);
	}
	public void ShowNotificeRewardMulti(int[] type, int[] number){
		GameObject NotificeReward = Instantiate (Resources.Load ("NotificeRewardEvent")) as GameObject;
		NotificeReward.GetComponent<NotificeRewardGeneral> ().SetMultiBonus (type, number);
		SetChild (NotificeReward);
	} 
	public void GotoMission(int idMission){
		// Several mission ids lead to the same start screen. After switching, the event screen is
		// destroyed without the closing slide.
		switch(idMission){
		case 0:
			_main.OnclickStart ();
			break;
		case 1:
			_main.OnclickStart ();
			break;
		case 2:
			_main.ShowCraft (0);
			break;
		case 3:
			_main.OnclickInventory ();
			break;
		case 4:
			_main.OnclickStart ();
			break;
		case 5:
			_main.OnclickStart ();
			break;
		case 6:
			_main.OnclickArena ();
			break;
		case 7:
			_main.OnclickDeadCity ();
			break;
		case 8:
			_main.OnclickChaoGate ();
			break;
		case 9:
			_main.OnclickGoldDungeon ();
			break;
		case 10:
			_main.OnclickSummoner ();
			break;
		case 11:
			_main.ShowCraft (1);
			break;
		}

		Destroy (this.gameObject);
	}
}
