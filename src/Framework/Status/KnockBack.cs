/*
 * Pushes the carrying actor backwards when the status starts, using a linear tween that lasts the
 * status Duration.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class KnockBack : BaseStatus
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _distance;

        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // Subtracting the facing vector moves the actor away from where it faces. For
                // example, facing (1,0,0) with _distance 2 from x = 5 ends at x = 3.
                Vector3 destination = _actor.CachedTransform.position - _actor.MovementEngine.FacingDirection * _distance;
                _actor.MovementEngine.ForceMoveTweening(destination, Duration, null, true, false, LeanTweenType.linear);
            }
        }
    }
}
