/*
 * Spawns a batch of pooled bullets at random points, either anywhere inside the caster's movement
 * bound or within a circle around a chosen center, spread over a set duration. UnityAwake works
 * out the spawn interval and warms the pool. Begin fixes the center and, when the duration is
 * zero, fires everything at once. Run fires one batch per interval until the bullet count reaches
 * _spawnNumner. Each bullet takes the caster's enemy layer, owner, current target and skill id,
 * and can copy this task's damage settings.
 */
using UnityEngine;
using TelraNor.Bullet2D;
using TelraNor.Util;
using TelraNor.Inspector;
using Framework.Damage;
using Framework.Tasks;
using TelraNor.Weapon;
using System;

namespace Framework.Skill
{
	public class RangeAOE : SkillTask
	{
		[SerializeField]
		private GameObject _bulletPrefab;

		[SerializeField]
		private bool _global;

		[SerializeField]
		[Range(1, 50)]
		private int _spawnNumner = 1;

		[SerializeField]
		[Range(1, 50)]
		private int _bulletNumberPerStep = 1;

		[SerializeField]
		[HideConditional("_global")]
		private Transform _centerAOE;

		[SerializeField]
		[HideConditional("_global")]
		[Range(0, 10)]
		private float _radius;

		[SerializeField]
		private float _duration;

		[SerializeField]
		private Transform _firePoint;

		[SerializeField]
		private Vector2 _startOffset;

		[SerializeField]
		private DamageDealer _damageDealer;

		[SerializeField]
		private bool _distributeDamagePerBullet;

		[SerializeField]
		private bool _poolingBullet;

		[SerializeField]
		[HideConditional("_poolingBullet", true)]
		private int _preAllocation = 5;

		private float _timer;

		private float _spawnStep;

		private int _spawnCount;

		private Vector2 _center;

		public override void UnityAwake()
		{
			base.UnityAwake();
			// Seconds between batches; for example, a 2 second duration with _spawnNumner 4 gives
			// a batch every 0.5 seconds.
			_spawnStep = _duration / _spawnNumner;
			if (_poolingBullet)
			{
				// Pooling needs the Bullet2DPooling component on the prefab, so it is added here
				// before the pool is filled with _preAllocation instances.
				if (_bulletPrefab.GetComponent<Bullet2DPooling>() == null)
				{
					_bulletPrefab.AddComponent<Bullet2DPooling>();
				}
				PoolFactory.WarmPool(_bulletPrefab, _preAllocation);
			}
		}

		public override void Begin()
		{
			base.Begin();
			_spawnCount = 0;
			// The center is captured once per cast, so moving _centerAOE afterwards does not shift
			// later batches.
			if (_centerAOE != null)
			{
				_center = _centerAOE.position;
			}
			else
			{
				_center = base.transform.position;
			}
			if (_duration == 0f)
			{
				for (int i = 0; i < _spawnNumner; i++)
				{
					Fire();
				}
				base.IsCompleted = true;
			}
		}

		public override void Run()
		{
			base.Run();
			if (!base.IsCompleted)
			{
				// _spawnCount grows per bullet inside Fire, but the cap is checked before each
				// batch, so a batch always fires all _bulletNumberPerStep bullets; the task
				// completes on the first Run after the cap is reached.
				if (_spawnCount < _spawnNumner)
				{
					_timer += Time.deltaTime;
					if (_timer >= _spawnStep)
					{
						_timer = 0f;
						for (int i = 0; i < _bulletNumberPerStep; i++)
						{
							Fire();
						}
					}
				}
				else
				{
					base.IsCompleted = true;
				}
			}
		}

		private void Fire()
		{
			_spawnCount++;
			if (_firePoint == null)
			{
				Vector2 vector = Vector2.zero;
				if (_global)
				{
					vector = MathUtils.RandomPointInBound2D(base.Caster.MovementEngine.MovementBound);
				}
				else
				{
					vector = _center + UnityEngine.Random.insideUnitCircle * _radius;
				}
				// The point is clamped into the movement bound before _startOffset is added, so
				// the final spawn position can sit outside the bound by that offset.
				vector = MathUtils.Bound2D(vector, base.Caster.MovementEngine.MovementBound, 0f, 0f, 0f, 0f);
				vector += _startOffset;
				Bullet2D bullet2D = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, vector, Quaternion.identity);
				bullet2D.EnemyLayer = base.Caster.EnemyLayerMask;
				bullet2D.Owner = base.Caster;
				bullet2D.Target = ((base.Caster.TargetFinder.CurrentTargetEnemy != null) ? base.Caster.TargetFinder.CurrentTargetEnemy.CachedTransform : null);
				bullet2D.SourceSkillId = SkillId;
				bullet2D.StartBullet();
				if (_damageDealer != null && bullet2D.DamageDealer != null)
				{
					bullet2D.DamageDealer.CopyData(_damageDealer);
					if (_distributeDamagePerBullet)
					{
						// Splits the copied damage across the whole cast; for example, a value of
						// 100 with _spawnNumner 4 gives 25 per bullet.
						bullet2D.DamageDealer.DamageSource.Value /= _spawnNumner;
					}
				}
			}
		}
	}
}
