/*
 * Runs the map selection screen. Start decides which regular map tiles and the island tile are
 * open from GameManager.key_stageEasy, at one map per 12 stages. It then scrolls to the current
 * map and animates it, unlocking it when key_UnlockMap points at it. Scrolling stays locked until
 * a tile's animation calls OpenScroll, and during the tutorial Tutorial1 moves the first tile into
 * a tutorial overlay. Holding the pointer hides map names and releasing shows them; clicks open
 * stage windows or notices under pointParent.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using Facebook.Unity;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectMapController : MonoBehaviour
{
    public Transform pointParent;
    public Transform pointTut;

    public GameObject[] map;
    public GameObject mapFreemanIsland;

    private GameObject tu;

    public GameObject WindowStage;
    /// <summary>
    /// These are normalized vertical scroll positions, one per regular map index, used by
    /// checkScroll.
    /// </summary>
    private float[] valueScroll = new float[] { 0.04f, 0.18f, 0.34f, 0.48f, 0.67f, 0.8f };
    private float valueScrollFreemanIsland = 0.58f;

    public GameObject btnBack;

    public GameObject nameSoulDream;

    private bool isHide = false;
    private bool isClick = false;

    public ScrollRect scrollMap;
    private GameObject _tut;
    private float timeOnMouse = 0.0f;
    void Start()
    {
        if (!PlaylistController.Instances[0].IsSongPlaying("SelectMap"))
        {
            PlaylistController.Instances[0].TriggerPlaylistClip("SelectMap");
        }
        GameManager.isMS = 0;
        Time.timeScale = 1;
        SetMap();
        // The island reveal plays once. After 18 easy stages key_mapExtension is set, so later
        // visits use checkScroll.
        if (GameManager.key_stageEasy >= 18 && (int)GameManager.key_mapExtension == 0)
        {
            checkScrollFreemanIsland();
            GameManager.key_mapExtension = 1;
        }
        else
        {
            checkScroll();
        }

        SetTalentFake();
        if ((int)GameManager.Tutorial == 1)
        {
            btnBack.SetActive(false);
            Tuttext(3, -1);
        }
        // Skeleton data is loaded from Resources under SkeletonHero/ plus the index and built up
        // front, for each hero with a level above zero.
        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {
            if ((int)GameManager.levelHero[i] > 0)
            {
                SkeletonDataAsset skeletonCharacter = Resources.Load("SkeletonHero/" + i) as SkeletonDataAsset;
                skeletonCharacter.GetSkeletonData(true);
            }
        }
        if (AdsVideoController.interstitial == null || !AdsVideoController.interstitial.IsLoaded())
        {
            AdsVideoController.RequestInterstitial();
        }
        if (AdsVideoController.rewardBasedVideo == null || !AdsVideoController.rewardBasedVideo.IsLoaded())
        {
            AdsVideoController.RequestRewardBasedVideo();
        }
    }

    void Update()
    {
        // Name hiding applies only from tutorial step 8 onward. A press held longer than 0.3
        // seconds hides the names once, and release resets the timer and shows them. While isClick
        // is set, the timer does not advance.
        if ((int)GameManager.Tutorial >= 8)
        {
            if (!isClick && Input.GetMouseButton(0))
            {
                timeOnMouse += Time.deltaTime;
                if (timeOnMouse > 0.3f && !isHide)
                {
                    isHide = true;
                    HideNameMap();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                isHide = false;
                timeOnMouse = 0.0f;
                ShowNameMap();
            }
        }
    }

    public void CanClick()
    {
        isClick = false;
    }

    private void HideNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            // Map i counts as reached when key_stageEasy is at least 12 times i. Example: 25
            // reaches maps 0 to 2.
            if ((int)GameManager.key_stageEasy >= i * 12)
            {
                map[i].GetComponent<MapController>().HideNameMap();
            }
        }
        nameSoulDream.SetActive(false);
        if ((int)GameManager.key_stageEasy >= 18)
        {
            mapFreemanIsland.GetComponent<MapController>().HideNameMap();
        }
    }

    private void ShowNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            if ((int)GameManager.key_stageEasy >= i * 12)
            {
                map[i].GetComponent<MapController>().ShowNameMap();
            }
        }
        nameSoulDream.SetActive(true);
        if ((int)GameManager.key_stageEasy >= 18)
        {
            mapFreemanIsland.GetComponent<MapController>().ShowNameMap();
        }
    }

    /// <summary>
    /// Copies the real talent levels into the Fake arrays, resetting them each time this screen
    /// starts.
    /// </summary>
    private void SetTalentFake()
    {
        for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
        {
            GameManager.levelTalentAtkFake[i] = GameManager.levelTalentAtk[i];
        }
        for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
        {
            GameManager.levelTalentDefFake[i] = GameManager.levelTalentDef[i];
        }
        for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
        {
            GameManager.levelTalentSupportFake[i] = GameManager.levelTalentSupport[i];
        }
    }

    /// <summary>
    /// The text tutorial is kept in _tut so later steps can destroy it before spawning the next
    /// one.
    /// </summary>
    private void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 0);
    }

    public void Tutorial1()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointTut);
        tu.transform.localScale = Vector3.one;
        tu.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 50);
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        // Map 0 moves inside the tutorial overlay at sibling index 1; SetMapBack later returns it
        // under its own pointParent.
        map[0].transform.SetParent(tu.transform);
        map[0].transform.SetSiblingIndex(1);

        // A click on map 0 also advances the tutorial hand.
        map[0].GetComponent<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        // On step 1 the hand is hidden, and the new panel's HideText and Condition objects move
        // into the overlay at fixed sibling indices. In later steps the whole panel moves instead.
        if ((int)GameManager.Tutorial == 1)
        {
            tu.GetComponent<TutorialController>().HideHand();

            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, 2);
            TutorialText obj = _tut.GetComponent<TutorialText>();
            obj._Object = tu;
            obj.HideText.transform.SetParent(tu.transform);
            obj.HideText.transform.SetSiblingIndex(3);
            obj.Condition.transform.SetParent(tu.transform);
            obj.Condition.transform.SetSiblingIndex(2);
            obj.HideImageBGCondition();
        }
        else
        {
            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, -1);
            _tut.transform.SetParent(tu.transform);
            _tut.transform.SetSiblingIndex(2);
            _tut.GetComponent<TutorialText>().HideImageBGCondition();
        }
    }

    public void SetMapBack()
    {
        map[0].GetComponent<MapController>().SetMapBackPointParent();
    }

    public void OnclickBack()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }


    /// <summary>
    /// isClick pauses the hold-to-hide timer until CanClick clears it.
    /// </summary>
    public void OnclickMap(int idM)
    {
        isClick = true;
        GameObject child = Instantiate(WindowStage);
        WindowStageController windowStage = child.GetComponent<WindowStageController>();
        windowStage.idMap = idM;
        windowStage.pointParent = this.pointParent;
        windowStage._selectMap = GetComponent<SelectMapController>();
        SetChild(child);
    }

    public void OnclickPointStart()
    {
        ShowNotifice(2);
    }

    public void ShowNotifice(int type)
    {
        GameObject child = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        SetChild(child);
        child.GetComponent<NotificeController>().typeNotifice = type;
    }

    /// <summary>
    /// With stretch anchors, a zero sizeDelta and zero position make the child fill pointParent.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    private void SetMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            // Reached maps become clickable. All but the one equal to key_UnlockMap open at once,
            // which leaves that one for the unlock animation in checkScroll.
            if (GameManager.key_stageEasy >= i * 12)
            {
                map[i].GetComponent<Button>().interactable = true;
                if ((int)GameManager.key_UnlockMap != i)
                {
                    map[i].GetComponent<MapController>().OpenMap();
                }
            }
            else
            {
                map[i].GetComponent<Button>().interactable = false;
                map[i].GetComponent<MapController>().Lock();
            }
        }
        // The island uses its own threshold of 18 easy stages.
        if (GameManager.key_stageEasy < 18)
        {
            mapFreemanIsland.GetComponent<Button>().interactable = false;
            mapFreemanIsland.GetComponent<MapController>().Lock();
        }
        else
        {
            mapFreemanIsland.GetComponent<MapController>().OpenMap();
        }
    }

    public void checkScroll()
    {
        // A picked stage takes priority over progress; a negative indexPickStage means none.
        // Example: key_stageEasy 30 with no pick gives map 2, and 80 gives 6, which is capped to
        // 5.
        int id;
        if (GameManager.indexPickStage < 0)
        {
            id = (int)GameManager.key_stageEasy / 12;
        }
        else
        {
            id = (int)GameManager.indexPickStage / 12;
        }
        if (id > 5) { id = 5; }

        // If this map is next to unlock, it plays the unlock sequence and the counter advances, so
        // the sequence runs once. Otherwise it plays the born animation.
        if ((int)GameManager.key_UnlockMap == id)
        {
            map[id].GetComponent<MapController>().Unlock();
            GameManager.key_UnlockMap++;
        }
        else
        {
            map[id].GetComponent<MapController>().ShowActive();
        }
        // id 1 marks the tile whose animation end reopens scrolling and may start the tutorial.
        map[id].GetComponent<MapController>().id = 1;
        scrollMap.verticalNormalizedPosition = valueScroll[id];
        // Scrolling stays off until a map animation calls OpenScroll.
        scrollMap.vertical = false;
    }

    public void checkScrollFreemanIsland()
    {
        mapFreemanIsland.GetComponent<MapController>().Unlock();
        mapFreemanIsland.GetComponent<MapController>().id = 1;
        scrollMap.verticalNormalizedPosition = valueScrollFreemanIsland;
        scrollMap.vertical = false;
    }

    public void OpenScroll()
    {
        scrollMap.vertical = true;
    }

    public void OnclickFreemanIsland()
    {
        AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_nextVersion"), 0, 0, pointParent);
    }
}
