/*
 * Pushes each Actor found within a radius straight away from this object's position, all at once
 * when the task begins, then completes. Each push is a tween to a point _pushDistance further
 * along the line from this object to the actor, lasting _pushDuration with exponential ease-out.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;
using Framework.Character;

namespace Framework.Tasks
{
    public class AreaPushBack : Task
    {
        [SerializeField] private LayerMask _targetMask;
        [SerializeField] private float _radius = 2f;
        [SerializeField] private float _pushDistance = 1f;
        [SerializeField] private float _pushDuration = 1f;
        [SerializeField] private int _targetNumber = 3;

        /// <summary>
        /// Sized in UnityAwake from _targetNumber; colliders beyond that count are not returned by
        /// the query.
        /// </summary>
        private Collider2D[] _targetColliders;

        public override void UnityAwake()
        {
            base.UnityAwake();

            _targetColliders = new Collider2D[_targetNumber];
        }

        public override void Begin()
        {
            base.Begin();

            int numCollider = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _targetColliders, _targetMask);
            if (numCollider > 0) {
                for (int i = 0; i < numCollider; i++) {
                    Collider2D collider = _targetColliders[i];
                    if (collider != null) {
                        Actor actor = collider.GetComponent<Actor>();
                        if (actor != null) {
                            // Example: this object at (0,0,0), an actor at (3,0,0) and a distance
                            // of 1 give direction (1,0,0) and destination (4,0,0). An actor
                            // exactly at the centre gets a zero direction and is tweened to where
                            // it already is.
                            Vector3 dir = Vector3.Normalize(actor.CachedTransform.position - transform.position);
                            Vector3 dest = actor.CachedTransform.position + dir * _pushDistance;
                            actor.MovementEngine.ForceMoveTweening(dest, _pushDuration, null, true, false, LeanTweenType.easeOutExpo);
                        }
                    }
                }
            }
            IsCompleted = true;
        }
    }
}
