/*
 * Mutable hit data sent with the hit event. Bullets reuse instances instead of allocating one per
 * hit.
 */
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BasicBulletHitInfo : IBulletHitEventInfo
    {
        public float Damage { get; set; }
        public Collider HitCollider { get; set; }
        public Vector3 HitPosition { get; set; }
        public Vector3 HitDirection { get; set; }
    }
}
