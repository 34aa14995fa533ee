/*
 * Keeps a per-team list of the actors inside this object's 2D trigger, which fighters read as
 * their enemies and allies. Entries are added at once on trigger enter. They leave the team lists
 * only in LateUpdate, where any actor targeting a departed one is told to pick again. Team IDs
 * outside 0 to team count minus one are never tracked.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Status;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UtilityAI;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
	public class GlobalTargetFinder : SingletonMonoBehaviour<GlobalTargetFinder>
	{
		[SerializeField]
		private LayerMask _actorMask = default(LayerMask);

		[Range(0, 10)]
		[SerializeField]
		private int _teamNumber = 2;

        private Collider2D _collider;
		private Dictionary<int, List<Actor>> _teamDict;
		private Dictionary<int, Actor> _actorDict;
		private List<Actor> _removedActors;

		public GlobalTargetFinder ()
		{
		}
			
        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<Collider2D>();
            // Team lists are created up front for IDs 0 to _teamNumber minus one; with the default
            // of 2, that is teams 0 and 1.
            _teamDict = new Dictionary<int, List<Actor>>(_teamNumber);
            _actorDict = new Dictionary<int, Actor>(20);
            _removedActors = new List<Actor>(20);
            for (int i = 0; i < _teamNumber; i++)
            {
                _teamDict.Add(i, new List<Actor>());
            }
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            var id = collider.gameObject.GetInstanceID();
            // Skips colliders outside the mask and any game object already tracked, so an actor
            // with several colliders is added once.
            if (!_actorMask.Contains(collider.gameObject) || _actorDict.ContainsKey(id))
            {
                return;
            }
            var actor = collider.GetComponent<Actor>();
            if (actor != null && _teamDict.ContainsKey(actor.TeamId))
            {
                _actorDict.Add(id, actor);
                _teamDict[actor.TeamId].Add(actor);
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            var id = collider.gameObject.GetInstanceID();
            if (!_actorDict.ContainsKey(id))
            {
                return;
            }
            var actor = _actorDict[id];
            if (actor != null)
            {
                _actorDict.Remove(id);
                // The actor leaves the lookup at once but stays in its team list until LateUpdate,
                // so readers during this frame's Update can still get it.
                _removedActors.Add(actor);
            }
        }

        private void LateUpdate()
        {
			// Walks backwards so RemoveAt(i) does not shift entries not yet visited.
			for (var i = _removedActors.Count - 1; i >= 0; i--)
			{
				var actor = _removedActors[i];

                _teamDict[actor.TeamId].Remove(actor);

				var enumerator = _actorDict.Values.GetEnumerator();
				while (enumerator.MoveNext())
				{
					var currentActor = enumerator.Current;
                    // Only actors still in the lookup are checked, so the departed actor itself is
                    // not asked to retarget.
                    if (currentActor != null && currentActor.TargetFinder.CurrentTargetEnemy == actor)
					{
                        currentActor.TargetFinder.ForceUpdateTarget();
					}
				}
				_removedActors.RemoveAt(i);
			}
        }

        public List<Actor> GetTeamActors(int teamId)
        {
            if (_teamDict.ContainsKey(teamId))
            {
                return _teamDict[teamId];
            }
            return null;
        }

        public void Remove(int teamId, Actor actor)
        {
            if (_teamDict.ContainsKey(teamId))
            {
                _teamDict[teamId].Remove(actor);
                _actorDict.Remove(actor.gameObject.GetInstanceID());
            }
        }

		/// <summary>
		/// Remove the specified actor out of any team..
		/// </summary>
		/// <param name="actor">Actor.</param>
		public void Remove(Actor actor)
		{
			// Stops at the first team list that held the actor.
			for (var i = 0; i < _teamNumber; i++) {
				if (_teamDict.ContainsKey(i))
				{
					var success = _teamDict[i].Remove(actor);
					_actorDict.Remove(actor.gameObject.GetInstanceID());
					if (success) {
						break;
					}
				}
			}
		}

        public bool IsActorInSight(int id)
        {
            return _actorDict.ContainsKey(id);
        }
        
        public void SetActive(bool active)
        {
            _collider.enabled = active;
        }
	}
}
