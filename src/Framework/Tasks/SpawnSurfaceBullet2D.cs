/*
 * Sits on a bullet and leaves a surface where the bullet is when the task runs (a bomb's burning
 * ground). The surface, an actor with a StatusSurfaceIdleState, joins the team of the bullet's
 * owner and takes the owner's movement bound, so it applies its status to that team's enemies.
 * Completes at once.
 */
using Framework.Character;
using TelraNor.Bullet2D;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SpawnSurfaceBullet2D : Task
    {
        [SerializeField]
        private GameObject _surfacePrefab;

        private Bullet2D _bullet;

        public GameObject SurfacePrefab
        {
            get { return _surfacePrefab; }
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _bullet = GetComponentInParent<Bullet2D>();
        }

        public override void Begin()
        {
            base.Begin();
            if (_surfacePrefab != null)
            {
                Vector3 position = _bullet != null ? _bullet.CachedTransform.position : transform.position;
                position.z = 0f;
                GameObject surface = PoolFactory.Spawn(_surfacePrefab, position, Quaternion.identity);
                Actor actor = surface != null ? surface.GetComponent<Actor>() : null;
                Actor owner = _bullet != null ? _bullet.Owner : null;
                if (actor != null && owner != null)
                {
                    actor.ChangeTeam(owner.TeamId);
                    actor.MovementEngine.MovementBound = owner.MovementEngine.MovementBound;
                }
            }
            IsCompleted = true;
        }
    }
}
