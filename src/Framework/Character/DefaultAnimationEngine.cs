/*
 * Implements IAnimationEngine with members that do nothing and return fixed neutral values, so
 * code holding an engine reference can call it without null checks. One shared instance is exposed
 * as NullAnimationEngine.
 */
using Framework.Attributes;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;

namespace Framework.Character
{
    public class DefaultAnimationEngine : IAnimationEngine
    {
        /// <summary>
        /// A single shared instance. Lock is its only real state, so every holder of this instance
        /// sees the same Lock value.
        /// </summary>
        public readonly static IAnimationEngine NullAnimationEngine = new DefaultAnimationEngine();

        public bool Lock { get; set; }

        /// <summary>
        /// Always reports complete. Because EnsureSetAnimation below returns false,
        /// ActorRunAnimationState never reaches its next state through this engine.
        /// </summary>
        public bool IsCurrentAnimationComplete
        {
            get { return true; }
        }

        /// <summary>
        /// Reads as fully opaque, and writes are dropped.
        /// </summary>
        public float SkeletonAlpha
        {
            get
            {
                return 1f;
            }
            set
            {
                // noop
            }
        }

        /// <summary>
        /// Reads as 1 and drops writes, so a run speed set through it never takes effect.
        /// </summary>
        public float TimeScale
        {
            get
            {
                return 1f;
            }

            set
            {
                // noop
            }
        }

        public bool ClearStateOnDisable
        {
            get
            {
                return false;
            }

            set
            {
                // noop
            }
        }

        public void ChangeAnimation(string name, bool loop)
        {
            // noop
        }

        public void ChangeAnimationSet(string key)
        {
            // noop
        }

        public void ChangeToDefaultAnimationSet()
        {
            // noop
        }

        /// <summary>
        /// Returns false where AnimationEngine would report true for a locked or unknown request.
        /// </summary>
        public bool EnsureSetAnimation(string name, bool loop)
        {
            return false;
        }

        /// <summary>
        /// Lookups return null, as AnimationEngine's do for an unknown name, so callers must
        /// null-check the result.
        /// </summary>
        public Animation FindAnimation(string name)
        {
            return null;
        }

        public Bone FindBone(string name)
        {
            return null;
        }

        public EventData FindEvent(string name)
        {
            return null;
        }

        public void ForceChangeAnimation(string name, bool loop)
        {
            // noop
        }

        public bool ForceEnsureSetAnimation(string name, bool loop)
        {
            return false;
        }

        /// <summary>
        /// Zero duration, matching AnimationEngine's result for an unknown name.
        /// </summary>
        public float GetAnimationDuration(string name)
        {
            return 0f;
        }

        /// <summary>
        /// Returns a new empty list on each call, so callers never get null.
        /// </summary>
        public List<string> GetAnimationNamesContainString(string sub)
        {
            return new List<string>();
        }

        /// <summary>
        /// Reports no animations at all, so callers that check before playing skip every clip.
        /// </summary>
        public bool HasAnimation(string animName)
        {
            return false;
        }

        public void Initialize(AttributeGroup attributeGroup)
        {
            // noop
        }

        public void InterruptAnimation()
        {
            // noop
        }

        public bool IsPlaying(string name)
        {
            return false;
        }

        public void ResetPose()
        {
            // noop
        }

        public void SetActiveRenderer(bool active)
        {
            // noop
        }

        public void SetFlipX(bool flip)
        {
            // noop
        }

        public void SetFlipY(bool flip)
        {
            // noop
        }

        public void SetTintColor(Color color)
        {
            // noop
        }

        public void SetTintColorAlpha(float a)
        {
            // noop
        }

        public void SetWhiteFadingAmount(float value)
        {
            // noop
        }

        public void SubcribeEvent(AnimationState.TrackEntryEventDelegate callback)
        {
            // noop
        }

        public void UnsubcribeEvent(AnimationState.TrackEntryEventDelegate callback)
        {
            // noop
        }

        public void UpdateLocal(UpdateBonesDelegate update)
        {
            // noop
        }
    }
}
