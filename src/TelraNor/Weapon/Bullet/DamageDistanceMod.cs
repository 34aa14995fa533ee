/*
 * Damage modifier that falls from 1 at the gun point toward _finalPercentage at the bullet's
 * MaxDistance, driven by squared distance.
 */
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class DamageDistanceMod : MonoBehaviour, IBulletDamageModifier
    {
        [SerializeField] [Range(0f, 1f)] float _finalPercentage;

        BaseBullet _bullet;
        Transform _trans;

        void Awake() {
            _trans = transform;
            _bullet = GetComponent<BaseBullet>();
        }

        public float GetModifier() {
            float sqrDis = Vector3.SqrMagnitude(_trans.position - _bullet.GunPoint.position);
            float distanceRatio = sqrDis / Mathf.Pow(_bullet.MaxDistance, 2f);
            // For example, _finalPercentage 0.4 at half of MaxDistance gives a ratio of 0.25 and a
            // modifier of 0.85, and gives 0.4 at MaxDistance.
            float modifier = 1f - (1f - _finalPercentage) * distanceRatio;
            return modifier;
        }
    }
}
