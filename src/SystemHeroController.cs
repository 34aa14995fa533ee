/*
 * Drives a hero management screen. Picking a hero loads its HeroInfo and HeroStat and then
 * refreshes the skill icons, stars, Spine skeleton and skin, level and exp text, and red
 * notification dots. A level-up spends stones for exp and animates the exp bar through chained
 * DOTween tweens. checkLevel and checkLevelUp call each other until the leftover exp no longer
 * fills a level, and milestone levels append a reward mail. Skill upgrades and resets move points
 * between pointLevel and the per-skill levels of the shared HeroInfo. Popups are instantiated from
 * Resources under pointParent, and on Back the first non-null caller screen is refreshed before
 * the panel slides out and destroys itself.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;

public class SystemHeroController : MonoBehaviour
{
    public GameObject InfoSkill, btnUpLevel;
    /// <summary>
    /// tu holds the tutorial overlay created by TutorialUpLevel and reused by every later tutorial
    /// step. _tut holds the current tutorial text and is replaced on each Tuttext call.
    /// </summary>
    GameObject tu, _tut;
    public GameObject EffLevelUp;
    /// <summary>
    /// btnOn, btnOff and systemAllTab are indexed in parallel by tab index. pointRedHero is indexed
    /// by hero id, and stars shows quality + 1 entries.
    /// </summary>
    public GameObject[] btnOn, btnOff, systemAllTab, SelectSkill, stars, pointRedHero;
    public GameObject pointRedAwaken, UIShowComment, btnBack, _effectLvupHero, NotificeReset, HaveSkin, DontHaveSkin, tabSkin, btnEquip, btnUnEquip;
    public GameObject[] arrowSkin;
    public Image[] ImageSkill, FrameSkill;
    public Image ClipExp, btnUpgradeSkill, ImageSkin;
    public Sprite[] SpriteFrameSkill;
    /// <summary>
    /// Indexed by hero id, so boxHero[i] must match GameManager.levelHero[i] and pointRedHero[i].
    /// </summary>
    public BoxHeroController[] boxHero;
    public Text[] levelSkill, TexhMeshInfoPlayer;
    public Text pointLevel, levelHero, TextStone, textCoin, textGem, NameHero, desHero, textExp, textPower, textEnergyHero;
    public Transform Selected, pointParent, Skill1, posAllSkill, btnQuit, posBtnUplevel;
    public RectTransform right, top;
    public SkeletonGraphic skeletonHr;
    SkeletonDataAsset SDA;
    public Material _Gray;
    public HeroInfo _InfoHero;
    HeroStat _HrStat;
    public SetDataHeroes _dataHr;
    public MainController _Main;
    public AwekeningHeroes _Awaken;
    public SkinHeroController _Skin;
    public WindowStageController _windowStage;
    public GoldDungeon _goldDungeon;
    public DeadCityController _deadCity;
    public ChaoGateController _chaoGate;
    public ArshaTower _arshaTower;
    public WorldBossController _worldBoss;
    public WindowKillBoss _wdKillBoss;
    public int idHr;
    /// <summary>
    /// idSkill is the skill last picked in OnclickSkillHero, and both the skill upgrade and the
    /// info refresh after a reset act on it. countSkin takes the hero quality in SetSkeletonHero.
    /// </summary>
    private int idPos, idSkill, countSkin;
    /// <summary>
    /// Set when a skin is equipped or unequipped, or when the box is rebuilt. OnclickBack reads it
    /// to decide whether the caller screen rebuilds its skeleton.
    /// </summary>
    private bool isHaveChangeSkin;
    /// <summary>
    /// Hero ids that get a skin tab. CheckbtnHaveSkin searches it linearly, so for example idHr 3
    /// shows the tab and idHr 2 does not.
    /// </summary>
    private int[] heroHaveSkin = new int[7]
    {
        0, 1, 3, 5, 9, 4, 8
    };
    /// <summary>
    /// Its nine entries follow the same order as the nine stat texts that SettextInfoHero fills.
    /// </summary>
    string[] Des = new string[9]
    {
        "Damage", "HP", "Speed", "CritRate", "Armor", "ResistMagic", "AttackSpeed", "Evasion", "CDSkill"
    };
    /// <summary>
    /// _tween3 is the exp bar tween that checkLevel completes before starting a new one, so two
    /// tweens never write runClipExp at once.
    /// </summary>
    Tween _tween1, _tween3;
    /// <summary>
    /// _exp is the value the bar shows through runClipExp, and _expHero is the tween target.
    /// _expThua is the exp still to add after the bar reaches a level's maximum.
    /// </summary>
    float _expThua, _exp, _expHero;
    int _expTrust;
    /// <summary>
    /// True while a full-bar tween is running toward checkLevelUp. OnclickUpgradeLevelHero ignores
    /// clicks during that time.
    /// </summary>
    bool isLevelUp;
    public SetPowerHero _setPower;
    /// <summary>
    /// The order matters. OnclickHero(idHr) must run before anything that reads _InfoHero, so the
    /// red dots are set last.
    /// </summary>
    private void Start()
    {
        AnimStart();
        SetPosIconHeroStart();
        OnclickHero(idHr);
        SetPointRedHero();
    }
    /// <summary>
    /// Re-formats coin and gem every frame, so amounts spent in child popups appear without an
    /// explicit refresh.
    /// </summary>
    private void Update()
    {
        SettextCoinDiamond();
    }
    void AnimStart()
    {
        // The tutorial check runs in the completion callback, so the level-up tutorial starts only
        // after the top bar has finished sliding to y 469.
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutSine).OnComplete(CompleteStart);
    }
    void CompleteStart()
    {
        // The level-up tutorial starts only when GameManager.Tutorial equals 3.
        if ((int)GameManager.Tutorial == 3)
        {
            TutorialUpLevel();
        }
    }
    void AnimEnd()
    {
        // Both panels slide out over the same 0.25 s. The destroy is hooked only to the top tween,
        // and the right panel has finished by then.
        right.DOAnchorPosX(1350, 0.25f).SetEase(Ease.Linear);
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(this.gameObject);
    }
    void MovebgSkill()
    {
        // Skipped while the comment view has hidden the right panel. Otherwise the panel snaps
        // offscreen to x 1350 and slides back to 480, so every hero change replays the entrance.
        if (right.gameObject.activeSelf == true)
        {
            right.anchoredPosition = new Vector2(1350, right.anchoredPosition.y);
            right.DOAnchorPosX(480, 0.25f).SetEase(Ease.OutSine);
        }
    }
    void SetPosIconHeroStart()
    {
        // Moves each locked hero (level 0 or less) to the end, keeping relative order. With levels
        // [5,0,3,0] the sibling order becomes 0,2,1,3: i=1 gives 0,2,3,1, then i=3 gives 0,2,1,3.
        for (int i = 0; i < boxHero.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                boxHero[i].transform.SetAsLastSibling();
            }
        }
    }
    /// <summary>
    /// Loads the tutorial text prefab, sets its text and image ids and centres it under
    /// pointParent. Most callers then move it under tu at index 1.
    /// </summary>
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// Builds the overlay at the level-up button and moves the button inside it at sibling index 1,
    /// just after the overlay's first child. A listener on the button advances the tutorial. Each
    /// later step assumes tu exists.
    /// </summary>
    void TutorialUpLevel()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = btnUpLevel.transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        tu.GetComponent<TutorialController>().HideHand();
        btnUpLevel.transform.SetParent(tu.transform);
        btnUpLevel.transform.SetSiblingIndex(1);
        (btnUpLevel.GetComponent<Button>().onClick).AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(14, 0);
        // HideText goes to index 3, and Condition is then inserted at index 1. That insert shifts
        // the button and every later child down by one, so swapping these calls changes the final
        // layering.
        TutorialText Textt = _tut.GetComponent<TutorialText>();
        Textt._Object = tu;
        Textt.HideText.transform.SetParent(tu.transform);
        Textt.HideText.transform.SetSiblingIndex(3);
        Textt.Condition.transform.SetParent(tu.transform);
        Textt.Condition.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Second step: it returns the level-up button to posBtnUplevel, points the overlay at the
    /// first skill icon and lifts Skill1 into it. The steps must run in order, because each one
    /// restores the object the previous step borrowed.
    /// </summary>
    public void TutorialViewSkill()
    {
        if (_tut != null) _tut.GetComponent<TutorialText>().DestroyAll();
        btnUpLevel.transform.SetParent(posBtnUplevel);
        tu.transform.position = ImageSkill[0].transform.position;
        Skill1.transform.SetParent(tu.transform);
        Skill1.transform.SetSiblingIndex(1);
        (ImageSkill[0].GetComponent<Button>().onClick).AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(21, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Third step: it returns Skill1 to posAllSkill and lifts the skill upgrade button into the
    /// overlay, with a listener that advances the tutorial.
    /// </summary>
    public void TutorialUpSkill()
    {
        if (_tut != null) _tut.GetComponent<TutorialText>().DestroyAll();
        Skill1.transform.SetParent(posAllSkill);
        tu.transform.position = btnUpgradeSkill.transform.position;
        btnUpgradeSkill.transform.SetParent(tu.transform);
        btnUpgradeSkill.transform.SetSiblingIndex(1);
        (btnUpgradeSkill.GetComponent<Button>().onClick).AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(15, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Last step: it returns the upgrade button to InfoSkill, switches the controller to type 1
    /// with the hand visible and points at the quit button.
    /// </summary>
    public void TutorialQuit()
    {
        if (_tut != null) _tut.GetComponent<TutorialText>().DestroyAll();
        btnUpgradeSkill.transform.SetParent(InfoSkill.transform);
        tu.transform.position = btnQuit.position;
        tu.GetComponent<TutorialController>().type = 1;
        tu.GetComponent<TutorialController>().ShowHand();
        btnQuit.transform.SetParent(tu.transform);
        btnQuit.transform.SetSiblingIndex(1);
        (btnQuit.GetComponent<Button>().onClick).AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(12, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// A locked hero's level is treated as 1, so it still reads maxExpLevelHero[0]. At level 40 or
    /// above the bar is shown empty.
    /// </summary>
    void SetClipExp()
    {
        int lvHero = GameManager.levelHero[idHr];
        if (lvHero < 1)
        {
            lvHero = 1;
        }
        if (lvHero < 40)
        {
            ClipExp.fillAmount = GameManager.expHero[idHr] / GameManager.maxExpLevelHero[lvHero - 1];
        }
        else
        {
            ClipExp.fillAmount = 0;
        }
    }
    public void SettextStone()
    {
        // de-DE formatting with n0 groups thousands with dots and drops decimals, so 1234567
        // becomes "1.234.567".
        TextStone.text = string.Format(new System.Globalization.CultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }
    void SettextCoinDiamond()
    {
        textCoin.text = string.Format(new System.Globalization.CultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(new System.Globalization.CultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
    }
    /// <summary>
    /// heSk must have at least FrameSkill.Length entries. A positive value picks frame sprite 0,
    /// and zero or less picks sprite 1.
    /// </summary>
    public void SetFrameSkillAwaken()
    {
        for (int j = 0; j < FrameSkill.Length; j++)
        {
            if (_InfoHero.heSk[j] > 0)
            {
                FrameSkill[j].sprite = SpriteFrameSkill[0];
            }
            else
            {
                FrameSkill[j].sprite = SpriteFrameSkill[1];
            }
        }
    }
    /// <summary>
    /// Six icon slots are reserved per hero. The path is IconSkill/(j + idHr*6), so hero 2, skill 1
    /// loads "IconSkill/13". Null slots are skipped.
    /// </summary>
    void SetImageSkill()
    {
        for (int j = 0; j < ImageSkill.Length; j++)
        {
            if (ImageSkill[j] != null)
            {
                Sprite _icSkill = Resources.Load<Sprite>("IconSkill/" + (j + idHr * 6));
                ImageSkill[j].sprite = _icSkill;
                ImageSkill[j].SetNativeSize();

                // A locked hero, or a skill at level 0, gets the gray material and still reads
                // level 1. Only learned skills show their real level.
                if (GameManager.levelHero[idHr] > 0)
                {
                    if (_InfoHero.lvlSk[j] > 0)
                    {
                        ImageSkill[j].material = null;
                        levelSkill[j].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + _InfoHero.lvlSk[j].ToString();
                    }
                    else
                    {
                        ImageSkill[j].material = _Gray;
                        levelSkill[j].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + "1";
                    }
                }
                else
                {
                    ImageSkill[j].material = _Gray;
                    levelSkill[j].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + "1";
                }
            }
        }
    }
    public void SetQuality()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Shows quality + 1 stars, so quality 2 lights stars 0 to 2. The name is then redrawn
            // because it carries levelQuality.
            if (i < _InfoHero.quality + 1)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        SetTextNameHero();
    }
    public void SetBoxHeroAgain()
    {
        // Rebuilds only the current hero's box. The skin flag makes OnclickBack ask the caller to
        // reload its skeleton.
        boxHero[idHr].SetBoxHero();
        isHaveChangeSkin = true;
    }
    void SetSelect()
    {
        // The highlight is moved under the chosen box at local (0, 8) and scaled to 1.1.
        Selected.SetParent(boxHero[idHr].transform);
        Selected.localPosition = new Vector3(0, 8, 0);//box idHr
        Selected.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        for (int i = 0; i < boxHero.Length; i++)
        {
            if (i == idHr)
            {
                // The selected box's button is disabled, so clicking the current hero again does
                // not rerun OnclickHero.
                boxHero[i].BtnClick.interactable = false;
            }
            else
            {
                boxHero[i].BtnClick.interactable = true;
            }
        }
    }
    public void OnclickBack()
    {
        // Only the first non-null reference is handled, in the order shown. The _Main branch
        // ignores the skin flag and instead refreshes missions and dots, and at tutorial step 4 it
        // advances the tutorial. AnimEnd runs in every case.
        if (_windowStage != null)
        {
            _windowStage.SetAnimAndPosAnim();
            _windowStage.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _windowStage.SetSkeletonAgain();
            }
        }
        else if (_goldDungeon != null)
        {
            _goldDungeon.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _goldDungeon.SetSkeletonAgain();
            }
        }
        else if (_deadCity != null)
        {
            _deadCity.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _deadCity.SetSkeletonAgain();
            }
        }
        else if (_chaoGate != null)
        {
            _chaoGate.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _chaoGate.SetSkeletonAgain();
            }
        }
        else if (_arshaTower != null)
        {
            _arshaTower.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _arshaTower.SetSkeletonAgain();
            }
        }
        else if (_worldBoss != null)
        {
            _worldBoss.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _worldBoss.SetSkeletonAgain();
            }
        }
        else if (_Main != null)
        {
            _Main.SetMissionlevelHero();
            _Main.SetPointRedHero();
            if ((int)GameManager.Tutorial == 4)
            {
                _Main.SetTutorial();
            }
        }
        else if (_wdKillBoss != null)
        {
            _wdKillBoss.SetAgainPower();
            if (isHaveChangeSkin)
            {
                _wdKillBoss.SetSkeletonAgain();
            }
        }
        AnimEnd();
    }
    public void OnclickInventory()
    {
        // The inventory receives the hero id, this controller and pointParent, so it can call back
        // into this panel and place its own popups.
        GameObject window = Instantiate(Resources.Load("SelectMap/systemInventory")) as GameObject;
        SystemShopInventory _shopInvetory = window.GetComponent<SystemShopInventory>();
        _shopInvetory.idHr = idHr;
        _shopInvetory._systemHr = this;
        _shopInvetory.pointParent = pointParent;
        SetChild(window);
    }
    public void OnclickAwakenSkillHero()
    {
        // Locked heroes get toast 20. Among unlocked heroes, only ids below 3 open the awaken
        // window; the rest get a localized notification.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (idHr < 3)
            {
                GameObject window = Instantiate(Resources.Load("SelectMap/AwakenSkill")) as GameObject;
                SystemAwakenSkill _AwakenSkill = window.GetComponent<SystemAwakenSkill>();
                _AwakenSkill.idHr = idHr;
                _AwakenSkill._systemHero = this;
                _AwakenSkill.pointParent = pointParent;
                SetChild(window);
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/DontHaveAwakenSkill"), 0, 0, pointParent);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    public void OnclickTabInfoAndSkill(int id)
    {
        // btnOn and btnOff must be at least as long as systemAllTab. Choosing any tab other than 0
        // also closes the skill info and plays the close sound.
        for (int i = 0; i < systemAllTab.Length; i++)
        {
            if (i == id)
            {
                btnOn[i].SetActive(true);
                btnOff[i].SetActive(false);
                systemAllTab[i].SetActive(true);
            }
            else
            {
                btnOn[i].SetActive(false);
                btnOff[i].SetActive(true);
                systemAllTab[i].SetActive(false);
            }
        }
        if (id > 0)
        {
            CloseInfoSkill();
        }
    }
    public void OnclickResetSkill()
    {
        // The confirmation dialog opens only for an unlocked hero with at least 50 gems. Otherwise
        // a toast explains which condition failed.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (GameManager.totalGem >= 50)
            {
                NotificeReset.SetActive(true);
            }
            else
            {
                ShowNotifice(13);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    public void OnclickOKReset()
    {
        // The 50 gems spent are also added to progressSpendGemEvent.
        GameManager.totalGem -= 50;
        GameManager.progressSpendGemEvent += 50;
        // Refunds points as one per hero level, matching the one point checkLevelUp grants per
        // level, plus the talent bonus. For example, a level 10 hero with talent level 2 gets 13
        // points.
        _InfoHero.pointLevel = GameManager.levelHero[idHr];
        if (GameManager.levelTalentSupport[11] > 0)
        {
            switch (GameManager.levelTalentSupport[11])
            {
                case 1://tang 2 diem
                    _InfoHero.pointLevel += 2;
                    break;
                case 2:
                    _InfoHero.pointLevel += 3;
                    break;
                case 3:
                    _InfoHero.pointLevel += 5;
                    break;
                default:
                    break;
            }
        }
        // Every skill returns to level 0, so all skills turn gray until points are spent again.
        for (int i = 0; i < _InfoHero.lvlSk.Length; i++)
        {
            _InfoHero.lvlSk[i] = 0;
        }
        SetTextPointSkill();
        SetImageSkill();
        SetPointRedHero();
        // The open skill info is redrawn for idSkill with the zeroed levels.
        InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
        NotificeReset.SetActive(false);
    }
    public void OnclickNoReset()
    {
        NotificeReset.SetActive(false);
    }
    public void LoadChaoGate()
    {
        GameObject window = Instantiate(Resources.Load("SelectMap/ChaoGate")) as GameObject;
        window.GetComponent<ChaoGateController>().pointParent = pointParent;
        SetChild(window);
    }
    public void OnclickSummon()
    {
        GameObject window = Instantiate(Resources.Load("SelectMap/SummonManager")) as GameObject;
        window.GetComponent<SummonController>().pointParent = pointParent;
        SetChild(window);
    }
    public void OnclickViewSkin()
    {
        GameObject window = Instantiate(Resources.Load("SelectMap/ViewSkin")) as GameObject;
        window.GetComponent<ViewSkinHero>().idHr = idHr;
        SetChild(window);
    }
    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    public void OnclickHero(int idHero)
    {
        // Only ids 0 to 2 have a voice event; other ids are silent.
        switch (idHero)
        {
            case 0:
                MasterAudio.FireCustomEvent("PlayKnightVoice", transform, true);
                break;
            case 1:
                MasterAudio.FireCustomEvent("PlayArcherVoice", transform, true);
                break;
            case 2:
                MasterAudio.FireCustomEvent("PlayTankerVoice", transform, true);
                break;
            default:
                break;
        }
        idHr = idHero;
        // _InfoHero and _HrStat must be loaded before the refresh calls below, since almost all of
        // them read one of them.
        _InfoHero = DataController.GetHeroByID(idHr);
        _HrStat = DataController.GetStatHeroByID(idHr);
        // Each hero change resets to tab 0, clears the skill selection and hides the skill info.
        OnclickTabInfoAndSkill(0);
        MovebgSkill();
        SetPointRedAwaken();
        SetSelect();
        SetTextPointSkill();
        SetSkeletonHero();
        SetQuality();
        SetFrameSkillAwaken();
        SetImageSkill();
        HideSelectSkill();
        SettextLevelHero(1);
        CheckbtnHaveSkin();
        SetEnergy();
        InfoSkill.SetActive(false);
        _Awaken.SetMaterial();
        desHero.text = ScriptLocalization.Get("HeroDescription/Hero_description" + (idHr + 1));
        // If the comment view is open, it switches to the new hero's comments.
        if (UIShowComment.activeSelf)
        {
            UIShowComment.GetComponent<CommentListController>().ChangeHero(idHr);
        }
    }
    void SetEnergy()
    {
        // Maximum energy is curEnergy + iEnergy*(level-1), the same formula checkLevelUp stores.
        // For example, 100 + 5*(4-1) shows "x/115" at level 4.
        textEnergyHero.text = (int)_InfoHero.energy + "/" + (int)(_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1));
    }
    void HideSelectSkill()
    {
        for (int i = 0; i < SelectSkill.Length; i++)
        {
            SelectSkill[i].SetActive(false);
        }
    }
    void SetTextPointSkill()
    {
        pointLevel.text = _InfoHero.pointLevel.ToString();
    }
    public void SetSkeletonHero()
    {
        // Loads SkeletonHero/idHr and stores the quality in countSkin. SetSkin then chooses the
        // skin and reinitializes the graphic.
        SDA = Resources.Load("SkeletonHero/" + idHr) as SkeletonDataAsset;
        skeletonHr.skeletonDataAsset = SDA;
        countSkin = _InfoHero.quality;
        SetSkin();
    }
    void SetTextNameHero()
    {
        // A positive levelQuality is appended in green. levelQuality 2 gives "Name
        // <color=#47FF3D>+2</color>", and zero leaves an empty colour tag.
        NameHero.text = ScriptLocalization.Get("HeroDescription/Hero_name" + (idHr + 1)) + " <color=#47FF3D>" + (_InfoHero.levelQuality > 0 ? "+" + _InfoHero.levelQuality : string.Empty) + "</color>";
    }
    void CheckbtnHaveSkin()
    {
        // The tab is hidden first and shown only on a match, so heroes outside heroHaveSkin never
        // keep it from a previous hero.
        tabSkin.SetActive(false);
        for (int j = 0; j < heroHaveSkin.Length; j++)
        {
            if (idHr == heroHaveSkin[j])
            {
                tabSkin.SetActive(true);
                SetInfoSkinHero();
                break;
            }
        }
    }
    void SetInfoSkinHero()
    {
        // The preview always loads variant 0, "ImageSkin/skin_{idHr}_0". An unlock value of 0
        // shows the locked state; any other value shows the equip buttons.
        Sprite _icSkill = Resources.Load<Sprite>("ImageSkin/skin_" + idHr + "_0");
        ImageSkin.sprite = _icSkill;
        ImageSkin.SetNativeSize();
        SkinHeroes _skin = DataController.GetSkinHero(idHr);
        if (_skin.unlock == 0)
        {
            DontHaveSkin.SetActive(true);
            HaveSkin.SetActive(false);
        }
        else
        {
            DontHaveSkin.SetActive(false);
            HaveSkin.SetActive(true);
            SetBtnEquip();
        }
    }
    void SetBtnEquip()
    {
        // Any nonzero skin value counts as equipped.
        if (_InfoHero.skin != 0)
        {
            btnEquip.SetActive(false);
            btnUnEquip.SetActive(true);
        }
        else
        {
            btnEquip.SetActive(true);
            btnUnEquip.SetActive(false);
        }
    }
    public void OnclickEquipSkin()
    {
        // Stores skin 1 on the shared HeroInfo, flags the change for OnclickBack and rebuilds the
        // skeleton.
        _InfoHero.skin = 1;
        isHaveChangeSkin = true;
        SetSkin();
        SetBtnEquip();
    }
    public void OnclickUnequipSkin()
    {
        // Skin 0 returns the skeleton to the set chosen by quality.
        _InfoHero.skin = 0;
        isHaveChangeSkin = true;
        SetSkin();
        SetBtnEquip();
    }
    public void SetSkin()
    {
        // With no skin equipped, quality picks the set: 0 gives "set 1", 1 gives "set 2", and any
        // other value gives "set 3". An equipped skin always uses "set 4".
        if (_InfoHero.skin == 0)
        {
            switch (_InfoHero.quality)
            {
                case 0:
                    skeletonHr.initialSkinName = "set 1";
                    break;
                case 1:
                    skeletonHr.initialSkinName = "set 2";
                    break;
                default:
                    skeletonHr.initialSkinName = "set 3";
                    break;
            }
        }
        else
        {
            skeletonHr.initialSkinName = "set 4";
        }
        // Initialize(true) rebuilds the skeleton with the new initial skin. The world transform
        // and mesh are then updated so the new look shows at once, and ListenEvent is called again
        // on the rebuilt skeleton.
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        skeletonHr.GetComponent<AnimHeroPicked>().ListenEvent();
    }
    public void OnclickSkillHero(int _idSkill)
    {
        // idSkill is stored for later upgrades, the matching selection frame is shown, and the
        // skill info opens for this skill.
        idSkill = _idSkill;
        for (int i = 0; i < SelectSkill.Length; i++)
        {
            if (i == idSkill)
            {
                SelectSkill[i].SetActive(true);
            }
            else
            {
                SelectSkill[i].SetActive(false);
            }
        }
        MasterAudio.PlaySound("UISFX", 1f, null, 0, "openPaperScroll");
        InfoSkill.SetActive(true);
        InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
    }
    public void CloseInfoSkill()
    {
        // Closing also clears every selection frame, so no skill appears picked.
        MasterAudio.PlaySound("UISFX", 1f, null, 0, "closePaperScroll");
        InfoSkill.SetActive(false);
        HideSelectSkill();
    }
    public void OnclickUpgradeSkillHero()
    {
        if (GameManager.levelHero[idHr] > 0)
        {
            // The required hero level is read at [skill][current skill level]. For a skill at
            // level 2 whose entry [idSkill][2] is 10, a level 9 hero gets toast 4.
            if (GameManager.levelHero[idHr] >= GameManager.levelRequiedSkill[idSkill][_InfoHero.lvlSk[idSkill]])
            {
                if (_InfoHero.pointLevel > 0)
                {
                    // Each upgrade spends one point for one skill level. The icons, info, effect,
                    // mission event 61, point text and dots are then refreshed.
                    _InfoHero.pointLevel -= 1;
                    _InfoHero.lvlSk[idSkill] += 1;
                    SetImageSkill();
                    InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
                    GameObject _effectSkillhero = Instantiate(Resources.Load("SelectMap/EffUpSkill")) as GameObject;
                    _effectSkillhero.transform.SetParent(ImageSkill[idSkill].transform);
                    _effectSkillhero.transform.localPosition = Vector3.zero;
                    _effectSkillhero.transform.localScale = Vector3.one;
                    Destroy(_effectSkillhero, 0.6f);
                    EventManager.TriggerEvent("MissionSystem", 61, 1);
                    SetTextPointSkill();
                    SetPointRedHero();
                }
                else
                {
                    ShowNotifice(15);
                }
            }
            else
            {
                ShowNotifice(4);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    public void OnclickUpgradeLevelHero()
    {
        if (GameManager.levelHero[idHr] > 0)
        {
            if (GameManager.levelHero[idHr] < 40)
            {
                // While isLevelUp is true the click is ignored without any toast, so stones cannot
                // be spent during a level-up animation.
                if (!isLevelUp)
                {
                    if (GameManager.totalStone >= 10)
                    {
                        MasterAudio.FireCustomEvent("ExpUp", transform, true);
                        GameManager.totalStone -= 10;
                        _expHero = GameManager.expHero[idHr];
                        _exp = _expHero;
                        // Each click costs 10 stones and grants 100 plus the level's maximum exp
                        // divided by 200, truncated. A maximum of 3000 gives 115.
                        _expTrust = 100 + (int)(GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1] / 200);
                        _expThua = _expTrust;
                        // _exp and _expHero start at the old exp, so the bar tweens from its shown
                        // value. _expThua holds the gain for checkLevel's no-level-up branch.
                        GameManager.expHero[idHr] += _expTrust;
                        checkLevel();
                        EventManager.TriggerEvent("MissionSystem", 60, 1);
                        EventManager.TriggerEvent("MissionSystem", 1005, 1);
                    }
                    else
                    {
                        ShowNotifice(9);
                    }
                }
            }
            else
            {
                ShowNotifice(35);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    void checkLevelUp()
    {
        // Runs as the completion callback of the full-bar tween. It resets the bar to 0, raises
        // the level, grants one skill point and stores full energy for the new level.
        _expHero = 0;
        _exp = 0;
        ClipExp.fillAmount = 0;
        GameManager.levelHero[idHr] += 1;
        _InfoHero.pointLevel += 1;
        HeroStat _curHr = DataController.GetStatHeroByID(idHr);
        _InfoHero.energy = _curHr.curEnergy + _curHr.iEnergy * (GameManager.levelHero[idHr] - 1);
        skeletonHr.GetComponent<AnimHeroPicked>().SetAnimWin();
        levelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelHero[idHr];
        SetEnergy();
        InstanceEffLevelUp();
        SetTextPointSkill();
        // Milestones are levels 3, 5 and 7, then every third level from 10 to 40. Only these
        // levels send a reward mail.
        if (GameManager.levelHero[idHr] == 3
        || GameManager.levelHero[idHr] == 5
        || GameManager.levelHero[idHr] == 7
        || GameManager.levelHero[idHr] == 10
        || GameManager.levelHero[idHr] == 13
        || GameManager.levelHero[idHr] == 16
        || GameManager.levelHero[idHr] == 19
        || GameManager.levelHero[idHr] == 22
        || GameManager.levelHero[idHr] == 25
        || GameManager.levelHero[idHr] == 28
        || GameManager.levelHero[idHr] == 31
        || GameManager.levelHero[idHr] == 34
        || GameManager.levelHero[idHr] == 37
        || GameManager.levelHero[idHr] == 40)
        {
            // id and howMuch are parallel lists: entry k gives reward id id[k] in amount
            // howMuch[k].
            List<int> id = new List<int>();
            List<int> howMuch = new List<int>();
            switch (GameManager.levelHero[idHr])
            {
                case 3:
                    id.Add(0);
                    howMuch.Add(50);
                    id.Add(2);
                    howMuch.Add(5);
                    id.Add(5);
                    howMuch.Add(1);
                    break;
                case 5:
                    id.Add(0);
                    howMuch.Add(100);
                    id.Add(2);
                    howMuch.Add(5);
                    id.Add(5);
                    howMuch.Add(1);
                    id.Add(100);
                    howMuch.Add(1);
                    break;
                case 7:
                    id.Add(0);
                    howMuch.Add(200);
                    id.Add(2);
                    howMuch.Add(5);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(101);
                    howMuch.Add(1);
                    break;
                case 10:
                    id.Add(1);
                    howMuch.Add(10);
                    id.Add(2);
                    howMuch.Add(7);
                    id.Add(6);
                    howMuch.Add(1);
                    id.Add(102);
                    howMuch.Add(1);
                    break;
                case 13:
                    id.Add(0);
                    howMuch.Add(250);
                    id.Add(2);
                    howMuch.Add(7);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(100);
                    howMuch.Add(2);
                    break;
                case 16:
                    id.Add(0);
                    howMuch.Add(300);
                    id.Add(2);
                    howMuch.Add(7);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(101);
                    howMuch.Add(2);
                    break;
                case 19:
                    id.Add(1);
                    howMuch.Add(20);
                    id.Add(2);
                    howMuch.Add(7);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(102);
                    howMuch.Add(2);
                    break;
                case 22:
                    id.Add(0);
                    howMuch.Add(300);
                    id.Add(2);
                    howMuch.Add(10);
                    id.Add(6);
                    howMuch.Add(1);
                    id.Add(103);
                    howMuch.Add(1);
                    break;
                case 25:
                    id.Add(0);
                    howMuch.Add(450);
                    id.Add(2);
                    howMuch.Add(10);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(104);
                    howMuch.Add(1);
                    break;
                case 28:
                    id.Add(0);
                    howMuch.Add(450);
                    id.Add(2);
                    howMuch.Add(10);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(105);
                    howMuch.Add(1);
                    break;
                case 31:
                    id.Add(1);
                    howMuch.Add(30);
                    id.Add(2);
                    howMuch.Add(10);
                    id.Add(5);
                    howMuch.Add(2);
                    id.Add(103);
                    howMuch.Add(2);
                    break;
                case 34:
                    id.Add(0);
                    howMuch.Add(500);
                    id.Add(2);
                    howMuch.Add(15);
                    id.Add(6);
                    howMuch.Add(2);
                    id.Add(104);
                    howMuch.Add(2);
                    break;
                case 37:
                    id.Add(0);
                    howMuch.Add(750);
                    id.Add(2);
                    howMuch.Add(20);
                    id.Add(5);
                    howMuch.Add(4);
                    id.Add(105);
                    howMuch.Add(2);
                    break;
                case 40:
                    id.Add(1);
                    howMuch.Add(50);
                    id.Add(2);
                    howMuch.Add(50);
                    id.Add(6);
                    howMuch.Add(2);
                    id.Add(0);
                    howMuch.Add(1000);
                    break;
                default:
                    break;
            }
            // The new mail takes the current mail count as its id and the local date in MM-dd-yyyy
            // form. The description is formatted with the new level.
            MailSystem m = new MailSystem(SystemMailController.listMail.Count, 0, ScriptLocalization.Get("UIText/txt_Hero_UpgradeLevel"), DateTime.Now.ToString("MM-dd-yyyy"),
            string.Format(ScriptLocalization.Get("UIText/txt_Mail_DesHeroUp"), GameManager.levelHero[idHr]), id.ToArray(), howMuch.ToArray(), 0);
            SystemMailController.listMail.Add(m);
            if (_Main != null)
            {
                _Main.SetPointRedMailNotification();
            }
        }
        // Runs checkLevel again on the leftover exp, so one click can chain several level-ups.
        checkLevel();
    }
    void InstanceEffLevelUp()
    {
        // A copy of EffLevelUp plays on the skeleton at scale 0.8 and is destroyed after 2
        // seconds.
        GameObject _effectSkillhero = Instantiate(EffLevelUp) as GameObject;
        _effectSkillhero.transform.SetParent(skeletonHr.transform);
        _effectSkillhero.transform.localPosition = Vector3.zero;
        _effectSkillhero.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        Destroy(_effectSkillhero, 2.0f);
    }
    /// <summary>
    /// DOTween drives this property. The setter writes the fill as _exp divided by the current
    /// level's maximum, so 1500 against 3000 fills half the bar.
    /// </summary>
    public float runClipExp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
            ClipExp.fillAmount = _exp / GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        }
    }
    void checkLevel()
    {
        // Example: exp 2950 plus 115 gives 3065 against a maximum of 3000. The bar tweens to 3000,
        // stored exp drops to 65 and checkLevelUp runs. The next pass tweens from 0 to 65.
        if (GameManager.expHero[idHr] >= GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1])
        {
            isLevelUp = true;
            _expHero = GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            _expThua = GameManager.expHero[idHr] - (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            GameManager.expHero[idHr] -= (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            DOTween.To(() => runClipExp, (x) => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear).OnComplete(checkLevelUp);
        }
        else
        {
            isLevelUp = false;
            if (GameManager.levelHero[idHr] < 40)
            {
                // Without a level-up the target is the old shown value plus the gain, or 0 plus
                // the leftover after a level-up. The previous tween is completed first.
                _expHero += _expThua;
                if (_tween3 != null)
                {
                    _tween3.Complete();
                }
                _tween3 = DOTween.To(() => runClipExp, (x) => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear);
            }
            else
            {
                // Once level 40 is reached, stored exp is cleared rather than animated.
                GameManager.expHero[idHr] = 0;
            }
            // Passing 0 leaves the bar to the tween. An effect plays at the end of each exp gain
            // and is destroyed after 0.6 seconds.
            SettextLevelHero(0);
            GameObject _effectSkillhero = Instantiate(_effectLvupHero, skeletonHr.transform);
            _effectSkillhero.transform.localScale = new Vector2(1, 1);
            Destroy(_effectSkillhero, 0.6f);
        }
    }
    public void SettextLevelHero(int type)
    {
        int lvHero = GameManager.levelHero[idHr];
        if (lvHero < 1)
        {
            lvHero = 1;
        }
        levelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + lvHero.ToString();
        if (lvHero < 40)
        {
            // Shows "exp/max" for the clamped level below 40, otherwise the localized max text.
            // Stats and stone text are refreshed afterwards.
            textExp.text = GameManager.expHero[idHr] + "/" + GameManager.maxExpLevelHero[lvHero - 1];
        }
        else
        {
            textExp.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
        }
        SettextInfoHero();
        // Only type 1 redraws the bar directly. OnclickHero uses it, and checkLevel passes 0 so
        // the running tween is not overwritten.
        if (type == 1)
        {
            SetClipExp();
        }
        SettextStone();
    }
    public void SettextInfoHero()
    {
        // SetDataInfo must run first, because every text and the power read the sums it computes
        // for idHr.
        _dataHr.SetDataInfo(idHr);
        TexhMeshInfoPlayer[0].text = _dataHr.sumAtk.ToString();
        TexhMeshInfoPlayer[1].text = _dataHr.sumHp.ToString();
        TexhMeshInfoPlayer[2].text = Math.Round(_dataHr.sumSpeed, 2).ToString();
        TexhMeshInfoPlayer[3].text = _dataHr.sumCrit.ToString();
        TexhMeshInfoPlayer[4].text = _dataHr.sumArmor.ToString();
        TexhMeshInfoPlayer[5].text = Math.Round(_dataHr.sumAntiMagic, 2).ToString();
        TexhMeshInfoPlayer[6].text = Math.Round(_dataHr.sumAtkSpeed, 2).ToString();
        TexhMeshInfoPlayer[7].text = Math.Round(_dataHr.sumDodge, 2).ToString();
        TexhMeshInfoPlayer[8].text = (Math.Round(_dataHr.sumTimeCd, 2)).ToString() + " %";
        // Fractional stats are truncated for the power formula, so a speed of 1.75 counts as 1
        // even though it is shown as 1.75.
        int _power = _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp, (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit, (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed, (int)_dataHr.sumDodge);
        textPower.text = _power.ToString();
    }
    GameObject Noti;
    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time. The previous toast is destroyed before the new one is
        // placed 200 units above the centre.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
    public void SetPointRedHero()
    {
        // Loops over ListHeroInfo.Count, so levelHero and pointRedHero need at least that many
        // entries. A dot shows only for an unlocked hero with unspent points.
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            if (GameManager.levelHero[i] > 0)
            {
                HeroInfo _info = DataController.GetHeroByID(i);
                if (_info.pointLevel > 0)
                {
                    pointRedHero[i].SetActive(true);
                }
                else
                {
                    pointRedHero[i].SetActive(false);
                }
            }
            else
            {
                pointRedHero[i].SetActive(false);
            }
        }
    }
    public void OnclickBtnShowComment()
    {
        UIShowComment.SetActive(true);
        // The comment panel slides up to y 0 while the right panel slides out and is deactivated
        // when it finishes. The back button is hidden until AfterReturn.
        UIShowComment.GetComponent<RectTransform>().DOAnchorPosY(0, 0.25f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(1350, 0.25f).SetEase(Ease.Linear).OnComplete(FinishRightMove);
        CommentListController _list = UIShowComment.GetComponent<CommentListController>();
        // The hero id is passed to the comment list as a string, and hot comments load first.
        _list.idHr = idHr + string.Empty;
        _list.OnclickHotComment();
        btnBack.SetActive(false);
    }
    void FinishRightMove()
    {
        right.gameObject.SetActive(false);
    }
    public void AfterReturn()
    {
        // The right panel is reactivated before it slides back to 480, so the tween is visible.
        // The comment panel is deactivated after it slides to -1080.
        right.gameObject.SetActive(true);
        UIShowComment.GetComponent<RectTransform>().DOAnchorPosY(-1080, 0.25f).SetEase(Ease.Linear).OnComplete(HideUIComment);
        right.DOAnchorPosX(480, 0.25f).SetEase(Ease.OutSine);
        btnBack.SetActive(true);
    }
    void HideUIComment()
    {
        UIShowComment.SetActive(false);
    }
    public void SetPointRedAwaken()
    {
        bool _point = false;
        // The awaken dot needs an unlocked hero with quality below 4. Every cost read at
        // [quality][levelQuality] must also be met: tokens, stones, the hero's medal fragments,
        // soul and coin.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (_InfoHero.quality < 4)
            {
                if (GameManager.totalAncientToken >= GameManager.priceAncientToken[_InfoHero.quality][_InfoHero.levelQuality])
                {
                    if (GameManager.totalStone >= GameManager.priceSoulStone[_InfoHero.quality][_InfoHero.levelQuality])
                    {
                        if (GameManager.MaterialFragment[GameManager.idMedalHeroes[idHr]] >= GameManager.priceFragment[_InfoHero.quality][_InfoHero.levelQuality])
                        {
                            if (_InfoHero.soul >= GameManager.priceSoulHeroes[_InfoHero.quality][_InfoHero.levelQuality])
                            {
                                if (GameManager.totalCoin >= GameManager.priceGoldUp[_InfoHero.quality][_InfoHero.levelQuality])
                                {
                                    _point = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (_point)
        {
            pointRedAwaken.SetActive(true);
        }
        else
        {
            pointRedAwaken.SetActive(false);
        }
    }
    public void OnclickDetailStat()
    {
        GameObject _detail = Instantiate(Resources.Load("SelectMap/DetailStat")) as GameObject;
        // Uses the sums from the last SettextInfoHero call. The popup is moved to (-385, 135)
        // after SetChild has centred it.
        _detail.GetComponent<DetailStatHero>().SetText(_dataHr.sumAtk, _dataHr.sumHp, _dataHr.sumSpeed, _dataHr.sumCrit, _dataHr.sumArmor, _dataHr.sumAntiMagic, _dataHr.sumAtkSpeed, _dataHr.sumDodge, _dataHr.sumTimeCd);
        SetChild(_detail);
        _detail.GetComponent<RectTransform>().anchoredPosition = new Vector2(-385, 135);
    }
}
