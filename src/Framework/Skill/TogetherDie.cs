/*
 * Ties the deaths of actors together. When the "hzero" message carries this object's instance id,
 * every linked actor loses invincibility and drops to zero health, and the list is cleared. In
 * two-way mode the linked actors' ids are tracked too. When one of them reports the message, it is
 * removed from the list, and once the list is empty this actor's health is set to zero.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
	public class TogetherDie : MonoBehaviour
	{
		[SerializeField] private bool _twoWay;

		[SerializeField] private List<Actor> _linkedActors;

		private Actor _actor;

		private HashSet<int> _ids;

		public List<Actor> LinkedActors
		{
			get { return _linkedActors; }
		}

		/// <summary>
		/// Disabling drops every link and tracked id.
		/// </summary>
		private void OnDisable()
		{
			if (_ids != null)
			{
				_ids.Clear();
			}
			if (_linkedActors != null)
			{
				_linkedActors.Clear();
			}
		}

		private void Awake()
		{
			Messenger.AddListener<int>("hzero", OnMasterDie);
			_actor = GetComponent<Actor>();
			// Awake replaces any list set in the inspector, so links come only from
			// AddLinkedActor.
			_linkedActors = new List<Actor>();
			if (_twoWay)
			{
				_ids = new HashSet<int>();
			}
		}

		private void OnDestroy()
		{
			Messenger.RemoveListener<int>("hzero", OnMasterDie);
		}

		private void OnMasterDie(int id)
		{
			if (id == gameObject.GetInstanceID())
			{
				for (int i = _linkedActors.Count - 1; i >= 0; i--)
				{
					Actor actor = _linkedActors[i];
					if (actor != null)
					{
						actor.Health.Invincible = false;
						actor.Health.CurrentHealth = 0f;
					}
				}
				_linkedActors.Clear();
				return;
			}
			// The id set exists only when _twoWay was true at Awake.
			if (!_twoWay || !_ids.Contains(id))
			{
				return;
			}
			_ids.Remove(id);
			for (int i1 = _linkedActors.Count - 1; i1 >= 0; i1--)
			{
				Actor actor = _linkedActors[i1];
				if (actor == null || actor.gameObject.GetInstanceID() != id)
				{
					continue;
				}
				_linkedActors.RemoveAt(i1);
				break;
			}
			// This also runs when the id was tracked but its actor was already gone, so an emptied
			// list still ends this actor.
			if (_linkedActors.Count == 0)
			{
				_actor.Health.CurrentHealth = 0f;
			}
		}

		public void Initialize()
		{
		}

		public void AddLinkedActor(Actor actor)
		{
			_linkedActors.Add(actor);
			if (_twoWay)
			{
				// Requires _twoWay to have been set before Awake, since the set is only created
				// then.
				_ids.Add(actor.gameObject.GetInstanceID());
			}
		}
	}
}
