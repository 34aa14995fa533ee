/*
 * The state that does nothing: a machine in it runs no state logic, so other code (the player's
 * joystick, a skill) drives the actor. Every machine holds one, added beside it on Awake.
 */
namespace TelraNor.StateMachine
{
    public class EmptyState : State
    {
    }
}
