/*
 * Bleeding visuals: on start, the child particle system moves to the parent Actor's center, and
 * its shape radius becomes half the actor's width to cover the body. For example, width 2 gives
 * radius 1.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class Bleeding : BaseStatus
    {
        private ParticleSystem _particleSystem;

        private Actor _actor;


        protected override void Awake()
        {
            base.Awake();

            _particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null && _particleSystem != null)
            {
                _particleSystem.transform.position = _actor.CenterPosition;
                // The shape module is a handle to the particle system, so setting radius on this
                // local copy changes the system.
                var shape = _particleSystem.shape;
                shape.radius = _actor.Width / 2;
            }
        }
    }
}
