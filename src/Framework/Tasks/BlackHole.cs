/*
 * Pulls actors near this object toward a pull point for as long as the task runs. Begin scans a
 * circle once and stores the Actors it finds. Run then steers each stored actor toward _pullPoint
 * every frame. End clears their movement block and skill lock and empties the list. If the scan
 * finds no colliders, the task completes at once.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;
using Framework.Character;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

namespace Framework.Tasks
{
    /// <summary>
    /// TargetMask implements ITargetMask, so other code can change which layers are scanned.
    /// </summary>
    public class BlackHole : Task, ITargetMask
    {
        [SerializeField] private LayerMask _targetMask;
        [SerializeField] private Transform _pullPoint;
        [SerializeField] private float _radius;
        [SerializeField, Range(0f, 1000f)] private float _pullSpeed = 100f;
        [SerializeField] private int _targetNumber = 10;

        private Transform _trans;
        private Collider2D[] _targets;
        /// <summary>
        /// Filled only in QueryTargets and cleared only in End, so it holds the actors of the
        /// current run until End is called.
        /// </summary>
        private List<Actor> _pullActors;
        private bool _pull;

        public LayerMask TargetMask {
            get {
                return _targetMask;
            }
            set {
                _targetMask = value;
            }
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _trans = transform;
            _targets = new Collider2D[_targetNumber];
            _pullActors = new List<Actor>(_targetNumber);
        }

        public override void Begin()
        {
            base.Begin();
            _pull = false;
            QueryTargets();
        }

        public override void End()
        {
            base.End();
            // Restores movement and skill use for each pulled actor before the list is emptied.
            foreach (Actor actor in _pullActors) {
                actor.MovementEngine.BlockMovement = false;
                actor.SkillEngine.IsLocked = false;
            }
            _pullActors.Clear();
        }

        public override void Run()
        {
            base.Run();
            if (_pull) {
                foreach (Actor actor in _pullActors) {
                    if (actor != null) {
                        // The direction passed is the raw offset to the pull point, not a
                        // normalized vector; _pullSpeed goes alongside it.
                        actor.MovementEngine.MoveDirection(_pullPoint.position - actor.CachedTransform.position, _pullSpeed);
                    }
                }
            }

        }

        private void QueryTargets()
        {
            int numCollider = Physics2D.OverlapCircleNonAlloc(_trans.position, _radius, _targets, _targetMask);
            if (numCollider > 0) {
                for (int i = 0; i < numCollider; i++) {
                    Collider2D collider = _targets[i];
                    // Colliders tagged Obstacle are skipped even when their layer matches the
                    // mask.
                    if (collider != null && !collider.CompareTag("Obstacle")) {
                        Actor actor = collider.GetComponent<Actor>();
                        if (actor != null) {
                            _pullActors.Add(actor);
                        }
                    }
                }
                // Pulling turns on whenever any collider was found, even if none had an Actor. In
                // that case the task keeps running with an empty list.
                _pull = true;
            } else {
                IsCompleted = true;
            }
        }
    }
}
