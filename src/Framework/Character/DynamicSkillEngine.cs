/*
 * Runs a character's skills. Initialize registers the skills on active direct children, plus one
 * chosen skill from each SkillVariation, and the Unity* methods pass lifecycle calls on to every
 * registered skill. Requests go into a min-priority queue through CastSkillById,
 * ForceCastSkillById or CastRandomAvailableSkill. Each Tick updates every skill, refreshes the
 * castable list, then starts the queued skill with the lowest Priority value once nothing is
 * running. The lists and dictionaries are created only in Initialize, so it must run before any
 * other member.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TelraNor.Util;
using Framework.Skill;
using Framework.Tasks;
using Priority_Queue;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Character
{
    public class DynamicSkillEngine : MonoBehaviour, ISkillEngine
    {
        /// <summary>
        /// Registered skills that were neither AutoCast nor locked when registered; the pool
        /// UpdateAvailableSkillList draws from.
        /// </summary>
        private List<BaseSkill> _activeSkills;
        private MachineBehaviour _actor;
        private List<BaseSkill> _allSkills;
        private BaseSkill _currentSkill;
        /// <summary>
        /// Maps Id to skill; after SwapActiveSkillById a key can point at a skill whose own Id
        /// differs.
        /// </summary>
        private Dictionary<int, BaseSkill> _allSkillDict;
        /// <summary>
        /// Min-priority queue keyed by each skill's Priority, so the smallest value is dequeued
        /// first.
        /// </summary>
        private SimplePriorityQueue<BaseSkill, int> _skillQueue;
        private List<BaseSkill> _swappedTempList;
        /// <summary>
        /// Cooldown each skill had at the moment AddSkill registered it, keyed by Id.
        /// </summary>
        private Dictionary<int, float> _defaultCooldownDict;
        /// <summary>
        /// Subset of _activeSkills that can cast now; during CastRandomAvailableSkill,
        /// _availableSkillScores holds their Favour values at matching indices.
        /// </summary>
        private List<BaseSkill> _availableSkills;
        private List<float> _availableSkillScores;
        private SkillVariation[] _skillVariations;

        #region Properties

        public BaseSkill CurrentSkill { get { return _currentSkill; } }
        public bool IsLocked { get; set; }
        public bool HasWaitingSkills { get { return _skillQueue.Count > 0; } }
        public List<BaseSkill> ActiveSkills { get { return _activeSkills; } }
        public IEnumerable<BaseSkill> AllSkills { get { return _allSkills; } }
        public bool HasAvailableActiveSkill { get { return _availableSkills.Count > 0; } }
        /// <summary>
        /// True while any registered skill is executing with LockOtherSkill set, which makes
        /// CastSkillById and CastRandomAvailableSkill refuse new requests.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                foreach (var skill in _allSkills)
                {
                    if (skill.IsExecuting && skill.LockOtherSkill)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion Properties

        public void Initialize(MachineBehaviour machine)
        {
            _actor = machine;

            _swappedTempList = new List<BaseSkill>(6);
            _skillQueue = new SimplePriorityQueue<BaseSkill, int>();

            _allSkills = new List<BaseSkill>(6);
            _allSkillDict = new Dictionary<int, BaseSkill>(6);
            _activeSkills = new List<BaseSkill>(3);
            _defaultCooldownDict = new Dictionary<int, float>(3);
            _availableSkills = new List<BaseSkill>(3);
            _availableSkillScores = new List<float>(3);

            // Variation skills are registered only after the other skills have had UnityAwake,
            // because each SkillVariation calls UnityAwake on its own alternatives.
            _skillVariations = GetComponentsInChildren<SkillVariation>();

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Inactive children are skipped, and only components directly on each child are
                // found.
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var skill = child.GetComponent<BaseSkill>();
                if (skill != null)
                {
                    AddSkill(skill);
                }
            }

            foreach (var skill in _allSkills)
            {
                skill.UnityAwake();
            }

            for (int i = 0; i < _skillVariations.Length; i++)
            {
                SkillVariation sv = _skillVariations[i];
                sv.Initialize(this);
                // SkillVariation.Initialize has already added this same skill, so here AddSkill
                // finds it in _allSkills and returns false.
                AddSkill(sv.CurrentSkillVartiation);
            }
        }

        /// <summary>
        /// Passes the call only to skills registered at this moment, so alternatives not currently
        /// selected receive no Start, Enable, Disable or Destroy calls.
        /// </summary>
        public void UnityStart()
        {
            foreach (var skill in _allSkills)
            {
                skill.UnityStart();
            }
        }

        public void UnityEnable()
        {
            foreach (var skill in _allSkills)
            {
                skill.UnityEnable();
            }
        }

        public void UnityDisable()
        {
            foreach (var skill in _allSkills)
            {
                skill.UnityDisable();
            }
        }

        public void UnityDestroy()
        {
            foreach (var skill in _allSkills)
            {
                skill.UnityDestroy();
            }
        }

        /// <summary>
        /// Refuses an instance that is already registered.
        /// </summary>
        public bool AddSkill(BaseSkill skill)
        {
            if (_allSkills.Contains(skill))
            {
                return false;
            }

            _allSkills.Add(skill);
            // Membership in _activeSkills is decided once, here; later changes to AutoCast or
            // IsLocked do not move the skill between lists.
            if (!skill.AutoCast && !skill.IsLocked)
            {
                _activeSkills.Add(skill);
            }

            _allSkillDict.Add(skill.Id, skill);
            _defaultCooldownDict.Add(skill.Id, skill.Cooldown);

            return true;
        }

        /// <summary>
        /// Removing an unregistered skill does no harm and still returns true; the skill is also
        /// taken out of the queue so a pending cast of it never starts.
        /// </summary>
        public bool RemoveSkill(BaseSkill skill)
        {
            _allSkills.Remove(skill);
            if (_activeSkills.Contains(skill))
            {
                _activeSkills.Remove(skill);
                if (_availableSkills.Contains(skill))
                {
                    int index = _availableSkills.IndexOf(skill);
                    _availableSkills.RemoveAt(index);
                }
            }
            _allSkillDict.Remove(skill.Id);
            _defaultCooldownDict.Remove(skill.Id);

            if (_skillQueue.Contains(skill))
            {
                _skillQueue.Remove(skill);
            }

            return true;
        }

        /// <summary>
        /// The outgoing skill is unregistered before the new one is added, so its Id key is free
        /// again for Dictionary.Add. GetSkillVarialtion also records variationId as the variation's
        /// current index.
        /// </summary>
        public void SetSkillVariation(int skillId, int variationId)
        {
            for (int i = 0; i < _skillVariations.Length; i++)
            {
                SkillVariation sv = _skillVariations[i];
                if (sv != null && sv.SkillId == skillId)
                {
                    RemoveSkill(sv.CurrentSkillVartiation);
                    AddSkill(sv.GetSkillVarialtion(variationId));
                }
            }
        }

        /// <summary>
        /// Skills always tick, but while IsLocked the available list and the queue stay as they
        /// are. A finished current skill is cleared on one Tick, and the next queued skill starts
        /// on the following Tick.
        /// </summary>
        public void Tick()
        {
            for (int i = 0; i < _allSkills.Count; i++)
            {
                _allSkills[i].Tick();
            }

            if (IsLocked)
            {
                return;
            }

            UpdateAvailableSkillList();

            if (_currentSkill != null)
            {
                if (!_currentSkill.IsExecuting)
                {
                    _currentSkill = null;
                }
            }
            else
            {
                if (_skillQueue.Count > 0)
                {
                    _currentSkill = _skillQueue.Dequeue();

                    if (_currentSkill != null)
                    {
                        _currentSkill.Cast();
                    }
                }
            }
        }

        public float GetDefaultCooldown(int id)
        {
            if (_defaultCooldownDict.ContainsKey(id))
            {
                return _defaultCooldownDict[id];
            }
            return -1;
        }

        /// <summary>
        /// The first pass adds castable active skills not yet listed, skipping Ignore ones when the
        /// actor's AI is enabled. The second pass walks backwards so that RemoveAt never shifts an
        /// unvisited entry, and it drops skills that cannot cast or are ignored. Because that pass
        /// removes Ignore skills in every case, the result holds only castable, non-ignored active
        /// skills.
        /// </summary>
        public void UpdateAvailableSkillList()
        {
            if (_activeSkills != null)
            {
                for (int i = 0; i < _activeSkills.Count; i++)
                {
                    BaseSkill skill = _activeSkills[i];
                    if (skill.CanCast && !_availableSkills.Contains(skill))
                    {
                        if (_actor.EnableAI)
                        {
                            if (!skill.Ignore)
                            {
                                _availableSkills.Add(skill);
                            }
                        }
                        else
                        {
                            _availableSkills.Add(skill);
                        }
                    }
                }
            }

            if (_availableSkills != null)
            {
                for (int i = _availableSkills.Count - 1; i >= 0; i--)
                {
                    BaseSkill skill = _availableSkills[i];
                    if (!skill.CanCast || skill.Ignore)
                    {
                        _availableSkills.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps which skills the two Ids resolve to, then rebuilds the queue: entries of the new
        /// skill are dropped and entries of the old skill become the new one. Example: the queue
        /// holds A (Id 1) and B (Id 2); swapping 1 and 2 drops B, turns A into B, and leaves only B
        /// queued at B's Priority. The Tick at the end runs a full update straight away.
        /// </summary>
        public void SwapActiveSkillById(int oldSkillId, int newSkillId)
        {
            if (_allSkillDict.ContainsKey(oldSkillId) && _allSkillDict.ContainsKey(newSkillId))
            {
                var oldSkill = _allSkillDict[oldSkillId];
                var newSkill = _allSkillDict[newSkillId];

                _allSkillDict[oldSkillId] = newSkill;
                _allSkillDict[newSkillId] = oldSkill;

                // Change in streamlist if current queue has skill
                _swappedTempList.Clear();
                foreach (var skill in _skillQueue)
                {
                    if (skill.Id != newSkill.Id)
                    {
                        _swappedTempList.Add(skill);
                    }
                }

                for (int i = 0; i < _swappedTempList.Count; i++)
                {
                    var skill = _swappedTempList[i];
                    if (skill.Id == oldSkill.Id)
                    {
                        _swappedTempList[i] = newSkill;
                    }
                }

                _skillQueue.Clear();
                foreach (var skill in _swappedTempList)
                {
                    _skillQueue.Enqueue(skill, skill.Priority);
                }

                Tick();
            }
        }

        /// <summary>
        /// Returns false for an unknown Id, a skill that cannot cast, one already queued, or while
        /// busy; otherwise it broadcasts "recast" with this object's instance Id and the skill,
        /// then enqueues it.
        /// </summary>
        public bool CastSkillById(int id)
        {
            if (!_allSkillDict.ContainsKey(id))
            {
                return false;
            }

            var skillToCast = _allSkillDict[id];
            if (!skillToCast.CanCast)
            {
                return false;
            }

            if (_skillQueue.Contains(skillToCast))
            {
                return false;
            }

            if (_currentSkill != null)
            {
                // A current skill with Id -1 gives way to any skill with a different Id.
                if (_currentSkill.Id == -1 && skillToCast.Id != -1)
                {
                    InteruptCurrentSkill();
                }
                else if (_currentSkill.GetType() == typeof(MultiTaskSkill))
                {
                    // The exact-type checks leave out subclasses; a MultiTaskSkill running to its
                    // target is cut off only by a request with a smaller Priority value.
                    var ms = _currentSkill as MultiTaskSkill;
                    if (ms.CurrentTask != null && ms.CurrentTask.GetType() == typeof(RunningToTargetTask))
                    {
                        if (skillToCast.Priority < _currentSkill.Priority)
                        {
                            InteruptCurrentSkill();
                        }
                    }
                }
            }

            // An interruption above has already happened even if this check now rejects the
            // request.
            if (IsBusy)
            {
                return false;
            }

            Messenger.Broadcast("recast", gameObject.GetInstanceID(), skillToCast);

            _skillQueue.Enqueue(skillToCast, skillToCast.Priority);
            return true;
        }

        /// <summary>
        /// Skips CanCast, the duplicate-queue check and IsBusy; only an unknown Id or a locked
        /// skill is refused.
        /// </summary>
        public void ForceCastSkillById(int id)
        {
            if (!_allSkillDict.ContainsKey(id))
            {
                return;
            }

            var skillToCast = _allSkillDict[id];
            if (skillToCast.IsLocked)
            {
                return;
            }

            Messenger.Broadcast("recast", gameObject.GetInstanceID(), skillToCast);
            _skillQueue.Enqueue(skillToCast, skillToCast.Priority);
        }

        /// <summary>
        /// Only sets the flag on the skill and leaves the engine's lists as they are; an unknown Id
        /// is just logged.
        /// </summary>
        public void SetLockSkill(int id, bool isLocked)
        {
            if (_allSkillDict.ContainsKey(id))
            {
                _allSkillDict[id].IsLocked = isLocked;
            }
            else
            {
                Debug.Log(gameObject.name + " SetLockSkill id does not exists " + id);
            }
        }

        /// <summary>
        /// Sets or clears IsLocked only on skills whose Id is 0, 1 or 2.
        /// </summary>
        public void SetSilence(bool silence)
        {
            foreach (var skill in _allSkills)
            {
                if (skill.Id >= 0 && skill.Id <= 2)
                {
                    skill.IsLocked = silence;
                }
            }
        }

        public BaseSkill GetSkillById(int id)
        {
            if (_allSkillDict.ContainsKey(id))
            {
                return _allSkillDict[id];
            }

            return null;
        }

        public bool HasSkillId(int id)
        {
            return _allSkillDict.ContainsKey(id);
        }

        /// <summary>
        /// Stops and forgets the current skill; queued skills remain, and the next one starts on a
        /// later Tick.
        /// </summary>
        public void InteruptCurrentSkill()
        {
            if (_currentSkill != null)
            {
                _currentSkill.Stop();
                _currentSkill = null;
            }
        }

        /// <summary>
        /// The queue is cleared first, so nothing waiting starts once the current skill stops.
        /// </summary>
        public void InterrupAllSkills()
        {
            _skillQueue.Clear();
            InteruptCurrentSkill();
        }

        public void ResetAllSkills()
        {
            foreach (var skill in _allSkills)
            {
                skill.Reset();
            }
        }

        /// <summary>
        /// Chooses among available skills weighted by Favour, then goes through CastSkillById, so
        /// it can still return false, for example when the chosen skill is already queued.
        /// </summary>
        public bool CastRandomAvailableSkill()
        {
            if (IsLocked || IsBusy || _activeSkills.Count == 0 || _availableSkills.Count == 0)
            {
                return false;
            }

            BaseSkill skillToCast = null;
            if (_availableSkills.Count > 1)
            {
                _availableSkillScores.Clear();
                for (int i = 0; i < _availableSkills.Count; i++)
                {
                    _availableSkillScores.Add(_availableSkills[i].Favour);
                }

                // The index fits both lists, because the scores were added in the same order as
                // _availableSkills.
                int index = MathUtils.RandomCollectionIndexByChance(_availableSkillScores, false);
                skillToCast = _availableSkills[index];
            }
            else
            {
                skillToCast = _availableSkills[0];
            }
            
            return CastSkillById(skillToCast.Id);
        }
    }
}
