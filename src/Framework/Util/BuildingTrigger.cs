/*
 * Reacts when a player-layer object enters or leaves a 2D trigger by running the matching task and
 * toggling a separate collider object. It also opens the lucky wheel on finger down. Entering and
 * exiting each stop the other's running task first, so the two tasks never run together because of
 * this component.
 */
using UnityEngine;
using TelraNor.TaskManagement;

namespace Framework.Util {
    public class BuildingTrigger : MonoBehaviour {
        #region Fields
        [SerializeField]
        private LayerMask _playerMask;
        
        [SerializeField]
        private LayerMask _clickMask;

        [SerializeField]
        private TaskRunner _onEnterTask;

        [SerializeField]
        private TaskRunner _onExitTask;

        [SerializeField]
        private GameObject _collider;

        [SerializeField]
        private MapExtensionController _mapExtension;
        #endregion // Fields

        #region Methods
        private void OnTriggerEnter2D(Collider2D other) {
            // Objects outside the player mask are ignored, on both enter and exit.
            if (!ExtensionLayerMask.Contains(_playerMask, other.gameObject)) {
                return;
            }

            if (_onExitTask.IsRunning) {
                _onExitTask.StopTask();
            }
            
            _onEnterTask.RunTask();
            _collider.SetActive(true);
        }

        private void OnTriggerExit2D(Collider2D other) {
            if (!ExtensionLayerMask.Contains(_playerMask, other.gameObject)) {
                return;
            }

            if (_onEnterTask.IsRunning) {
                _onEnterTask.StopTask();
            }

            _onExitTask.RunTask();
            // The collider object is active only between a player enter and the matching exit.
            _collider.SetActive(false);
        }

        /// <summary>
        /// Public handler that forwards to the map extension controller's lucky wheel.
        /// </summary>
        public void OnFingerDown() {
            _mapExtension.ShowLuckyWheel();
        }
        #endregion // Methods
    }
}
