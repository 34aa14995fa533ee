/*
 * Skill that spawns a surface object at the caster's position when a named animation event fires
 * during its cast. The caster cannot move from OnCasting until OnExit. Execution ends once the
 * casting animation has been set and has completed. Each matching event hands the spawned
 * surface's BrigandSurfaceState the caster and this skill's damage dealer.
 */
using Framework.Character;
using Framework.Damage;
using Spine;
using UnityEngine;

namespace Framework.Skill
{
    public class BrigandArea : BaseSkill
    {
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private GameObject _briganSurface;
        [SerializeField]
        private DamageDealer _damageDealer;
        private EventData _attackEventData;

        public override void UnityStart()
        {
            base.UnityStart();

            _attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
            // If the event name is not found, OnAttack is never subscribed and the skill spawns
            // nothing.
            if (_attackEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.BlockMovement = true;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false)
                && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives every event from the caster's animation engine, so it acts only
            // on this event, only while this skill is executing, and only while the casting
            // animation plays.
            if (!IsExecuting || _attackEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            LifeTimeActor victim = PoolFactory.Spawn<LifeTimeActor>(_briganSurface, Caster.CachedTransform.position, Quaternion.identity);
            victim.EnemyLayerMask = Caster.EnemyLayerMask;
            BrigandSurfaceState surface = victim.GetState<BrigandSurfaceState>();
            // Setting Master also fixes the surface's steal cap from the caster's base attack at
            // this moment.
            surface.Master = Caster;
            surface.DamageDealer = _damageDealer;
        }
    }
}
