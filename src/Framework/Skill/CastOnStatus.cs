/*
 * While the caster has a status of one exact type, this repeatedly force-casts the attached skill
 * and can stand it in for another skill in the active slot. An "ast" message for the caster
 * activates it and performs the swap. Update casts whenever the skill is not executing. Reset runs
 * on "rst" and on the skill's exit event, clearing the state and swapping back.
 */
using UnityEngine;
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using UnityEngine.Events;
using TypeReferences;
namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnStatus : MonoBehaviour
    {
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _statusType;
        [SerializeField]
        [Comment("Only use if you want to replace original skill by this skill")]
        private BaseSkill _originalSkill;
        [SerializeField]
        private bool _useOriginalCooldown;
        [SerializeField]
        private bool _limitUse;
        /// <summary>
        /// Counted per activation; Reset sets the count back to zero.
        /// </summary>
        [SerializeField]        
        [Range(1, 10)]
        [HideConditional("_limitUse", true)]
        private int _numberOfUse = 1;
        [SerializeField]
        private UnityEvent _onEndStatus;
        
        private ISkillEngine _skillEngine;
        private BaseSkill _skill;
        private bool _active;
        private int _count;

        private void OnEnable()
        {
            _active = false;
            _count = 0;
            Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
            Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
            Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        private void Awake()
        {
            _skillEngine = GetComponentInParent<ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
            // Because Reset is hooked to exit, each finished cast ends the active state, not only
            // removal of the status.
            _skill.OnExitEvent.AddListener(Reset);
        }

        private void Start()
        {
            _count = 0;
            if(_useOriginalCooldown)
            {
                // Requires _originalSkill whenever this option is on.
                _skill.Cooldown = _originalSkill.Cooldown;
            }
        }

        private void Update()
        {
            if(_active && !_skill.IsExecuting)
            {
                Cast();
            }
        }

        private void OnAddStatus(GameObject go, BaseStatus status)
        {
            // While already active, further matching statuses are ignored, so a second stacked
            // status does not swap twice.
            if (_active || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() ||
                                            status.GetType() != _statusType.Type) return;

            if(_originalSkill != null)
            {
                _skillEngine.SwapActiveSkillById(_originalSkill.Id, _skill.Id);
            }
            _active = true;
        }

        private void OnRemoveStatus(GameObject go, BaseStatus status)
        {
            // If the skill's exit already ran Reset, _active is false here, so neither the swap
            // back nor the end-of-status event happens.
            if (!_active || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() ||
                                            status.GetType() != _statusType.Type) return;
            Reset();
            if (_onEndStatus != null) _onEndStatus.Invoke();
        }

        private void Reset()
        {
            _active = false;
            _count = 0;
            if (_originalSkill != null)
            {
                _skillEngine.SwapActiveSkillById(_skill.Id, _originalSkill.Id);
            }
        }

        public void Cast()
        {
            if (_limitUse)
            {
                if (_count < _numberOfUse)
                {
                    // A skill that is executing or cooling down is skipped without using up a
                    // charge.
                    if (!_skill.IsExecuting && !_skill.IsCooldowning)
                    {
                        _count++;
                        _skillEngine.ForceCastSkillById(_skill.Id);
                    }
                }
            }
            else
            {
                if (!_skill.IsExecuting && !_skill.IsCooldowning)
                {
                    _skillEngine.ForceCastSkillById(_skill.Id);
                }
            }
        }
    }
}
