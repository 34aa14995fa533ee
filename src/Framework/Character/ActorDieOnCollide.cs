/*
 * Kills the actor when it enters a trigger whose layer is in the mask and whose tag matches,
 * choosing the death animation first.
 */
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Inspector;

namespace Framework.Character
{
    [RequireComponent(typeof(ActorDeathState))]
    public class ActorDieOnCollide : MonoBehaviour
    {
        [SerializeField] private string _deathAnimation;
        [SerializeField] private LayerMask _mask;
        [SerializeField, Tag] private string _tag;
        private Actor _actor;

        #region Unity's Method
        private void Awake() {
            _actor = GetComponent<Actor>();    
        }
        private void OnTriggerEnter2D(Collider2D collider) {
            // The Die check keeps a second hazard from acting on an actor that is already dead.
            if (_mask.Contains(collider.gameObject) && collider.CompareTag(_tag) && !_actor.Die) {
                var deathState = _actor.GetState<ActorDeathState>();    
                // Set before health reaches zero, so the death state has this name before it runs.
                deathState.AnimationName = _deathAnimation;
                _actor.Health.CurrentHealth = 0;
                Messenger.Broadcast("wghd", gameObject.GetInstanceID(), gameObject.transform);
            }
        }
        #endregion
    }
}
