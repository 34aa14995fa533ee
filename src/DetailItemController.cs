/*
 * Fills an item detail panel from a picked ItemController and animates the panel open and closed.
 * Each public entry point stores the item in _ItemPick and its base-stat record from
 * DataController.GetInfoItemBytype in _itemBase. It then branches on item type: 1 gets the special
 * red text, 2 hides stat sections, and 0 or 3 and up get main stats, sub-stats, set bonuses and
 * awaken info. The private helpers read those two fields, so they must be set first, and SetLevel
 * must run before SetPriceUpgradeAndSell because the price step compares against lvMax. Lookups go
 * through static GameManager tables and localization keys built from item fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Several serialized references are null-checked (TextNotiUpgrade, _Scroll, _Inventory,
/// _systemAwakenItem, _enhance, imageItemEnhance, textPriceUpgrade, textLevelEnhance), so one
/// component can serve panels that lack some of them.
/// </summary>
public class DetailItemController : MonoBehaviour {
	public Text textSpecialRed, textSpecial;
	public Text textSubStat;
	public Text textSubStat2;
	public Text textLevelRequiedInfo;
	public Text	textCs1, textCs2;
	public Text	textDes, nameItem, textlevel;
	public Text[] textCsSet;
	public Text	textSell, textPriceUpgrade, textPriceUpgradeCoin,textPriceUpgradeGem, textpercentUpCoin, textpercentUpGem;
	public Text textMaterial, textLevelEnhance;
	public Text TextNotiUpgrade;

	public Text textCSAwaken, textLevelAwaken,textProgressAwaken;
	public Image CsAwaken,clipExpAwaken;

	public Image CS1, CS2, CSSub, CSSub2; 
	public Image imageItem, imageItemEnhance, ImageBgItem, ImageFrameItem ;
	public Image[] CsSet;
	public Image ImageMaterial, imageBgItemEnhance, imageFrameItemEnhance;

	public GameObject bgSpecialRed;
	public GameObject bgAwaken;
	public GameObject allBtnNotEquip,allBtnEquip, btnUpgrade;
	public GameObject StSet,NormalAttribute, board, all,bgMaterial,allBtnBot;
	public GameObject btnAwaken;
	public Sprite[] SpriteIconCs;
	public Sprite[] spriteMaterial;

	/// <summary>
	/// Localization key suffixes indexed by stat id, sixteen entries for ids 0 to 15; idSpecial
	/// indexes it directly, while the other stat ids are remapped through the tables and switches
	/// below.
	/// </summary>
	private string[] DesSpecial = {"Damage","HP","Armor","CritRate","Speed","ResistMagic","Pene","Evasion","DamageSkill",
		"Exp","Gold","CDSkill","CritDamage","EffectResist","BackStab", "AttackSpeed"};

	private ItemController _itemBase;
	private ItemController _ItemPick;
	public ObscuredInt  priceSell, typeClick;
	public ObscuredInt priceUpgradeCoin, priceUpgradeGem;
	public ObscuredFloat percentCoin, percentGem;
	private int countSet;
	public ObscuredInt lvMax;
	/// <summary>
	/// IndexCSSet turns a set icon id (0 to 7) into a DesSpecial index, idIconSub turns a sub-stat
	/// id into a SpriteIconCs index, and IdAwaken turns an item type into an awaken stat id; e.g.
	/// type 4 gives 9, which StatAwaken labels with DesSpecial[12], CritDamage.
	/// </summary>
	private  ObscuredInt[] IndexCSSet = { 0, 1, 4,3, 2, 5,15,7},
						  idIconSub = {0,1,4,6,2,5,7,3},
						  IdAwaken = {0,0,0,7,9,3,4,1,5};
	public ScrollRect _Scroll;
	public SystemInventoryController _Inventory;
	public SystemAwakenItem _systemAwakenItem;
	public EnhanceController _enhance;
	/// <summary>
	/// Sell price rows indexed by colour, columns by levelItem; rows 0 to 2 hold 11, 13 and 16
	/// values, one more than the lvMax that SetLevel gives colours 0, 1 and 2, so a max-level item
	/// still indexes inside its row.
	/// </summary>
	private  ObscuredInt[][] priceSellAll = {
							new ObscuredInt[]    { 5, 6 ,7 , 9 , 10, 12, 15,   18 ,  21 , 26 , 31},
							new ObscuredInt[]{  10, 12 , 14, 17 , 21, 25,30,      36 ,   43 , 51 ,  62 , 90,  122},
							new ObscuredInt[]{  34,59,84,101,126,145,169,191,224,266,331,376,402, 454, 511, 600     },
							new ObscuredInt[]{  10000, 10000, 10000,10000,10000,10000,10000,10000,10000,10000     }

	};
	/// <summary>
	/// Upgrade discount percent indexed by GameManager.levelTalentSupportFake[8], valid for levels
	/// 0 to 3.
	/// </summary>
	private  int[] priceTalentDes = {0,5,10,15};

	/// <summary>
	/// SetCSSet indexes this with the same counter as CsSet and textCsSet, so those arrays can have
	/// at most three rows.
	/// </summary>
	string[] stringAfterSet = {"[2/6]","[4/6]","[6/6]"};
 
	void Start(){
		// Optional label, filled once from localization when the component first starts.
		if(TextNotiUpgrade != null)
			TextNotiUpgrade.text = ScriptLocalization.Get ("UIText/txt_noti_UpgradeIncreaseRate");
	}
	/// <summary>
	/// Each activation replays the open animation: content is hidden, the board is squashed to 0.3
	/// on Y and tweened to full height in 0.1 seconds. Only the tween's completion shows the
	/// content again.
	/// </summary>
	void OnEnable(){
		all.SetActive (false);
		board.transform.localScale = new Vector3 (1,0.3f,1);
		board.transform.DOScaleY (1, 0.1f).SetEase (Ease.OutSine).OnComplete(CompleteScale);
		// A vertical normalized position of 1 puts the scroll view back at the top.
		if(_Scroll!=null)
			_Scroll.verticalNormalizedPosition = 1;
	}

	void CompleteScale(){
		all.SetActive (true);
	}

	/// <summary>
	/// Close-tween callback for OnclickClose; it clears the inventory's selection only after the
	/// board has shrunk.
	/// </summary>
	void CompleteScale2(){
		_Inventory.HideSelectEquip ();
	}

	/// <summary>
	/// Dereferences _Inventory and its DetailItemEquipped without a check, so this path needs an
	/// inventory assigned. It closes the companion compare panel before shrinking this one.
	/// </summary>
	public void OnclickClose(){
		all.SetActive (false);
		_Inventory.DetailItemEquipped.OnclickCloseCompare ();
		board.transform.DOScaleY (0.3f, 0.1f).SetEase (Ease.OutSine).OnComplete(CompleteScale2);
	}

	/// <summary>
	/// Full entry point. typeClick picks the button row in SetBtn: 0 shows the not-equip buttons, 1
	/// shows the equip buttons, and any other value hides the bottom bar.
	/// </summary>
	public void SetInfomationItem(ItemController ItemPick,int _typeClick){
		_ItemPick = ItemPick;
		// The base record is fetched before any helper runs, because StatMainOne and
		// StatMainMoreOne read _itemBase for the shown values.
		_itemBase = DataController.GetInfoItemBytype ((int)_ItemPick.type, (int)_ItemPick.levelID,(int)_ItemPick.colour,(int)_ItemPick.heroID);
		typeClick = _typeClick;
		// Must come before SetPriceUpgradeAndSell at the end of this method, which compares
		// levelItem to lvMax.
		SetLevel ();
		SetImage ();
		SetTextOther ();
		SetTypeMaterial ();
		if ((int)_ItemPick.type == 1) {  // set red
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);

			bgAwaken.SetActive (false);
			btnAwaken.SetActive (false);
			SetTextSpecialRedItem ();
		} else if ((int)_ItemPick.type == 2) {  // set stone
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgSpecialRed.SetActive (false);
			btnAwaken.SetActive (false);
			bgAwaken.SetActive (false);
		} else {
			bgSpecialRed.SetActive (false);
			SetTextSpecial ();
			SetState ();
			if ((int)_ItemPick.type == 0) {  // set weapon
				StSet.SetActive (false);
			} else {
				StSet.SetActive (true);
				checkSetItem ();
				SetCSSet ();
			}
			if (_ItemPick.levelAwaken > 0) {
				bgAwaken.SetActive (true);
				SetCSAwaken ();
				// The awaken cap is 10 × (colour + 1), e.g. 10 for colour 0 and 30 for colour 2.
				// Below the cap the button appears unless the inventory is in quick-sell mode;
				// with no inventory the button is left as it was.
				if (_ItemPick.levelAwaken < 10 * (_ItemPick.colour +1) ) {
					if (_Inventory != null) {
						if (_Inventory.isQuickSell) {
							btnAwaken.SetActive (false);
						} else {
							btnAwaken.SetActive (true);
						}
					} 
				} else {  // max level
					btnAwaken.SetActive (false);
				}
	
			} else {
				// An item with no awaken level shows the button unless a quick-selling inventory
				// is present; unlike the branch above, a null inventory counts as showing it.
				btnAwaken.SetActive (!(_Inventory != null && _Inventory.isQuickSell));
				bgAwaken.SetActive (false);
			}
			NormalAttribute.SetActive (true);
		}
		SetBtn ();
		SetPriceUpgradeAndSell ();
	}
		
	/// <summary>
	/// Shows awaken level and progress. Below the colour cap, the fill is exp divided by
	/// GameManager.maxExpItemAwaken at the current level, e.g. 30 exp with a 120 threshold fills
	/// 0.25 and reads "30/120". At the cap the bar is full and the progress text is hidden.
	/// </summary>
	void SetCSAwaken(){
		textLevelAwaken.text = ScriptLocalization.Get ("UIText/txt_AUI_Level")+_ItemPick.levelAwaken;
		if (_ItemPick.levelAwaken < 10 * (_ItemPick.colour +1) ) {
			textProgressAwaken.gameObject.SetActive (true);
			// Casting expAwaken to float makes the division fractional; integer division would
			// leave the bar empty until it filled completely.
			clipExpAwaken.fillAmount = (float)_ItemPick.expAwaken/GameManager.maxExpItemAwaken [_ItemPick.levelAwaken];
			textProgressAwaken.text = _ItemPick.expAwaken+"/"+GameManager.maxExpItemAwaken [_ItemPick.levelAwaken];
		} else { // max level 
			clipExpAwaken.fillAmount = 1;
			textProgressAwaken.gameObject.SetActive (false);
		}
		CsAwaken.sprite = SpriteIconCs [IdAwaken [_ItemPick.type]];
		CsAwaken.SetNativeSize ();
		StatAwaken (IdAwaken [_ItemPick.type], textCSAwaken);
	}
	/// <summary>
	/// Writes "+ N% stat" with N from GameManager.percentItemAwaken at the item's awaken level. The
	/// ids follow the main-stat numbering, so 2 maps to Speed, 4 to Armor, 6 to AttackSpeed and 9
	/// to CritDamage. An id with no case, such as 8, leaves the text unchanged.
	/// </summary>
	void StatAwaken(int _stat,Text textCs){ // ouput percent text from _ItemPick.levelAwaken
		switch (_stat) {
		case 0:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [0]);
			break;
		case 1:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [1]);
			break;
		case 2:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [4]);
			break;
		case 3:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [3]);
			break;
		case 4:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [2]);
			break;
		case 5:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [5]);
			break;
		case 6:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [15]);
			break;
		case 7:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [7]);
			break;
		case 9:
			textCs.text = "+ " + GameManager.percentItemAwaken [_ItemPick.levelAwaken] + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [12]);
			break;
		}
	}

	/// <summary>
	/// Maximum enhancement level per colour: 0 gives 10, 1 gives 12, 2 gives 15. Any other colour
	/// keeps whatever lvMax the previous item set.
	/// </summary>
	void SetLevel(){
		switch ((int)_ItemPick.colour) {
		case 0:  // common
			lvMax = 10;
			break;
		case 1:
			lvMax = 12;
			break;
		case 2:
			lvMax = 15;
			break;
		}
	}
	void SetTypeMaterial(){
	}
	/// <summary>
	/// Counts bag items equipped by the inventory's current hero (isUse equal to idHr) that are set
	/// pieces (type above 2) from the same set as the picked item (same levelID). Without an
	/// inventory the count stays 0 and every bonus row is dimmed.
	/// </summary>
	void checkSetItem(){
		countSet = 0;
		if (_Inventory != null) {
			for (int a = 0; a < DataController.ItemBags.Count; a++) {
				if ((int)DataController.ItemBags [a].isUse == _Inventory.idHr && (int)DataController.ItemBags [a].type > 2	// set isUse chi mak nhan vat no dang dung 
					&& (int)DataController.ItemBags [a].levelID == (int)_ItemPick.levelID) {
					countSet++;
				}
			}
		} 
	}

	/// <summary>
	/// Row a is lit when a &lt; countSet / 2, using integer division. For example, five worn pieces
	/// give 2, lighting the [2/6] and [4/6] rows and dimming [6/6]. The bonus value comes from
	/// GameManager.CsSetItem, and its label goes idCsSet, then IndexCSSet, then DesSpecial.
	/// </summary>
	void SetCSSet(){
		for (int a = 0; a < CsSet.Length; a++) {
			CsSet [a].sprite = SpriteIconCs [(int)GameManager.idCsSet [_ItemPick.levelID][a]];
			CsSet [a].SetNativeSize ();
			if(a < countSet/2){
				textCsSet [a].color = new Color (125f / 255, 78f / 255, 59f / 255, 1);
			}else{
				textCsSet [a].color = new Color (125f / 255, 78f / 255, 59f / 255, 0.4f);
			}
			textCsSet [a].text = "+ "+GameManager.CsSetItem [_ItemPick.levelID][a] + " "+ ScriptLocalization.Get ("UIText/txt_" + DesSpecial [(int)IndexCSSet [(int)GameManager.idCsSet [_ItemPick.levelID][a]]])+"  "+"<color=#38C017>"+stringAfterSet[a]+"</color>";
		}
	}

	/// <summary>
	/// Loads the item sprite from Resources under "ImageItem/" plus nameImage. Background and frame
	/// arrays are indexed at colour + 1, so index 0 of each is never chosen here. Sprite sources
	/// are tried in order: inventory, then awaken system, then enhance controller.
	/// </summary>
	void SetImage(){
		Sprite imageItemForScrol = Resources.Load <Sprite> ("ImageItem/" + _ItemPick.nameImage);
		imageItem.sprite = imageItemForScrol;
		imageItem.SetNativeSize ();
		if (_Inventory != null) {
			// The enhance preview images are optional in inventory panels but are used
			// unconditionally in the enhance branch below.
			if (imageItemEnhance != null) {
				imageItemEnhance.sprite = imageItemForScrol;
				imageItemEnhance.SetNativeSize ();
				imageBgItemEnhance.sprite = _Inventory.spriteBgItem [(int)_ItemPick.colour + 1];
				imageBgItemEnhance.SetNativeSize ();
				imageFrameItemEnhance.sprite = _Inventory.spiteFrameItem [(int)_ItemPick.colour + 1];
				imageFrameItemEnhance.SetNativeSize ();
			}
			ImageBgItem.sprite = _Inventory.spriteBgItem [(int)_ItemPick.colour + 1];
			ImageBgItem.SetNativeSize ();
			ImageFrameItem.sprite = _Inventory.spiteFrameItem [(int)_ItemPick.colour + 1];
			ImageFrameItem.SetNativeSize ();
		} else if (_systemAwakenItem != null) {
			ImageBgItem.sprite = _systemAwakenItem.spriteBgItem [(int)_ItemPick.colour + 1];
			ImageBgItem.SetNativeSize ();
			ImageFrameItem.sprite = _systemAwakenItem.spriteFrameItem [(int)_ItemPick.colour + 1];
			ImageFrameItem.SetNativeSize ();
		} else if( _enhance != null  ){
			imageItemEnhance.sprite = imageItemForScrol;
			imageItemEnhance.SetNativeSize ();
			imageBgItemEnhance.sprite = _enhance._systemCraftAndUpgrade.SpriteBg [(int)_ItemPick.colour + 1];
			imageBgItemEnhance.SetNativeSize ();
			imageFrameItemEnhance.sprite = _enhance._systemCraftAndUpgrade.SpriteFrame [(int)_ItemPick.colour + 1];
			imageFrameItemEnhance.SetNativeSize ();

			ImageBgItem.sprite = _enhance._systemCraftAndUpgrade.SpriteBg [(int)_ItemPick.colour + 1];
			ImageBgItem.SetNativeSize ();
			ImageFrameItem.sprite = _enhance._systemCraftAndUpgrade.SpriteFrame [(int)_ItemPick.colour + 1];
			ImageFrameItem.SetNativeSize ();
		}
	}
	/// <summary>
	/// Builds the localization keys in three formats. Set pieces (type 3 and up) use "InfoItem/Set"
	/// + (levelID + 1) + "_" + type name, so set 0 reads Set1. Red items use "_Des"/"_Name" +
	/// levelID. Other types append "_des_"/"_name_" + (heroID + 1). Set and normal names get " +N"
	/// only when levelItem is non-zero.
	/// </summary>
	void SetTextOther(){
		if ((int)_ItemPick.type >= 3) { // all type set
			textDes.text = ScriptLocalization.Get ("InfoItem/Set"+((int)_ItemPick.levelID+1)+"_"+GameManager.nameItemType[(int)_ItemPick.type]);
			nameItem.text = ScriptLocalization.Get ("InfoItem/Set"+((int)_ItemPick.levelID+1)+"_Name")+((int)_ItemPick.levelItem != 0 ? " +"+_ItemPick.levelItem : string.Empty);
		} else if ((int)_ItemPick.type == 1) {  // type red item
			textDes.text = ScriptLocalization.Get ("InfoItem/"+GameManager.nameItemType[(int)_ItemPick.type]+"_Des"+_ItemPick.levelID);
			nameItem.text = ScriptLocalization.Get ("InfoItem/"+GameManager.nameItemType[(int)_ItemPick.type]+"_Name"+_ItemPick.levelID);
		} else {
			textDes.text = ScriptLocalization.Get ("InfoItem/"+GameManager.nameItemType[(int)_ItemPick.type] + "_" + _ItemPick.levelID + "_des_" +((int)_ItemPick.heroID+1));
			nameItem.text = ScriptLocalization.Get ("InfoItem/"+GameManager.nameItemType[(int)_ItemPick.type] + "_" + _ItemPick.levelID + "_name_" +((int)_ItemPick.heroID+1))+((int)_ItemPick.levelItem != 0 ? " +"+_ItemPick.levelItem : string.Empty);
        }

		if (_Inventory != null) {
			// The requirement turns red when it exceeds the current hero's level; with no
			// inventory the colour is left as it was.
			if (_ItemPick.requied > GameManager.levelHero[_Inventory.idHr]) {
				textLevelRequiedInfo.color = new Color (1, 0, 0, 1);
			} else {
				textLevelRequiedInfo.color = new Color (1, 1, 1, 1);
			}
		}
		textLevelRequiedInfo.text = ScriptLocalization.Get ("UIText/txt_Required") + ": " + ScriptLocalization.Get ("UIText/txt_AUI_Level") + _ItemPick.requied;
		//number upgrade item
		if (_ItemPick.levelItem > 0) {
			if (textLevelEnhance != null) {
				textLevelEnhance.text = _ItemPick.levelItem+"";
			}
			textlevel.gameObject.SetActive (true);
			textlevel.text = _ItemPick.levelItem+"";
		} else {
			if (textLevelEnhance != null) {
				textLevelEnhance.text = string.Empty;
			}
			textlevel.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Upgrading is unavailable for red items (type 1) and stones (type 2), so their upgrade button
	/// is hidden whatever typeClick is.
	/// </summary>
	void SetBtn(){
		if ((int)typeClick == 0) {
			allBtnBot.SetActive (true);
			allBtnNotEquip.SetActive (true);
			allBtnEquip.SetActive (false);
		} else if ((int)typeClick == 1) {
			allBtnBot.SetActive (true);
			allBtnNotEquip.SetActive (false);
			allBtnEquip.SetActive (true);
		} else {  // type == 2 => item just check 
			allBtnBot.SetActive (false);
		}
		if ((int)_ItemPick.type == 1 || (int)_ItemPick.type == 2) {  // stone or red item
			btnUpgrade.SetActive (false);
		} else {
			btnUpgrade.SetActive (true);
		}
	}

	/// <summary>
	/// Special ids 11 (CDSkill) and 13 (EffectResist) are shown with a minus sign and all others
	/// with a plus. The special line and the second sub-stat are only made visible for colour 2;
	/// other colours write the text but hide it.
	/// </summary>
	void SetTextSpecial(){
		if ((int)_ItemPick.idSpecial == 11 || (int)_ItemPick.idSpecial == 13) {
			textSpecial.text = "-" + _ItemPick.percentSpecial + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [(int)_ItemPick.idSpecial]);
		} else {
			textSpecial.text = "+" + _ItemPick.percentSpecial + "% " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [(int)_ItemPick.idSpecial]);
		
		}
		CSSub.sprite = SpriteIconCs [(int)idIconSub [_ItemPick.idSubStat]];
		CSSub.SetNativeSize ();
		SetSubStat ((int)_ItemPick.idSubStat, textSubStat);
		if ((int)_ItemPick.colour == 2) {
			textSpecial.gameObject.SetActive (true);
			CSSub2.gameObject.SetActive (true);
			CSSub2.sprite = SpriteIconCs [(int)idIconSub [(int)_ItemPick.idSubStat2]];
			CSSub2.SetNativeSize ();
			SetSubStat ((int)_ItemPick.idSubStat2, textSubStat2);
		} else {
			textSpecial.gameObject.SetActive (false);
			CSSub2.gameObject.SetActive (false);
		}

	}
	/// <summary>
	/// Two localized lines keyed by levelID; the second is wrapped in a red rich-text tag.
	/// </summary>
	void SetTextSpecialRedItem(){
		bgSpecialRed.SetActive (true);//set bg
		textSpecialRed.text = ScriptLocalization.Get ("UIText/txt_ItemRed_Add_" + _ItemPick.levelID)+"\n" + "<color=red>" + ScriptLocalization.Get ("UIText/txt_ItemRed_Minus_"+_ItemPick.levelID)+"</color>";
	}
	/// <summary>
	/// Sub-stat ids 0 to 7 pick a field of _ItemPick (not the base record) and a label; e.g. 3
	/// shows subAtkSpeed as AttackSpeed and 6 shows subDodge as Evasion. Other ids leave the text
	/// unchanged.
	/// </summary>
	void SetSubStat(int _idSub,Text textSub){
		switch (_idSub) {
		case 0:
			textSub.text = "+ " + _ItemPick.subATK + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [0]);
			break;
		case 1:
			textSub.text = "+ " + _ItemPick.subHP + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [1]);
			break;
		case 2:
			textSub.text = "+ " + _ItemPick.subArmor + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [2]);
			break;
		case 3:
			textSub.text = "+ " + _ItemPick.subAtkSpeed + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [15]);
			break;
		case 4:
			textSub.text = "+ " + _ItemPick.subSpeed + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [4]);
			break;
		case 5:
			textSub.text = "+ " + _ItemPick.subAntiMagic + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [5]);
			break;
		case 6:
			textSub.text = "+ " + _ItemPick.subDodge + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [7]);
			break;
		case 7:
			textSub.text = "+ " + _ItemPick.subCrit + " " + ScriptLocalization.Get ("UIText/txt_" + DesSpecial [3]);
			break;
		}	
	}
	/// <summary>
	/// Picks two main-stat ids per item type. For weapons (type 0) the second depends on heroID: 0
	/// gives Crit, 1 AtkSpeed, 2 HP, and any other hero Armor. Type 1 hides the second slot. Types
	/// with no case, including 2, keep the previous icons and text.
	/// </summary>
	void SetState(){
		switch ((int)_ItemPick.type) {
		case 0:
			SetSpriteCS1 (0);
			if ((int)_ItemPick.heroID == 0) {
				SetSpriteCS2 (3);
			} else if ((int)_ItemPick.heroID == 1) {
				SetSpriteCS2 (6);
			} else if ((int)_ItemPick.heroID == 2) {
				SetSpriteCS2 (1);
			} else {
				SetSpriteCS2 (4);

			}
			break;
		case 1:
			CS2.gameObject.SetActive (false);
			break;
		case 3:
			SetSpriteCS1 (4);
			SetSpriteCS2 (0);
			break;
		case 4:
			SetSpriteCS1 (9);
			SetSpriteCS2 (0);
			break;
		case 5:
			SetSpriteCS1 (4);
			SetSpriteCS2 (6);
			break;
		case 6:
			SetSpriteCS1 (5);
			SetSpriteCS2 (1);
			break;
		case 7:
			SetSpriteCS1 (1);
			SetSpriteCS2 (4);
			break;
		case 8:
			SetSpriteCS1 (4);
			SetSpriteCS2 (2);
			break;
		}
	}
	/// <summary>
	/// At enhancement level 0 or below only the base value is shown; above it StatMainMoreOne adds
	/// the gain. SetSpriteCS2 follows the same rule and also re-shows CS2, which type 1 hides.
	/// </summary>
	void SetSpriteCS1(int _CS){
		CS1.sprite = SpriteIconCs[_CS];
		CS1.SetNativeSize ();
		if (_ItemPick.levelItem <= 0) {
			StatMainOne (_CS,textCs1);
		} else {
			StatMainMoreOne (_CS,textCs1);
		}
	}
	void SetSpriteCS2(int _CS2){
		CS2.gameObject.SetActive (true);
		CS2.sprite = SpriteIconCs [_CS2];
		CS2.SetNativeSize ();
		if (_ItemPick.levelItem <= 0) {
			StatMainOne (_CS2,textCs2);
		} else {
			StatMainMoreOne (_CS2,textCs2);
		}
	}
	/// <summary>
	/// Values come from _itemBase and are cast to int, so fractions are truncated, e.g. 12.8 shows
	/// as 12. Only id 9 (CritDamage) carries a percent sign. Ids with no case leave the text
	/// unchanged.
	/// </summary>
	void StatMainOne(int _stat,Text textCs){
		switch (_stat) {
		case 0:
			textCs.text = "+ " + (int)_itemBase.ATK + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[0]);
			break;
		case 1:
			textCs.text = "+ " + (int)_itemBase.HP + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[1]);
			break;
		case 2:
			textCs.text = "+ " + (int)_itemBase.Speed+ " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[4]);
			break;
		case 3:
			textCs.text = "+ " + (int)_itemBase.Crit+ " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[3]);
			break;
		case 4:
			textCs.text = "+ " + (int)_itemBase.Armor + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[2]);
			break;
		case 5:
			textCs.text = "+ " + (int)_itemBase.AntiMagic+ " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[5]);
			break;
		case 6:
			textCs.text = "+ " + (int)_itemBase.AtkSpeed+ " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[15]);
			break;
		case 7:
			textCs.text = "+ " + (int)_itemBase.Dodge + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[7]);
			break;
		case 9:
			textCs.text = "+ " + (int)_itemBase.CritDamage + "% " + ScriptLocalization.Get("UIText/txt_" + DesSpecial[12]);
			break;
		}	
	}
	/// <summary>
	/// Shows the truncated base value plus the enhancement gain in green: the picked value minus
	/// the base, rounded to two decimals (HP is truncated to int instead). E.g. base ATK 120.4 and
	/// picked 135.75 read "+ 120 … (+15.35)".
	/// </summary>
	void StatMainMoreOne(int _stat,Text textCs){
		switch (_stat) {
		case 0:
			textCs.text = "+ " + (int)_itemBase.ATK + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[0])+"(<color=#38C017>+"+Math.Round((_ItemPick.ATK-_itemBase.ATK),2)+"</color>)";
			break;
		case 1:
			textCs.text = "+ " + (int)_itemBase.HP +  " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[1])+"(<color=#38C017>+"+(int)(_ItemPick.HP-_itemBase.HP)+"</color>)";
			break;
		case 2:
			textCs.text = "+ " + (int)_itemBase.Speed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[4])+"(<color=#38C017>+"+Math.Round((_ItemPick.Speed-_itemBase.Speed),2)+"</color>)";
			break;
		case 3:
			textCs.text = "+ " + (int)_itemBase.Crit + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[3])+"(<color=#38C017>+"+Math.Round((_ItemPick.Crit-_itemBase.Crit),2)+"</color>)";

			break;
		case 4:
			textCs.text = "+ " + (int)_itemBase.Armor + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[2])+"(<color=#38C017>+"+Math.Round((_ItemPick.Armor-_itemBase.Armor),2)+"</color>)";

			break;
		case 5:
			textCs.text = "+ " + (int)_itemBase.AntiMagic + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[5])+"(<color=#38C017>+"+Math.Round((_ItemPick.AntiMagic-_itemBase.AntiMagic),2)+"</color>)";

			break;
		case 6:
			textCs.text = "+ " + (int)_itemBase.AtkSpeed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[15])+"(<color=#38C017>+"+Math.Round((_ItemPick.AtkSpeed-_itemBase.AtkSpeed),2)+"</color>)";

			break;
		case 7:
			textCs.text = "+ " + (int)_itemBase.Dodge + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[7])+"(<color=#38C017>+"+Math.Round((_ItemPick.Dodge-_itemBase.Dodge),2)+"</color>)";

			break;
		case 9:
			textCs.text = "+ " + (int)_itemBase.CritDamage + "% " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[12])+"(<color=#38C017>+"+Math.Round((_ItemPick.CritDamage-_itemBase.CritDamage),2)+"%</color>)";
			break;
		}	
	}

	/// <summary>
	/// Below lvMax, the upgrade prices come from the base record's underscore-separated strings,
	/// indexed by the current level; e.g. "100_150_220" at levelItem 1 gives 150. A string with no
	/// entry at that index throws.
	/// </summary>
	public void SetPriceUpgradeAndSell(){  // and state itemlevelMaterial
		if (_ItemPick.levelItem < lvMax) {
			string[] temp = _itemBase.priceUp.Split ('_');
			string[] temp2 = _itemBase.priceUpGem.Split ('_');
			priceUpgradeCoin  = int.Parse("" + temp [_ItemPick.levelItem]);
			priceUpgradeGem  = int.Parse("" + temp2 [_ItemPick.levelItem]);
			if (GameManager.levelTalentSupportFake[8] > 0) {
				// Integer arithmetic: with talent level 2 (10%), a price of 255 becomes 255 −
				// 2550/100 = 255 − 25 = 230, since the division truncates before RoundToInt.
				priceUpgradeCoin = Mathf.RoundToInt (priceUpgradeCoin - (priceUpgradeCoin * priceTalentDes [GameManager.levelTalentSupportFake[8]]) / 100);
				priceUpgradeGem = Mathf.RoundToInt (priceUpgradeGem - (priceUpgradeGem * priceTalentDes [GameManager.levelTalentSupportFake[8]]) / 100);
			}
			// Each failed attempt stored on the item adds to the base success rate; gem upgrades
			// add 15 more, capped at 100. E.g. base 70 plus 20 failures gives 90% for coin and
			// 100% (not 105) for gem.
			percentCoin = GameManager.percent[_ItemPick.colour][_ItemPick.levelItem] + _ItemPick.numberFailed;
			percentGem = percentCoin + 15;
			if (percentGem > 100) {
				percentGem = 100;
			}
			textPriceUpgradeCoin.text = priceUpgradeCoin.ToString();
			textPriceUpgradeGem.text = priceUpgradeGem.ToString();
			textpercentUpCoin.text = ScriptLocalization.Get ("UIText/txt_rateSuccess")+percentCoin + "%";
			textpercentUpGem.text = ScriptLocalization.Get ("UIText/txt_rateSuccess")+percentGem + "%";
		
			// check so luong nguyen lieu
			if ((int)_ItemPick.colour > 0 && (int)_ItemPick.colour != 3) { // bot di mau xanh lam
				bgMaterial.SetActive (true);
				ImageMaterial.sprite = spriteMaterial [GameManager.idMaterialItem [_ItemPick.colour][_ItemPick.type]];
				ImageMaterial.SetNativeSize ();
				if ((int)GameManager.MaterialUpgrade [GameManager.idMaterialItem [_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.type][_ItemPick.colour][_ItemPick.levelItem]) {
					textMaterial.text =  "<color=white>" + GameManager.MaterialUpgrade [GameManager.idMaterialItem [_ItemPick.colour][_ItemPick.type]]+"</color>/"+ GameManager.conditionMaterial[_ItemPick.type][_ItemPick.colour][_ItemPick.levelItem];
				} else {
					textMaterial.text =  "<color=red>" + GameManager.MaterialUpgrade [GameManager.idMaterialItem [_ItemPick.colour][_ItemPick.type]]+"</color>/"+ GameManager.conditionMaterial[_ItemPick.type][_ItemPick.colour][_ItemPick.levelItem];
				}
			} else {
				bgMaterial.SetActive (false);
			}
			// textPriceUpgrade is optional; when present, the sell price is read from priceSellAll
			// at the item's colour and level.
			if (textPriceUpgrade != null) { // inventory with quick sell
				textPriceUpgrade.text = string.Empty;
				priceSell = priceSellAll [_ItemPick.colour] [_ItemPick.levelItem];
				textSell.text = "+" + priceSell;
			}
		} else { // item max level
			bgMaterial.SetActive (false);
			textPriceUpgradeGem.text = ScriptLocalization.Get ("UIText/txt_AUI_Max");
			textPriceUpgradeCoin.text = ScriptLocalization.Get ("UIText/txt_AUI_Max");
			textpercentUpCoin.text = string.Empty;
			textpercentUpGem.text = string.Empty;
			if (textPriceUpgrade != null) { // quick sell iem, item max
				textPriceUpgrade.text = ScriptLocalization.Get ("UIText/txt_AUI_Max");
				priceSell = priceSellAll [_ItemPick.colour] [_ItemPick.levelItem];
				textSell.text = "+" + priceSell;
			}
		}


	}
	/// <summary>
	/// Lighter refresh for the comparison panel. It skips SetLevel, the buttons, the awaken button
	/// and pricing, so those keep whatever an earlier call left.
	/// </summary>
	public void SetInfomationItemCompare(ItemController ItemPick){
		_ItemPick = ItemPick;
		_itemBase = DataController.GetInfoItemBytype ((int)_ItemPick.type, (int)_ItemPick.levelID,(int)_ItemPick.colour,(int)_ItemPick.heroID);
		SetImage ();
		SetTextOther ();
		if ((int)_ItemPick.type == 1) {  // set red
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);

			bgAwaken.SetActive (false);
			SetTextSpecialRedItem ();
		} else if ((int)_ItemPick.type == 2) {  // set stone
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgSpecialRed.SetActive (false);
			bgAwaken.SetActive (false);
		
		} else {
			bgSpecialRed.SetActive (false);
			SetTextSpecial ();
			SetState ();
			if ((int)_ItemPick.type == 0) {  // set weapon
				StSet.SetActive (false);
			} else {
				StSet.SetActive (true);
				checkSetItem ();
				SetCSSet ();
			}
			if (_ItemPick.levelAwaken > 0) {
				bgAwaken.SetActive (true);
				SetCSAwaken ();
			} else {
				bgAwaken.SetActive (false);
			}
			NormalAttribute.SetActive (true);

		}
	}

	/// <summary>
	/// Hides the inventory's quick-sell overlay when present, then shrinks the board and
	/// deactivates this object in CompleteClose. Reactivating it runs OnEnable's open animation
	/// again.
	/// </summary>
	public void OnclickCloseCompare(){
		all.SetActive (false);
		if (_Inventory != null) {
			_Inventory.bgCheQuickSell.SetActive (false);
		}
		board.transform.DOScaleY (0.3f, 0.1f).SetEase (Ease.OutSine).OnComplete(CompleteClose);
	}
	void CompleteClose(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Same display steps as SetInfomationItemCompare, used for the awaken view; buttons and prices
	/// are not touched.
	/// </summary>
	public void SetInfomationItemAwaken(ItemController ItemPick){
		_ItemPick = ItemPick;
		_itemBase = DataController.GetInfoItemBytype ((int)_ItemPick.type, (int)_ItemPick.levelID,(int)_ItemPick.colour,(int)_ItemPick.heroID);
		SetImage ();
		SetTextOther ();
		if ((int)_ItemPick.type == 1) {  // set red
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgAwaken.SetActive (false);
			SetTextSpecialRedItem ();
		} else if ((int)_ItemPick.type == 2) {  // set stone
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgSpecialRed.SetActive (false);
			bgAwaken.SetActive (false);
		} else {
			bgSpecialRed.SetActive (false);
			SetTextSpecial ();
			SetState ();
			if ((int)_ItemPick.type == 0) {  // set weapon
				StSet.SetActive (false);
			} else {
				StSet.SetActive (true);
				checkSetItem ();
				SetCSSet ();
			}
			if (_ItemPick.levelAwaken > 0) {
				bgAwaken.SetActive (true);
				SetCSAwaken ();
			} else {
				bgAwaken.SetActive (false);
			}
			NormalAttribute.SetActive (true);
		}
	}
	/// <summary>
	/// Enhance view: it refreshes lvMax and pricing but skips SetBtn and leaves typeClick
	/// unchanged. The awaken button is hidden for red items and stones and left as it was for other
	/// types.
	/// </summary>
	public void SetInfomationItemEnhance(ItemController ItemPick){
		_ItemPick = ItemPick;
		_itemBase = DataController.GetInfoItemBytype ((int)_ItemPick.type, (int)_ItemPick.levelID,(int)_ItemPick.colour,(int)_ItemPick.heroID);
		SetLevel ();
		SetImage ();
		SetTextOther ();
		if ((int)_ItemPick.type == 1) {  // set red
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgAwaken.SetActive (false);
			btnAwaken.SetActive (false);
			SetTextSpecialRedItem ();
		} else if ((int)_ItemPick.type == 2) {  // set stone
			StSet.SetActive (false);
			NormalAttribute.SetActive (false);
			textSpecial.gameObject.SetActive (false);
			bgSpecialRed.SetActive (false);
			btnAwaken.SetActive (false);
			bgAwaken.SetActive (false);
		} else {
			bgSpecialRed.SetActive (false);
			SetTextSpecial ();
			SetState ();
			if ((int)_ItemPick.type == 0) {  // set weapon
				StSet.SetActive (false);
			} else {
				StSet.SetActive (true);
				checkSetItem ();
				SetCSSet ();
			}

			if (_ItemPick.levelAwaken > 0) {
				bgAwaken.SetActive (true);
				SetCSAwaken ();
			} else {
				bgAwaken.SetActive (false);
			}
			NormalAttribute.SetActive (true);
		}
		SetPriceUpgradeAndSell ();
	}

}
