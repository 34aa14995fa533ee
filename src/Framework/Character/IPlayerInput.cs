/*
 * Control of an actor by the player: joystick and buttons, the switch between manual and
 * automatic play (Active, Toggle) and the lock that ignores input. Drawn from its implementers in
 * PlayerInput.cs: PlayerInput (the component), AutoAttack and the null object DefaultPlayerInput.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Character
{
    public interface IPlayerInput
    {
        bool Active { get; set; }

        bool Lock { get; set; }

        bool IsHoldingAttackButton { get; }

        bool IsUsingJoystick { get; set; }

        Vector2 JoystickDirection { get; set; }

        float JoystickDirectionScalar { get; set; }

        bool SemiAuto { get; set; }

        void Initialize(Actor actor, IMovementEngine[] movementEngines);

        void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2);

        void Tick();

        void Toggle();
    }
}
