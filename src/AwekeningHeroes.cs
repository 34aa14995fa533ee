/*
 * Upgrades a hero's quality level by spending gold and up to four materials. Once the level passes
 * its cap, the hero awakens into the next quality. SetMaterial refreshes the cost rows, button
 * label and stat preview from the shared GameManager totals and the hero info held by _systemHero.
 * OnclickTransform runs its checks in a fixed order, deducts every cost read at the current
 * quality and level, then advances the level. It then calls SetMaterial and the controller's
 * refresh methods so the display matches the new state. ShowInfoItem opens an info dialog for one
 * material slot.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class AwekeningHeroes : MonoBehaviour
{
    public GameObject bgSoulHero;
    public GameObject ancientToken;
    public GameObject _effectUpgrade;
    public GameObject _effectAwaken;

    public Text textGold;
    public Text textBtnAwaken;
    /// <summary>
    /// Four rows in a fixed order: 0 soul stone, 1 ancient token, 2 hero fragment, 3 hero soul.
    /// ShowInfoItem uses the same slot order.
    /// </summary>
    public Text[] textNumberMaterial;

    public Image imageSoulHero;
    public Image imageFragmentHero;

    /// <summary>
    /// Indexed by GameManager.idMedalHeroes for the current hero, so it needs an entry for every
    /// medal id in use.
    /// </summary>
    public Sprite[] spriteFragment;

    public BtnWayGainMaterial[] buttonWayGain;

    public SystemHeroController _systemHero;
    public InfoStatAwakening _infoStat;

    /// <summary>
    /// Rebuilds every cost row for the hero's current quality and level. Each row compares the
    /// owned amount with the price table entry [quality][levelQuality] and wraps the count in white
    /// when affordable, red otherwise. For example, 30 stones against a price of 50 gives
    /// "&lt;color=red&gt;30&lt;/color&gt;/50".
    /// </summary>
    public void SetMaterial()
    {
        // set text button
        SetTextBtnAwaken();
        // set info stat hero
        SetInfoStatAwaken();

        Sprite sprIconLoad = Resources.Load<Sprite>("ImageSoulHeroes/" + _systemHero.idHr);
        imageSoulHero.sprite = sprIconLoad;
        imageSoulHero.SetNativeSize();

        imageFragmentHero.sprite = spriteFragment[GameManager.idMedalHeroes[_systemHero.idHr]];
        imageFragmentHero.SetNativeSize();

        // Quality 4 is treated as the maximum. Below it every row shows owned/price; at 4 the rows
        // show bare owned counts.
        if(_systemHero._InfoHero.quality < 4)
        {
            // set Gold
            textGold.text = GameManager.priceGoldUp[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] + "";
            // set SoulStone
            textNumberMaterial[0].text = (GameManager.totalStone >= GameManager.priceSoulStone[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] ? "<color=white>" : "<color=red>") 
                + GameManager.totalStone + "</color>/" + GameManager.priceSoulStone[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
            // set Ancient
            if (GameManager.priceAncientToken[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] > 0)
            {
                textNumberMaterial[1].text = (GameManager.totalAncientToken >= GameManager.priceAncientToken[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] ? "<color=white>" : "<color=red>")
                 + GameManager.totalAncientToken + "</color>/" + GameManager.priceAncientToken[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                ancientToken.SetActive(true);
            }    
            else
            {
                // A zero price means this step does not need the material, so the row is blanked
                // and its icon hidden instead of showing a count against 0.
                textNumberMaterial[1].text = string.Empty;
                ancientToken.SetActive(false);
            }
        
            // set MedalHeroes
            if (GameManager.priceFragment[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] > 0)
            {
                textNumberMaterial[2].text = ( GameManager.MaterialFragment[GameManager.idMedalHeroes[_systemHero.idHr]] >= GameManager.priceFragment[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] ? "<color=white>" : "<color=red>")
                 + GameManager.MaterialFragment[GameManager.idMedalHeroes[_systemHero.idHr]] + "</color>/" + GameManager.priceFragment[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                imageFragmentHero.gameObject.SetActive(true);
            }
            else
            {
                // Same zero-price rule for fragments: no text and the fragment image is hidden.
                textNumberMaterial[2].text = string.Empty;
                imageFragmentHero.gameObject.SetActive(false);
            }

            // The hero soul row follows the same zero-price rule, with its whole background
            // toggled.
            if( GameManager.priceSoulHeroes[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] > 0)
            {
                bgSoulHero.SetActive(true);
                 // set SoulHeroes
                textNumberMaterial[3].text = (_systemHero._InfoHero.soul >= GameManager.priceSoulHeroes[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] ? "<color=white>" : "<color=red>")
                 + _systemHero._InfoHero.soul + "</color>/" + GameManager.priceSoulHeroes[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
             }
            else
            {
                textNumberMaterial[3].text = string.Empty;
                bgSoulHero.SetActive(false);
            }  
               
        }
        // Max
        else
        {
            // At max quality the gold cell shows the localized Max label, since there is no next
            // price to compare against.
            textGold.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Max");
            textNumberMaterial[0].text = GameManager.totalStone + "";
            textNumberMaterial[1].text = GameManager.totalAncientToken + "";
            textNumberMaterial[2].text = GameManager.MaterialFragment[GameManager.idMedalHeroes[_systemHero.idHr]] + "";
            textNumberMaterial[3].text = _systemHero._InfoHero.soul + "";
        }
    }

        /// <summary>
        /// Checks run in order, and each failure shows a numbered notice through _systemHero: 20
        /// when the hero's level is not above zero, 35 at quality 4, 6 when coins are short, 16
        /// when any other material is short.
        /// </summary>
        public void OnclickTransform()
    {
        if (GameManager.levelHero[_systemHero.idHr] > 0)
        {
            if (_systemHero._InfoHero.quality < 4)
            {
                // Gold is tested here rather than in checkAwaken so that a gold shortage gets its
                // own notice.
                if (GameManager.totalCoin >= GameManager.priceGoldUp[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality])
                {
                    if (checkAwaken())
                    {
                        // All costs are deducted before levelQuality changes. The price tables are
                        // indexed by the current [quality][levelQuality], so incrementing first
                        // would charge the next step's price.
                        GameManager.totalCoin -= GameManager.priceGoldUp[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                        GameManager.totalAncientToken -= GameManager.priceAncientToken[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                        GameManager.totalStone -= GameManager.priceSoulStone[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                        GameManager.MaterialFragment[GameManager.idMedalHeroes[_systemHero.idHr]] -= GameManager.priceFragment[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];
                        _systemHero._InfoHero.soul -= GameManager.priceSoulHeroes[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality];

                        // Qualities 0 and 1 cap at level 5, higher qualities at 10. Passing the
                        // cap awakens: quality rises by one, the level resets to 0 and the hero
                        // box and skin are rebuilt. For example, quality 1 level 5 becomes level
                        // 6, which is above 5, so the hero moves to quality 2 level 0.
                        _systemHero._InfoHero.levelQuality += 1;
                        if (_systemHero._InfoHero.quality < 2)
                        {
                            if (_systemHero._InfoHero.levelQuality > 5)
                            {
                                ShowEffectAwaken();
                                _systemHero._InfoHero.quality += 1;
                                _systemHero._InfoHero.levelQuality = 0;
                                _systemHero.SetBoxHeroAgain();
                                _systemHero.SetSkin();
                            }
                            else
                            {
                                // An ordinary level-up within the same quality only plays the
                                // upgrade effect.
                                ShowEffectUpgrade();
                            }
                        }
                        else
                        {
                            if (_systemHero._InfoHero.levelQuality > 10)
                            {
                                ShowEffectAwaken();
                                _systemHero._InfoHero.quality += 1;
                                _systemHero._InfoHero.levelQuality = 0;
                                _systemHero.SetBoxHeroAgain();
                                _systemHero.SetSkin();
                            }
                            else
                            {
                                ShowEffectUpgrade();
                            }
                        }
                        // The refresh runs after the state change so the cost rows, button label
                        // and stat preview already describe the next step. The controller's info,
                        // quality and stone displays are refreshed the same way.
                        SetMaterial();
                        _systemHero.SettextInfoHero();
                        _systemHero.SetQuality();
                        _systemHero.SettextStone();
                    }
                    else
                    {
                        _systemHero.ShowNotifice(16);
                    }             
                }
                else
                {
                    // thong bao het vang
                    _systemHero.ShowNotifice(6);
                }
            }
            else
            {
                // thong bao het quality
                _systemHero.ShowNotifice(35);
            }           
        }
        else
        {
            _systemHero.ShowNotifice(20);
        }    
    }

    /// <summary>
    /// Spawns the awaken effect under the hero skeleton, centred at unit scale, and destroys it
    /// after one second.
    /// </summary>
    private void ShowEffectAwaken()
    {
        GameObject effect = Instantiate(_effectAwaken, _systemHero.skeletonHr.transform);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;

        Destroy(effect, 1);
    }

    /// <summary>
    /// Same placement and one-second lifetime as the awaken effect, using the upgrade prefab.
    /// </summary>
    private void ShowEffectUpgrade()
    {
        GameObject effect = Instantiate(_effectUpgrade, _systemHero.skeletonHr.transform);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        Destroy(effect, 1);
    }

    /// <summary>
    /// Passes only the hero id; InfoStatAwakening reloads that hero's quality and level itself.
    /// </summary>
    void SetInfoStatAwaken()
    {
        _infoStat.SetBeforeAfter(_systemHero.idHr);
    }

    /// <summary>
    /// True only when ancient tokens, soul stones, this hero's fragments and its soul all meet the
    /// current step's price; an equal amount passes. Gold is not checked here.
    /// </summary>
    bool checkAwaken()
    {
        bool _ischeck = true;
        if (GameManager.totalAncientToken < GameManager.priceAncientToken[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] 
            || GameManager.totalStone < GameManager.priceSoulStone[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality]
            || GameManager.MaterialFragment[GameManager.idMedalHeroes[_systemHero.idHr]] < GameManager.priceFragment[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality] 
            || _systemHero._InfoHero.soul < GameManager.priceSoulHeroes[_systemHero._InfoHero.quality][_systemHero._InfoHero.levelQuality])
        {
            _ischeck = false;
        }
        return _ischeck;
    }

    void SetTextBtnAwaken()
    {
        // The label reads Awaken exactly when the next upgrade crosses the cap: level 5 below
        // quality 2, level 10 otherwise. This matches the caps in OnclickTransform. && binds
        // tighter than ||, so the two quality ranges are separate cases.
        if (_systemHero._InfoHero.quality < 2 && _systemHero._InfoHero.levelQuality == 5 || _systemHero._InfoHero.quality >= 2 && _systemHero._InfoHero.levelQuality == 10)
        {
            textBtnAwaken.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Button_Awaken");
        }
        else
        {
            textBtnAwaken.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Button_Upgrade");
        }
    }

    /// <summary>
    /// Maps a slot index, in the same order as textNumberMaterial, to an item id for the info
    /// dialog. Slots 0 and 1 use fixed ids, slot 2 uses 150 plus the hero's medal id, and slot 3
    /// uses 300 plus the hero id, so hero 7 gives 307. Any other index leaves the id at 0.
    /// </summary>
    public void ShowInfoItem(int id)
    {
        int _id = 0;
        switch (id)
        {
            case 0:
                _id = 2;
                break;
            case 1:
                _id = 9;
                break;
            case 2:
                _id = 150 + GameManager.idMedalHeroes[_systemHero.idHr];
                break;
            case 3:
                _id = 300 + _systemHero.idHr;
                break;
        }
        // instance obj
        GameObject dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, _systemHero.transform);
        // A new dialog is instantiated under the hero controller's transform on each call and
        // shown with the mapped id.
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(_id, 0, false);      
    }
}
