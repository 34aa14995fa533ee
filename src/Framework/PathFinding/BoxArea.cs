/*
 * A rectangular area backed by a box collider. The point test is the collider's overlap test, and
 * the escape direction leads straight out across the nearer long side of the box.
 */
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class BoxArea : BaseArea
    {
        private BoxCollider2D _collider;

        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<BoxCollider2D>();
        }

        public override Vector3 ClosestGetOutDirection(Vector3 position, Vector3 avoidPosition)
        {
            // These are edge offsets in the collider's local space; TransformPoint then applies
            // the transform's position, rotation and scale.
            float topOffset = _collider.offset.y + _collider.size.y / 2f;
            float botOffset = _collider.offset.y - _collider.size.y / 2f;
            float leftOffset = _collider.offset.x - _collider.size.x / 2f;
            float rightOffset = _collider.offset.x + _collider.size.x / 2f;

            var topLeftVertex = transform.TransformPoint(new Vector3(leftOffset, topOffset, 0));
            var topRightVertex = transform.TransformPoint(new Vector3(rightOffset, topOffset, 0));
            var botLeftVertex = transform.TransformPoint(new Vector3(leftOffset, botOffset, 0));
            var botRightVertex = transform.TransformPoint(new Vector3(rightOffset, botOffset, 0));

            float midWidth = (topRightVertex.x + topLeftVertex.x) / 2f;
            float midHeight = (topRightVertex.y + botRightVertex.y) / 2f;
            Vector3 outDir = position;
            // Boxes at least as wide as they are tall send the point up or down to the nearer
            // horizontal edge, and taller boxes send it sideways. Example: a 4 by 2 box at the
            // origin with no rotation sends (1,0.5) to (1,1), giving direction (0,1).
            if (_collider.size.x >= _collider.size.y)
            {
                outDir.y = (position.y >= midHeight) ? topRightVertex.y : botRightVertex.y;
            }
            else
            {
                outDir.x = position.x >= midWidth ? topRightVertex.x : topLeftVertex.x;
            }

            return Vector3.Normalize(outDir - position);
        }

        public override bool Contains(Vector3 position)
        {
            return _collider.OverlapPoint(position);
        }
    }
}
