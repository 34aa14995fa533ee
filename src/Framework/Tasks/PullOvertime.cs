/*
 * Every _period seconds, finds enemies within _radius of the caster and moves each toward
 * _pullPoint at _pullSpeed. Enemies tagged Boss are skipped, as are those outside the angle window
 * measured from the caster's facing. The list is rebuilt at each pulse and cleared at End.
 */
using Framework.Character;
using TelraNor.Inspector;
using TelraNor.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Tasks
{
	public class PullOvertime : SkillTask
	{
		[SerializeField]
		[Range(0f, 10f)]
		private float _period;

		[SerializeField]
		[Range(0f, 1000f)]
		private float _pullSpeed = 100f;

		[SerializeField]
		private Transform _pullPoint;

		[SerializeField]
		private float _radius;

		[SerializeField]
		private int _targetNumber = 10;

		[SerializeField]
		[Header("Angle from -180 to 180 degrees")]
		private float _angleMin;

		[SerializeField]
		private float _angleMax;

		private Collider2D[] _targets;

		private Spine.EventData _eventData;

		private List<Actor> _pullActors;

		private bool _pull;

		private float _timer;

		public override void UnityAwake()
		{
			base.UnityAwake();
			// _targetNumber caps how many colliders one query can return.
			_targets = new Collider2D[_targetNumber];
			_pullActors = new List<Actor>(_targetNumber);
		}

		public override void End()
		{
			base.End();
			_pullActors.Clear();
		}

		public override void Run()
		{
			base.Run();
			_timer += Time.deltaTime;
			// Pulses come one period apart; with a period of 0, every frame pulls.
			if (_timer >= _period)
			{
				_timer = 0f;
				QueryTargets();
				foreach (Actor pullActor in _pullActors)
				{
					pullActor.MovementEngine.MoveTo(_pullPoint.position, _pullSpeed);
				}
			}
		}

		private void QueryTargets()
		{
			_pullActors.Clear();
			int count = Physics2D.OverlapCircleNonAlloc(base.Caster.CachedTransform.position, _radius, _targets, base.Caster.EnemyLayerMask);
			if (count <= 0)
			{
				return;
			}
			Collider2D[] targets = _targets;
			for (int i = 0; i < count; i++)
			{
				Collider2D collider2D = targets[i];
				if (!(collider2D != null))
				{
					continue;
				}
				Actor component = collider2D.GetComponent<Actor>();
				if (!(component != null) || component.CompareTag("Boss"))
				{
					continue;
				}
				// Vector3.Angle is unsigned, from 0 to 180 degrees off the facing vector; an enemy
				// straight ahead gives 0 and one straight behind gives 180.
				float num = Vector3.Angle(base.Caster.MovementEngine.DirectionSign * base.Caster.CachedTransform.right, component.CachedTransform.position - base.Caster.CachedTransform.position);
				if (_angleMin <= num && num <= _angleMax)
				{
					_pullActors.Add(component);
				}
			}
		}
	}
}
