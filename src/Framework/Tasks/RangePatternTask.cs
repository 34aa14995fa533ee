/*
 * Hands bullet emission to a pattern shot controller: Begin starts its shot routine and End stops
 * it. Each bullet the shot spawns is passed to OnSpawnBullet, which assigns caster ownership,
 * enemy layer, skill id and damage, then starts it.
 */
using Framework.Damage;
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Tasks
{
    public class RangePatternTask : SkillTask
    {
        [SerializeField] private UbhShotCtrl _shotController;
        [SerializeField] private UbhBaseShot _ubhShot;
        [SerializeField] private DamageDealer _damageDealer;

        public override void UnityEnable()
        {
            base.UnityEnable();

            // The handler is added on enable and removed on disable, so a disabled task receives
            // no spawn callbacks and re-enabling does not subscribe twice.
            _ubhShot.OnSpawnBullet            += OnSpawnBullet;
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            _ubhShot.OnSpawnBullet            -= OnSpawnBullet;
        }

        public override void Begin()
        {
            base.Begin();

            _shotController.StartShotRoutine();
        }

        public override void End()
        {
            base.End();

            _shotController.StopShotRoutine();
        }

        void OnSpawnBullet(GameObject bulletGO)
        {
            Bullet2D bullet             = bulletGO.GetComponent<Bullet2D>();
            bullet.EnemyLayer           = Caster.EnemyLayerMask;
            bullet.Owner                = Caster;
            bullet.SourceSkillId        = Skill.Id;

            // Damage is copied only when both sides have a DamageDealer.
            if (bullet.DamageDealer != null && _damageDealer != null)
            {
                bullet.DamageDealer.CopyData(_damageDealer);
            }

            bullet.StartBullet();
        }

    }
}
