/*
 * Drives a Spine skeleton for an actor. Animation requests by name go through the active animation
 * set, which maps each requested name to the clip actually played, so the same actor logic can
 * show different clips. Tint, flash and black-tint values reach the renderer through one
 * MaterialPropertyBlock, while flip, alpha, pose and time scale go straight to the skeleton.
 * Initialize must run before any other member, since it resolves the SkeletonAnimation, the
 * renderer and the lookup that everything else reads. Lock makes the plain change calls ignore
 * requests, and the Force variants bypass it.
 */
using Framework.Attributes;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;

namespace Framework.Character
{
    public class AnimationEngine : MonoBehaviour, IAnimationEngine
    {
        /// <summary>
        /// When set, SetTintColor ignores calls, so the renderer keeps its tint.
        /// </summary>
        [SerializeField]
        private bool _lockColor;

        /// <summary>
        /// Index 0 is the default set. Its keys decide HasAnimation and its target names fill the
        /// name lookup.
        /// </summary>
        [SerializeField]
        private List<AnimationSet> _animationSets;

        private AnimationSet _currentAnimationSet;

        private AttributeGroup _attributeGroup;
        private SkeletonAnimation _skeletonAnimation;
        private Renderer _renderer;
        /// <summary>
        /// Filled once in Initialize from the default set's target names. The change methods drop
        /// any requested name that is neither in it nor mapped by the active set.
        /// </summary>
        private HashSet<string> _animationLookup;
        private MaterialPropertyBlock _propBlock;

        private const string ShaderFlashAmount = "_FlashAmount";
        private const string ShaderTintColor = "_Color";
        private const string ShaderActiveTintBlack = "_TintBlack";

        public bool Lock { get; set; }

        public float SkeletonAlpha
        {
            get { return _skeletonAnimation.Skeleton.a; }
            set { _skeletonAnimation.Skeleton.a = value; }
        }

        public bool IsCurrentAnimationComplete
        {
            get { return _skeletonAnimation.IsCurrentAnimationComplete(); }
        }

        public float TimeScale
        {
            get { return _skeletonAnimation.timeScale; }
            set { _skeletonAnimation.timeScale = value; }
        }

        public bool ClearStateOnDisable
        {
            get { return _skeletonAnimation.clearStateOnDisable; }
            set { _skeletonAnimation.clearStateOnDisable = value; }
        }

        public void Initialize(AttributeGroup attributeGroup)
        {
            _animationLookup = new HashSet<string>();
            _attributeGroup = attributeGroup;
            _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            _renderer = _skeletonAnimation.GetComponent<Renderer>();
            _propBlock = new MaterialPropertyBlock();
            _skeletonAnimation.Initialize(false);
            // A missing or empty list is filled with an identity set built from every clip in the
            // skeleton data, so index 0 always exists below.
            if (_animationSets == null || _animationSets.Count == 0)
            {
                InitializeDefaultSet();
            }
            // Every set builds its dictionary here. A set whose list holds the same original name
            // twice makes Dictionary.Add throw.
            foreach (AnimationSet set in _animationSets)
            {
                set.InitializeRuntime();
            }
            _currentAnimationSet = _animationSets[0];
            foreach (var animName in _animationSets[0].AnimationNames)
            {
                _animationLookup.Add(animName);
            }
        }

        /// <summary>
        /// Also runnable from the component's context menu in the editor. It clears the first set
        /// and maps each skeleton clip to itself under the keyword "default"; for example, clips
        /// idle and run both map to themselves.
        /// </summary>
        [ContextMenu("Initialize Default Animation Set")]
        private void InitializeDefaultSet()
        {
            if (_animationSets == null)
            {
                _animationSets = new List<AnimationSet>();
            }
            if (_animationSets.Count == 0)
            {
                _animationSets.Add(new AnimationSet());
            }
            ExposedList<Animation> animations = GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false).animations;
            var set = _animationSets[0];
            set.Clear();
            set.Keyword = "default";
            foreach (var animation in animations)
            {
                set.AddSwapAnimation(animation.name, animation.name);
            }
        }

