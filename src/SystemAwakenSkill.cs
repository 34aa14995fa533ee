/*
 * Drives one hero's skill-awakening panel. Start loads the hero by idHr, so idHr must be set
 * before Start runs. It then draws icons, frames and lock overlays and selects skill 0. Update
 * redraws the coin and pearl totals every frame. OnclickSkill moves the selection marker and shows
 * that skill's awaken text and price. OnclickAwaken checks the hero's quality, whether the skill
 * is learned, and both currencies; it then charges them, flags the skill as awakened, and
 * refreshes both this panel and the shared SystemHeroController.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SystemAwakenSkill : MonoBehaviour
{
    public int idHr;
    int idSkill;
    public Text textCoin;
    public Text textBlackPearl;
    public Text textDesEffect;
    public Text textPriceStone;
    public Text textPriceCoin;
    public Text[] nameSkill;
    public Image[] ImageSkill;
    public Image[] FrameSkill;
    public Transform selected;
    public Transform pointParent;
    public Transform[] posSkill;
    public GameObject priceSkill;
    public GameObject[] LockAwaken;
    public GameObject btnAwaken;
    public Material _Gray;
    public SystemHeroController _systemHero;

    HeroInfo _InfoHero;

    /// <summary>
    /// Both price tables are indexed by idSkill and have three entries each, so only skills 0 to 2
    /// can be priced.
    /// </summary>
    int[] priceBlackPearl = { 240, 622, 1055 };
    int[] priceCoin = { 10800, 98200, 217555 };

    // Start is called before the first frame update
    void Start()
    {
        _InfoHero = DataController.GetHeroByID(idHr);
        Settext(); SetFrameSkillAwaken(); SetImageSkill();
        OnclickSkill(0);
    }

    // Update is called once per frame
    void Update()
    {
        Settext();
    }

    void Settext()
    {
        // The de-DE culture groups thousands with dots, so 1234567 is shown as "1.234.567".
        textCoin.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textBlackPearl.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalBlackPearl);
    }

    void SetFrameSkillAwaken()
    {
        for (int i = 0; i < FrameSkill.Length; i++)
        {
            // A heSk value above 0 marks the skill as awakened and selects frame sprite 0;
            // otherwise frame sprite 1 is used.
            if (_InfoHero.heSk[i] > 0)
            {
                FrameSkill[i].sprite = _systemHero.SpriteFrameSkill[0];
            }
            else
            {
                FrameSkill[i].sprite = _systemHero.SpriteFrameSkill[1];
            }
        }
    }
    void SetImageSkill()
    {
        for (int i = 0; i < ImageSkill.Length; i++)
        {
            // Icons use the same index as InfoSkillHeroController, i + idHr * 6.
            Sprite spr = Resources.Load<Sprite>("IconSkill/" + (i + idHr * 6));
            ImageSkill[i].sprite = spr;
            ImageSkill[i].SetNativeSize();
            nameSkill[i].text = ScriptLocalization.Get("HeroSkill/" + GameManager.nameHeroI2[idHr] + "_skillName_" + (i + 1));
            if (_InfoHero.lvlSk[i] > 0)
            {
                ImageSkill[i].material = null;
            }
            else
            {
                ImageSkill[i].material = _Gray;
            }

            // Skill i unlocks at quality i + 2, so skill 0 needs quality 2 and skill 2 needs
            // quality 4. OnclickAwaken checks the same rule.
            if (_InfoHero.quality >= i + 2)
            {
                LockAwaken[i].SetActive(false);
            }
            else
            {
                LockAwaken[i].SetActive(true);
            }
        }
    }

    public void OnclickSkill(int id)
    {
        idSkill = id;
        // After reparenting, both the local and the anchored position are zeroed so the marker
        // sits at the new slot's origin.
        selected.SetParent(posSkill[idSkill]);
        selected.transform.localPosition = Vector3.zero;
        selected.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        textDesEffect.text = ScriptLocalization.Get("HeroSkill/" + GameManager.nameHeroI2[idHr] + "_skillAwakenDes_" + (idSkill + 1));
        SetHeSkill();
    }

    void SetHeSkill()
    {
        // For an awakened skill, the price and the awaken button are hidden.
        if (_InfoHero.heSk[idSkill] > 0)
        {
            priceSkill.SetActive(false);
            btnAwaken.SetActive(false);
        }
        else
        {
            priceSkill.SetActive(true);
            btnAwaken.SetActive(true);
            textPriceStone.text = priceBlackPearl[idSkill].ToString();
            textPriceCoin.text = priceCoin[idSkill].ToString();
        }
    }

    public void OnclickAwaken()
    {
        // The checks run in order (quality, then learned, then funds), and each failure shows its
        // own notice at pointParent.
        if(_InfoHero.quality >= idSkill + 2)
        {
            if (_InfoHero.lvlSk[idSkill] > 0)
            {
                // Both currencies must cover the cost. Skill 1, for example, needs 98200 coins and
                // 622 pearls.
                if (GameManager.totalCoin >= priceCoin[idSkill] && GameManager.totalBlackPearl >= priceBlackPearl[idSkill])
                {
                    GameManager.totalCoin -= priceCoin[idSkill];
                    GameManager.totalBlackPearl -= priceBlackPearl[idSkill];
                    // The awakened flag is written on the HeroInfo returned by DataController.
                    _InfoHero.heSk[idSkill] = 1;
                    SetFrameSkillAwaken();
                    // The hero panel redraws its own awaken frames so they match this panel.
                    _systemHero.SetFrameSkillAwaken();
                    SetHeSkill();
                }
                else
                {
                    AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughMaterial"), 0, 0, pointParent);
                }
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notHaveSkill"), 0, 0, pointParent);
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_levelStar"), 0, 0, pointParent);
        }
    }

    public void OnclickBack()
    {
        // Closing the panel destroys its whole GameObject.
        Destroy(gameObject);
    }
}
