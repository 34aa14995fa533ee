/*
 * Three states drive a healing plant. Idle loops a sleep animation and switches to Trigger when
 * any other in-sight ally comes within _triggerRadius. Trigger shows an effect object, heals
 * allies once per second for _duration seconds, then moves to Deactive, which only loops its
 * animation. Healing is not applied here but broadcast as an "hchange" message keyed by the ally's
 * instance ID, so the amount reaches the ally only through whatever subscribes to that message.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class HealingBarkDeactive : State<Actor>
    {
        #region public
        #endregion

        #region protected
        [SerializeField] private string _deactiveAnimation;
        #endregion

        #region unity callback func
        #endregion

        #region protected func
        public override void Enter()
        {
            base.Enter();
            machine.AnimationEngine.ChangeAnimation(_deactiveAnimation, true);
        }
        #endregion

        #region private func
        #endregion
    }

    public class HealingBarkIdle : State<Actor>
    {
        #region public
        #endregion

        #region protected
        [SerializeField] private string _sleepAnimation;
        [SerializeField, Range(1, 10)] private float _triggerRadius;
        #endregion

        #region unity callback func

        #endregion

        #region protected func
        public override void Enter()
        {
            base.Enter();
            machine.AnimationEngine.ChangeAnimation(_sleepAnimation, true);
        }
        public override void Execute()
        {
            base.Execute();
            foreach (Actor ally in machine.TargetFinder.InSightAllies)
            {
                if (ally != null && ally != machine)
                {
                    // Squared distance is compared with the squared radius to avoid a square root;
                    // with a radius of 3, an ally 2.5 units away gives 6.25 <= 9 and triggers.
                    float distanceSQR = Vector3.SqrMagnitude(ally.CachedTransform.position - machine.CachedTransform.position);
                    if (distanceSQR <= _triggerRadius * _triggerRadius)
                    {
                        machine.ChangeState<HealingBarkTrigger>();
                    }
                }
            }
        }
        #endregion
    }

    public class HealingBarkTrigger : State<Actor>
    {
        #region public
        #endregion

        #region protected
        [SerializeField] private GameObject _effect;
        [SerializeField] private string _healingAnimation;
        [SerializeField, Range(1, 10)] private float _duration = 6;
        [SerializeField, Range(0, 1000)] private float _healthPerSec;
        [SerializeField, Range(0, 1)] private float _healthPercentagePerSec;

        /// <summary>
        /// _timer measures this activation and is reset on Enter. _healthTimer counts toward the
        /// next one-second tick and is not reset on Enter, so a leftover fraction carries into the
        /// next activation.
        /// </summary>
        private float _timer;
        private float _healthTimer;
        #endregion

        #region unity callback func
        #endregion

        #region protected func
        public override void Enter()
        {
            base.Enter();
            _timer = 0;
            machine.AnimationEngine.ChangeAnimation(_healingAnimation, true);
            if (_effect != null)
            {
                _effect.SetActive(true);
            }
        }
        public override void Exit()
        {
            base.Exit();
            if (_effect != null)
            {
                _effect.SetActive(false);
            }
        }
        public override void Execute()
        {
            base.Execute();
            _timer += Time.deltaTime;
            _healthTimer += Time.deltaTime;

            // The deactivate check comes first, but the heal tick below still runs in the frame
            // that requests the change.
            if (_timer >= _duration)
            {
                _timer = 0;
                machine.ChangeState<HealingBarkDeactive>();
            }

            if (_healthTimer >= 1)
            {
                _healthTimer = 0;
                foreach (Actor ally in machine.TargetFinder.InSightAllies)
                {
                    // Every ally in sight except the plant itself is healed, provided it is also
                    // inside the plant's line of sight.
                    if (ally != machine && machine.IsInsideLOS(ally.CachedTransform.position))
                    {
                        // The flat and percentage parts add up; with 20 per second, 0.05 and a max
                        // health of 400, the amount is 20 + 0.05 * 400 = 40.
                        float healAmount = _healthPerSec + _healthPercentagePerSec * ally.Health.MaxHealth;
                        Messenger.Broadcast<int, float>("hchange", ally.gameObject.GetInstanceID(), healAmount);
                    }
                }
            }
        }
        #endregion

        #region private func
        #endregion
    }
}
