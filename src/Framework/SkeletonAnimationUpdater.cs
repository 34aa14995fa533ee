/*
 * Drives registered Spine skeleton animations from one place. Each frame, Update advances every
 * registered skeleton by the frame's delta time, and LateUpdate calls LateTick on each, both in
 * registration order. Skeletons are tracked by instance id, so adding the same one twice keeps a
 * single entry, and removing an unregistered one does nothing.
 */
using System.Collections.Generic;
using TelraNor.Util;
using Spine.Unity;
using UnityEngine;

namespace Framework
{
    public class SkeletonAnimationUpdater : SingletonMonoBehaviour<SkeletonAnimationUpdater>
    {
        private List<SkeletonAnimation> _skeletons;
        /// <summary>
        /// Instance ids of the registered skeletons, giving a constant-time duplicate check
        /// alongside the ordered list.
        /// </summary>
        private HashSet<int> _lookup;

        protected override void Awake()
        {
            base.Awake();
            _skeletons = new List<SkeletonAnimation>(60);
            _lookup = new HashSet<int>();
        }

        private void Update()
        {
            for (int i = 0; i < _skeletons.Count; i++)
            {
                var skeleton = _skeletons[i];
                // A destroyed skeleton compares equal to null under Unity's object equality, so it
                // is skipped but stays in the list until removed.
                if(skeleton != null)
                    skeleton.Tick(Time.deltaTime);
            }
        }
        
        private void LateUpdate()
        {
            for (int i = 0; i < _skeletons.Count; i++)
            {
                var skeleton = _skeletons[i];
                if(skeleton != null)
                    skeleton.LateTick();
            }
        }

        public void addSkeleton(SkeletonAnimation skeletonAnimation)
        {
            if (!_lookup.Contains(skeletonAnimation.GetInstanceID()))
            {
                _lookup.Add(skeletonAnimation.GetInstanceID());
                _skeletons.Add(skeletonAnimation);
            }
        }

        public void removeSkeleton(SkeletonAnimation skeletonAnimation)
        {
            if (_lookup.Contains(skeletonAnimation.GetInstanceID()))
            {
                _lookup.Remove(skeletonAnimation.GetInstanceID());
                _skeletons.Remove(skeletonAnimation);
            }
        }

        /// <summary>
        /// Static shortcuts that forward to the singleton Instance.
        /// </summary>
        public static  void AddSkeleton(SkeletonAnimation skeletonAnimation)
        {
            Instance.addSkeleton(skeletonAnimation);
        }
        
        public static void RemoveSkeleton(SkeletonAnimation skeletonAnimation)
        {
            Instance.removeSkeleton(skeletonAnimation);
        }
    }
}
