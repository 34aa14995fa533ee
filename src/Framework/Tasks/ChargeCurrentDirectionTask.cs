/*
 * Charges the caster along the movement direction it had at Begin. It stops at the movement bound,
 * or once the straight-line distance from the start reaches _distance (squared, so 5 becomes 25),
 * or when MoveDirection reports no movement.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Character;

namespace Framework.Tasks
{
	public class ChargeCurrentDirectionTask : SkillTask
	{
		[SerializeField]
		[Range(0f, 10000f)]
		private float _speed;
		[SerializeField]
		[Range(0f, 20f)]
		private float _distance;

		private Vector3 _chargeDir;
		private Vector3 _startPos;

		public override void Begin()
		{
			base.Begin();

			_startPos = Caster.CachedTransform.position;
			_chargeDir = Caster.MovementEngine.CurrentDirection;
		}

		public override void Run()
		{
			base.Run();

			bool isMoved = Caster.MovementEngine.MoveDirection(_chargeDir, _speed);
			float sqrDist = Vector3.SqrMagnitude(Caster.CachedTransform.position - _startPos);

			if (Caster.MovementEngine.ReachBound || sqrDist >= _distance * _distance || !isMoved)
			{
				IsCompleted = true;
			}
		}
	}
}
