/*
 * Applies status effects around the caster while the skill runs. In self-cast mode only the caster
 * gets the ally statuses. Otherwise a trigger circle is enabled during casting: actors entering it
 * get ally or enemy statuses, and they lose them on leaving. Every status is added and cleared
 * under this component's instance id, so ClearStatuses removes only this aura's statuses.
 * _affectedActors records who currently holds them, so that OnExit can clear each one. If a
 * casting animation is set, other skills and movement stay blocked until that animation completes.
 */
using System.Collections.Generic;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Skill
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class Aura : BaseSkill
    {
        [SerializeField] private float _radius;
        [SerializeField] private bool _selfCastOnly;
        [SerializeField] private GameObject[] _allyStatusPrefabs;
        [SerializeField, HideConditional("_selfCastOnly", false)]
        private GameObject[] _enemyStatusPrefabs;

        private CircleCollider2D _trigger;
        /// <summary>
        /// Actors currently holding this aura's statuses, caster included; it stops an actor that
        /// is already affected from getting the statuses twice.
        /// </summary>
        private List<Framework.Character.Actor> _affectedActors;

        public float Radius
        {
            get { return _trigger.radius; }
            set { _trigger.radius = value; }
        }

        public GameObject[] AllyStatusPrefabs { get { return _allyStatusPrefabs; } }
        /// <summary>
        /// Returns before the base call when locked, so a skill locked at awake gets no Caster and
        /// no trigger from here. The trigger starts disabled and is switched on only by OnCasting.
        /// </summary>
        public override void UnityAwake()
        {
            if (IsLocked)
                return;
            base.UnityAwake();

            if (!_selfCastOnly)
            {
                _affectedActors = new List<Character.Actor>(10);
                _trigger = GetComponent<CircleCollider2D>();
                if (_trigger == null)
                {
                    _trigger = gameObject.AddComponent<CircleCollider2D>();
                }

                _trigger.enabled = false;
                _trigger.isTrigger = true;
                _trigger.radius = _radius;
            }
        }

        protected override void OnCasting()
        {
            if (IsLocked)
                return;
            base.OnCasting();

            if (CastingAnimation.IsNotEmpty())
            {
                LockOtherSkill = true;
                Caster.MovementEngine.BlockMovement = true;
            }

            if (!_selfCastOnly)
            {
                // The caster already gets the ally statuses below, so listing it here stops the
                // trigger from applying them again when the caster's own collider is detected.
                _affectedActors.Add(Caster);
                _trigger.enabled = true;
            }

            Caster.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _allyStatusPrefabs);
        }

        /// <summary>
        /// Only releases the locks. Execution is not ended here, so the aura lasts until
        /// IsExecuting is set false elsewhere, for example by Stop or Reset, which triggers OnExit.
        /// </summary>
        protected override void OnExecuting()
        {
            if (IsLocked)
                return;
            base.OnExecuting();

            if (CastingAnimation.IsNotEmpty() &&
               Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) &&
               Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                LockOtherSkill = false;
                Caster.MovementEngine.BlockMovement = false;
            }
        }

        protected override void OnExit()
        {
            if (IsLocked)
                return;
            base.OnExit();

            if (!_selfCastOnly)
            {
                _trigger.enabled = false;
            }

            RemoveAllStatuses();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (IsLocked || _selfCastOnly)
                return;

            var a = collider.GetComponent<Framework.Character.Actor>();
            if (a != null && !_affectedActors.Contains(a))
            {
                // The ally test uses the caster's team, so the caster's allies get
                // _allyStatusPrefabs and every other actor gets _enemyStatusPrefabs.
                if (Caster.IsAlly(a.TeamId))
                {
                    a.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _allyStatusPrefabs);
                }
                else
                {
                    a.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _enemyStatusPrefabs);
                }

                _affectedActors.Add(a);
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (IsLocked || _selfCastOnly)
                return;

            var a = collider.GetComponent<Framework.Character.Actor>();
            if (a != null)
            {
                // Clearing by instance id removes only this aura's statuses from the leaving
                // actor.
                a.StatusEngine.ClearStatuses(GetInstanceID());
                _affectedActors.Remove(a);
            }
        }

        /// <summary>
        /// Self-cast mode never fills _affectedActors, so it clears only the caster. Otherwise each
        /// tracked actor is cleared and the list is emptied, ready for the next cast.
        /// </summary>
        private void RemoveAllStatuses()
        {
            if (_selfCastOnly)
            {
                Caster.StatusEngine.ClearStatuses(GetInstanceID());
            }
            else
            {
                foreach (var a in _affectedActors)
                {
                    a.StatusEngine.ClearStatuses(GetInstanceID());
                }

                _affectedActors.Clear();
            }
        }
    }
}
