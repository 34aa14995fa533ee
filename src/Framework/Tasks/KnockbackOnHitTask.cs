/*
 * Knocks the caster back from its attacker every so many hits while the task runs. It listens to
 * the global "hit" message while enabled and counts only hits whose target ID matches the caster's
 * GameObject. On each full period it tweens the caster away along the line from attacker to
 * caster.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;

namespace Framework.Tasks
{
    public class KnockbackOnHitTask : SkillTask
    {
        [SerializeField] private float _distance;
        [SerializeField, Range(1, 10)] private int _hitNumberPeriod = 1;
        [SerializeField] private float _speed = 10f;
        [SerializeField, Range(0f, 10f)] private float _knockbackDuration = 0.1f;

        private bool _isKnockback;
        private int _hitCounter;
        private Vector3 _dest;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        public override void Begin()
        {
            base.Begin();
            _isKnockback = false;
            // Resetting the counter here keeps hits from an earlier run out of the next count.
            _hitCounter = 0;
        }

        private void OnHit(Actor attacker, int id, int idSkill)
        {
            // Hits that arrive while the task is not running, without an attacker, or aimed at
            // another object are ignored.
            if (!IsRunning || attacker == null || id != Caster.gameObject.GetInstanceID())
                return;
            
            _hitCounter++;
            // With _hitNumberPeriod set to 3, knockback fires on the 3rd, 6th and 9th matching
            // hit, because the counter wraps to zero each time.
            if (_hitCounter == _hitNumberPeriod) {
                _hitCounter = 0;
                _isKnockback = true;

                Vector3 dir = Vector3.Normalize(Caster.CachedTransform.position - attacker.CachedTransform.position);
                // Example: caster at (2,0,0), attacker at (0,0,0) and a distance of 1.5 give the
                // destination (3.5,0,0).
                _dest = Caster.CachedTransform.position + dir * _distance;
                Caster.MovementEngine.ForceMoveTweening(_dest, _knockbackDuration,null, true, false, LeanTweenType.linear); 
            }
        }
    }
}
