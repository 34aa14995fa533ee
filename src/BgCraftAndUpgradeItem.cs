/*
 * Plays a one-shot craft animation on a Spine UI skeleton when asked, and puts track 0 back on a
 * looping idle after any animation on it completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class BgCraftAndUpgradeItem : MonoBehaviour {
	public SkeletonGraphic skeletonBGItem;
	// Use this for initialization
	void Start () {
		skeletonBGItem.AnimationState.Complete += AnimationComplete;
	}

	void AnimationComplete (TrackEntry entry)
	{
		SetAnim ("idle", true);
	}

	void SetAnim(string name, bool loop)
	{
		// An animation that is already current is not restarted, so idle is not reset each time a
		// loop completes.
		if (skeletonBGItem.AnimationState.GetCurrent(0).Animation.Name != name) {
			skeletonBGItem.AnimationState.SetAnimation(0, name, loop);
		}
	}

	public void SetAnimation (int id)
	{
		switch (id) {
		case 0:
			SetAnim ("craft", false);
			break;
		case 1:
			SetAnim ("craft", false);
			break;
		}
	}
}
