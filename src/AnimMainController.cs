/*
 * Plays the one-shot "move" animation on track 0 two seconds after start and then every five
 * seconds, and switches back to the looping "normal" animation whenever a track entry completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class AnimMainController : MonoBehaviour {
    public SkeletonGraphic skeleton;
    // Use this for initialization
    void Start () {
  		 skeleton.AnimationState.Complete += AnimComplete;

		Invoke("ChayAnim", 2f);
	}

    void ChayAnim()
    {
        skeleton.AnimationState.SetAnimation(0, "move", false);
        Invoke("ChayAnim", 5f);
    }
    void AnimComplete(TrackEntry entry)
    {
        skeleton.AnimationState.SetAnimation(0, "normal", true);
    }
}