        /// <summary>
        /// Returns the active set's mapping for the name, or the name itself when it is unmapped.
        /// Null stays null.
        /// </summary>
        private string GetSwapAnimation(string name)
        {
            if (name == null)
            {
                return null;
            }
            return _currentAnimationSet.GetSwapAnimation(name);
        }

        private bool HasSwapAnimation(string name)
        {
            if (name == null)
            {
                return false;
            }
            return _currentAnimationSet.HasAnimation(name);
        }

        public void SubcribeEvent(AnimationState.TrackEntryEventDelegate callback)
        {
            _skeletonAnimation.AnimationState.Event += callback;
        }

        public void UnsubcribeEvent(AnimationState.TrackEntryEventDelegate callback)
        {
            _skeletonAnimation.AnimationState.Event -= callback;
        }

        public void SetActiveTintBlack(bool active)
        {
            // Reads the current block first so values written by the other setters stay on the
            // renderer when the block is written back.
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetInt(ShaderActiveTintBlack, active ? 1 : 0);
            _renderer.SetPropertyBlock(_propBlock);
        }

        public void SetTintColorAlpha(float a)
        {
            // Changes the shared material, so every renderer using that material gets the new
            // alpha, not only this one.
            Color color = _renderer.sharedMaterial.GetColor(ShaderTintColor);
            color.a = a;
            _renderer.sharedMaterial.SetColor(ShaderTintColor, color);
        }

        public void SetTintColor(Color color)
        {
            if (_lockColor)
            {
                return;
            }
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetColor(ShaderTintColor, color);
            _renderer.SetPropertyBlock(_propBlock);
        }

        public void SetWhiteFadingAmount(float value)
        {
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetFloat(ShaderFlashAmount, value);
            _renderer.SetPropertyBlock(_propBlock);
        }

        public void InterruptAnimation()
        {
            // Clears the state and its tracks, then snaps the bones to the setup pose so no frame
            // of the old clip remains.
            _skeletonAnimation.ClearState();
            _skeletonAnimation.AnimationState.ClearTracks();
            _skeletonAnimation.Skeleton.SetToSetupPose();
        }

        public void ChangeAnimationSet(string key)
        {
            // Matches by exact keyword. If no set matches, the current set stays active.
            for (int i = 0; i < _animationSets.Count; i++)
            {
                if (_animationSets[i].Keyword.CompareTo(key) == 0)
                {
                    _currentAnimationSet = _animationSets[i];
                    break;
                }
            }
        }

        public void ChangeToDefaultAnimationSet()
        {
            _currentAnimationSet = _animationSets[0];
        }

        public void SetActiveRenderer(bool active)
        {
            _renderer.enabled = active;
        }

        public void ResetPose()
        {
            _skeletonAnimation.Skeleton.SetToSetupPose();
        }

        public void SetFlipX(bool flip)
        {
            _skeletonAnimation.Skeleton.FlipX = flip;
        }

        public void SetFlipY(bool flip)
        {
            _skeletonAnimation.Skeleton.FlipY = flip;
        }

        public float GetAnimationDuration(string name)
        {
            // Looks up the raw name in the skeleton data without applying the set mapping. An
            // unknown name gives 0.
            Animation animation = FindAnimation(name);
            if (animation != null)
            {
                return animation.Duration;
            }
            return 0f;
        }

        public Animation FindAnimation(string name)
        {
            return _skeletonAnimation.SkeletonDataAsset.GetSkeletonData(false).FindAnimation(name);
        }

        public EventData FindEvent(string name)
        {
            return _skeletonAnimation.Skeleton.Data.FindEvent(name);
        }

        public Bone FindBone(string name)
        {
            return _skeletonAnimation.Skeleton.FindBone(name);
        }

        public void UpdateLocal(UpdateBonesDelegate update)
        {
            _skeletonAnimation.UpdateLocal += update;
        }

        public List<string> GetAnimationNamesContainString(string sub)
        {
            return _skeletonAnimation.GetAnimationNamesContainString(sub);
        }

        public bool IsPlaying(string name)
        {
            // The name is mapped through the active set first, so callers ask with the requested
            // name, not the played one.
            return _skeletonAnimation.IsPlaying(GetSwapAnimation(name));
        }

