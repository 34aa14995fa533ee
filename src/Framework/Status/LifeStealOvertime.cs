/*
 * While the status runs, heals the actor that applied it once per second and shows a chain effect
 * between that actor and the carrier. StartStatus finds the target, which is the actor carrying
 * the status, and the owner, which is the actor on SourceGameObject. It also fixes the heal amount
 * per tick and connects the chains. Execute stops the status when the two actors are too far apart
 * and broadcasts "hchange" for the owner each second. End disconnects the chains and clears both
 * actors. An "hzero" message for either actor also stops the status.
 */
using UnityEngine;

namespace Framework.Status
{
    using TelraNor.EventSystem;
    using Framework.Character;
	using Framework.Damage;
	using TelraNor.Util;
    using UnityEngine.UI;
    using Framework;

	public class LifeStealOvertime : BaseStatus
	{
		[SerializeField]
		private GameObject _linkEffect;

		[SerializeField]
		[Range(0, 1f)]
		private float _lifeStealPercentagePerSec;

		[SerializeField]
		private float _lifeStealPerSec;

		[SerializeField]
		[Range(0f, 20f)]
		private float _maxDistance;

		private Actor _target;
		private Actor _owner;
		private Chains _chains;
		private float _timer;
		private float _stealHP;

		protected override void OnEnable()
		{
			base.OnEnable();

			Messenger.AddListener<int>("hzero", OnHealthZero);
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

		protected override void Awake()
		{
			base.Awake();

			if (_linkEffect != null)
			{
				// The chain component is looked up once, on the serialized link effect; with no
				// effect, StartStatus skips connecting.
				_chains = _linkEffect.GetComponent<Chains>();
			}
		}

		public override void StartStatus()
		{
			base.StartStatus();
			_timer = 0f;

			_target = GetComponentInParent<Actor>();
            _owner = SourceGameObject.GetComponentInParent<Actor>();
            // The heal per tick is a share of the owner's max health plus a flat amount. For
            // example, 1000 max health with 0.02 and 5 gives 25. With no owner the amount is 0.
            _stealHP = _owner != null ? _owner.Health.MaxHealth * _lifeStealPercentagePerSec + _lifeStealPerSec : 0f;

            if (_target != null && _owner != null && _chains != null)
			{		

				_chains.Connect(_owner.CenterTransform, _target.CenterTransform);
			}
		}

		protected override void End()
		{
			base.End();

			if (_chains != null)
			{
				_chains.Disconnect();
			}

			_owner = null;
			_target = null;
		}

		public override void Execute()
		{
			base.Execute();
			_timer += Time.deltaTime;

			if (_target != null && _owner != null)
			{
				float dsq = Vector3.SqrMagnitude(_owner.CachedTransform.position - _target.CachedTransform.position);

				// Squared distances are compared to avoid a square root. With _maxDistance 0, any
				// pair of positions stops the link on the first tick.
				if (dsq >= _maxDistance * _maxDistance)
				{
					Stop();
				}
			}

			// Setting the timer back to zero drops any frame time past one second, so each tick
			// comes at least a full second after the previous one.
			if (_timer >= 1f && _owner != null)
			{
				_timer = 0f;
				Messenger.Broadcast("hchange", _owner.gameObject.GetInstanceID(), _stealHP);
			}
		}

		private void OnHealthZero(int id)
		{
			// "hzero" carries GameObject instance ids. The death of either linked actor ends the
			// status.
			if (_target != null && _target.gameObject.GetInstanceID() == id)
			{
				Stop();
			}

			if (_owner != null && _owner.gameObject.GetInstanceID() == id)
			{
				Stop();
			}
		}
	}
}
