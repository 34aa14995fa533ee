/*
 * Wanders the object inside a 2D bound. Start picks a random destination in the bound, and Update
 * moves toward it at a fixed speed, picking a new destination once it arrives.
 */
using UnityEngine;
using TelraNor.Util;

namespace Framework.Util {
    public class AutoMoveInBound : MonoBehaviour {
        #region Fields
        [SerializeField]
        private float _speed;

        [SerializeField]
        private Bound2D _bounds;

        private Transform _trans;

        private Vector3 _currentDest;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _trans = transform;
        }

        private void Start() {
            _currentDest = MathUtils.RandomPointInBound2D(_bounds);
        }

        private void Update() {
            // MoveTowards never overshoots, so the destination is reached and this check ends each
            // leg.
            if (_trans.position == _currentDest) {
                _currentDest = MathUtils.RandomPointInBound2D(_bounds);
            } else {
                // Speed is in units per second; the result passes through a Vector2, so z is
                // written as 0.
                Vector2 nextPosition = Vector3.MoveTowards(_trans.position, _currentDest, Time.deltaTime * _speed);
                _trans.position = nextPosition;
            }
        }
        #endregion // Methods
    }
}
