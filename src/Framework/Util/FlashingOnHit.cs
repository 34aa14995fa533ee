/*
 * Flashes this actor white whenever a "hit" message names this GameObject's instance ID. The
 * listener is registered only while the component is enabled, and the Actor comes from the same
 * GameObject.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Util
{
    public class FlashingOnHit : MonoBehaviour
    {
        Actor _actor;
        private void OnEnable()
        {
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        private void Awake()
        {
            _actor = GetComponent<Actor>();
        }

        private void OnHit(Actor caster, int id, int skillID)
        {
            if (id != (gameObject.GetInstanceID()))
                return;
            _actor.FlashingWhite();
        }
    }
}
