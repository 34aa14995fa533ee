/*
 * Coin-toss skill. Casting stops and blocks the caster's movement and shows a charging effect, and
 * OnExecuting keeps the cast animation playing until it completes. When the named Spine event
 * fires during that animation, OnResult rolls for success, broadcasts the result on the "lucr"
 * message and shows the matching coin sprite for a set time. It then either damages in-sight
 * enemies, up to a target count, or applies a failure status to the caster. OnExit restores
 * movement and the idle animation.
 */
using UnityEngine;
using Framework.Character;
using Framework.Damage;
using TelraNor.Util;
using Spine;
using TelraNor.EventSystem;

namespace Framework.Skill
{
    public class LuckyCoin : BaseSkill
    {
        [SerializeField] private string _eventName = default;
        [SerializeField] private GameObject _chargingEffect = default;
        [SerializeField] private GameObject _resultEffect = default;
        [SerializeField] private SpriteRenderer _renderer = default;
        [SerializeField] private DamageDealer _damageDealer = default;
        [SerializeField] private GameObject _failedStatus = default;
        [SerializeField] private Sprite _successCoin = default;
        [SerializeField] private Sprite _failedCoin = default;
        [SerializeField] [Range(0f, 5f)] private float _showingCoinDuration = default;
        /// <summary>
        /// A second roll that turns a failed toss into a success. With a success chance of 0.5 and
        /// a force chance of 0.2, the total chance of success is 0.6.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float _forceSuccessChance = default;
        [SerializeField] [Range(0f, 1f)] private float _successChance = default;
        /// <summary>
        /// Maximum number of in-sight enemy slots visited on success.
        /// </summary>
        [SerializeField] [Range(1, 20)] private int _targetNumber;
        /// <summary>
        /// Event looked up in UnityStart; OnResult ignores any event whose data is not this one.
        /// </summary>
        private EventData _resultEventData;

        public float SuccessChance
        {
            get => _successChance;
            // Not clamped, unlike ForceSuccessChance.
            set => _successChance = value;
        }

        public float ForceSuccessChance
        {
            get => _forceSuccessChance;
            set => _forceSuccessChance = Mathf.Clamp01(value);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();

            // The coin damage is set to bypass evasion once, on awake.
            _damageDealer.DamageSource.CannotEvade = true;
        }

        public override void UnityStart()
        {
            base.UnityStart();

            _resultEventData = Caster.AnimationEngine.FindEvent(_eventName);

            // Without a matching event the handler is never subscribed, so the animation plays but
            // no damage or failure status is ever applied.
            if (_resultEventData != null)
                Caster.AnimationEngine.SubcribeEvent(OnResult);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            if (_chargingEffect != null)
                _chargingEffect.SetActive(true);
        }

        protected override void OnExit()
        {
            base.OnExit();

            Caster.MovementEngine.BlockMovement = false;

            Caster.AnimationEngine.ChangeAnimation("idle", true);

            if (_chargingEffect != null)
                _chargingEffect.SetActive(false);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // Execution ends only once the casting animation is current and finished, so the
            // result event has to fire before that point.
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
        {
            // The playing check drops events that arrive while another animation is playing.
            if (_resultEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            // Both rolls always happen, and the toss succeeds if either one passes.
            bool forceSuccess = MathUtils.RandomBoolean(_forceSuccessChance);
            bool success = MathUtils.RandomBoolean(_successChance) || forceSuccess;

            if (_chargingEffect != null)
                _chargingEffect.SetActive(false);

            // The message is sent before the outcome is applied and carries the caster and the
            // result.
            Messenger.Broadcast<Actor, bool>("lucr", Caster, success);

            if (success)
            {
                _renderer.sprite = _successCoin;
                _renderer.enabled = true;

                LeanTween.delayedCall(_showingCoinDuration, TurnOffCoin);

                int count = 0;

                // count rises for every slot, null or not, so null entries still use up the limit.
                // With a limit of 3, only the first three slots are checked.
                for (int i = 0; i < Caster.TargetFinder.InSightEnemy.Count; i++)
                {
                    count++;
                    if (count > _targetNumber)
                        break;

                    var target = Caster.TargetFinder.InSightEnemy[i];
                    if (target != null)
                    {
                        if (_resultEffect != null)
                            PoolFactory.Spawn(_resultEffect, target.CachedTransform.position, Quaternion.identity);

                        _damageDealer.DealDamage(Caster, target, Id);
                    }
                }
            }
            else
            {
                _renderer.sprite = _failedCoin;
                _renderer.enabled = true;

                LeanTween.delayedCall(_showingCoinDuration, TurnOffCoin);

                // On failure the status goes on the caster and is keyed by this skill's instance
                // id.
                Caster.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _failedStatus, false);
            }
        }

        private void TurnOffCoin()
        {
            _renderer.enabled = false;
        }
    }
}
