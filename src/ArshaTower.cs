/*
 * Runs a tower-floor entry screen whose layout is driven entirely by GameManager.key_floorsTower.
 * Start forces the floor to at least 1 and slides the start button and reward panel in. It then
 * sets the background and gate layout, the stage labels, up to three enemy previews with clouds,
 * the floor and rule texts, and the bonus display, all from that one floor value. The start button
 * works in two presses: the first slides the PickHero panel in, and later presses either open hero
 * picking or load the "Loading" scene. Back slides the panels out and destroys this object once
 * the slide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class ArshaTower : MonoBehaviour
{
    public GameObject[] _allCloud;

    public GameObject bg1,bg2,Gate;

    public Transform pointParent;

    public RectTransform _btnStart;
    public RectTransform _phanthuong;
    public RectTransform _allGateLe;
    public RectTransform _allGateChan;
    public RectTransform EffOpenGate;
    public Text[] _textStage;

    public Text _textFloorNow,_textRuleFloor;
    public SkeletonGraphic skeletonElite1,skeletonElite2,skeletonElite3;
    public SetBonusArshaTower _setBonus;
    public PickHero _pickHero;

    private int numberStart;
    private GameObject systemHero;
    /// <summary>
    /// Rule id for each floor, indexed by floor minus one. Its 21 entries cover floors 1 to 21, so
    /// floor 21 reads index 20. For example, floor 7 reads index 6, which holds 1, giving the key
    /// "Notification/RuleArshaTower_1".
    /// </summary>
    private int[] idRuleFloor = new int[]{1,2,3,4,5,6,1,2,6,4,5,3,1,2,6,4,5,3,1,2,6};

    void Start()
    {
        // Without this clamp, the floor-minus-one indexes used for the rule table and the bonus
        // setup would go below zero.
        if(GameManager.key_floorsTower < 1)
        {
            GameManager.key_floorsTower = 1;
        }
        AnimStart();
        SetGateAndBg();
        SetTextStage();
        SetAllCloudAndSkeletonElite();
        SetTextFloorNow();
        // Converts the 1-based floor to the 0-based index used by idRuleFloor and by SetBonus.
        SetTextRuleFloor(GameManager.key_floorsTower-1);
        _setBonus.SetBonus(GameManager.key_floorsTower-1);
    }
    void AnimStart()
    {
       ShortcutExtensions46.DOAnchorPosX(_btnStart,645,0.5f).SetEase(Ease.OutSine);
       ShortcutExtensions46.DOAnchorPosY(_phanthuong,120,0.5f).SetEase(Ease.OutSine);
    } 

    /// <summary>
    /// Mirrors AnimStart at twice the speed. Destroy is chained to the reward panel's tween, so the
    /// object stays alive until its slide-out completes.
    /// </summary>
    void AnimEnd()
    {
       ShortcutExtensions46.DOAnchorPosX(_btnStart,1200,0.25f).SetEase(Ease.OutSine);
       ShortcutExtensions46.DOAnchorPosY(_phanthuong,700,0.25f).SetEase(Ease.OutSine).OnComplete(DestroyObj);
    }
    void DestroyObj()
    {
        Destroy(gameObject);
    }
    void SetTextRuleFloor(int crrFloor)
    {
          // crrFloor must lie in 0..20; a larger floor would index past the end of idRuleFloor.
          _textRuleFloor.text = I2.Loc.ScriptLocalization.Get("Notification/RuleArshaTower_"+idRuleFloor[crrFloor]);
    }
    void SetTextFloorNow()
    {
        _textFloorNow.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Floor")+" "+GameManager.key_floorsTower;
    }
    void SetGateAndBg()
    {
        // Even floors show bg2, move the two gate groups apart to x -330 and 305, and place the
        // open-gate effect at -420. Odd floors show bg1 with both groups at x 0 and the effect at
        // -100. Only x is changed; each y keeps its current value.
        if(GameManager.key_floorsTower %2 == 0)
        {
            bg2.SetActive(true);
            bg1.SetActive(false);
            _allGateLe.anchoredPosition = new Vector2(-330,_allGateLe.anchoredPosition.y);
            _allGateChan.anchoredPosition = new Vector2(305,_allGateChan.anchoredPosition.y);
            EffOpenGate.anchoredPosition = new Vector2(-420,EffOpenGate.anchoredPosition.y);
        }
        else
        {
            bg2.SetActive(false);
            bg1.SetActive(true);
            _allGateLe.anchoredPosition = new Vector2(0,_allGateLe.anchoredPosition.y);
            _allGateChan.anchoredPosition = new Vector2(0,_allGateChan.anchoredPosition.y);
            EffOpenGate.anchoredPosition = new Vector2(-100,EffOpenGate.anchoredPosition.y);
        }
        // On floor 21 the open-gate effect is hidden and Gate is shown. Nothing in this method
        // turns them back for other floors.
        if(GameManager.key_floorsTower == 21)
        {
            EffOpenGate.gameObject.SetActive(false);
            Gate.SetActive(true);
        }
        
    }

    /// <summary>
    /// Previews the current floor and the floors after it, using skeleton ids floor-1, floor and
    /// floor+1; for example, floor 5 loads 4, 5 and 6. Near the top fewer floors remain, so unused
    /// slots are hidden and fewer clouds are removed: 3 clouds at floor 18 or below, 2 at floor 19,
    /// and 1 from floor 20 up.
    /// </summary>
    void SetAllCloudAndSkeletonElite()
    {
        if(GameManager.key_floorsTower <= 18)
        {
            SetSkeletonEnemies(skeletonElite1,(int)GameManager.key_floorsTower-1);
            SetSkeletonEnemies(skeletonElite2,(int)GameManager.key_floorsTower);
            SetSkeletonEnemies(skeletonElite3,(int)GameManager.key_floorsTower+1);
            HideCloud(3);
        }
        else if(GameManager.key_floorsTower == 19)
        {
            SetSkeletonEnemies(skeletonElite1,(int)GameManager.key_floorsTower-1);
            SetSkeletonEnemies(skeletonElite2,(int)GameManager.key_floorsTower);
            skeletonElite3.gameObject.SetActive(false);
            HideCloud(2);
        }
        else if(GameManager.key_floorsTower == 20)
        {
            SetSkeletonEnemies(skeletonElite1,(int)GameManager.key_floorsTower-1);
            skeletonElite2.gameObject.SetActive(false);
            skeletonElite3.gameObject.SetActive(false);
            HideCloud(1);
        }
        else
        {
            SetSkeletonEnemies(skeletonElite1,(int)GameManager.key_floorsTower-1);
            skeletonElite2.gameObject.SetActive(false);
            skeletonElite3.gameObject.SetActive(false);
            HideCloud(1);
        }
    }
    /// <summary>
    /// Hides the first _number clouds and shows all the others. For example, with five clouds and
    /// _number 2, indices 0 and 1 are hidden and 2 to 4 are shown.
    /// </summary>
    void HideCloud(int _number)
    {
        for (int i = 0; i < _allCloud.Length; i++)
        {
            if(i <_number)
            {
                _allCloud[i].SetActive(false);
            }
            else
            {
                 _allCloud[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Loads the asset from Resources at "EnemySkeleton/&lt;idSke&gt;" and reinitializes the
    /// graphic with overwrite. It refreshes the world transform and mesh before starting a looping
    /// "idle" on track 0, so the new enemy is drawn with its new data in this frame.
    /// </summary>
    public void SetSkeletonEnemies(SkeletonGraphic skeletonGraphic,int idSke)
    {
        SkeletonDataAsset skeletonDataAsset = (SkeletonDataAsset)Resources.Load("EnemySkeleton/"+idSke);
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        skeletonGraphic.Skeleton.UpdateWorldTransform();
        skeletonGraphic.UpdateMesh();
        skeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
    }
    void SetTextStage()
    {
        // Label i shows the floor number plus i; with floor 4 and three labels, they read 4, 5 and
        // 6.
        for (int i = 0; i < _textStage.Length; i++)
        {
            _textStage[i].text = (GameManager.key_floorsTower+i).ToString();
        }
    }
    /// <summary>
    /// Resetting numberStart makes the next start press slide the PickHero panel in again instead
    /// of going ahead.
    /// </summary>
    public void OnclickClosePickHero()
    {
        numberStart = 0;
        AnimWhenClickOut();
    }
     public void OnclickStart()
    {
        // Only floors 1 to 20 can start, so a press on floor 21 does nothing. A start also needs
        // the count from calculateItem to be below totalSlotBag; otherwise the full-bag notice
        // appears under pointParent.
        if(GameManager.key_floorsTower <= 20)
        {
            if(calculateItem() < GameManager.totalSlotBag)
            {
                // On the second or later press, an empty team hands control to PickHero with index
                // 0. A team with any filled slot sets indexLoading to 6 and switches to the
                // "Loading" scene.
                if(numberStart != 0)
                {
                    if(checkListHero() == 0)
                    {
                        _pickHero.OnclickHero(0);
                    }
                    else
                    {
                        GameManager.indexLoading = 6;
                        SceneManager.LoadScene("Loading");
                    }
                }
                else
                {
                    ClickStartFirstTime();
                }
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_fullBag2"),0,0,pointParent);
            }  
        }
    } 
    /// <summary>
    /// Counts the bag entries whose isUse is -1. OnclickStart compares this count against
    /// GameManager.totalSlotBag.
    /// </summary>
    int calculateItem()
    {
        int total_itemEquipt = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if(DataController.ItemBags[i].isUse == -1)
            {
                total_itemEquipt ++;
            }
        }
        return total_itemEquipt;
    }
     public void OnclickBack()
    {
        AnimEnd();
    }
    /// <summary>
    /// Returns how many slots in GameManager.heroesBattle are not -1; zero means no hero is placed.
    /// </summary>
    int checkListHero()
    {
        int _checkNotEmty = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
                if(GameManager.heroesBattle[i] != -1)
                {
                    _checkNotEmty ++;
                }
        }
        return _checkNotEmty;
    }
    void ClickStartFirstTime()
    {
        numberStart = 1;    
        AnimWhenClickOn();
    }
    /// <summary>
    /// Slides the PickHero panel to local x -320 with a mild overshoot; AnimWhenClickOut sends it
    /// back to -1600.
    /// </summary>
    void AnimWhenClickOn()
    {
        _pickHero.GetComponent<RectTransform>().DOLocalMoveX(-320f,0.5f).SetEase(Ease.OutBack,0.8f);

    }
     void AnimWhenClickOut()
    {
        _pickHero.GetComponent<RectTransform>().DOLocalMoveX(-1600f,0.5f).SetEase(Ease.OutBack,0.8f);
    }

    /// <summary>
    /// The prefab is loaded once and cached in systemHero. Each press instantiates a fresh copy,
    /// hands it this component and pointParent, and mounts it under pointParent.
    /// </summary>
    public void OnclickModify()
    {
        if(systemHero == null)
        {
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
        } 
        GameObject gOb = Instantiate(systemHero);
        SystemHeroController _sys = gOb.GetComponent<SystemHeroController>();
        _sys._arshaTower = this;
        _sys.pointParent = pointParent;
        SetChild(gOb);
    }
        /// <summary>
        /// SetParent keeps the child's world position by default, so scale, local position and
        /// anchored position are reset afterwards. This makes the child appear centred at unit
        /// scale under pointParent.
        /// </summary>
        void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    /// <summary>
    /// Refreshes the PickHero team power and hero boxes; it is public so other components can
    /// trigger it after the team changes.
    /// </summary>
    public void SetAgainPower()
    {
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }
     public void SetSkeletonAgain()
    {
          _pickHero.SetSkeletonStart();
    }
}
