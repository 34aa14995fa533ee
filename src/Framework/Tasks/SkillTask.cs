/*
 * Base of the tasks a skill runs (a MultiTaskSkill's task runner holds them as children of the
 * skill). Adds the skill context to a task: the Caster (the actor above the skill, or whoever a
 * bullet adapter assigns) and the Skill itself. When the skill is interrupted ("intrr" from
 * BaseSkill.Stop) every one of its skill tasks gets Interrupt, running or not, so tasks that set a
 * lock or a time scale can put it back. A task that sets ForceInterruptTask interrupts its skill on
 * its next Run. A task that sets CompleteWhenAllChildrenStop runs the task runners below it and
 * completes once none of them is running any more.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;

namespace Framework.Tasks
{
    public abstract class SkillTask : Task
    {
        private Actor _caster;
        private BaseSkill _skill;
        private bool _forceInterruptTask;
        private bool _completeWhenAllChildrenStop;
        private readonly List<TaskRunner> _childRunners = new List<TaskRunner>();

        public Actor Caster
        {
            get
            {
                if (_caster == null)
                {
                    _caster = GetComponentInParent<Actor>();
                }
                return _caster;
            }
            set
            {
                _caster = value;
            }
        }

        public BaseSkill Skill
        {
            get
            {
                if (_skill == null)
                {
                    _skill = GetComponentInParent<BaseSkill>();
                }
                return _skill;
            }
        }

        /// <summary>
        /// Id of the skill running this task; -1 (the normal attack's id) without a skill.
        /// </summary>
        public int SkillId
        {
            get { return Skill != null ? Skill.Id : -1; }
        }

        public bool ForceInterruptTask
        {
            get { return _forceInterruptTask; }
            set { _forceInterruptTask = value; }
        }

        public bool CompleteWhenAllChildrenStop
        {
            get
            {
                return _completeWhenAllChildrenStop;
            }
            set
            {
                if (value && !_completeWhenAllChildrenStop)
                {
                    RunChildren();
                }
                _completeWhenAllChildrenStop = value;
            }
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _skill = GetComponentInParent<BaseSkill>();
            if (_caster == null)
            {
                _caster = GetComponentInParent<Actor>();
            }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, BaseSkill>("intrr", OnSkillInterrupted);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, BaseSkill>("intrr", OnSkillInterrupted);
        }

        public override void Begin()
        {
            base.Begin();
            _forceInterruptTask = false;
        }

        public override void Run()
        {
            base.Run();
            if (_forceInterruptTask)
            {
                _forceInterruptTask = false;
                IsCompleted = true;
                if (Skill != null && Skill.IsExecuting)
                {
                    Skill.Stop();
                }
                return;
            }
            if (_completeWhenAllChildrenStop && !IsAnyChildRunning())
            {
                IsCompleted = true;
            }
        }

        /// <summary>
        /// Called when the skill running this task is interrupted, whether or not this task had
        /// started. Overrides undo what the task leaves behind.
        /// </summary>
        public virtual void Interrupt()
        {
            _forceInterruptTask = false;
            if (_completeWhenAllChildrenStop)
            {
                for (int i = 0; i < _childRunners.Count; i++)
                {
                    if (_childRunners[i] != null && _childRunners[i].IsRunning)
                    {
                        _childRunners[i].StopTask();
                    }
                }
                _completeWhenAllChildrenStop = false;
            }
        }

        private void OnSkillInterrupted(Actor caster, BaseSkill skill)
        {
            if (skill != null && skill == Skill)
            {
                Interrupt();
            }
        }

        /// <summary>
        /// Starts the task runners on the objects below this one.
        /// </summary>
        private void RunChildren()
        {
            _childRunners.Clear();
            TaskRunner[] runners = GetComponentsInChildren<TaskRunner>();
            for (int i = 0; i < runners.Length; i++)
            {
                if (runners[i] != null && runners[i].gameObject != gameObject)
                {
                    _childRunners.Add(runners[i]);
                }
            }
            for (int i = 0; i < _childRunners.Count; i++)
            {
                _childRunners[i].RunTask();
            }
        }

        private bool IsAnyChildRunning()
        {
            for (int i = 0; i < _childRunners.Count; i++)
            {
                if (_childRunners[i] != null && _childRunners[i].IsRunning)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
