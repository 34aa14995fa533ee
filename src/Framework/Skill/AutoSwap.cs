/*
 * Periodically swaps a target skill out of the active slot for the attached skill, and swaps it
 * back when the attached skill exits. Update counts time while nothing is locked and no swap is
 * pending. OnExit, registered on the skill's exit event, undoes the swap and lets the timer start
 * again from zero.
 */
using UnityEngine;
using Framework.Character;
namespace Framework.Skill
{
    public class AutoSwap : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _targetSkill;
        [SerializeField]
        private float _period;
        private BaseSkill _skill;
        private ISkillEngine _skillEngine;
        private float _timer;
        private bool _casted;

        public float Period
        {
            get { return _period; }
            set { _period = value; }
        }

        private void Awake()
        {
            _skillEngine = GetComponentInParent<ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
            _skill.OnExitEvent.AddListener(OnExit);
        }

        private void OnEnable()
        {
            _casted = false;
            _timer = 0;
        }

        private void Update()
        {
            // While a swap is pending the timer is frozen, so the next period starts only after
            // OnExit.
            if (_casted || _skillEngine.IsLocked || _skill.IsLocked) return;
            _timer += Time.deltaTime;
            if (_timer >= _period)
            {
                _timer = 0;
                _skillEngine.SwapActiveSkillById(_targetSkill.Id, _skill.Id);
                _casted = true;
            }
        }

        private void OnExit()
        {
            // Exit events from casts that this swap did not start are ignored.
            if (_casted)
            {
                _casted = false;
                _skillEngine.SwapActiveSkillById(_skill.Id, _targetSkill.Id);
            }
        }
    }
}
