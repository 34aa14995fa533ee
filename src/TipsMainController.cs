/*
 * Loops a tip scroll once the tutorial counter passes 10. Two seconds after start the scroll opens
 * with a random localized tip, stays 7.5 seconds, closes and reopens 25 seconds later. At each
 * phase the two Spine characters switch idle animations.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class TipsMainController : MonoBehaviour {
    public SkeletonGraphic SkeletonAssassin;
    public SkeletonGraphic SkeletonAssassin2;
    public RectTransform bgScrollTip;
    public Text textTip;

    void Start() {
        if (GameManager.Tutorial > 10) {
            Invoke("RunBgTip", 2f);
        }
    }

    private void RunBgTip() {
        SetAnim("idle2", true);
        SetAnim2("idle2_2", true);
        // Integer Random.Range excludes its upper bound, so the key is one of Tip_1 to Tip_20.
        int idTip = Random.Range(1,21);
        textTip.text = I2.Loc.ScriptLocalization.Get("Tips/Tip_"+idTip);
        bgScrollTip.DOSizeDelta(new Vector2(950, 150), 0.25f).SetEase(Ease.OutSine).OnComplete(FinishOpen);
        // play sound
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
    }

    private void FinishOpen() {
        textTip.gameObject.SetActive(true);
        Invoke("AfterOpen", 7.5f);
        // play sound
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
    }

    private void AfterOpen() {
        textTip.gameObject.SetActive(false);
        bgScrollTip.DOSizeDelta(new Vector2(0, 150), 0.25f).SetEase(Ease.OutSine).OnComplete(FinishClose);
    }

    private void FinishClose() {
        SetAnim("idle1", true);
        SetAnim2("idle1_2", true);
        Invoke("RunBgTip", 25f);
       
    }

    public void SetAnim(string name, bool loop) {
        // Switching only when track 0 plays a different animation keeps a running loop from
        // restarting.
        if (SkeletonAssassin.AnimationState.GetCurrent(0).Animation.Name != name) {
            SkeletonAssassin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    public void SetAnim2(string name, bool loop) {
        if (SkeletonAssassin2.AnimationState.GetCurrent(0).Animation.Name != name) {
            SkeletonAssassin2.AnimationState.SetAnimation(0, name, loop);
        }
    }
}
