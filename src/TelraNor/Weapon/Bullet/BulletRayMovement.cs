/*
 * Movement whose coroutine waits one frame and ends, so the bullet is never moved.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BulletRayMovement : BaseBulletMovement
    {
        protected override IEnumerator<float> _MovementMethod() {
            yield return 0f;
        }
    }
}
