/*
 * Spawns minion prefabs from the pool around the caster and keeps track of them in an Actor list
 * mirrored by a set of instance ids. Spawning happens at once on cast, or, when a casting
 * animation and event name are set, on the named Spine event during that animation. The global
 * "hzero" message, which carries the instance id of an actor whose health reached zero, drives the
 * bookkeeping. A tracked death raises OnMinionDieEvent and the MinionDie hook, and an emptied list
 * fires the UnityEvent and AllMinionDie. UnityEnable clears collections created in UnityAwake, so
 * it relies on UnityAwake having run first.
 */
using System;
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class Summon : BaseSkill, ISummonSkill
    {
        #region INSPECTOR_VARIABLE

        [SerializeField] private MinionPrefab[] _monsterPrefabs;

        [SerializeField] private bool _killExistingMinions;

        [SerializeField] private bool _killMinionOnCasterDie;

        [SerializeField]
        private bool _pooling = true;

        [SerializeField] private GameObject _summonEffect;

        [SerializeField] private Bound2D _localBound;

        /// <summary>
        /// In this class it only sets the starting capacity of the minion list and is exposed
        /// through LimitMinionNumber; Summoning spawns every Amount without reading it.
        /// </summary>
        [SerializeField] [Range(1, 100)] private int _limitMinionNumber = 1;

        [SerializeField] private string _eventName;

        [SerializeField] private UnityEvent _onAllMinionDie;

        #endregion

        /// <summary>
        /// Resolved from _eventName in UnityStart; it stays null when the animation has no such
        /// event, and then OnSummon is never subscribed.
        /// </summary>
        private EventData _summonEventData;

        private List<Actor> _minions;

        /// <summary>
        /// Holds the same minions as _minions by instance id, so OnHealthZero can reject unrelated
        /// deaths with one set lookup.
        /// </summary>
        private HashSet<int> _minionIds;

        public List<Actor> Minions => _minions;

        public int LimitMinionNumber => _limitMinionNumber;

        public MinionPrefab[] MinionPrefabs => _monsterPrefabs;

        public event SummonMinion OnSummonMinionEvent;
        public event MinionDieDelegate OnMinionDieEvent;

        public override void UnityEnable()
        {
            base.UnityEnable();

            Messenger.AddListener<int>("hzero", OnHealthZero);

            // Enabling again forgets minions from an earlier activation, for example when the
            // caster comes back from the pool.
            _minions.Clear();
            _minionIds.Clear();
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();

            _minions = new List<Actor>(_limitMinionNumber);

            _minionIds = new HashSet<int>();

            // One instance of each prefab is created ahead of time; null entries are skipped.
            if (_pooling)
            {
                foreach (var m in _monsterPrefabs)
                {
                    if (m == null)
                        continue;

                    PoolFactory.WarmPool(m.Prefab, 1);
                }
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();

            // The caster's AnimationEngine must already be set up when UnityStart runs.
            _summonEventData = Caster.AnimationEngine.FindEvent(_eventName);

            if (_summonEventData != null)
                Caster.AnimationEngine.SubcribeEvent(OnSummon);
        }

        void OnHealthZero(int id)
        {
            // The id is not a minion. It only matters when it is the caster's own id and the kill
            // flag is set; then each minion's health is forced to zero, and the lists are left for
            // later messages to clean.
            if (!_minionIds.Contains(id))
            {
                if (_killMinionOnCasterDie && Caster.gameObject.GetInstanceID() == id)
                {
                    for (var i = _minions.Count - 1; i >= 0; --i)
                    {
                        var currentMinion = _minions[i];

                        if (currentMinion != null)
                            currentMinion.Health.CurrentHealth = 0;
                    }
                }

                return;
            }
            
            // The loop walks backwards so that RemoveAt does not skip the element that shifts into
            // the freed slot.
            for (var i = _minions.Count - 1; i >= 0; --i)
            {
                var currentMinion = _minions[i];

                if (currentMinion != null && currentMinion.gameObject.GetInstanceID() == id)
                {
                    if (OnMinionDieEvent != null)
                        OnMinionDieEvent(currentMinion);

                    MinionDie(currentMinion);

                    _minionIds.Remove(currentMinion.gameObject.GetInstanceID());

                    _minions.RemoveAt(i);
                }
            }

            // A second pass drops entries destroyed without a message (Unity null) and entries
            // that were deactivated. Deactivated entries also get the die event and hook.
            for (var i = _minions.Count - 1; i >= 0; --i)
            {
                var currentMinion = _minions[i];
                
                if (currentMinion == null)
                {
                    _minions.RemoveAt(i);
                    continue;
                }
                
                if (!currentMinion.gameObject.activeInHierarchy)
                {
                    if (OnMinionDieEvent != null)
                        OnMinionDieEvent(currentMinion);

                    MinionDie(currentMinion);

                    _minionIds.Remove(currentMinion.gameObject.GetInstanceID());

                    _minions.RemoveAt(i);
                }
            }

            // This is reached only after a tracked minion's id arrived. With two minions, the
            // first death leaves a count of 1 and the second fires both all-dead callbacks.
            if (_minions.Count == 0)
            {
                _onAllMinionDie.Invoke();
                AllMinionDie();
            }
        }

        protected virtual void MinionDie(Actor minion)
        {
        }

        protected virtual void AllMinionDie()
        {
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // A team 1 caster summons nothing while more than 30 enemies exist; the skill just
            // stops executing.
            if (Caster.TeamId == 1 && GameManager.AllEnemies.Count > 30)
            {
                IsExecuting = false;
                return;
            }

            // Old minions get the die event here and are forced to zero health. Both collections
            // are then emptied, so their ids no longer count as minions.
            if (_killExistingMinions)
            {
                for (var i = _minions.Count - 1; i >= 0; --i)
                {
                    var currentMinion = _minions[i];

                    if (currentMinion != null)
                    {
                        if (OnMinionDieEvent != null)
                            OnMinionDieEvent(currentMinion);

                        currentMinion.Health.CurrentHealth = 0;
                    }
                }

                _minions.Clear();
                _minionIds.Clear();
            }

            // Movement stays blocked until OnExit.
            Caster.MovementEngine.BlockMovement = true;
            // With no casting animation or no event name, there is nothing to wait for, so minions
            // spawn now and the skill ends. Otherwise OnSummon spawns them when the event fires.
            if (!CastingAnimation.IsNotEmpty())
            {
                Summoning();
                IsExecuting = false;
                return;
            }

            if (!_eventName.IsNotEmpty())
            {
                Summoning();
                IsExecuting = false;
                return;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // Execution ends once the casting animation is current and reports complete.
            if (CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            // Movement stays blocked if a status tagged BLOCK_MOVEMENT still requires it.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
                Caster.MovementEngine.BlockMovement = false;

            Caster.AnimationEngine.ChangeAnimation("idle");
        }

        void Summoning()
        {
            foreach (var data in _monsterPrefabs)
            {
                for (var i = 0; i < data.Amount; i++)
                {
                    // The point is random inside the local bound, offset to the caster's position,
                    // and then clamped into the caster's movement bound, so minions never start
                    // outside the area the caster may walk.
                    var randPos = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
                    randPos = MathUtils.Bound2D(randPos, Caster.MovementEngine.MovementBound);

                    if (_summonEffect != null)
                    {
                        PoolFactory.Spawn(_summonEffect, randPos, Quaternion.identity);
                    }

                    var summon = PoolFactory.Spawn(data.Prefab, randPos, Quaternion.identity);

                    var monster = summon.GetComponent<Actor>();

                    if (monster != null)
                    {
                        if (OnSummonMinionEvent != null)
                            OnSummonMinionEvent(monster);

                        if (data.AttributeSetter != null)
                        {
                            data.AttributeSetter.SetAttributes(monster, Caster);
                        }

                        // Each minion takes the caster's team, HP bar sprite and movement bound,
                        // after the optional attribute setter has run.
                        monster.ChangeTeam(Caster.TeamId);
                        monster.HPBarSprite = Caster.HPBarSprite;
                        monster.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;

                        _minions.Add(monster);
                        // The id comes from the spawned game object, which is the same object the
                        // Actor sits on, so it matches ids compared in OnHealthZero.
                        _minionIds.Add(summon.gameObject.GetInstanceID());

                        var minionComp = summon.GetComponent<Minion>();

                        if (minionComp != null)
                        {
                            minionComp.Master = Caster;
                            minionComp.SummonSkillId = Id;
                        }
                    }
                }
            }
        }

        protected virtual void OnSummon(TrackEntry trackEntry, Spine.Event e)
        {
            // Spawning happens only when the skill is executing, the event matches the resolved
            // data, and the casting animation is playing. The same event coming from another
            // animation is ignored.
            if (IsExecuting && _summonEventData == e.Data && Caster.AnimationEngine.IsPlaying(CastingAnimation))
                Summoning();
        }

        /// <summary>
        /// One entry per prefab: each cast spawns Amount copies (0 to 10) at separate random
        /// points.
        /// </summary>
        [Serializable]
        public class MinionPrefab
        {
            public GameObject Prefab;

            public BaseMinionAttributeSetter AttributeSetter;

            [SerializeField, Range(0, 10)] public int Amount = 1;
        }

        public delegate void MinionDieDelegate(Actor minion);

        public delegate void SummonMinion(Actor minion);
    }
}
