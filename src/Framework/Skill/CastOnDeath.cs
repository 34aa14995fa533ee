/*
 * Reacts to the parent actor's "hzero" message in a set order. It casts an optional skill, spawns
 * secondary effects, spawns plain prefabs, then runs task runners.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;
using TelraNor.TaskManagement;

namespace Framework.Skill
{
    public class CastOnDeath : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _effectPrefabs;
        [SerializeField]
        private GameObject[] _prefabs;
        [SerializeField]
        private TaskRunner[] _taskRunners;
        [SerializeField]
        private BaseSkill _skill;

        private Actor _actor;

        private void Awake()
        {
            _actor = GetComponentInParent<Actor>();
        }

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnDeath);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnDeath);
        }

        private void OnDeath(int id)
        {
            // The actor's instance id filters out messages for other actors.
            if (_actor == null || id != _actor.gameObject.GetInstanceID()) return;
            if(_skill != null)
            {
                // The skill is cast directly, not through the skill engine that other triggers
                // use.
                _skill.Cast();
            }

            // Only the arrays are null-checked; each element is used as it is.
            if (_effectPrefabs != null)
            {
                foreach (GameObject go in _effectPrefabs)
                {
                    // Effects spawn at the actor's position and are set to the actor's enemy layer
                    // mask before being activated.
                    SecondaryEffect effect = PoolFactory.Spawn<SecondaryEffect>(
                        go, _actor.CachedTransform.position, Quaternion.identity);
                    effect.AffectLayer = _actor.EnemyLayerMask;
                    effect.Activate();
                }
            }

            if (_prefabs != null)
            {
                foreach (GameObject go in _prefabs)
                {
                    // Plain prefabs spawn at this component's position, which can differ from the
                    // actor's.
                    PoolFactory.Spawn(go, transform.position, Quaternion.identity);
                }
            }

            if(_taskRunners != null)
            {
                foreach (TaskRunner taskRunner in _taskRunners)
                {
                    taskRunner.RunTask();
                }
            }
        }
    }
}
