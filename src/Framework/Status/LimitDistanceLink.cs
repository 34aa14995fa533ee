/*
 * Shows a chain effect from the actor that applied the status to the actor carrying it, and stops
 * the status when either actor's health reaches zero. Awake finds the chains among this object's
 * children, and StartStatus connects them.
 */
using UnityEngine;

namespace Framework.Status
{
	using TelraNor.EventSystem;
	using Framework.Character;

	public class LimitDistanceLink : BaseStatus
	{
		[SerializeField]
		private float _maxDistance;

		private Actor _target;
		private Actor _owner;
		private Chains _chains;
		private float _timer;
		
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

			_chains = GetComponentInChildren<Chains>();
		}

		public override void StartStatus()
		{
			base.StartStatus();
			_timer = 0f;

			_target = GetComponentInParent<Actor>();
			_owner = SourceGameObject.GetComponentInParent<Actor>();

			if (_target != null && _owner != null && _chains != null)
			{		

				// Each actor's transform must have at least one child, because Unity's GetChild
				// throws when the index is out of range.
				_chains.Connect(_owner.CachedTransform.GetChild(0), _target.CachedTransform.GetChild(0));
			}
		}

		protected override void End()
		{
			base.End();
			
		}

		public override void Execute()
		{
			base.Execute();
		}

		private void OnHealthZero(int id)
		{
			// Messages carry GameObject instance ids, so both linked actors are checked against
			// the id.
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
