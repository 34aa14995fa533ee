/*
 * Runs as a state of a summoned totem. Every healing period it heals visible allies and can also
 * damage visible enemies. Awake finds the Minion component, and Initialize stores the master's max
 * health. Execute then heals each ally by the healing fraction of that stored value, announcing
 * each heal through the "hchange" and "pibh" messages.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
	public class LittleDoctorTotemHealing: State<Actor>
	{
		[SerializeField]
		[Range(0f,1f)]
		private float _healingPercentage;

		[SerializeField, Range(0f, 10f)]
		private float _healingPeriod = 1f;

		[SerializeField]
		private string _animation;

		[SerializeField]
		private Framework.Damage.DamageDealer _damageDealer;
		private float _timer;
		private Minion _minion;

		/// <summary>
		/// This is snapshotted once in Initialize and stays 0 if the minion or its master is
		/// missing, which makes every heal 0.
		/// </summary>
		private float _maxMasterHealth;

		public float HealingPercentage
		{
			get { return _healingPercentage; }
			set { _healingPercentage = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			_minion = GetComponent<Minion>();
		}

		public override void Initialize()
		{
			base.Initialize();
			if (_minion != null && _minion.Master != null)
			{
				_maxMasterHealth = _minion.Master.Health.MaxHealth;
			}
		}

		public override void Enter()
		{
			base.Enter();
			_timer = 0f;
			if (_animation.IsNotEmpty())
			{
				machine.AnimationEngine.ChangeAnimation(_animation, true);
			}
		}

		/// <summary>
		/// The timer resets to 0 rather than subtracting the period, so any overshoot past the
		/// period is dropped. With a fraction of 0.02 and a master max health of 1000, each ally in
		/// sight and in line of sight receives 20.
		/// </summary>
		public override void Execute()
		{
			base.Execute();
			_timer += Time.deltaTime;
			if (_timer >= _healingPeriod)
			{
				_timer = 0f;
				foreach (Actor target in machine.TargetFinder.InSightAllies)
				{
					if (target != null && machine.IsInsideLOS(target.CachedTransform.position))
					{
						float healingAmount = _healingPercentage * _maxMasterHealth;
						TelraNor.EventSystem.Messenger.Broadcast("hchange", target.gameObject.GetInstanceID(), healingAmount);
						TelraNor.EventSystem.Messenger.Broadcast("pibh", healingAmount);
					}
				}

				// Enemy damage is optional. It uses the master as the damage source, so the minion
				// must have a master when a damage dealer is set.
				if (_damageDealer != null)
				{
					foreach (Actor target in machine.TargetFinder.InSightEnemy)
					{
						if (target != null && machine.IsInsideLOS(target.CachedTransform.position))
							_damageDealer.DealDamage(_minion.Master, target, 0);
					}
				}
			}
		}
	}
}
