/*
 * Damages every actor of a chosen layer mask inside a circle, in one of three modes. With no
 * animation and no duration, it hits once in Begin and completes. With an animation, it plays that
 * animation once and hits only when the named Spine event fires, then completes when the animation
 * ends. With no animation and a duration, it hits every period until the duration elapses. Each
 * hit broadcasts messenger events, invokes _onHit and spawns an impact effect.
 */
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using TelraNor.Bullet2D;
using UnityEngine;
using UnityEngine.Events;
using Framework.Character;
using Framework.Damage;

namespace Framework.Tasks
{
	public class AreaDamageTask : SkillTask
	{
		[SerializeField]
		private GameObject _hitEffect;
		[SerializeField]
		private GameObject _lastHitEffect;
		[SerializeField]
		private bool _targetAllies;
		[SerializeField]
		[HideConditional("_targetAllies", false)]
		private LayerMask _enemyMask;
		[SerializeField]
		private DamageDealer _damageDealer;
		[SerializeField]
		private Transform _center;
		[SerializeField] 
		[Range(0f, 30f)]
		private float _radius;
		[SerializeField]
		private string _animationName;
		[SerializeField]
		private string _eventName;
		[SerializeField]
		[Range(0f, 10f)] [Header("Become overtime damage if period > 0")]
		private float _duration;
		[SerializeField]
		[Range(0f, 10f)]
		private float _period;
		[SerializeField]
		private bool _usingMaskOfBullet;
		[SerializeField]
		[HideConditional("_usingMaskOfBullet", true)]
		private Bullet2D _bullet;
		[SerializeField]
		private UnityEvent _onHit;
		/// <summary>
		/// Sizes the overlap buffer in UnityAwake; setting TargetNumber later does not resize it.
		/// </summary>
		[SerializeField]
		private int _targetNumber = 10;

		private Spine.EventData _attackEventData;
		/// <summary>
		/// Shared query buffer; colliders beyond its length are not reported.
		/// </summary>
		private Collider2D[] _targets;
		private float _periodTimer;
		private float _durationTimer;

		public delegate void DealDamage(Actor target);
		public event DealDamage OnDealDamage;

		public LayerMask EnemyMask { get { return _enemyMask; } set { _enemyMask = value; } }
		public int TargetNumber { get { return _targetNumber; } set { _targetNumber = value; } }

		public override void UnityAwake()
		{
			base.UnityAwake();

			_targets = new Collider2D[_targetNumber];
			if (_damageDealer == null)
			{
				_damageDealer = GetComponent<DamageDealer>();
			}
		}

		public override void UnityStart()
		{
			base.UnityStart();

			if (_eventName.IsNotEmpty())
			{
				_attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
				if (_attackEventData != null)
				{
					Caster.AnimationEngine.SubcribeEvent(OnAttack);
				}
			}
		}

		public override void Begin()
		{
			base.Begin();

			if (Caster != null)
			{
				if (_targetAllies)
				{
					// Allies mode targets only the caster's own layer.
					_enemyMask = LayerMask.GetMask(LayerMask.LayerToName(Caster.gameObject.layer));
				}
				else
				{
					_enemyMask = Caster.EnemyLayerMask;
				}
			}
			else
			{
				// Without a caster, the bullet's mask is used only when flagged; otherwise the
				// serialized mask stays.
				if (_usingMaskOfBullet)
				{
					_enemyMask = _bullet.EnemyLayer;
				}
			}


			_periodTimer = 0f;
			_durationTimer = 0f;

			if (!_animationName.IsNotEmpty() && _duration == 0f)
			{
				Damage();
				IsCompleted = true;
			}
		}

		public override void Run()
		{
			base.Run();
			if (_animationName.IsNotEmpty())
			{
				// In animation mode, damage comes only from OnAttack; this branch only detects the
				// end of the animation.
				if (Caster.AnimationEngine.EnsureSetAnimation(_animationName, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
				{
					IsCompleted = true;
				}
			}
			else if (_duration > 0f)
			{
				_periodTimer += Time.deltaTime;
				_durationTimer += Time.deltaTime;

				// Damage runs before the completion check, so period 0.5 with duration 2 gives
				// four hits when frames land exactly. Period 0 hits every frame.
				if (_periodTimer >= _period)
				{
					_periodTimer = 0f;
					Damage();
				}

				if (_durationTimer >= _duration)
				{
					_durationTimer = 0f;
					IsCompleted = true;
				}
			}
		}

		private void Damage()
		{
			// Clears entries left from the previous query, since the loop below walks the whole
			// array rather than just numberTarget entries.
			for (int i = 0; i < _targets.Length; ++i)
				_targets[i] = null;

			Vector3 center = _center != null ? _center.position : transform.position;
			// Flattened to z 0 for the 2D physics query.
			center.z = 0;

			int numberTarget = Physics2D.OverlapCircleNonAlloc(center, _radius, _targets, _enemyMask);
			if (numberTarget > 0)
			{
				foreach (Collider2D collider in _targets)
				{
					if (collider != null)
					{
						Actor target = collider.GetComponent<Actor>();
						if (target != null)
						{
							// Second filter using the actor's own circle test, beyond the collider
							// overlap.
							if (!target.InsideCircle(center, _radius))
							{
								continue;
							}

							// Broadcast for every actor in range before damage resolves; -999
							// stands in when no Skill is set.
							Messenger.Broadcast<Actor, GameObject, int>("tryattack", Caster, collider.gameObject, Skill != null ? Skill.Id : -999);

							if (_damageDealer != null)
							{
								bool isLastHit = false;
								bool isSuccessHit = _damageDealer.DealDamage(Caster, target, Skill != null ? Skill.Id : -999, out isLastHit);
								// Invoked after every damage attempt, whether or not the hit
								// succeeded.
								_onHit.Invoke();

								if (isSuccessHit)
								{
									OnDealDamage?.Invoke(target);

									Messenger.Broadcast<Actor, int, int> ("hit", Caster, target.gameObject.GetInstanceID(), Skill != null ? Skill.Id : -999);
									Messenger.Broadcast<Actor, Actor, int>("hittag", Caster, target, Skill != null ? Skill.Id : -999);

									Vector3 hitPos = target.CenterPosition;
									if (isLastHit)
									{
										if (_lastHitEffect != null)
										{
											GameObject impacter = PoolFactory.Spawn(_lastHitEffect, hitPos, Quaternion.identity);
											// Points the effect's right axis from this task's
											// position toward the target.
											impacter.transform.right = Vector3.Normalize(hitPos - transform.position);
										}								
									}
									else
									{
										if (_hitEffect != null)
										{
											GameObject impacter = PoolFactory.Spawn(_hitEffect, hitPos, Quaternion.identity);
											impacter.transform.right = Vector3.Normalize(hitPos - transform.position);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		private void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			// Skips events while the task is idle, events for other Spine data and events fired
			// during another animation.
			if (!IsRunning || _attackEventData != e.data || !Caster.AnimationEngine.IsPlaying(_animationName))
				return;

			Damage();
		}
	}
}
