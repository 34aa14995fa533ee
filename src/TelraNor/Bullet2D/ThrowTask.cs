/*
 * Plays a throw animation. Each time the named Spine event fires during it, spawns one pooled
 * Bullet2D per throwable prefab at the fire point. Each bullet uses the caster's enemy layers, is
 * owned by the caster and copies _damageDealer's data when both dealers exist. It flies either to
 * a random point in the caster's movement bound or to the current target enemy's position. The
 * task completes when the animation has been set and has finished.
 */
using Framework.Tasks;
using Spine;
using UnityEngine;

namespace TelraNor.Bullet2D {
    public class ThrowTask : SkillTask {
        [SerializeField]
        private GameObject[] _throwablePrefabs;
        [SerializeField]
        private string _animation;
        [SerializeField]
        private Transform _firePoint;
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private bool _random = true;
        [SerializeField]
        private int _bulletNumberTargetHero;
         [SerializeField]
        private Framework.Damage.DamageDealer _damageDealer;

        private EventData _eventData;

        public override void UnityStart() {
            base.UnityStart();
            // The handler is subscribed only if the event exists on the caster's animations;
            // without it the animation still plays, but nothing is thrown.
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null) {
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }
        }

        public override void Begin() {
            base.Begin();
            // Stops the caster's walk before Run sets the throw animation.
            Caster.MovementEngine.IsMoving = false;
        }

        public override void Run() {
            base.Run();
            if (Caster.AnimationEngine.EnsureSetAnimation(_animation)) {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete) {
                    IsCompleted = true;
                }
            }
        }

        private void OnAttack(TrackEntry trackEntry, Event e) {
            // Ignores other events and this event when it comes from another animation.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
                return;

            for (int i = 0; i < _throwablePrefabs.Length; i++) {
                var prefab = _throwablePrefabs[i];
                var bullet = PoolFactory.Spawn<Bullet2D>(prefab, _firePoint.position, _firePoint.rotation);
                bullet.EnemyLayer = Caster.EnemyLayerMask;
                bullet.Owner = Caster;
                if (bullet.DamageDealer != null && _damageDealer != null) {
                    bullet.DamageDealer.CopyData(_damageDealer);
                }
                // When _random is off and there is no target enemy, TargetPosition is not set
                // before StartBullet.
                if (_random) {
                    var position = TelraNor.Util.MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                    bullet.TargetPosition = position;
                } else if (Caster.TargetFinder.CurrentTargetEnemy != null) {
                    bullet.TargetPosition = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position;
                }
                bullet.StartBullet();
            }
        }
    }
}
