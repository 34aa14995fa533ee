/*
 * Plays a gift-opening Spine animation in three stages, picking the Box, T or old set of clips by
 * typeGift. A start clip runs first. When it completes, an idle clip loops and a coroutine
 * triggers the attack clip one second later. The "attack" event inside that clip plays sounds and
 * spawns an effect. When the attack clip completes, the stored reward is passed to
 * _exchange.ShowBonus and the gift destroys itself. A typeGift outside 0–2 plays none of these
 * clips.
 */
using Spine.Unity;
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenGiftEvent : MonoBehaviour {
public int typeGift;
public SkeletonGraphic skeletonGift;
public GameObject _EffEvent;
public ExchangeItemEvent _exchange;
public int _type;
public int _number;
public string _nameItem;
void Start () {
// The handlers are attached before the first clip is set, so the first start completion is caught.
skeletonGift.AnimationState.Complete += AnimationComplete;
skeletonGift.AnimationState.Event += ActiveEvent;
SetAnimationStart();
}
void SetAnimationStart () {
switch(typeGift){
case 0:
// Start clips are set to loop, but Complete fires at the end of the first cycle, and that moves
// the gift to idle.
SetAnim("start_Box",true);
break;
case 1:
SetAnim("start_T",true);
break;
case 2:
SetAnim("start_old",true);
break;
}
}
void SetAnimationIdle () {
switch(typeGift){
case 0:
SetAnim("idle_Box",true);
break;
case 1:
SetAnim("idle_T",true);
break;
case 2:
SetAnim("idle_old",true);
break;
}
StartCoroutine(OpenNow());
}
IEnumerator OpenNow () {
yield return new WaitForSeconds(1);
SetAnimationOpen();
}
void SetAnimationOpen () {
switch(typeGift){
case 0:
SetAnim("attack_Box",false);
break;
case 1:
SetAnim("attack_T",false);
break;
case 2:
SetAnim("attack_old",false);
break;
}
}
void SetAnim(string name, bool loop)
{
// Only track 0 is used. Setting a clip only when its name differs keeps a clip that is already
// playing from restarting.
if (skeletonGift.AnimationState.GetCurrent(0).animation.name != name)
{
skeletonGift.AnimationState.SetAnimation(0, name, loop);
}
}
void AnimationComplete(TrackEntry entry)
{
if(entry.animation.name == "attack_Box" || entry.animation.name == "attack_T" || entry.animation.name == "attack_old")
{
// _type, _number and _nameItem must be set before the attack clip ends, because they are passed
// straight on here.
_exchange.ShowBonus(_type, _number, _nameItem);
Destroy(gameObject);
}
else if(entry.animation.name == "start_Box" || entry.animation.name == "start_T" || entry.animation.name == "start_old")
{
SetAnimationIdle();
}
}
void ActiveEvent (TrackEntry entry, Spine.Event e)
{
if(e.Data.name == "attack")
{
DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1, null, 0.3f, "Christmas_Open", null, false, false);
ShowEffEvent();
}
}
void ShowEffEvent () {
DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1, null, 0.3f, "Christmas_EffectBox", null, false, false);
GameObject eff = Instantiate<GameObject>(_EffEvent,transform.position,Quaternion.identity);
eff.transform.SetParent(transform);
// Sibling index 1 puts the effect right after the first child, so it draws above that child and
// below any later ones.
eff.transform.SetSiblingIndex(1);
eff.transform.localPosition = Vector3.zero;
eff.transform.localScale = Vector3.one;
eff.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
}

}
