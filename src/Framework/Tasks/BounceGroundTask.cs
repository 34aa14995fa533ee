/*
 * Bobs a transform up and down on its local Y axis in an endless ping-pong tween while the task
 * runs. This class sets no completion. End cancels the tween by its id and puts the transform back
 * at its local origin.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class BounceGroundTask : Task
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private float _bounceHeight;
        [SerializeField] private float _bounceDuration;
        [SerializeField] private LeanTweenType _easeType = LeanTweenType.easeInBounce;

        private int _tweenId;

        public override void Begin()
        {
            base.Begin();
            // Starting from the local origin each time keeps the bounce range between 0 and
            // _bounceHeight.
            _transform.localPosition = Vector3.zero;
            _tweenId = LeanTween.moveLocalY(_transform.gameObject, _bounceHeight, _bounceDuration).setLoopPingPong().setEase(_easeType).id;
        }

        public override void End()
        {
            base.End();
            LeanTween.cancel(_tweenId);
            _transform.localPosition = Vector3.zero;
        }
    }
}
