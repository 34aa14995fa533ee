/*
 * Each cast of this skill may throw a random pill. With probability _chanceToSpawn it picks one of
 * the pill prefabs and spawns it as a Bullet2D at the fire point. The pill is aimed at a point
 * from MathUtils.RandomInsideCircle around the caster, using the inner and outer radii and clamped
 * to the caster's movement bound. The skill ends in the same call.
 */
using UnityEngine;
using TelraNor.Util;
using TelraNor.Bullet2D;

namespace Framework.Skill
{
	public class Medicine: BaseSkill
	{
		[SerializeField]
		private Transform _firePoint;

		[SerializeField, Range(0f, 1f)]
		private float _chanceToSpawn = 0.1f;

		[SerializeField]
		[Range(0f, 10f)]
		private float _radiusInner = 1f;

		[SerializeField]
		[Range(0f, 10f)]
		private float _radiusOuter = 1f;

		[SerializeField]
		private GameObject[] _pills;

		public float ChanceToSpawn
		{
			get { return _chanceToSpawn; }
			set { _chanceToSpawn = value; }
		}

		protected override void OnCasting()
		{
			base.OnCasting();

			if (_pills != null)
			{
				// A chance of 0.1 spawns a pill on about one cast in ten.
				if (MathUtils.RandomBoolean(_chanceToSpawn))
				{
					Vector3 targetPosition = MathUtils.Bound2D(MathUtils.RandomInsideCircle(Caster.CachedTransform.position, _radiusInner, _radiusOuter),
						Caster.MovementEngine.MovementBound);
					// The target point keeps the fire point's depth so the pill stays on the same
					// z plane.
					targetPosition.z = _firePoint.position.z;
					GameObject prefab = _pills[Random.Range(0, _pills.Length)];
					Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(prefab, _firePoint.position, Quaternion.identity);
					// Target is cleared and a position is given instead, so a reused pooled bullet
					// does not carry an old target.
					bullet.Target = null;
					bullet.TargetPosition = targetPosition;
					bullet.StartBullet();
				}
			}
			// The skill ends immediately whether or not a pill was spawned.
			IsExecuting = false;

		}
	}
}
