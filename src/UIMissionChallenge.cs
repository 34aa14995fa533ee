/*
 * Slides the mission and challenge panels of the gameplay screen in and out and shows progress for
 * the stage's three missions. OpenUI shows the dimmer, plays a sound, moves both panels on screen
 * and fills the ticks and texts from _UIGamePlay. CloseUI reverses the slide and deactivates this
 * object when it ends. Both directions call _UIGamePlay.OpenBox once the last tween completes. The
 * mission type for each slot, read from GameManager.idMission for the current stage, decides
 * whether a progress text is shown and which direction counts as on track.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMissionChallenge : MonoBehaviour
{
    public GameObject bgBlack;
    public GameObject BgMission;
    public GameObject BgChallenge;
    public Image[] ImageTick;
    public Text[] textProgressMission;
    public UIGamePlayTest _UIGamePlay;
    public Sprite[] SpriteTick;
    
    public void OpenUI()
    {
        bgBlack.SetActive(true);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
        // SetUpdate(true) makes these tweens ignore Time.timeScale, so the panels still move while
        // the time scale is 0.
        BgMission.GetComponent<RectTransform>().DOAnchorPosX(-950, 0.25f).SetEase(Ease.Linear).SetUpdate(true);
        // The slower of the two tweens carries the OnComplete, so OpenBox runs after both panels
        // have arrived.
        BgChallenge.GetComponent<RectTransform>().DOAnchorPosX(-750, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(OpenBox);
        SetTickAndProgress();
    }

    public void CloseUI()
    {
        bgBlack.SetActive(false);
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
        BgMission.GetComponent<RectTransform>().DOAnchorPosX(-2500, 0.25f).SetEase(Ease.Linear).SetUpdate(true);
        // Both tweens take 0.25 s. HideObject runs when this one ends, calling OpenBox and then
        // deactivating the object.
        BgChallenge.GetComponent<RectTransform>().DOAnchorPosX(-2500, 0.25f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(HideObject);
    }
    
    private void SetTickAndProgress()
    {
        // There are exactly three mission slots, so textProgressMission, ImageTick and each
        // stage's rows in GameManager must hold at least three entries.
        for (int i = 0; i < 3; i++)
        {
            SetProgress(i);
        }
        
        for (int j = 0; j < 3; j++)
        {
            // A finished mission (flag 1) gets SpriteTick[0] and anything else gets SpriteTick[1].
            // SetNativeSize then resizes the image to that sprite.
            if (_UIGamePlay.isFinishMission[j] == 1)
            {
                ImageTick[j].sprite = SpriteTick[0];
            }
            else
            {
                ImageTick[j].sprite = SpriteTick[1];
            }
            ImageTick[j].SetNativeSize();
        }
        
    }

    private void SetProgress(int id)
    {
        // Looks up the mission type for this slot at the current stage. Counting types show
        // "progress/target" with the progress in rich-text green or red. Other listed types get an
        // empty text, and types outside 0 to 29 leave the previous text in place.
        switch (GameManager.idMission[_UIGamePlay.crrStage][id])
        {
            // Green once progress reaches the target. Progress 3 with target 5 renders
            // <color=#FF0B19>3</color>/5 in red, and 5 of 5 turns green.
            case 0 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 1 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            // Types with no numeric target clear the text, so no value from an earlier open stays
            // visible.
            case 2 :
                textProgressMission[id].text = "";
                break;
            case 3 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 4:
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 5:
                textProgressMission[id].text = "";
                break;
            // Inverted check: green while progress stays below the target and red once it reaches
            // it. For example, 2 against a limit of 3 is green, and 3 is red.
            case 6 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] < GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 7 :
                textProgressMission[id].text = "";
                break;
            case 8 :
                textProgressMission[id].text = "";
                break;
            case 9 :
                textProgressMission[id].text = "";
                break;
            case 10 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 11 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 12 :
                // Uses the same inverted, strictly-below rule as type 6.
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] < GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 13 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 14 :
                textProgressMission[id].text = "";
                break;
            case 15:
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 16:
                textProgressMission[id].text = "";
                break;
            case 17:
                textProgressMission[id].text = "";
                break;
            case 18 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 19:
                textProgressMission[id].text = "";
                break;
            case 20 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 21 :
                // Unlike types 6 and 12, reaching the limit exactly still counts as green, and
                // only going past it turns red. For example, 3/3 is green and 4/3 is red.
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] <= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 22 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 23 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;
            case 24 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break;   
            case 25 :
                textProgressMission[id].text = (_UIGamePlay.progressMissionGP[id] >= GameManager.conditionMission[_UIGamePlay.crrStage][id] ?
                    "<color=#13C100>" : "<color=#FF0B19>") + _UIGamePlay.progressMissionGP[id] + "</color>/" + GameManager.conditionMission[_UIGamePlay.crrStage][id];
                break; 
            case 26 :
                textProgressMission[id].text = "";
                break;
            case 27:
                textProgressMission[id].text = "";
                break;
            case 28 :
                textProgressMission[id].text = "";
                break;
            case 29 :
                textProgressMission[id].text = "";
                break;
       }   
    }

    private void OpenBox()
    {
        // Forwards to the gameplay UI. It is the tween callback for both opening and closing.
        _UIGamePlay.OpenBox();
    }

    private void HideObject()
    {
        // OpenBox runs first, then the object is deactivated, after the close slide has finished.
        OpenBox();
        gameObject.SetActive(false);
    }
}
