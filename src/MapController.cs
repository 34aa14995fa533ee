/*
 * Animates one map tile on the selection screen with two Spine skeletons: the map itself and a
 * paper scroll that shows its name. Complete and Event callbacks, subscribed in Start, chain the
 * steps. The unlock completion or a paper event opens the scroll, which loops idle for three
 * seconds, then closes and deactivates itself. A born completion settles into the idle2 loop. The
 * tile whose id is 1 also re-enables scrolling on SelectMapController and shows its name, and the
 * tutorial check follows.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class MapController : MonoBehaviour
{
    public int id;
    public SkeletonGraphic skeletonMap;
    public SkeletonGraphic skeletonCuon;
    public GameObject NameMap;
    public GameObject NameMapCuon;

    public Transform pointParent;
    public Transform pointTop;

    public SelectMapController _selectMap;

    public float NumberPosX;

    /// <summary>
    /// The name is hidden and clicks are blocked until OpenMap or an animation step enables them.
    /// An override that skips this base method gets none of these subscriptions.
    /// </summary>
    public virtual void Start()
    {
        NameMap.SetActive(false);
        skeletonMap.raycastTarget = false;
        skeletonMap.AnimationState.Complete += AnimationComplete;
        skeletonMap.AnimationState.Event += ActiveEvent;

        skeletonCuon.AnimationState.Complete += AnimationCompleteCuon;
        skeletonCuon.gameObject.SetActive(false);
    }

    public void SetCuonOpen()
    {
        skeletonCuon.gameObject.SetActive(true);
        // Only x is moved, to NumberPosX; y keeps the scroll's current value.
        skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(NumberPosX, skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        SetAnimCuon("open", false);
    }

    private void SetAnimCuon(string name, bool loop)
    {
        // Requests for the animation already on track 0 are skipped so it is not restarted. The
        // lookup assumes track 0 already has an entry.
        if (skeletonCuon.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonCuon.AnimationState.SetAnimation(0, name, loop);
        }
    }

    private void AnimationComplete(TrackEntry entry)
    {
        // Completions of the idle loops are ignored, since a looping animation reports one at each
        // loop.
        if (entry.animation.name != "idle" && entry.animation.name != "idle2")
        {
            if (entry.animation.name == "unlock")
            {
                SetCuonOpen();
                if (id == 1)
                {
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;
                }
                checktutorial();
            }
            else if (entry.animation.name == "born")
            {
                SetAnimMap("idle2", true);
            }
        }
    }

    private void AnimationCompleteCuon(TrackEntry entry)
    {
        if (entry.animation.name == "open")
        {
            NameMapCuon.SetActive(true);
            SetAnimCuon("idle", true);
            // The close animation's completion later deactivates the scroll object.
            StartCoroutine(AfterOpen());
        }
        else if (entry.animation.name == "close")
        {
            skeletonCuon.gameObject.SetActive(false);
        }
    }

    IEnumerator AfterOpen()
    {
        yield return new WaitForSeconds(3f);
        NameMapCuon.SetActive(false);
        MasterAudio.FireCustomEvent("ClosePaperScroll", gameObject.transform, true);
        SetAnimCuon("close", true);
    }

    public virtual void OpenMap()
    {
        NameMapCuon.SetActive(false);
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }

    /// <summary>
    /// Spine events fired inside the map animation drive these steps. Start moves the tile under
    /// pointTop, end returns it to pointParent, and paper opens the scroll the same way the unlock
    /// completion does.
    /// </summary>
    private void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "start")
        {
            transform.SetParent(pointTop);
            MasterAudio.FireCustomEvent("ExplosionMap", gameObject.transform, true);
        }
        else if (e.Data.name == "end")
        {
            SetMapBackPointParent();
            MasterAudio.FireCustomEvent("UnlockMap", gameObject.transform, true);
        }
        else if (e.Data.name == "paper")
        {
            SetCuonOpen();
            if (id == 1)
            {
                _selectMap.OpenScroll();
                NameMap.SetActive(true);
                skeletonMap.raycastTarget = true;
            }
            checktutorial();
        }
    }

    private void checktutorial()
    {
        // Tutorial steps 1, 4, 5 and 6 start the map tutorial on the selector.
        if ((int)GameManager.Tutorial == 1 || (int)GameManager.Tutorial == 4 || (int)GameManager.Tutorial == 5 || (int)GameManager.Tutorial == 6)
        {
            _selectMap.Tutorial1();
        }
    }

    public void SetMapBackPointParent()
    {
        transform.SetParent(pointParent);
    }

    protected void SetAnimMap(string name, bool loop)
    {
        if (skeletonMap.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonMap.AnimationState.SetAnimation(0, name, loop);
        }
    }

    /// <summary>
    /// Idle plays for one second before the one-shot unlock animation, whose completion opens the
    /// scroll.
    /// </summary>
    public virtual void Unlock()
    {
        SetAnimMap("idle", true);
        StartCoroutine(AfterIdle());
    }

    /// <summary>
    /// A locked tile keeps its scroll object active with the name shown.
    /// </summary>
    public virtual void Lock()
    {
        SetAnimMap("idle", true);
        NameMapCuon.SetActive(true);
        skeletonCuon.gameObject.SetActive(true);
    }

    IEnumerator AfterIdle()
    {
        yield return new WaitForSeconds(1f);
        SetAnimMap("unlock", false);
    }

    public void ShowActive()
    {
        NameMap.SetActive(false);
        MasterAudio.FireCustomEvent("StoneMap", gameObject.transform, true);
        SetAnimMap("born", false);
    }

    public void HideNameMap()
    {
        NameMap.SetActive(false);
    }

    public void ShowNameMap()
    {
        NameMap.SetActive(true);
    }
}
