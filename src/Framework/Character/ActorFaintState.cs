/*
 * Knocks the actor out: Enter fires the enter event and applies the configured invincibility. It
 * also hides line of sight, freezes movement, and locks and resets all skills. It then optionally
 * revives the actor at full health and starts the task runner, which drives whatever happens while
 * fainted. Exit reverses these locks, forces invincibility off whatever _invincible was, and stops
 * the runner.
 */
using TelraNor.StateMachine;
using TelraNor.TaskManagement;
using UnityEngine.Events;
using UnityEngine;

namespace Framework.Character {
    public class ActorFaintState : State<Actor> {
        [SerializeField]
        private bool _invincible;

        [SerializeField]
        private TaskRunner _taskRunner;

        [SerializeField]
        private UnityEvent _onEnter;

        [SerializeField]
        private UnityEvent _onExit;

        [SerializeField]
        private bool _resetHealth = true;

        public override void Enter() {
            base.Enter();
            if(_onEnter != null) {
                _onEnter.Invoke();
            }
            machine.Health.Invincible = _invincible;
            machine.SetActiveLOS(false);
            machine.MovementEngine.BlockMovement = true;
            machine.MovementEngine.IsMoving = false;
            machine.SkillEngine.IsLocked = true;
            machine.SkillEngine.ResetAllSkills();

            // With _resetHealth the Die flag is cleared and health refilled on entry, so the actor
            // comes out of the faint fully healed.
            if(_resetHealth) {
                machine.Die = false;
                machine.Health.CurrentHealth = machine.Health.MaxHealth;
            }
            
            // The task runner must be assigned, because Enter calls it without a null test while
            // Exit checks first.
            _taskRunner.RunTask();
        }

        public override void Exit() {
            base.Exit();

            if(_onExit != null) {
                _onExit.Invoke();
            }
            machine.SetActiveLOS(true);
            machine.MovementEngine.BlockMovement = false;
            machine.SkillEngine.IsLocked = false;
            machine.Health.Invincible = false;

            if(_taskRunner != null) {
                _taskRunner.StopTask();
            }
        }
    }
}
