/*
 * On Awake, switches off Unity's logger and keeps the device screen from sleeping.
 */
using UnityEngine;

namespace Framework.Util {
    public class SetActiveDebugLog : MonoBehaviour {
        #region Fields
        [SerializeField]
        [Header("Editor only")]
        private bool _active = true;
        #endregion // Fields

        #region Methods
        private void Awake() {
            Debug.unityLogger.logEnabled = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        #endregion // Methods
    }
}
