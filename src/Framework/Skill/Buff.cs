/*
 * Applies status effects to the caster, or to nearby in-sight allies or enemies, when cast, and
 * blocks movement while it runs. Without a casting animation, the buff lands at once and execution
 * ends in OnCasting. With an animation but no event name, it lands at once, and execution ends
 * when the animation completes. With an event name, it lands when the matching Spine event fires
 * during the casting animation. OnExit lifts the movement block unless a status tagged
 * BLOCK_MOVEMENT still needs it. Statuses use the caster's GameObject as source and this
 * GameObject's instance id as key.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TelraNor.Inspector;
using Framework.Status;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Framework.Skill
{
    public class Buff : BaseSkill, IBuffDuration
    {
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private GameObject _effect;
        [SerializeField]
        private bool _selfBuff;

        [SerializeField, HideConditional("_selfBuff", false)]
        private int _targetNumber = 1;

        [SerializeField, HideConditional("_selfBuff", false)]
        private bool _targetEnemy;
        [SerializeField]
        private float _radius;
        [SerializeField]
        private bool _usingTagFilter;
        [SerializeField, Tag]
        private string _tag;
        [SerializeField]
        private bool _usingIdFilter;
        [SerializeField, HideConditional("_usingIdFilter", true)]
        private int _targetId;
        [SerializeField, Tooltip("Leave empty if self cast only")]
        private GameObject[] _statuses;
        [SerializeField]
        private LayerMask _targetMask;

        /// <summary>
        /// The Spine event found by _eventName; OnBuff compares incoming events against it.
        /// </summary>
        private EventData _eventData;

        public GameObject[] Statuses
        {
            get
            {
                return _statuses;
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();
            // OnBuff is subscribed only if the named event is found on the caster's animation.
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnBuff);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            if (!CastingAnimation.IsNotEmpty())
            {
                Buffing();
                // Ending execution here goes through the IsExecuting setter, so OnExit runs right
                // away and lifts the movement block.
                IsExecuting = false;
            }
            else
            {
                if (!_eventName.IsNotEmpty())
                {
                    Buffing();
                }
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (CastingAnimation.IsNotEmpty() &&
             Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) &&
             Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
        }

        public GameObject GetStatus(int index)
        {
            // Indexes out of range return null rather than throwing.
            if (index < 0 || index >= _statuses.Length)
                return null;

            return _statuses[index];
        }

        private void Buffing()
        {
            if (_effect != null)
            {
                PoolFactory.Spawn(_effect, transform.position, Quaternion.identity);
            }

            if (_selfBuff)
            {
                Caster.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
            }
            else
            {
                // If the caster is in this list, it is buffed without passing the id, tag and
                // radius filters.
                List<Character.Actor> targets = _targetEnemy ? Caster.TargetFinder.InSightEnemy : Caster.TargetFinder.InSightAllies;
                foreach (var target in targets)
                {
                    if (target != null)
                    {
                        // Cast on self
                        if (target == Caster)
                        {
                            target.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                            continue;
                        }

                        if (_usingIdFilter && target.Id != _targetId)
                            continue;
                        if (_usingTagFilter && !target.CompareTag(_tag))
                            continue;

                        // Squared distances avoid a square root: with radius 3 the limit is 9, so
                        // a target 4 units away (16) is skipped.
                        float dis = Vector3.SqrMagnitude(Caster.CachedTransform.position - target.CachedTransform.position);

                        if (dis > _radius * _radius)
                            continue;

                        target.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                    }
                }
            }
        }

        void OnBuff(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives the animation's events, so the data comparison and the playing
            // check let only this skill's event, during its own casting animation, apply the buff.
            if (!IsExecuting || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) return;

            Buffing();
        }

        /// <summary>
        /// Lengthens each status in _statuses by a fraction of its current duration: 10 seconds and
        /// 0.2 give 12. The change is made on the status components of those GameObjects, so
        /// repeated calls compound.
        /// </summary>
        public void BuffDuration(float percentage)
        {
            foreach (var status in _statuses)
            {
                var s = status.GetComponent<BaseStatus>();
                s.Duration += s.Duration * percentage;
            }
        }
    }
}
