/*
 * Aims once at the target's position when the coroutine first starts, then flies straight. A
 * resumed coroutine does not aim again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BulletStraightPositionMovement : BaseBulletMovement
    {
        protected override IEnumerator<float> _MovementMethod() {
            Transform trans = transform;
            // Target must be non-null when the coroutine starts.
            trans.LookAt(Target.position);

            while (true) {
                if (trans != null) {
                    trans.Translate(trans.forward * Speed * Time.deltaTime, Space.World);
                }

                yield return 0f;
            }
        }
    }
}
