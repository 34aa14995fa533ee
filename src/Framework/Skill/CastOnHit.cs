/*
 * Casts the attached skill after every set number of the caster's hits. Each hit must pass a
 * chance roll and can also require the caster to be under a given status. OnEnable subscribes to
 * "hit" and, when the status gate is on, to "ast" and "rst", which toggle an in-status flag. OnHit
 * filters and counts hits, and on the last hit of a period it broadcasts "conhit", casts through
 * the skill engine, fires the event and launches task prefabs.
 */
using UnityEngine;
using UnityEngine.Events;
using Framework.Character;
using TelraNor.EventSystem;
using Framework.Status;
using TypeReferences;
using TelraNor.Util;
namespace Framework.Skill
{
    public class CastOnHit : MonoBehaviour
    {
        /// <summary>
        /// Read in OnEnable and OnDisable to choose the subscriptions, so it must not change while
        /// the component is enabled.
        /// </summary>
        [SerializeField]
        private bool _whileInStatus;
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _triggerStatus;
        [Range(1, 100)]
        [SerializeField]
        private int _hitNumberPeriod = 1;
        [Range(0,1)]
        [SerializeField]
        private float _chance = 1.0f;
        [SerializeField]
        private GameObject[] _taskRunners;
        [SerializeField]
        private UnityEvent _onCasting;

        private StatusEngine _statusEngine;
        private ISkillEngine _skillEngine;
        private BaseSkill _skill;
        private int _hitCounter;
        private bool _isInStatus;

        /// <summary>
        /// Falls back to a sibling lookup if the field is still unset.
        /// </summary>
        public BaseSkill Skill
        {
            get
            {
                if (_skill == null) _skill = GetComponent<BaseSkill>();
                return _skill;
            }
        }

        public float Chance
        {
            get { return _chance; }
            set { _chance = value; }
        }

        private void OnEnable()
        {
            _hitCounter = 0;
            _isInStatus = false;
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
            if (_whileInStatus)
            {
                Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
            if (_whileInStatus)
            {
                Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        private void Awake()
        {
            _statusEngine = GetComponent<StatusEngine>();
            _skillEngine = GetComponentInParent<ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
        }

        private void OnAddStatus(GameObject go, BaseStatus status)
        {
            // Status types must match exactly; subclasses of the trigger type do not count.
            if (_skill == null || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() ||
                status.GetType() != _triggerStatus.Type) return;
            _isInStatus = true;
        }

        private void OnRemoveStatus(GameObject go, BaseStatus status)
        {
            if (_skill == null || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() ||
                status.GetType() != _triggerStatus.Type) return;
            // The flag clears only once no status of that type remains, so removing one of two
            // stacked instances keeps it set.
            if(_statusEngine != null && !_statusEngine.HasStatus(_triggerStatus.Type))
            {
                _isInStatus = false;
            }                
        }

        private void OnHit(Actor attacker, int id, int idSkill)
        {
            // The chance is rolled only after the other checks pass, and a failed roll is not
            // counted toward the period.
            if (_skill == null || !_skill.CanCast || _skillEngine.IsLocked || 
                id != _skill.Caster.gameObject.GetInstanceID() || 
                !MathUtils.RandomBoolean(_chance)) return;
            if (_whileInStatus)
            {
                if (!_isInStatus) return;
            }
            _hitCounter++;

            // With a period of 3 and a chance of 0.5, only hits that win the roll count, and the
            // third such hit casts and resets the counter.
            if (_hitCounter == _hitNumberPeriod)
            {
                _hitCounter = 0;
                Messenger.Broadcast<Actor, int>("conhit",
                                                    _skill.Caster, _skill.Caster.gameObject.GetInstanceID());
                _skillEngine.CastSkillById(_skill.Id);
                if (_onCasting != null) _onCasting.Invoke();
                if (_taskRunners != null)
                {
                    foreach (GameObject go in _taskRunners)
                    {
                        var task = PoolFactory.Spawn<MultiTaskSkill>(go, transform,
                                                                        Vector3.zero, Quaternion.identity);
                        // Each task is spawned with this transform and a zero offset, then
                        // unparented so it does not follow this object, and then cast.
                        task.transform.parent = null;
                        task.Cast();
                    }
                }
            }            
        }
    }
}
