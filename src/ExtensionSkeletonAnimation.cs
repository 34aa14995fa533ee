/*
 * Declares the SkeletonAnimation extensions the skeletons are driven through: play on track 0,
 * ask what track 0 plays, and advance by hand.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;


public static class ExtensionSkeletonAnimation
{
    public static void ChangeAnimation(this SkeletonAnimation skeleton, string name, bool loop = true)
    {
        skeleton.AnimationState.SetAnimation(0, name, loop);
    }

    // True when track 0 already plays the animation; otherwise it is set now and false is returned.
    public static bool EnsureSetAnimation(this SkeletonAnimation skeleton, string name, bool loop = false)
    {
        if (skeleton.IsPlaying(name))
        {
            return true;
        }
        skeleton.ChangeAnimation(name, loop);
        return false;
    }

    public static bool IsPlaying(this SkeletonAnimation skeleton, string name)
    {
        TrackEntry current = skeleton.AnimationState.GetCurrent(0);
        return current != null && current.animation != null && current.animation.name == name;
    }

    public static bool IsCurrentAnimationComplete(this SkeletonAnimation skeleton)
    {
        TrackEntry current = skeleton.AnimationState.GetCurrent(0);
        return current == null || current.IsComplete;
    }

    public static void Tick(this SkeletonAnimation skeleton, float deltaTime)
    {
        skeleton.Update(deltaTime);
    }

    public static void LateTick(this SkeletonAnimation skeleton)
    {
    }

    public static List<string> GetAnimationNamesContainString(this SkeletonAnimation skeleton, string sub)
    {
        List<string> names = new List<string>();
        foreach (Animation animation in skeleton.Skeleton.Data.animations)
        {
            if (animation.name.Contains(sub))
            {
                names.Add(animation.name);
            }
        }
        return names;
    }
}
