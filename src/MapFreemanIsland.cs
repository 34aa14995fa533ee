/*
 * Variant of the map tile for the extra island. It does not drive the paper scroll: its Start
 * replaces the base one, so only the handlers below are subscribed. When born or unlock finishes
 * on a tile whose id is 1, it re-enables scrolling, loops idle2 and shows the name. Start and end
 * events reparent the tile as in the base class.
 */
using DarkTonic.MasterAudio;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MapFreemanIsland : MapController
{
    public MapFreemanIsland() : base() { }
    public override void Start()
    {
        skeletonMap.AnimationState.Complete += AnimationComplete;
        skeletonMap.AnimationState.Event += ActiveEvent;
    }

    private void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "idle2")
        {
            if (entry.animation.name == "born" || entry.animation.name == "unlock")
            {
                if (id == 1)
                {
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;
                }
            }
        }
    }

    private void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "start")
        {
            transform.SetParent(pointTop);
            MasterAudio.FireCustomEvent("ExplosionMap", gameObject.transform, true);
        }
        if (e.Data.name == "end")
        {
            SetMapBackPointParent();
            MasterAudio.FireCustomEvent("UnlockMap", gameObject.transform, true);
        }
    }

    /// <summary>
    /// The name stays hidden through the unlock sequence until the completion handler shows it for
    /// id 1.
    /// </summary>
    public override void Unlock()
    {
        NameMap.SetActive(false);
        base.Unlock();
    }

    public override void Lock()
    {
        SetAnimMap("idle", true);
    }

    public override void OpenMap()
    {
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }
}