        /// <summary>
        /// Ignored while Lock is set; ForceChangeAnimation skips that check.
        /// </summary>
        public void ChangeAnimation(string name, bool loop)
        {
            if (Lock)
            {
                return;
            }
            ForceChangeAnimation(name, loop);
        }

        public void ForceChangeAnimation(string name, bool loop)
        {
            if (!_animationLookup.Contains(name) && !HasSwapAnimation(name))
            {
                return;
            }
            name = GetSwapAnimation(name);
            // Any played name containing "run", such as a mapped name hero_run, sets the time
            // scale from the scale_speed attribute. Other clips keep whatever scale was set last.
            if (name.Contains("run"))
            {
                TimeScale = _attributeGroup.GetAttributeValue("scale_speed");
            }
            _skeletonAnimation.ChangeAnimation(name, loop);
        }

        public bool EnsureSetAnimation(string name, bool loop)
        {
            if (Lock)
            {
                // Returns true while locked, so a caller that also checks
                // IsCurrentAnimationComplete goes by the clip already playing.
                return true;
            }
            return ForceEnsureSetAnimation(name, loop);
        }

        public bool ForceEnsureSetAnimation(string name, bool loop)
        {
            if (!_animationLookup.Contains(name) && !HasSwapAnimation(name))
            {
                // An unknown name also reports true rather than failing.
                return true;
            }
            name = GetSwapAnimation(name);
            if (name.Contains("run"))
            {
                TimeScale = _attributeGroup.GetAttributeValue("scale_speed");
            }
            return _skeletonAnimation.EnsureSetAnimation(name, loop);
        }

        /// <summary>
        /// Checks only the default set's original names, whichever set is active.
        /// </summary>
        public bool HasAnimation(string animName)
        {
            return _animationSets[0].HasAnimation(animName);
        }

        /// <summary>
        /// One mapping from a requested animation name to the name played in its place.
        /// </summary>
        [Serializable]
        private class SwappableAnimation
        {
            public string Original;
            public string NewAnimation;

            public SwappableAnimation(string original, string newAnimation)
            {
                Original = original;
                NewAnimation = newAnimation;
            }
        }

        /// <summary>
        /// A named group of mappings. The serialized list is edited in the inspector, and
        /// InitializeRuntime turns it into a dictionary before any lookup.
        /// </summary>
        [Serializable]
        private class AnimationSet
        {
            [SerializeField]
            private string _keyword;

            [SerializeField]
            private List<SwappableAnimation> _swapAnimations;

            private Dictionary<string, string> _swapDict;

            public AnimationSet()
            {
                _swapAnimations = new List<SwappableAnimation>();
            }

            public string Keyword
            {
                get
                {
                    return _keyword;
                }
                set
                {
                    _keyword = value;
                }
            }

            /// <summary>
            /// The mapped-to names are read from the dictionary, so InitializeRuntime must have run
            /// first.
            /// </summary>
            public ICollection<string> AnimationNames
            {
                get { return _swapDict.Values; }
            }

            public void InitializeRuntime()
            {
                if (_swapAnimations != null)
                {
                    _swapDict = new Dictionary<string, string>();
                    foreach (SwappableAnimation swappableAnimation in _swapAnimations)
                    {
                        _swapDict.Add(swappableAnimation.Original, swappableAnimation.NewAnimation);
                    }
                }
            }

            /// <summary>
            /// Clears only the serialized list. The dictionary keeps its old entries until
            /// InitializeRuntime rebuilds it.
            /// </summary>
            public void Clear()
            {
                _swapAnimations.Clear();
            }

            public void AddSwapAnimation(string original, string swap)
            {
                _swapAnimations.Add(new SwappableAnimation(original, swap));
            }

            public bool HasAnimation(string name)
            {
                return _swapDict.ContainsKey(name);
            }

            /// <summary>
            /// For example, with attack mapped to attack_fire, attack gives attack_fire and jump
            /// gives jump.
            /// </summary>
            public string GetSwapAnimation(string name)
            {
                if (_swapDict.ContainsKey(name))
                {
                    return _swapDict[name];
                }
                return name;
            }
        }
    }
}
