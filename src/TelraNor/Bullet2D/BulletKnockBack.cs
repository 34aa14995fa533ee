/*
 * Pushes each Actor the bullet hits a short distance further along the bullet's direction of
 * travel, using Bullet2D's hit event. The direction is the bullet's movement over the last frame,
 * tracked in Update. The push is a linear tween run by the target's movement engine.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class BulletKnockBack : MonoBehaviour
    {
        private Bullet2D _bullet;
        private Transform _trans;
        private Vector3 _startPos;
        private Vector3 _vec;
        private Vector3 _oldPos;

        [SerializeField, Range(0f, 5f)]
        private float _dist = 0.5f;
        
        [SerializeField]
        private float _knockBackDuration = 0.1f;

        private void OnEnable()
        {
            _bullet.OnHitTarget += OnKnockBack;
        }

        private void OnDisable()
        {
            _bullet.OnHitTarget -= OnKnockBack;
        }

        private void Awake()
        {
            _trans = this.transform;
            _bullet = this.GetComponent<Bullet2D>();
        }

        private void Start()
        {
            _startPos = _trans.position;
            _oldPos = _trans.position;
        }

        /// <summary>
        /// Per-frame displacement, the only source of the knockback direction.
        /// </summary>
        private void Update()
        {
            _vec = _trans.position - _oldPos;
            _oldPos = _trans.position;
        }

        private void OnKnockBack(Actor target)
        {
            // Targets tagged Obstacle are never moved.
            if (target != null && !target.CompareTag("Obstacle"))
            {
                // The destination is measured from the bullet, not from the target: the target is
                // tweened to a point _dist beyond the bullet along its last step. If the bullet
                // did not move last frame, the normalized vector is zero and the destination is
                // the bullet's own position.
                Vector3 dest = _trans.position + Vector3.Normalize(_vec) * _dist;
                target.MovementEngine.ForceMoveTweening(dest, _knockBackDuration, null, true, false, LeanTweenType.linear);
            }
        }
    }
}
