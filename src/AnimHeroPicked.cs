/*
 * Drives a Spine UI hero between one-shot animations (skills, level-up) and a looping idle. Every
 * completed track entry on the subscribed AnimationState sends track 0 back to idle. Skill calls
 * rotate through three animations in a fixed order.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimHeroPicked : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public int type;
    public int idHr;
    int count;
    /// <summary>
    /// Set at the end of Start. OnEnable runs before Start on the first activation, so for type 0
    /// this flag keeps that first OnEnable from adding a second Complete handler on top of the one
    /// Start adds.
    /// </summary>
    bool started;
    void Start()
    {
        if (type == 0)
        {
            skeletonGraphic.AnimationState.Complete += AnimationComplete;

        }
        started = true;
    }
    void OnEnable()
    {
        if (type == 1 || (type == 0 && started))
        {
            skeletonGraphic.AnimationState.Complete += AnimationComplete;
        }
    }
    void OnDisable()
    {
        if (skeletonGraphic.AnimationState != null) { skeletonGraphic.AnimationState.Complete -= AnimationComplete; }
    }
    /// <summary>
    /// Fires for every completed entry, including each loop of idle. SetAnim then sees idle already
    /// playing and does nothing, so idle is not restarted.
    /// </summary>
    void AnimationComplete(TrackEntry entry)
    {
        SetAnim("idle", true);
    }
    public void SetAnim(string name, bool loop)
    {
        if (skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name != name)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, name, loop);
        }
    }
    /// <summary>
    /// Plays skill1 (skill1b when idHr is 6), then skill2, then skill3. count wraps from 2 back to
    /// 0, so the fourth call plays skill1 again.
    /// </summary>
    public void SetAnimation()
    {
        switch (count)
        {
            case 0:
                if (idHr != 6)
                {
                    SetAnim("skill1", false);
                }
                else
                {
                    SetAnim("skill1b", false);
                }
                break;
            case 1:
                SetAnim("skill2", false);
                break;
            case 2:
                SetAnim("skill3", false);
                break;

        }
        count++;
        if (count > 2)
        {
            count = 0;
        }
    }
    public void ListenEvent()
    {
        if (skeletonGraphic == null)
        {
            skeletonGraphic = GetComponent<SkeletonGraphic>();
        }
        skeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
        // Removing before adding keeps a single handler even when ListenEvent is called repeatedly
        // or after OnEnable already subscribed.
        skeletonGraphic.AnimationState.Complete -= AnimationComplete;
        skeletonGraphic.AnimationState.Complete += AnimationComplete;
    }
    public void SetAnimWin()
    {
        SetAnim("lvup", false);
    }
}
