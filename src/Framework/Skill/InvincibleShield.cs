/*
 * Trigger zone that makes the actors inside it invincible and status-locked, according to its two
 * flags. Actors are registered from OnTriggerStay2D and kept in a map keyed by collider instance
 * ID. The flags are reapplied every frame in Update. Actors are released on trigger exit or when
 * the shield is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;

namespace Framework.Skill
{
    public class InvincibleShield : MonoBehaviour
    {
        [SerializeField] LayerMask _layerMask;
        [SerializeField] bool _usingTag;
        [SerializeField] [TelraNor.Inspector.Tag] string _tag;
        [SerializeField] bool _invincible = true;
        [SerializeField] bool _immuneStatus = true;
        Collider2D _col;
        Dictionary<int, Actor> _actorDict;
        private void Awake()
        {
            _actorDict = new Dictionary<int, Actor>();
            _col = GetComponent<Collider2D>();
        }
        private void OnDisable()
        {
            foreach (Actor actor in _actorDict.Values)
            {
                // Release writes the opposite of the configured values. With both defaults true,
                // the actor ends up not invincible and unlocked.
                actor.Health.Invincible = !_invincible;
                actor.StatusEngine.IsLocked = !_immuneStatus;
            }
            _actorDict.Clear();
        }
        private void Update()
        {
            foreach (Actor actor in _actorDict.Values)
            {
                actor.Health.Invincible = _invincible;
                actor.StatusEngine.IsLocked = _immuneStatus;
            }
        }
        private void OnTriggerStay2D(Collider2D collider)
        {
            // Checked first so a registered collider is not added twice, which Dictionary.Add
            // would reject with an exception.
            if (_actorDict.ContainsKey(collider.GetInstanceID()))
                return;
            if (!_layerMask.Contains(collider.gameObject))
                return;
            if (_usingTag && !collider.CompareTag(_tag))
                return;
            // Registers an actor only once its collider's transform position lies inside the
            // shield; a bare overlap is not enough.
            if (_col.OverlapPoint(collider.transform.position))
            {
                Actor actor = collider.GetComponent<Actor>();
                if (actor != null)
                {
                    actor.Health.Invincible = _invincible;
                    actor.StatusEngine.IsLocked = _immuneStatus;
                    _actorDict.Add(collider.GetInstanceID(), actor);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (!_actorDict.ContainsKey(collider.GetInstanceID()))
                return;
            Actor actor = _actorDict[collider.GetInstanceID()];
            if (actor != null)
            {
                actor.Health.Invincible = !_invincible;
                actor.StatusEngine.IsLocked = !_immuneStatus;
                _actorDict.Remove(collider.GetInstanceID());
            }
        }
    }
}
