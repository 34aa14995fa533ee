/*
 * Gives status objects a cached transform, set in Awake, that subclasses move when Place is
 * called.
 */
using UnityEngine;

namespace Framework.Status
{
    public abstract class BaseStatusPlacement : MonoBehaviour
    {
        protected Transform CachedTransform { get; private set; }

        public abstract void Place();

        private void Awake()
        {
            CachedTransform = transform;
        }
    }
}
