/*
 * Adds no behavior beyond the base StartMovement.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveToTargetPosition : BaseBulletMovement
    {
        public override void StartMovement()
        {
            base.StartMovement();
        }
    }
}
