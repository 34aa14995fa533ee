using UnityEngine;

namespace Obreria
{
    /// <summary>
    /// A pin on a prize wheel: when it passes the pointer's collider, the wheel plays its tick.
    /// </summary>
    public class DotForSound : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            SpriteRenderer sp = GetComponent<SpriteRenderer>();
            SpineWheelEvent wheelEvent = GetComponentInParent<SpineWheelEvent>();
            if (wheelEvent != null)
            {
                wheelEvent.HitStart(sp);
                return;
            }
            LuckyCircle wheel = GetComponentInParent<LuckyCircle>();
            if (wheel == null)
            {
                wheel = LuckyCircle.Instance;
            }
            if (wheel != null)
            {
                wheel.HitStart(sp);
            }
        }
    }
}
