/*
 * Relays a bullet's hit and max-distance events as "bhit" and "bend" messages. Each message
 * carries the owner's game object, or null without an owner, and the bullet's position;
 * ActorRangeComboState filters these messages by owner.
 */
using TelraNor.EventSystem;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class BulletReportOwner : MonoBehaviour
    {
        private Bullet2D _bullet;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
        }

        public void OnHitTarget()
        {
            Messenger.Broadcast("bhit", _bullet.Owner != null ? _bullet.Owner.gameObject : null, _bullet.CachedTransform.position);
        }

        public void OnDestroyOnMaxDistance()
        {
            Messenger.Broadcast("bend", _bullet.Owner != null ? _bullet.Owner.gameObject : null, _bullet.CachedTransform.position);
        }
    }
}
