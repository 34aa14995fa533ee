/*
 * Turns an "hzero" message for this GameObject into a "cide" message carrying its Actor and the
 * configured duration, which Cinematic listens for.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Cinematic
{
    public class CinematicDeath : MonoBehaviour
    {
        [SerializeField, Range(0f, 10f)]
        private float _duration;
        
        private Actor _actor;

        void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        void Awake ()
        {
            _actor = GetComponent<Actor>();
        }

        void OnHealthZero(int id)
        {
            // Every listener receives each broadcast, so only the component whose GameObject
            // instance ID matches reacts.
            if (id != gameObject.GetInstanceID()) return;

            Messenger.Broadcast<Actor, float>("cide", _actor, _duration);
        }
    }
}
