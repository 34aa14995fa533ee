/*
 * On a successful roll, adds the status prefab to the defender, keyed by this object's instance id
 * and passing the forced flag through.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class StatusDamageEffect : BaseDamageEffect
	{
		[SerializeField] private GameObject _statusPrefab;

		[SerializeField] private bool _forced;

		public GameObject StatusPrefab
		{
			get { return _statusPrefab; }
			set { _statusPrefab = value; }
		}

		private void Awake()
		{
			// Warms a pool of six instances of the prefab up front; with no prefab this is
			// skipped.
			if (_statusPrefab != null)
			{
				PoolFactory.WarmPool(_statusPrefab, 6);
			}
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			if (MathUtils.RandomBoolean(Chance))
			{
				// Uses this object as the sender when there is no attacker.
				GameObject sender = attacker != null ? attacker.gameObject : gameObject;
				defender.StatusEngine.AddStatus(sender, gameObject.GetInstanceID(), _statusPrefab, _forced);
			}
		}
	}
}
