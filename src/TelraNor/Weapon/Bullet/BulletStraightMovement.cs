/*
 * Moves the bullet along its current forward direction at Speed every frame, so a rotation set
 * after launch steers its path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BulletStraightMovement : BaseBulletMovement
    {
        protected override IEnumerator<float> _MovementMethod() {
            Transform bulletTransform = transform;

            while (true) {
                bulletTransform.Translate(bulletTransform.forward * Speed * Time.deltaTime, Space.World);
                yield return 0f;
            }
        }
    }
}
