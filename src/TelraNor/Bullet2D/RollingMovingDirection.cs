/*
 * Tweens the object a fixed distance horizontally, away from the position it had when it woke, and
 * raises _onComplete when the tween finishes. The tween is cancelled if the object is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class RollingMovingDirection : MonoBehaviour
    {
        [SerializeField, Range(0f, 10f)]
        private float _duration;

        [SerializeField, Range(0f, 10f)]
        private float _distance;

        [SerializeField] 
        private UnityEvent _onComplete;
        
        private Transform _trans;
        private Vector3 _startPos;
        private int _id;

        private void OnDisable()
        {
            LeanTween.cancel(_id);
        }

        private void Awake()
        {
            _trans = this.transform;
            // Captured once per object lifetime in Awake, not on each spawn.
            _startPos = _trans.position;
        }

        public void Rolling()
        {
            // At or left of the start position it rolls left; right of it, it rolls right.
            var dir = _trans.position.x <= _startPos.x ? -1f : 1f;
            var dest = _trans.position + Vector3.right  * dir * _distance;
            // Only the most recent tween id is kept for cancelling.
            _id = LeanTween.move(gameObject, dest, _duration).setOnComplete(() => _onComplete.Invoke()).id;
        }
    }
}
