/*
 * Moves the bullet at constant speed to a point fixed when movement starts, either the Target's
 * position at that moment or TargetPosition, while keeping its own z. Reaching the point raises
 * _onReachDestination. On a later update the position still matches, so this sets the bullet's
 * MaxDistance to 0, and Bullet2D's distance check then ends the flight.
 */
using TelraNor.Util;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class FixedTargetMovement : BaseBulletMovement
    {
        private Bullet2D _bullet;
        private Transform _trans;
        
        [SerializeField]
        private float _speed = 10f;

        private Vector3 _dest;
        
        [SerializeField]
        private UnityEvent _onReachDestination;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = this.transform;
        }

        public override void StartMovement()
        {
            base.StartMovement();
            _dest = _bullet.Target != null ? _bullet.Target.position : _bullet.TargetPosition;
            _dest.z = _trans.position.z;
        }

        private void Update()
        {
            // Once at the destination, a MaxDistance of zero makes Bullet2D run its max-distance
            // handling: the event, the impact effect and, when enabled, despawn.
            if(ExtensionVector3.Compare(_trans.position,_dest))
            {
                _bullet.MaxDistance = 0f;
            }
            else
            {
                _trans.position = Vector3.MoveTowards(_trans.position, _dest, Time.deltaTime * _speed);
                
                if (ExtensionVector3.Compare(_trans.position,_dest))
                {
                    _onReachDestination.Invoke();
                }
            }
        }
    }
}
