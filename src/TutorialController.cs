/*
 * Drives the step-by-step tutorial hand. A single click handler reads the shared
 * GameManager.Tutorial stage and GameManager.TutorialNoSave sub-step, advances them, and calls
 * back into whichever screen component _Object holds. The pointer hand is chosen by type and
 * animated with looping DOTween moves, and ShowHand and HideHand let other components toggle it.
 * Every click ends by logging the current stage as a Facebook app event, and the summon stage also
 * logs a completed-tutorial event.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

public class TutorialController : MonoBehaviour {
    /// <summary>
    /// Selects the hand: 0 uses HandTutorial, and any other value uses HandTutorial2.
    /// </summary>
    public int type;
    public GameObject HandTutorial;
    public GameObject HandTutorial2;
    /// <summary>
    /// Target screen object. Each click branch fetches a different controller component from it, so
    /// the component it must carry depends on the current stage and sub-step.
    /// </summary>
    public GameObject _Object;
    public GameObject BgMO;
    public Image Image;

    /// <summary>
    /// Static, so all instances share it; TutorialText sets it when its daily reward dialog ends
    /// with a main controller present.
    /// </summary>
    public static bool isCompleteTut;
	// Use this for initialization
	void Start () {
        // Both hands get an endless yoyo tween that moves anchored X to -100 or 100 over 0.5 s and
        // back. Both are started before one is hidden, so ShowHand can later reveal either one
        // already swinging.
        HandTutorial.GetComponent<RectTransform>().DOAnchorPosX(-100f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        HandTutorial2.GetComponent<RectTransform>().DOAnchorPosX(100f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        if (type == 0)
        {
            HandTutorial2.SetActive(false);
        }
        else
        {
            HandTutorial.SetActive(false);
        }
        

    }

    /// <summary>
    /// Sends a custom progress event with the stage number as content id; OnclickHandTutorial calls
    /// it after every click, whether or not a branch matched.
    /// </summary>
    public void LogTutProgressEvent(int progress)
    {
        Dictionary<string, object> tutorialParams = new Dictionary<string, object>();
        tutorialParams[AppEventParameterName.ContentID] = progress;

        FB.LogAppEvent(
            "TutProgress_progress",
            parameters: tutorialParams
        );
    }

    /// <summary>
    /// Advances the tutorial one sub-step per click: the pair (Tutorial, TutorialNoSave) selects
    /// the first matching branch. Most branches increment TutorialNoSave and invoke a screen
    /// action. Branches that call Destroy remove this hand because the next step is on another
    /// screen, while the others keep it for the next sub-step on the same screen. Example: at stage
    /// 2, sub-step 1 becomes 2 and calls TutorialUpgrade, and the next click then matches sub-step
    /// 2 and calls TutorialUpgradeCoin.
    /// </summary>
    public void OnclickHandTutorial()
    {
        // The only stage-0 branch; it leaves both counters unchanged.
        if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1) //Start
        {
            _Object.GetComponent<UIGamePlayTest>().BtnAttackComeBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 0)
        {
            // Moves to sub-step 1 and logs the adventure-start event, with no screen call.
            GameManager.TutorialNoSave++;
            Destroy(gameObject);
            FB.LogAppEvent(
             "StartAdventureTut"
         );
        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 10) //upgrade
        {
            // Sub-step 10 is the stage-2 entry on the win screen; it steps to 11 and goes home
            // without destroying this hand.
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemWinController>().BtnHomeComback();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<MainController>().BtnBack(3);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemInventoryController>().TutorialUpgrade();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemInventoryController>().TutorialUpgradeCoin();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 3)
        {
            // Leaving stage 2 jumps straight to stage 3 at sub-step 9, which the next branch
            // handles on the same inventory screen. Sub-steps 9 and 10 follow, and 10 then resets
            // to 0 for the main-screen steps.
            GameManager.Tutorial = (ObscuredInt)3;
            GameManager.TutorialNoSave = (ObscuredInt)9;
            _Object.GetComponent<SystemInventoryController>().TutorialEquip();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 9)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemInventoryController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 10)
        {
            GameManager.TutorialNoSave = (ObscuredInt)0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<MainController>().BtnBack(0);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemHeroController>().TutorialViewSkill();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemHeroController>().TutorialUpSkill();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 3)
        {
            // Same hand-off pattern: stage 4 starts at sub-step 10, which the (4,10) branch resets
            // to 0.
            GameManager.Tutorial = (ObscuredInt)4;
            GameManager.TutorialNoSave = (ObscuredInt)10;
            _Object.GetComponent<SystemHeroController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 10)
        {
            GameManager.TutorialNoSave = (ObscuredInt)0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<MainController>().OnclickStart();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<WindowStageController>().BtnCollectAndCupBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 10) //Quest 2
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave++;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 2) //Quest 3
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 10)//change pet
        {
            GameManager.TutorialNoSave = (ObscuredInt)0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave++;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 0) //Short Let's skill
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<MainController>().BtnBack(1);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<SystemSkillTreeController>().TutorialUpgrade();
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 2)
        {
            // Stage 7 ends by jumping to stage 20 at sub-step 10; the summon branches below match
            // only sub-steps 0 and 1.
            GameManager.Tutorial = (ObscuredInt)20;
            GameManager.TutorialNoSave = (ObscuredInt)10;
            _Object.GetComponent<SystemSkillTreeController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 20 && GameManager.TutorialNoSave == 0) //Tutorial Summon
        {
            GameManager.TutorialNoSave++;
            _Object.GetComponent<MainController>().BtnBack(6);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 20 && GameManager.TutorialNoSave == 1)
        {
            // Leaves the summon steps as stage 21 at sub-step 10.
            GameManager.TutorialNoSave = (ObscuredInt)10;
            GameManager.Tutorial = (ObscuredInt)21;
            _Object.GetComponent<SummonController>().TutorialOneTimeBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 23)
        {
            // Stage 23 matches whatever the sub-step is and reports the summon tutorial as
            // completed.
            LogCompletedTutorialEvent("Summon Tutorial", true);

            Destroy(gameObject);
        }

        // Runs after any branch, even one that called Destroy, because Unity destroys the object
        // at the end of the frame. The logged value is the stage after any jump made above, e.g. 3
        // after the (2,3) branch.
        LogTutProgressEvent(GameManager.Tutorial);
    }

    public void LogCompletedTutorialEvent(string contentId, bool success)
    {
        Dictionary<string, object> tutorialParams = new Dictionary<string, object>();
        tutorialParams[AppEventParameterName.ContentID] = contentId;
        // The bool is sent as 1 or 0.
        tutorialParams[AppEventParameterName.Success] = success ? 1 : 0;

        FB.LogAppEvent(
            AppEventName.CompletedTutorial,
            parameters: tutorialParams
        );
    }

    /// <summary>
    /// Enables only the hand that type selects and hides the other, so the two are never visible
    /// together after this call.
    /// </summary>
    public void ShowHand()
    {
        if (type == 0)
        {
            HandTutorial2.SetActive(false);
            HandTutorial.SetActive(true);
        }
        else
        {
            HandTutorial.SetActive(false);
            HandTutorial2.SetActive(true);
        }
    }

    public void HideHand()
    {
        HandTutorial.SetActive(false);
        HandTutorial2.SetActive(false);
    }
}
