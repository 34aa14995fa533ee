/*
 * Pooled trap that catches one enemy standing level with it. OnEnable resets it. On the first
 * enemy within _diffY vertically, OnTriggerStay2D snaps that actor onto the trap, adds the status
 * object under this trap's instance id, and deals damage if a dealer is set. An untriggered trap
 * despawns once _duration has passed and its end animation completes. A triggered one plays its
 * trigger animation, idles, and despawns after its status is gone from the target.
 */
namespace Framework.Character
{
	using UnityEngine;
	using Framework.Damage;
	using Framework.Status;
	using Spine.Unity;
	
	public class Trap : MonoBehaviour 
	{
		[SerializeField] protected LayerMask _enemyMask;
		[SerializeField] private string _startingAnimation = "start";
		[SerializeField] private string _triggerAnimation = "attack";
		[SerializeField] private string _idleAnimation = "idle";
		[SerializeField] private string _endAnimation = "die";
		/// <summary>
		/// Used both as the untriggered lifetime and as the status duration set in Awake.
		/// </summary>
		[SerializeField] private float _duration;
		[SerializeField] private DamageDealer _damageDealer;
		[SerializeField] private GameObject _status;
		/// <summary>
		/// Largest vertical gap allowed: a trap at y 1.0 catches an actor at y 1.15 (gap 0.15) but
		/// not one at y 1.25.
		/// </summary>
		[SerializeField] private float _diffY = 0.2f;

		public LayerMask EnemyMask
		{
			get{ return _enemyMask; }
			set{ _enemyMask = value; }
		}
		public GameObject StatusPrefab{ get{ return _status; } }

		Transform _trans;
		SkeletonAnimation _skeleton;

		bool _trigger;
		float _timer;
		Actor _target;
		bool _doneAnimationTrigger;
		void Awake ()
		{
			_trans = transform;
			_skeleton = GetComponentInChildren<SkeletonAnimation> ();
			
			// Writes _duration into the BaseStatus of the referenced status object, so it is set
			// before any catch.
			if(_status != null)
				_status.GetComponent<BaseStatus>().Duration = _duration;
		}
		void OnEnable () 
		{
			// Clears per-use state so a trap enabled again, such as from the pool, starts
			// untriggered.
			_target = null;	
			_timer = 0f;
			
			_trigger = false;
			_doneAnimationTrigger = false;

			if(_startingAnimation.IsNotEmpty())
				_skeleton.ChangeAnimation(_startingAnimation, true);
		}
		void OnTriggerStay2D (Collider2D collider)
		{
			// After the first catch, every later contact is ignored until the next OnEnable.
			if(_trigger || !_enemyMask.Contains(collider.gameObject))
				return;

			Actor e = collider.GetComponent<Actor>();
			if(e != null)
			{
				// No trap triggers without a status object, even if it has a damage dealer.
				if(_status != null && Mathf.Abs(e.CachedTransform.position.y - transform.position.y) <= _diffY)
				{
					_target = e;
					_trigger = true;

					Vector3 tp = _trans.position;
					
					// The target lands 0.1 above the trap's position.
					tp.y += 0.1f;
					_target.MovementEngine.Teleport(tp);
					
					// The instance id tags the status so Update can tell when this trap's status
					// has ended.
					_target.StatusEngine.AddStatus(gameObject, GetInstanceID(), _status);
					
					if(_damageDealer != null)
						_damageDealer.DealDamage(null, _target, GetInstanceID());
				}
			}
		}
		void Update () 
		{
			if(!_trigger)
			{
				_timer += Time.deltaTime;
				// Because of && short-circuiting, completion is checked only when
				// EnsureSetAnimation returns true.
				if(_timer >= _duration && _skeleton.EnsureSetAnimation(_endAnimation, false) && _skeleton.IsCurrentAnimationComplete())
					PoolFactory.Despawn(gameObject);
			}
			else if(_target != null)
			{
				if(!_doneAnimationTrigger)
				{
					if(_skeleton.EnsureSetAnimation(_triggerAnimation, false) && _skeleton.IsCurrentAnimationComplete())
					{
						_skeleton.ChangeAnimation(_idleAnimation, true);
						_doneAnimationTrigger = true;
					}
				}
				else if(!_target.StatusEngine.HasStatus(GetInstanceID()))
				{
					if(_skeleton.EnsureSetAnimation(_endAnimation, false) && _skeleton.IsCurrentAnimationComplete())
						PoolFactory.Despawn(gameObject);
				}
			}
		}
	}
}
