/*
 * Plays an actor's Spine animations by name through its animation sets, and exposes the skeleton's
 * events, bones, tint, alpha and time scale. Drawn from its implementers: AnimationEngine is the
 * component, DefaultAnimationEngine the null object. Called with the name only, ChangeAnimation
 * loops (idle, run) and EnsureSetAnimation plays once (casting animations that are waited on).
 */
using System.Collections.Generic;
using Framework.Attributes;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;

namespace Framework.Character
{
    public interface IAnimationEngine
    {
        bool Lock { get; set; }

        float SkeletonAlpha { get; set; }

        bool IsCurrentAnimationComplete { get; }

        float TimeScale { get; set; }

        bool ClearStateOnDisable { get; set; }

        void Initialize(AttributeGroup attributeGroup);

        void SubcribeEvent(AnimationState.TrackEntryEventDelegate callback);

        void UnsubcribeEvent(AnimationState.TrackEntryEventDelegate callback);

        void SetTintColorAlpha(float a);

        void SetTintColor(Color color);

        void SetWhiteFadingAmount(float value);

        void InterruptAnimation();

        void ChangeAnimationSet(string key);

        void ChangeToDefaultAnimationSet();

        void SetActiveRenderer(bool active);

        void ResetPose();

        void SetFlipX(bool flip);

        void SetFlipY(bool flip);

        float GetAnimationDuration(string name);

        Animation FindAnimation(string name);

        EventData FindEvent(string name);

        Bone FindBone(string name);

        void UpdateLocal(UpdateBonesDelegate update);

        List<string> GetAnimationNamesContainString(string sub);

        bool IsPlaying(string name);

        void ChangeAnimation(string name, bool loop = true);

        void ForceChangeAnimation(string name, bool loop);

        bool EnsureSetAnimation(string name, bool loop = false);

        bool ForceEnsureSetAnimation(string name, bool loop);

        bool HasAnimation(string animName);
    }
}
