/*
 * On the parent actor's "hduend" message, broadcasts "conend" carrying the actor's GameObject and
 * then spawns the configured prefabs at this component's position.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;

namespace Framework.Skill
{
    public class CastOnEndDuration : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _prefabs;

        private Actor _actor;

        private void Awake()
        {
            _actor = GetComponentInParent<Actor>();
        }

        private void OnEnable()
        {
            Messenger.AddListener<int>("hduend", OnEndDuration);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hduend", OnEndDuration);
        }

        private void OnEndDuration(int id)
        {
            if (_actor == null || id != _actor.gameObject.GetInstanceID()) return;
            // The broadcast comes before spawning, so its listeners run before the prefabs exist.
            Messenger.Broadcast<GameObject>("conend", _actor.gameObject);
            if (_prefabs != null)
            {
                foreach (GameObject go in _prefabs)
                {
                    PoolFactory.Spawn(go, transform.position, Quaternion.identity);
                }
            }
        }
    }
}
