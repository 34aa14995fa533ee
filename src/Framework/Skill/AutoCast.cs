/*
 * Casts the attached skill automatically every frame once a starting delay has passed, until an
 * optional use limit is reached. Awake finds the parent skill engine and the sibling skill and
 * marks it as auto-cast. Start and OnEnable arm the delay, and Update runs the delay timer and
 * then tries a cast each frame, counting only casts that actually started.
 */
using UnityEngine;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class AutoCast : MonoBehaviour
    {
        [SerializeField]
        private float _startingDelay;
        [SerializeField]
        private int _numberOfUse;

        private Framework.Character.ISkillEngine _skillEngine;
        private BaseSkill _skill;
        private float _delayTimer;
        private bool _start;
        private int _useCount;

        private void Awake()
        {
            _skillEngine = GetComponentInParent<Framework.Character.ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
        }

        private void OnEnable()
        {
            // Start does not run again on re-enable, so the full delay is waited again.
            _start = false;
        }

        private void Start()
        {
            // With no delay the first Update can cast at once; otherwise Update counts the delay
            // first.
            _start = _startingDelay > 0 ? false : true;
        }

        private void Update()
        {
            if (_skillEngine.IsLocked || _skill.IsLocked) return;
            if (_numberOfUse > 0 && _useCount >= _numberOfUse) return;     
            if(!_start)
            {
                _delayTimer += Time.deltaTime;
                if(_delayTimer >= _startingDelay)
                {
                    _delayTimer = 0;
                    _start = true;
                }
            }
            else
            {
                // Skills that lock others are cast through the engine, whose return value says
                // whether the cast happened. Other skills are cast directly and counted only when
                // they go from not executing to executing.
                if (_skill.LockOtherSkill)
                {
                    if(_skillEngine.CastSkillById(_skill.Id))
                        _useCount++;
                } 
                else
                { 
                    bool wasExecuting = _skill.IsExecuting;
                    _skill.Cast();
                    if (!wasExecuting && _skill.IsExecuting)
                        _useCount++;
                }
            }
        }
    }
}
