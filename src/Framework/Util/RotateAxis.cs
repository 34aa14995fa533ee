/*
 * Spins the object every frame around a world-space axis, which defaults to the forward axis.
 */
using UnityEngine;

namespace Framework.Util {
    public class RotateAxis : MonoBehaviour {
        #region Fields
        [SerializeField]
        private float _speed;

        [SerializeField]
        private Vector3 _axis = Vector3.forward;

        private Transform _trans;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _trans = transform;
        }

        private void Update() {
            // Speed is in degrees per second, so 90 gives a quarter turn each second.
            _trans.Rotate(_axis, Time.deltaTime * _speed, Space.World);
        }
        #endregion // Methods
    }
}
