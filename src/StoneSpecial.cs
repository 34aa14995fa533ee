/*
 * Drives a summon stone. A click plays break effects, two sounds and the "attack" animation. Any
 * Spine event during playback asks SummonController to spawn the stone and hero card, and the
 * stone destroys itself once "attack" completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DarkTonic.MasterAudio;

public class StoneSpecial : MonoBehaviour
{
    SkeletonGraphic skeletonStone;
    public SummonController _SummonCon;

    public GameObject _effBreakGem;
    public GameObject _effectBreakGemUnder;

    // Start is called before the first frame update
    void Start()
    {
        skeletonStone = GetComponent<SkeletonGraphic>();
        skeletonStone.AnimationState.Complete += AnimationComplete;
        // Every Spine event on this skeleton triggers the summon spawn, whatever the event's name.
        skeletonStone.AnimationState.Event += ActiveSkill;
    }

    void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            Destroy(gameObject);
        }
    }

    void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        _SummonCon.InstanceStoneAndCardHero();
    }

    public void OnclickMySefl()
    {
        GameObject _effBreak = Instantiate(_effBreakGem, transform);
        GameObject _effectBreakGU = Instantiate(_effectBreakGemUnder, transform);
        _effBreak.transform.localPosition = Vector3.zero;
        _effBreak.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _effectBreakGU.transform.localPosition = Vector3.zero;
        _effectBreakGU.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // A running "attack" is left untouched, so repeated clicks do not restart it; the effects
        // and sounds still play on every click.
        if (skeletonStone.AnimationState.GetCurrent(0).animation.name != "attack")
        {
            skeletonStone.AnimationState.SetAnimation(0, "attack", false);
        }
        MasterAudio.PlaySound("UISFX", 1, null, 0, "BreakStoneSummon");
        // Both sounds come from the UISFX group at full volume; the second passes 1 as its delay
        // argument.
        MasterAudio.PlaySound("UISFX", 1, null, 1, "breakoutSummon");
    }
}
