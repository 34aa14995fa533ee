/*
 * Pushes the actor along the last direction recorded by HitDetectionState, moving it by tween
 * toward a point _distance units away. The first trigger contact with a matching enemy marks the
 * actor dead, deals damage, fires _onHitTarget and cancels the tween. Reaching the end point fires
 * _onReachDestination instead.
 */
namespace Framework.Character
{
    using Framework.Damage;
    using TelraNor.Inspector;
    using TelraNor.StateMachine;
    using UnityEngine;
    using UnityEngine.Events;

    public class SlidingState : State<Actor>
    {
        [SerializeField, Range(0.0f, 10.0f)]
        private float _slidingSpeed = 5.0f;
        [SerializeField, Range(0.0f, 20.0f)]
        private float _distance = 10.0f;
        [SerializeField]
        private LayerMask _enemyLayerMask;
        [SerializeField]
        private bool _usingTagFilter;
        [SerializeField, Tag]
        private string _tag;
        [SerializeField]
        private UnityEvent _onHitTarget;
        [SerializeField]
        private UnityEvent _onReachDestination;
        [SerializeField]
        private DamageDealer _damageDealer;
        private Vector3 _dest;
        private int _tweenId;

        public SlidingState()
        {
        }

        public override void Enter()
        {
            base.Enter();
            // For example, with HitDirection (1, 0, 0) and _distance 10, the target point lies 10
            // units along x from the current position. It requires a HitDetectionState on the same
            // machine.
            this._dest = this.machine.CachedTransform.position +
                         this.machine.GetState<HitDetectionState>().HitDirection * this._distance;

            // The returned id is stored so that Exit or a hit can cancel this exact tween.
            this._tweenId = this.machine.MovementEngine.ForceMoveTweening(this._dest, this._slidingSpeed,
                this.OnReachDestination, false, false, LeanTweenType.linear);
        }

        public override void Exit()
        {
            base.Exit();
            // Cancelling on exit stops the slide from continuing once the state has changed.
            LeanTween.cancel(this._tweenId);
        }

        public override void TriggerEnterEvent2D(Collider2D collider)
        {
            // Since Die is set on the first valid hit, later contacts return here, so at most one
            // target is hit per slide.
            if (this.machine.Die || !this._enemyLayerMask.Contains(collider.gameObject))
                return;

            if (this._usingTagFilter && !collider.CompareTag(this._tag))
                return;

            base.TriggerEnterEvent2D(collider);
            // Die is set before damage is dealt and events fire, so anything triggered during them
            // already sees the actor as dead.
            this.machine.Die = true;
            var target = collider.GetComponent<Actor>();

            if (target != null && this._damageDealer != null)
            {
                // Damage is dealt with skill id -999, and only when the collider has an Actor and
                // a dealer is assigned.
                this._damageDealer.DealDamage(this.machine, target, -999);
            }

            if (this._onHitTarget != null)
                this._onHitTarget.Invoke();

            // Stopping the tween here means OnReachDestination is not expected to fire after a
            // hit.
            LeanTween.cancel(this._tweenId);
        }

        /// <summary>
        /// Called by the movement tween when it finishes.
        /// </summary>
        private void OnReachDestination()
        {
            if (this._onReachDestination != null)
                this._onReachDestination.Invoke();
        }
    }
}
