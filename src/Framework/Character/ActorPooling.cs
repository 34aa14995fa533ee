/*
 * Resets a pooled actor when the pool respawns it after death. The static spawn event fires for
 * every spawned object, so OnSpawn filters to this GameObject and skips actors not flagged Die.
 * Reset clears the optional attribute updater before the actor itself.
 */
using UnityEngine;
using TelraNor.Pooling;
using Framework.Attributes;

namespace Framework.Character {
	[DisallowMultipleComponent]
	public class ActorPooling : MonoBehaviour {
		private Actor _actor;
		private ActorAttributeUpdater _attributeUpdater;

		private void Awake() {
			_actor = GetComponent<Actor>();
			_attributeUpdater = GetComponent<ActorAttributeUpdater>();
			// Set so the animation engine's state is cleared when the pooled object is disabled.
			_actor.AnimationEngine.ClearStateOnDisable = true;
			PoolManager.OnSpawnEvent += OnSpawn;
		}

		private void OnDestroy() {
			// Unsubscribing keeps the static event from calling into a destroyed component.
			PoolManager.OnSpawnEvent -= OnSpawn;
		}

		private void OnSpawn(GameObject go) {
			if(gameObject != go)
				return;
			
			if(!_actor.Die)
				return;

			Reset();
		}

		public void Reset() {
			if(_attributeUpdater != null) {
				_attributeUpdater.Reset();
			}
			_actor.Reset();
		}
	}
}
