/*
 * A circular area backed by a circle collider; its escape direction points from the transform's
 * position out through the query point.
 */
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class CircleArea : BaseArea
    {
        private CircleCollider2D _collider;

        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<CircleCollider2D>();
        }

        public override Vector3 ClosestGetOutDirection(Vector3 position, Vector3 avoidPosition)
        {
            // At the exact center there is no outward direction, so it turns perpendicular to the
            // line toward avoidPosition instead.
            if (position == CachedTransform.position)
            {
                return Vector3.Normalize(Vector2.Perpendicular(avoidPosition - position));
            }

            return Vector3.Normalize(position - CachedTransform.position);
        }

        public override bool Contains(Vector3 position)
        {
            return _collider.OverlapPoint(position);
        }
    }
}
