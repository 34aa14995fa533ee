/*
 * Base of the scene-wide managers. Instance is the first object of the type that woke up in the
 * loaded scenes (Awake claims the place; before that, or once the holder is destroyed, the scenes
 * are searched for one). It is null when there is none: nothing is created on demand.
 */
using UnityEngine;

namespace TelraNor.Util
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T) this;
            }
        }
    }
}
