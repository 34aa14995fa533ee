/*
 * Repeats the task sequence on the same object's TaskRunner, teleporting beside a different
 * visible enemy before each repeat. Casting resets the counter, snapshots the in-sight enemies and
 * starts the runner unless it is already running. Each time the runner completes, OnComplete
 * either ends the skill or picks an unvisited enemy at random, teleports next to it and runs the
 * tasks again. The skill also ends when no enemies remain. The completion handler is attached on
 * enable and detached on disable.
 */
using Framework.Character;
using TelraNor.TaskManagement;
using TelraNor.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class MultiTargetSkill : BaseSkill
    {
        [SerializeField]
        [Range(0, 20)]
        int _executeTime;

        TaskRunner _taskRunner;

        int _executeCount;

        /// <summary>
        /// Enemies not yet visited during this cast; it is refilled on every cast.
        /// </summary>
        List<Actor> _possibleTargets;

        public override void UnityEnable()
        {
            base.UnityEnable();
            _taskRunner.OnComplete += OnComplete;
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            _taskRunner.OnComplete -= OnComplete;
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _taskRunner = GetComponent<TaskRunner>();
            _possibleTargets = new List<Actor>(10);
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            _executeCount = 0;
            _possibleTargets.Clear();
            foreach (Actor actor in Caster.TargetFinder.InSightEnemy)
            {
                _possibleTargets.Add(actor);
            }
            if (_taskRunner != null && !_taskRunner.IsRunning)
            {
                _taskRunner.RunTask();
            }
        }

        public override void Reset()
        {
            base.Reset();
            _taskRunner.StopTask();
        }

        protected override void OnExit()
        {
            base.OnExit();

        }

        void OnComplete()
        {
            // The first run starts at the caster's own position, so _executeTime 2 gives three
            // runs: the cast, then two completions that each teleport and rerun, and the third
            // completion ends the skill.
            if (_executeCount == _executeTime)
            {
                IsExecuting = false;
            }
            else
            {
                _executeCount++;
                Actor target = QueryTarget();
                if (target != null)
                {
                    TeleportNextTo(target);
                    _taskRunner.RunTask();
                }
                else
                {
                    IsExecuting = false;
                }
            }
        }

        void TeleportNextTo(Actor target)
        {
            // Picks the front or the rear of the target with equal odds. The caster is pushed a
            // further half of its own width outward along the target's facing direction, then
            // turned to look at the target.
            Caster.MovementEngine.Teleport(MathUtils.RandomBoolean(0.5f) ? target.FrontPosition + target.MovementEngine.FacingDirection * Caster.Width/2 : target.RearPosition - target.MovementEngine.FacingDirection * Caster.Width / 2);
            Caster.MovementEngine.LookAt(target.CachedTransform.position);
        }

        Actor QueryTarget()
        {
            if(_possibleTargets.Count == 0)
            {
                return null;
            }

            // The random pick is removed from the list, so each enemy is visited at most once per
            // cast.
            Actor selectedActor = _possibleTargets[Random.Range(0, _possibleTargets.Count)];
            _possibleTargets.Remove(selectedActor);

            return selectedActor;
           
        }
    }
}
