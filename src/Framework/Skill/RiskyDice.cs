/*
 * Dice skill that puts a dice status on in-sight enemies, up to a target count. UnityStart
 * subscribes to the named Spine event and sets the template damage dealer to bypass evasion and
 * belong to the caster. Casting blocks movement and resets the shared card counter of
 * AwakeRiskyDiceStatus. When the event fires while the cast animation is executing, each affected
 * enemy gets the status, and the status's own DamageDealer copies data from the template.
 */
using UnityEngine;
using Framework.Character;
using Framework.Status;
using Spine;
using TelraNor.Util;
using Framework.Damage;

namespace Framework.Skill
{
    public class RiskyDice : BaseSkill
    {
        [SerializeField] private GameObject _diceStatus;
        [SerializeField] private string _eventName;
        [SerializeField] [Range(1, 10)] private int _targetNumber = default;
        [SerializeField] private DamageDealer _damageDealer = default;

        private EventData _eventData;

        public GameObject DiceStatus { get { return _diceStatus; } }

        public override void UnityStart()
        {
            base.UnityStart();

            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null)
                Caster.AnimationEngine.SubcribeEvent(OnResult);

            // This is set in UnityStart because it needs Caster; the template dealer configured
            // here is the one OnResult passes to CopyData.
            _damageDealer.DamageSource.CannotEvade = true;
            _damageDealer.Owner = Caster;
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // Resets the static spawn counter, so the card cap applies per cast across all dice
            // statuses.
            AwakeRiskyDiceStatus.CardCount = 0;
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
            // The IsExecuting guard drops events that arrive after OnExecuting has finished the
            // cast.
            if (!IsExecuting || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            if (Caster.TargetFinder.NumberOfEnemyInSight == 0)
                return;

            for (int i = 0; i < _targetNumber; i++)
            {
                // The loop stops at the smaller of the target number and the number of enemies in
                // sight: 5 targets with 2 enemies reaches indices 0 and 1.
                if (i == Caster.TargetFinder.NumberOfEnemyInSight)
                    break;

                var target = Caster.TargetFinder.InSightEnemy[i];
                // The status is attributed to the caster's GameObject but keyed by this skill's
                // instance id. A null return means it was not added, and that target is skipped.
                var status = target.StatusEngine.AddStatus(Caster.gameObject, gameObject.GetInstanceID(), _diceStatus, false);

                if(status != null)
                {
                    status.GetComponent<DamageDealer>().CopyData(_damageDealer);
                }
            }
        }
    }
}
