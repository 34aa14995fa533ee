/*
 * Moves the status to a world position above the carrying actor, raised by the actor's Height plus
 * a serialized offset.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class StatusOnHead : BaseStatusPlacement
    {
        [SerializeField]
        private Vector3 _offset;

        public override void Place()
        {
            Actor a = GetComponentInParent<Actor>();
            if(a != null)
            {
                Vector3 p = a.CachedTransform.position;
                p.y += a.Height;
                // For example, an actor at y 0 with Height 2 and offset (0, 0.5, 0) places the
                // status at y 2.5.
                p += _offset;

                CachedTransform.position = p;
            }
        }
    }
}
