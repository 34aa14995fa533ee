/*
 * Controller on the head that tracks its RebirthMinion legs. After _duration seconds it starts a
 * ritual that sends every minion through ActorRebirthState toward this actor's position. When all
 * have arrived, it spawns _rebirthPrefab with a copy of AttributeGroup, divides the base hp among
 * the remaining minions, then kills the minions and itself. It also kills itself as soon as no
 * active minion remains.
 */
using UnityEngine;
using TelraNor.Inspector;
using System.Collections.Generic;
using Framework.Attributes;
using TelraNor.EventSystem;

namespace Framework.Skill
{
	public class RebirthMaster : MonoBehaviour
	{
		[SerializeField] private GameObject _rebirthPrefab;
		[SerializeField] private float _duration;
		private Framework.Character.Actor _actor;
		private List<RebirthMinion> _rebirthMinions;
		public AttributeGroup AttributeGroup { get; set; }
		private float _timer;
		private bool _ritual;

		private void Awake()
		{
			_actor = GetComponent <Framework.Character.Actor>();
			_rebirthMinions = new List<RebirthMinion>(5);
			// The listener is added in Awake and removed in OnDestroy, so it stays subscribed
			// across disable and re-enable. OnEnable empties the list before SpawnHeadLegRebirth
			// adds the new minions after spawning.
			Messenger.AddListener<int>("hzero", OnHealthZero);
		}

		private void OnDestroy()
		{
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
			_rebirthMinions.Clear();
		}

		public void AddMinion(RebirthMinion minion)
		{
			_rebirthMinions.Add(minion);
		}

		public void OnEnable()
		{
			_ritual = false;
			_timer = 0f;
			_rebirthMinions.Clear();
		}

		private void OnHealthZero(int id)
		{
			// A minion whose GameObject reports zero health leaves the list, so it is neither sent
			// to rebirth nor counted in the hp split.
			for (int i = _rebirthMinions.Count - 1; i >= 0; i--)
			{
				RebirthMinion minion = _rebirthMinions[i];
				if (minion != null && id == minion.gameObject.GetInstanceID())
				{
					_rebirthMinions.RemoveAt(i);
					break;
				}
			}
		}

		public void Rebirth()
		{
			for (int i = _rebirthMinions.Count - 1; i >= 0; i--)
			{
				RebirthMinion minion = _rebirthMinions[i];
				if (minion != null && minion.Minion != null)
				{
					Framework.Character.ActorRebirthState state = minion.Minion.GetState<Framework.Character.ActorRebirthState>();
					state.RebirthPosition = _actor.CachedTransform.position;
					minion.Minion.ChangeState<Framework.Character.ActorRebirthState>();
				}
				else _rebirthMinions.RemoveAt(i);
			}
		}

		private void Update()
		{
			if (_actor.Die) return;
			for (int i = _rebirthMinions.Count - 1; i >= 0; i--)
			{
				RebirthMinion minion = _rebirthMinions[i];
				if (minion == null || !minion.gameObject.activeInHierarchy) _rebirthMinions.RemoveAt(i);
			}
			// With every minion gone, the master dies at once, even before any ritual.
			if (_rebirthMinions.Count == 0)
			{
				_actor.Health.CurrentHealth = 0f;
				return;
			}
			if (!_ritual)
			{
				_timer += Time.deltaTime;
				if (_timer >= _duration)
				{
					_ritual = true;
					Rebirth();
				}
			}
			else
			{
				bool allReachTarget = true;
				// A null minion or a missing Minion counts as arrived.
				for (int i = 0; i < _rebirthMinions.Count; i++)
				{
					RebirthMinion minion = _rebirthMinions[i];
					if (minion != null &&
						minion.Minion != null &&
						!minion.Minion.GetState<Framework.Character.ActorRebirthState>().ReachTarget)
					{
						allReachTarget = false;
						break;
					}
				}
				if (allReachTarget)
				{
					// Spawn An and Hag
					AttributeGroup ag = PoolFactory.Spawn <AttributeGroup> (_rebirthPrefab, _actor.CachedTransform.position, Quaternion.identity);
					ag.Copy(AttributeGroup, 1f);
					// Set attributes
					float baseHealth = ag.GetAttributeBaseValue("hp");
					// For example, a base hp of 900 with three minions left gives the reborn actor
					// 300.
					ag.SetBaseValue("hp", baseHealth / _rebirthMinions.Count, true);
					// Die together
					for (int i = 0; i < _rebirthMinions.Count; i++)
					{
						RebirthMinion minion = _rebirthMinions[i];
						if (minion != null && minion.Minion != null)
						{
							minion.Minion.Health.CurrentHealth = 0f;
						}
					}
					// Destroy this
					_actor.Health.CurrentHealth = 0;
				}
			}
		}
	}
}
