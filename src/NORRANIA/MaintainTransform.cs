/*
 * Keeps the object at the world-space offset from _pivot and at the world rotation it had in
 * Awake, restoring both after other updates each frame.
 */
using UnityEngine;

namespace NORRANIA
{
    public class MaintainTransform : MonoBehaviour
    {
        [SerializeField]private Transform _pivot;
        
        private Transform _trans;
        private Vector3 _defaultWorldPositionDiff;
        private Quaternion _defaultWorldRotation;

        private void Awake() 
        {
            _trans = transform;
            _defaultWorldRotation = _trans.rotation;
            _defaultWorldPositionDiff = _pivot.transform.position - _trans.position;
        }

        private void LateUpdate()
        {
            _trans.rotation = _defaultWorldRotation;
            // If the pivot moves by (1,0,0), this object moves by the same amount.
            _trans.position = _pivot.transform.position - _defaultWorldPositionDiff;
        }
    }
}
