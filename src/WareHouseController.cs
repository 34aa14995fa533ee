/*
 * Runs the warehouse screen: on start the panels slide in, tab 0 is built and the coin, gem and
 * stone totals are written. Each tab clears the content list and rebuilds it from GameManager and
 * DataController counts. It creates one MaterialWareHouse slot per count above zero, coded by a
 * fixed value or a base plus the item's index. ShowOpenInven and ShowUseEnergy open confirm
 * panels. OnclickOpen then rolls a coin reward, spends one event item and counts the remembered
 * slot down.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;

public class WareHouseController : MonoBehaviour {
    public Text textCoin;
    public Text textGem;
    public Text textSoul;
    public RectTransform top;
    public RectTransform right;
    public RectTransform middle;
    public GameObject _materalWare;
    public GameObject _materialOpenInven;
    public GameObject _materialShowEnergy;
    public Image[] btnAll;
    public Sprite[] spriteBtn;
    public Transform content;
    public Transform pointParent;
    public GameObject notiOpenInven;
    public GameObject notiOpenEnergy;
    /// <summary>
    /// Set by ShowOpenInven and used by OnclickOpen, so it must be set before an open is confirmed.
    /// </summary>
    private MaterialWareHouse _materialWare;
    

    void Start() {
        AnimStart();
        OnclickBtnAll(0);
        SetTextGemCoinSoul();
    }

    private void AnimStart() {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(480, 0.5f).SetEase(Ease.OutSine);
        middle.DOAnchorPosY(-100, 0.5f).SetEase(Ease.OutSine);
    }

    private void AnimEnd() {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
        right.DOAnchorPosX(1500, 0.25f).SetEase(Ease.Linear);
        // Only the middle tween's completion destroys the screen; it ends together with the other
        // two.
        middle.DOAnchorPosY(-1100, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    private void DestroyObject() {
        Destroy(this.gameObject);
    }

    // set text gem coin stone
    private void SetTextGemCoinSoul() {
        // The German culture groups thousands with dots, so 1234567 shows as "1.234.567".
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }

    // use button close
    public void OnclickBack() {
        AnimEnd();
    }

    // use button btn tab
    public void OnclickBtnAll(int id) {
        // Destroy is deferred to the end of the frame, so the old slots are still children while
        // the new ones are added.
        foreach (Transform child in content) {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < btnAll.Length; i++) {
            if (i == id) {
                // Turning off the raycast target makes the selected tab unclickable. An id outside
                // 0 to 2 only clears the list.
                btnAll[i].sprite = spriteBtn[0];
                btnAll[i].raycastTarget = false;
            }
            else {
                btnAll[i].sprite = spriteBtn[1];
                btnAll[i].raycastTarget = true;
            }
        }
        switch (id) {
            case 0:
                InstanceMaterialOther();
                break;
            case 1:
                InstanceMaterialGuardian();
                break;
            case 2:
                InstanceMaterialCraft();
                break;
        }
    }

    // other 
    private void InstanceMaterialOther() {
        InstanceOther();
        InstanceMaterialUpgrade();
        InstanceMaterialEvent();
    }

    private void InstanceMaterialGuardian() {
        InstanceAncientToken();
        InstanceFragmentHero();
        InstanceSoulHeroes();
    }

    private void InstanceMaterialCraft() {
        InstanceMaterialCondition();
        InstanceMaterialEnemies();
    }

    private void InstanceOther() {
        if (GameManager.totalEnergy > 0) {
            // Energy uses its own slot prefab rather than _materalWare but is filled the same way,
            // with code 1002.
            GameObject _child = Instantiate(_materialShowEnergy);
            MaterialWareHouse _royalreward = _child.GetComponent<MaterialWareHouse>();
            _royalreward._wareHouse = this;
            _royalreward.SetImageMaterial(1002, GameManager.totalEnergy);
            SetChild(_child);
        }
        if (GameManager.totalTicket > 0) {
            InstanceChild(1003, GameManager.totalTicket);
        }
        if (GameManager.totalCoinChao > 0) {
            InstanceChild(1004, GameManager.totalCoinChao);
        }
        if (GameManager.totalTicketRaid > 0) {
            InstanceChild(1011, GameManager.totalTicketRaid);
        }
        if (GameManager.totalBlackPearl > 0) {
            InstanceChild(2001, GameManager.totalBlackPearl);
        }
    }

    // event
    private void InstanceMaterialEvent() {
        if (GameManager.isEvent == 1) {
            for (int i = 0; i < GameManager.numberItemEvent.Length; i++) {
                if (GameManager.numberItemEvent[i] > 0) {
                    // Event item i gets code 3000 + i, so index 2 gives 3002.
                    InstanceChild(3000 + i, GameManager.numberItemEvent[i]);
                }
            }
            if (GameManager.numberSnowman > 0) {
                InstanceChild(3006, GameManager.numberSnowman);
            }
			if (GameManager.ItemOpenInvenEvent > 0) {
				// The openable event item also gets its own prefab, with code 3007.
				GameObject _child = Instantiate(_materialOpenInven);
				MaterialWareHouse _royalreward = _child.GetComponent<MaterialWareHouse>();
				_royalreward._wareHouse = this;
				_royalreward.SetImageMaterial(3007, GameManager.ItemOpenInvenEvent);
				SetChild(_child);
			}
        }
    }

    // upgrade
    private void InstanceMaterialUpgrade() {
        for (int i = 0; i < GameManager.MaterialUpgrade.Length; i++) {
            if (GameManager.MaterialUpgrade[i] > 0) {
                InstanceChild(100 + i, GameManager.MaterialUpgrade[i]);
            }
        }
    }

    // craft material from enemies
    private void InstanceMaterialEnemies() {
        for (int i = 0; i < GameManager.NumberMaterial.Length; i++) {
            if (GameManager.NumberMaterial[i] > 0) {
                // Enemy materials pass their raw index as the code: index 5 gives code 5, which
                // the slot maps to info id 205.
                InstanceChild(i, GameManager.NumberMaterial[i]);
            }
        }
    }

    // craft material from condition
    private void InstanceMaterialCondition() {
        for (int i = 0; i < GameManager.MaterialCondition.Length; i++) {
            if (GameManager.MaterialCondition[i] > 0) {
                InstanceChild(1000 + i, GameManager.MaterialCondition[i]);
            }
        }
    }

    // ancient token
    private void InstanceAncientToken() {
        if (GameManager.totalAncientToken > 0) {
            InstanceChild(2000, GameManager.totalAncientToken);
        }
    }

	// fragment
	private void InstanceFragmentHero() {
		for (int i = 0; i < GameManager.MaterialFragment.Length; i++) {
			if (GameManager.MaterialFragment[i] > 0) {
				InstanceChild(150 + i, GameManager.MaterialFragment[i]);
			}
		}
	}

    private void InstanceSoulHeroes() {
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++) {
            // The list index is used directly as the hero id, so hero 5's soul count becomes code
            // 305.
            HeroInfo _hero = DataController.GetHeroByID(i);
            if (_hero.soul > 0) {
                InstanceChild(300 + i, _hero.soul);
            }
        }
    }

    // set init child
    private void InstanceChild(int type, int number) {
        // The link back to this controller is set before SetImageMaterial runs, so the slot's
        // buttons can reach ShowOpenInven and ShowUseEnergy.
        GameObject _child = Instantiate(_materalWare);
        MaterialWareHouse _material = _child.GetComponent<MaterialWareHouse>();
        _material._wareHouse = this;
        _material.SetImageMaterial(type, number);
        SetChild(_child);
    }

    private void SetChild(GameObject child) {
        // SetParent keeps the world transform by default, so scale and local position are reset
        // afterwards.
        child.transform.SetParent(content);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
    }

    public void ShowOpenInven(MaterialWareHouse _mat) {
        _materialWare = _mat;
        notiOpenInven.SetActive(true);
    }

    public void ShowUseEnergy() {
        notiOpenEnergy.SetActive(true);
    }

    public void OnclickOpen() {
        notiOpenInven.SetActive(false);
        int _numberObj = 0;
        // The float roll over 0 to 1000 falls into bands. Below 409 gives 1000 coins (about
        // 40.9%), below 709 gives 2000 (30%) and below 929 gives 5000 (22%). Below 969 gives
        // 10000, below 989 gives 20000 and below 999 gives 50000. Below 999.6 gives 100000, below
        // 999.9 gives 200000, and the rest 500000. A roll of 950 lands in the 10000 band.
        float _prob = Random.Range(0f, 1000f);
        if (_prob < 409) {
            _numberObj = 1000;
        }
        else if (_prob < 709) {
            _numberObj = 2000;
        }
        else if (_prob < 929) {
            _numberObj = 5000;
        }
        else if (_prob < 969) {
            _numberObj = 10000;
        }
        else if (_prob < 989) {
            _numberObj = 20000;
        }
        else if (_prob < 999) {
            _numberObj = 50000;
        }
        else if (_prob < 999.6f) {
            _numberObj = 100000;
        }
        else if (_prob < 999.9f) {
            _numberObj = 200000;
        }
        else {
            _numberObj = 500000;
        }
        GameManager.totalCoin = (int)GameManager.totalCoin + _numberObj;
        // Each open spends one event item, and the remembered slot counts down through Settext,
        // removing itself at zero.
        GameManager.ItemOpenInvenEvent = (int)GameManager.ItemOpenInvenEvent - 1;
        _materialWare.Settext();
        GameObject _board = (GameObject)Instantiate(Resources.Load("NotificeRewardEvent"));
        _board.GetComponent<NotificeRewardGeneral>().SetBonus(0, _numberObj, string.Empty);
        _board.transform.SetParent(pointParent);
        _board.transform.localScale = Vector3.one;
        _board.transform.localPosition = Vector3.zero;
        // The totals are rewritten so the coin label includes the reward.
        SetTextGemCoinSoul();
    }

    public void OnclickUseEnergy() {
        GameObject _board = (GameObject)Instantiate(Resources.Load("SelectMap/EatEnergy"));
        _board.transform.SetParent(pointParent);
        _board.transform.localScale = Vector3.one;
        _board.transform.localPosition = Vector3.zero;
        // The warehouse closes right after the energy board is placed under pointParent.
        Destroy(this.gameObject);
    }

    public void OnclickClose() {
        notiOpenInven.SetActive(false);
        notiOpenEnergy.SetActive(false);
    }
}
