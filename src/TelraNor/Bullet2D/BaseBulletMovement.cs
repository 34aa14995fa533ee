/*
 * Base for 2D bullet movers, offering empty virtual start and reset hooks that subclasses
 * override.
 */
using UnityEngine;

namespace TelraNor.Bullet2D
{
	public class BaseBulletMovement : MonoBehaviour
	{
        public virtual void StartMovement() {

        }

        public virtual void Reset() {

        }
    }
}
