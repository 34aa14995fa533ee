/*
 * Applies a status made from a prefab to each matching collider that stays in the owner's trigger
 * and is inside its collider shape, one status per collider for as long as it stays. Enter resets
 * the tracking and picks the layer mask. Leaving the trigger, or exiting the state, stops those
 * statuses. The dictionary keyed by collider instance ID is the shared state that keeps each
 * collider to a single status.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Status;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UtilityAI;
using UnityEngine;

namespace Framework.Character
{
	public class StatusSurfaceIdleState : State<Actor>
	{
		[SerializeField]
		private GameObject _statusPrefab;

		[SerializeField]
		private bool _usingCustomMask;

		[SerializeField]
		private LayerMask _targetMask;

		[SerializeField]
		private string _idleAnimation;

		private LayerMask _mask;
		private float _timer;

		private Dictionary<int, BaseStatus> _statusDict;

		public StatusSurfaceIdleState ()
		{
		}

		public float Duration { get; set; }

		public GameObject StatusPrefab { get { return _statusPrefab; } }

		public bool UsingCustomMask { get { return _usingCustomMask; } set { _usingCustomMask = value; } }
		public LayerMask CustomMask { get { return _targetMask; } set { _targetMask = value; } }

		protected override void Awake 	()
		{
			base.Awake ();
			_statusDict = new Dictionary<int, BaseStatus> ();
		}

		public override void Enter()
		{
			base.Enter ();
			gameObject.layer = Constants.LAYER_LOS;
			_statusDict.Clear ();
			// The custom mask wins when enabled; otherwise the machine's enemy mask is used. It is
			// read once per Enter, so a changed setting applies only from the next Enter.
			_mask = _usingCustomMask ? _targetMask : machine.EnemyLayerMask;

			if (_idleAnimation.IsNotEmpty ()) {
				machine.AnimationEngine.ChangeAnimation (_idleAnimation, true);
			}
		}

		public override void Exit()
		{
			base.Exit ();
			var enumerator = _statusDict.Values.GetEnumerator ();
			while (enumerator.MoveNext ()) {
				var status = enumerator.Current;
				status.Stop ();
			}
			_statusDict.Clear ();
		}

		public override void TriggerStayEvent2D(Collider2D other)
		{
			base.TriggerStayEvent2D (other);

			if (!_mask.Contains (other.gameObject)) {
				return;
			}

			// Stay fires on every physics step while overlapping, so this check stops the status
			// from being added again.
			if (_statusDict.ContainsKey (other.GetInstanceID ())) {
				return;
			}

			if (!machine.IsInsideCollider(other.transform.position)) {
				return;
			}

			var statusEngine = other.GetComponent<StatusEngine> ();
			if (statusEngine != null) {
				var status = statusEngine.AddStatus (gameObject, gameObject.GetInstanceID (), _statusPrefab, false);
				if (status != null) {
					// Ignoring duration keeps the status running until Stop is called on trigger
					// exit or state exit.
					status.IgnoreDuration = true;
					_statusDict.Add (other.GetInstanceID (), status);
				}
			}
		}

		public override void TriggerExitEvent2D(Collider2D other)
		{
			base.TriggerExitEvent2D (other);

			if (!_mask.Contains (other.gameObject)) {
				return;
			}

			var id = other.GetInstanceID ();
			if (_statusDict.ContainsKey (id)) {
				var status = _statusDict [id];
				status.Stop ();
				_statusDict.Remove (id);
			}
		}
	}
}
