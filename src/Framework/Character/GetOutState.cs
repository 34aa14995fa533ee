/*
 * State that walks the actor off the nearer side of its movement bound and kills it on arrival.
 * Enter locks and clears skills and statuses and turns off the bound so that a point outside it
 * can be reached, and Exit lifts those locks again.
 */
using UnityEngine;
using TelraNor.StateMachine;
using Framework.PathFinding;

namespace Framework.Character
{
	public class GetOutState : State <Actor>
	{
		private Vector3 _destination = Vector3.zero;

		public override void Enter()
		{
			base.Enter();
			machine.SkillEngine.IsLocked = true;
			machine.SkillEngine.InterrupAllSkills();
			machine.StatusEngine.IsLocked = true;
			machine.StatusEngine.ClearAllStatus(false);
			machine.MovementEngine.UsingMovementBound = false;
			_destination = machine.CachedTransform.position;
			float low = machine.MovementEngine.MovementBound.XLow;
			float high = machine.MovementEngine.MovementBound.XHigh;
			float totalWidth = Mathf.Abs(high - low);
			float fromLowWidth = Mathf.Abs(machine.CachedTransform.position.x - low);
			// For example, with a bound of 0..10 an actor at x 6 gives fromLowWidth 6 ≥ 5, so it
			// heads to x 13; an actor at x 4 heads to x -3.
			if (fromLowWidth >= Mathf.Abs(totalWidth / 2)) _destination.x = high + 3;
			else _destination.x = low - 3;
		}

		public override void Execute()
		{
			base.Execute();
			machine.AnimationEngine.ChangeAnimation("run", true);
			machine.MovementEngine.MoveTo(_destination);
			if (ExtensionVector3.Compare(machine.CachedTransform.position, _destination, 0.0001d)) machine.Health.CurrentHealth = 0;
		}

		public override void Exit()
		{
			base.Exit();
			machine.SkillEngine.IsLocked = false;
			machine.StatusEngine.IsLocked = false;
			machine.MovementEngine.UsingMovementBound = true;
		}
	}
}
