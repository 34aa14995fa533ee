/*
 * Card skill that buffs or debuffs allies based on a random draw. Casting halts and blocks
 * movement and shows a charging effect, and OnExecuting holds the cast animation until it
 * completes. When the named Spine event fires during that animation, OnResult rolls and spawns the
 * result effect at the caster. It then shows the success or failure card sprite for a set time and
 * adds either the buff status to every in-sight ally except the caster, or the debuff status to
 * every in-sight ally with no caster check. OnExit unblocks movement and returns to idle.
 */
using UnityEngine;
using Framework.Status;
using Framework.Character;
using TelraNor.Util;
using Spine;

namespace Framework.Skill
{
    public class PoorJoker : BaseSkill
    {
        [SerializeField] private string _eventName = default;
        [SerializeField] private GameObject _chargingEffect = default;
        [SerializeField] private GameObject _resultEffect = default;
        [SerializeField] private SpriteRenderer _renderer = default;
        [SerializeField] private Sprite _successCard = default;
        [SerializeField] private Sprite _failedCard = default;
        [SerializeField] [Range(0f, 5f)] private float _showingCardDuration = default;
        [SerializeField] [Range(0f, 1f)] private float _forceSuccessChance = default;
        [SerializeField] [Range(0f, 1f)] private float _successChance = default;
        /// <summary>
        /// Status object passed to AddStatus on success; HeroMagicianUpgrader sets its
        /// AttributeStatus modifier from the upgrade tables.
        /// </summary>
        [SerializeField] private GameObject _buffStatus;
        [SerializeField] private GameObject _debuffStatus;

        private EventData _resultEventData;

        public GameObject BuffStatus
        {
            get { return _buffStatus; }
        }

        public GameObject DebuffStatus
        {
            get { return _debuffStatus; }
        }

        public float ForceSuccessChance
        {
            get => _forceSuccessChance;
            // Clamped to the range 0 to 1; the base success chance has no setter.
            set => _forceSuccessChance = Mathf.Clamp01(value);
        }

        public override void UnityStart()
        {
            base.UnityStart();

            _resultEventData = Caster.AnimationEngine.FindEvent(_eventName);

            // Without the event the handler is never subscribed, so no card is ever drawn.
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
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
        {
            // Events with other data are ignored, as are events raised while the cast animation is
            // not playing.
            if (_resultEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            // These are two independent rolls, and the draw succeeds if either passes, so chances
            // of 0.3 and 0.5 give 0.65.
            bool forceSuccess = MathUtils.RandomBoolean(_forceSuccessChance);
            bool success = MathUtils.RandomBoolean(_successChance);

            if (_chargingEffect != null)
                _chargingEffect.SetActive(false);

            if (_resultEffect != null)
                PoolFactory.Spawn(_resultEffect, Caster.CachedTransform.position, Quaternion.identity);

            if (forceSuccess || success)
            {
                _renderer.sprite = _successCard;

                foreach (var actor in Caster.TargetFinder.InSightAllies)
                {
                    // The caster is skipped for the buff.
                    if (actor != null && actor != Caster)
                    {
                        actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _buffStatus, false);
                    }
                }
            }
            else
            {
                _renderer.sprite = _failedCard;

                foreach (var actor in Caster.TargetFinder.InSightAllies)
                {
                    // There is no caster check here, so the debuff reaches every non-null in-sight
                    // ally.
                    if (actor != null)
                    {
                        actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _debuffStatus, false);
                    }
                }
            }

            _renderer.enabled = true;

            // A delayed tween call hides the card sprite after the showing duration.
            LeanTween.delayedCall(_showingCardDuration, TurnOffCoin);
        }

        private void TurnOffCoin()
        {
            _renderer.enabled = false;
        }
    }
}
