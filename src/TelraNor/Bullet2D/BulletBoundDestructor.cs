/*
 * Returns the object to the pool once its height leaves a vertical band, when that check is turned
 * on.
 */
using TelraNor.Pooling;
using TelraNor.Inspector;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class BulletBoundDestructor : MonoBehaviour
    {
        [SerializeField]
        private bool _usingBoundY;
        
        [SerializeField, HideConditional("_usingBoundY", true)]
        private Vector2 _boundY;

        private Transform _trans;

        private void Awake()
        {
            _trans = this.transform;
        }

        private void Update()
        {
            // _boundY.x is the lower limit and _boundY.y the upper limit, and both are inclusive:
            // with (-5, 5), a bullet at y = 5 is despawned.
            if (_usingBoundY && (_trans.position.y >= _boundY.y || _trans.position.y <= _boundY.x))
            {
                PoolFactory.Despawn(this.gameObject);
            }
        }
    }
}
