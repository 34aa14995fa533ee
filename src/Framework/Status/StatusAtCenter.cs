/*
 * Places the status at the actor's center transform's local position plus an offset, and rotates
 * it each frame to match the actor's facing direction. Place stores the movement engine; until
 * Place has found an actor, Update does nothing.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class StatusAtCenter : BaseStatusPlacement
    {
        [SerializeField]
        private Vector3 _offset;

        private IMovementEngine _movementEngine;

        public override void Place()
        {
            Actor a = GetComponentInParent<Actor>();

            if(a != null)
            {
                _movementEngine = a.MovementEngine;

                Vector3 t = a.CenterTransform.localPosition;
                t += _offset;
                CachedTransform.localPosition = t;
            }
        }

        private void Update()
        {
            if(_movementEngine != null)
            {
                // The point passed to LookAt2D is one facing vector ahead of the status, cast to
                // 2D.
                CachedTransform.LookAt2D((Vector2)(CachedTransform.position + _movementEngine.FacingDirection), Vector3.up);
            }
        }
    }
}
