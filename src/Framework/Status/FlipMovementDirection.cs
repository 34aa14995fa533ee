/*
 * Inverts the joystick direction of the parent Actor while running, only when its PlayerInput is
 * active. Execute sets the scalar to -1 every frame, and End sets it back to 1.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Status
{
    public class FlipMovementDirection : BaseStatus
    {
        private Actor _actor;
        
        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();            
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null && _actor.PlayerInput.Active)
            {
                _actor.PlayerInput.JoystickDirectionScalar = -1;
            }
        }

        protected override void End()
        {
            base.End();
            if (_actor != null && _actor.PlayerInput.Active)
            {
                _actor.PlayerInput.JoystickDirectionScalar = 1;
            }
        }
    }
}
