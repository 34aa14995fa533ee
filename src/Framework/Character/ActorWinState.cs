/*
 * Puts the actor into a victory pose. On entry it freezes the actor, makes it untouchable and
 * fires a victory sound event. It loops the win animation every frame and gives control back on
 * exit.
 */
using DarkTonic.MasterAudio;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class ActorWinState : State<Actor>
    {
        [SerializeField]
        private string _animation;

        public void PlaySoundWin()
        {
            MasterAudio.FireCustomEvent("HeroVictory1", transform, true);
        }

        public override void Enter()
        {
            base.Enter();

            // Transitions stay locked until Exit clears the flag.
            machine.LockStateTransitions = true;
            machine.MovementEngine.IsMoving = false;
            machine.MovementEngine.BlockMovement = true;

            machine.SetActiveHealthBar(false);
            // Clears any speed scale left by a run animation, which AnimationEngine takes from the
            // scale_speed attribute.
            machine.AnimationEngine.TimeScale = 1f;
            machine.SetActiveCollider(false);

            if (machine.Health != null)
            {
                machine.Health.Invincible = true;
            }

            machine.PlayerInput.Lock = true;
            machine.SkillEngine.IsLocked = true;
            machine.SkillEngine.InterrupAllSkills();
            machine.StatusEngine.IsLocked = true;
            // Locking skills and statuses before clearing them keeps new ones from being added
            // while the pose holds.
            machine.StatusEngine.ClearAllStatus(false);

            PlaySoundWin();
        }

        public override void Execute()
        {
            base.Execute();
            machine.AnimationEngine.EnsureSetAnimation(_animation, true);
        }

        /// <summary>
        /// Exit undoes the Enter locks, but only unblocks movement without restarting it. It does
        /// not restore the time scale or the cleared statuses.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            machine.LockStateTransitions = false;
            machine.SetActiveHealthBar(true);
            machine.SetActiveCollider(true);

            if (machine.Health != null)
            {
                machine.Health.Invincible = false;
            }

            machine.PlayerInput.Lock = false;
            machine.StatusEngine.IsLocked = false;
            machine.SkillEngine.IsLocked = false;
            machine.MovementEngine.BlockMovement = false;
        }
    }
}
