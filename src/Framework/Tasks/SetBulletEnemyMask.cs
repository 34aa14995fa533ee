/*
 * Replaces the layers a bullet treats as enemies with the configured mask when the task begins,
 * then completes.
 */
using TelraNor.TaskManagement;
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Tasks
{
    public class SetBulletEnemyMask : Task
    {
        [SerializeField] private Bullet2D _bullet;
        [SerializeField] private LayerMask _layerMask;

        public override void Begin()
        {
            base.Begin();
            _bullet.EnemyLayer = _layerMask;
            IsCompleted = true;
        }
    }
}
