/*
 * Holy-burst skill that heals the caster and every visible ally tagged "Hero", and can damage
 * enemies near them. BuffTeam does the work. It runs from the named Spine event while the casting
 * animation plays, or at once in OnCasting when there is no casting animation. Movement is blocked
 * from OnCasting until OnExit. Enemy damage goes through DebuffEnemies: around every healed hero
 * when _allowAlliesDamageEnemies is set, and otherwise only around the caster, if the caster is
 * among those heroes.
 */
using UnityEngine;
using Spine;

using Framework.Character;
using Framework.Damage;

namespace Framework.Skill
{
    public class HolyBurst : BaseSkill
    {
        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        private Vector3 _effectOffset;

        /// <summary>
        /// The default radius of 0.5 is compared as a squared distance of 0.25.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 5f)]
        private float _debuffEnemyRadius = 0.5f;

        [SerializeField, Range(0f, 1f)]
        private float _casterBuffHpPercentage;

        [SerializeField, Range(0f, 1f)]
        private float _allyBuffHpPercentage;

        [SerializeField]
        private bool _allowAlliesDamageEnemies;

        [SerializeField]
        private string _eventName;

        [SerializeField]
        private DamageDealer _damageDealer;

        private EventData _castEventData;

        /// <summary>
        /// With no event name or no matching event, OnCast is never subscribed, so BuffTeam runs
        /// only when there is no casting animation.
        /// </summary>
        public override void UnityStart()
        {
            base.UnityStart();
            if (_eventName.IsNotEmpty())
            {
                _castEventData = Caster.AnimationEngine.FindEvent(_eventName);
                if(_castEventData != null)
                    Caster.AnimationEngine.SubcribeEvent(OnCast);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // buff right away if there's no animation
            if (!CastingAnimation.IsNotEmpty())
            {
                BuffTeam();
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            // Without a casting animation, execution was already ended in OnCasting, so this check
            // only applies to animated casts.
            if (CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnCast(TrackEntry trackEntry, Spine.Event e)
        {
            if (_castEventData != e.data)
                return;

            if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            BuffTeam();

        }

        private void DebuffEnemies(Actor caster)
        {
            // Enemies come from the given actor's own TargetFinder and are measured from that
            // actor, but the damage is always credited to Caster.
            foreach (Actor target in caster.TargetFinder.InSightEnemy)
            {
                if (target != null)
                {
                    float distance = Vector3.SqrMagnitude(target.CachedTransform.position - caster.CachedTransform.position);
                    if (distance <= _debuffEnemyRadius * _debuffEnemyRadius)
                        _damageDealer.DealDamage(Caster, target, Id);
                }
            }
        }

        private void BuffTeam()
        {
            if (_effect != null)
                PoolFactory.Spawn(_effect, Caster.CachedTransform.position + _effectOffset, Quaternion.identity);

            // The caster's own heal is broadcast only as "hchange", without the "pibh" message
            // used for allies.
            TelraNor.EventSystem.Messenger.Broadcast("hchange", Caster.gameObject.GetInstanceID(), Caster.Health.MaxHealth * _casterBuffHpPercentage);
            // The ally heal is based on the caster's max health, not the ally's: with 800 max
            // health and 0.1, each hero gets 80.
            float healthBuffAmount = Caster.Health.MaxHealth * _allyBuffHpPercentage;

			foreach(Actor ally in Caster.TargetFinder.InSightAllies){
				if(ally != null){
					if(ally.CompareTag("Hero")){	
						if (_effect != null)
							PoolFactory.Spawn(_effect, ally.CachedTransform.position + _effectOffset, Quaternion.identity);
						TelraNor.EventSystem.Messenger.Broadcast("hchange", ally.gameObject.GetInstanceID(), healthBuffAmount);
						TelraNor.EventSystem.Messenger.Broadcast("pibh", healthBuffAmount);
						if (_allowAlliesDamageEnemies)
						{
							DebuffEnemies(ally);
						}
						else if (ally == Caster)
						{
							DebuffEnemies(ally);
						}
					}
				}
			}
        }
    }
}
