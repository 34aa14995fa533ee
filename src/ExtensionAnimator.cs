/*
 * Declares an Animator extension that takes an animation clip, an event name and a callback.
 */
using System;
using UnityEngine;


public static class ExtensionAnimator
{
    public static void AddAnimationEvent(this Animator animator, AnimationClip clip, string eventName, Action action)
    {

    }
}
