/*
 * A summoning skill whose minions must all be killed within a time window. Casting summons every
 * prefab entry's Amount of minions, either at once or on a named animation event, and tracks them
 * by actor and instance id. Each "hzero" message with a tracked id moves that minion to a dead
 * list, and the first such death starts a timer in Update. When the timer reaches _duration,
 * RebirthAll revives every dead minion. If no living minion remains before then, the dead list is
 * emptied and there is nothing to revive.
 */
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using Spine;
using Spine.Unity;
using static Framework.Skill.Summon;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class KillAllMaster : BaseSkill
    {
        /// <summary>
        /// Used here as the starting capacity of the minion lists and exposed through
        /// LimitMinionNumber; Summoning spawns the full Amount of each prefab entry regardless.
        /// </summary>
        [SerializeField]
        [Range(1, 100)]
        private int _limitMinionNumber = 1;
        [SerializeField]
        private MinionPrefab[] _monsterPrefabs;
        [SerializeField]
        private bool _pooling = true;
        /// <summary>
        /// Seconds after the first recorded death before the dead minions are revived.
        /// </summary>
        [SerializeField]
        private float _duration;
        [SerializeField]
        private bool _killExistingMinions;
        [SerializeField]
        private GameObject _summonEffect;
        [SerializeField]
        private TelraNor.Util.Bound2D _localBound;
        [SerializeField]
        private string _eventName;
        private Spine.EventData _summonEventData;

        /// <summary>
        /// _minions holds the living tracked minions, _minionIds their instance ids for a quick
        /// check in OnMinionDie, and _deadMinions those waiting to be revived.
        /// </summary>
        private List<Character.Actor> _minions;
        private HashSet<int> _minionIds;
        private List<Character.Actor> _deadMinions;
        /// <summary>
        /// Counts deaths since the last cast or revival; only the step from 0 to 1 starts the
        /// timer.
        /// </summary>
        private int _dieCount;

        private bool _startTimer;
        private float _timer;

        public List<Character.Actor> Minions
        {
            get { return _minions; }
        }

        public int LimitMinionNumber
        {
            get { return _limitMinionNumber; }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<int>("hzero", OnMinionDie);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<int>("hzero", OnMinionDie);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _minions = new List<Character.Actor>(_limitMinionNumber);
            _deadMinions = new List<Character.Actor>(_limitMinionNumber);
            _minionIds = new HashSet<int>();

            // Warms one pooled instance per non-null prefab entry so the first summon can spawn
            // from the pool.
            if (_pooling)
            {
                foreach (MinionPrefab m in _monsterPrefabs)
                {
                    if (m != null)
                    {
                        PoolFactory.WarmPool(m.Prefab, 1);
                    }
                }
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();
            // The summon event is looked up once; if the animation has no such event, OnSummon is
            // never subscribed.
            _summonEventData = Caster.AnimationEngine.FindEvent(_eventName);

            if (_summonEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnSummon);
            }
        }

        private void OnMinionDie(int id)
        {
            // Ids that this skill is not tracking are dropped before any list work.
            if (!_minionIds.Contains(id)) return;
            for (int i = _minions.Count - 1; i >= 0; --i)
            {
                Character.Actor minion = _minions[i];
                if (minion != null && minion.gameObject.GetInstanceID() == id)
                {
                    // A matched death moves the minion from the living list to the dead list for
                    // later revival.
                    _dieCount++;
                    _minionIds.Remove(minion.gameObject.GetInstanceID());
                    _minions.RemoveAt(i);
                    _deadMinions.Add(minion);
                    break;
                }
            }

            // Only the first death of a round starts the timer; for example, with _duration 5,
            // minions still dead 5 seconds after the first kill come back.
            if (_dieCount == 1)
            {
                _startTimer = true;
            }

            // Living entries that were destroyed or deactivated by other means are pruned without
            // being queued for revival.
            for (int i = _minions.Count - 1; i >= 0; --i)
            {
                Character.Actor minion = _minions[i];
                if (minion == null)
                {
                    _minions.RemoveAt(i);
                    continue;
                }
                if (!minion.gameObject.activeInHierarchy)
                {
                    _minionIds.Remove(minion.gameObject.GetInstanceID());
                    _minions.RemoveAt(i);
                }
            }

            // Once no living minion remains, the dead list is also emptied, so when the running
            // timer expires RebirthAll finds nothing to revive.
            if (_minions.Count == 0)
            {
                _minions.Clear();
                _minionIds.Clear();
                _deadMinions.Clear();
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // Every tracked living minion's health is set to 0 and both living collections are
            // cleared before the new summon.
            if (_killExistingMinions)
            {
                for (int i = _minions.Count - 1; i >= 0; --i)
                {
                    Character.Actor minion = _minions[i];
                    if (minion != null)
                    {
                        minion.Health.CurrentHealth = 0;
                    }
                }
                _minions.Clear();
                _minionIds.Clear();
            }
            _dieCount = 0;
            Caster.MovementEngine.BlockMovement = true;
            // With no casting animation, or no summon event name to wait for, the minions are
            // summoned at once and the skill finishes; otherwise summoning waits for the animation
            // event in OnSummon.
            if (!CastingAnimation.IsNotEmpty())
            {
                Summoning();
                IsExecuting = false;
                return;
            }
            else if (!_eventName.IsNotEmpty())
            {
                Summoning();
                IsExecuting = false;
                return;
            }

        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (CastingAnimation.IsNotEmpty())
            {
                // Execution ends once the casting animation has been set as non-looping and has
                // completed.
                if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            // Movement stays blocked while a status with that tag is active, so this skill does
            // not undo another blocker.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        private void Summoning()
        {
            foreach (MinionPrefab m in _monsterPrefabs)
            {
                for (int j = 0; j < m.Amount; ++j)
                {
                    // A random offset inside _localBound around the caster is then clamped into
                    // the caster's movement bound with zero margins on every side.
                    Vector3 spawnPos = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
                    spawnPos = MathUtils.Bound2D(spawnPos, Caster.MovementEngine.MovementBound, 0, 0, 0, 0);

                    if (_summonEffect != null)
                    {
                        PoolFactory.Spawn(_summonEffect, spawnPos, Quaternion.identity);
                    }

                    GameObject go = PoolFactory.Spawn(m.Prefab, spawnPos, Quaternion.identity);

                    Character.Actor minion = go.GetComponent<Character.Actor>();

                    if (minion != null)
                    {
                        // Set attributes for the minion
                        if (m.AttributeSetter != null)
                        {
                            m.AttributeSetter.SetAttributes(minion, Caster);
                        }

                        minion.ChangeTeam(Caster.TeamId);
                        minion.HPBarSprite = Caster.HPBarSprite;
                        minion.GetState<Character.ActorDeathState>().DespawnOnDeath = false;//Also set this, since we will deactivate and reactivate minions many times
                        minion.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;// Set the minion movement bound
                        _minions.Add(minion);
                        _minionIds.Add(go.GetInstanceID());
                        if (minion.TeamId == 1)
                        {
                            GameManager.AllEnemies.Add(go);
                        }

                        Character.Minion idleMinion = go.GetComponent<Character.Minion>();
                        if(idleMinion != null)
                        {
                            idleMinion.Master = Caster;
                            idleMinion.SummonSkillId = Id;
                        }
                    }
                }
            }
        }

        private void OnSummon(TrackEntry trackEntry, Spine.Event e)
        {
            // Other events, and events fired outside the casting animation, are ignored.
            if (_summonEventData != e.data
                || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) return;

            Summoning();
        }

        private void RebirthAll()
        {
            // Clearing the timer state here means a later first death starts a fresh countdown.
            _startTimer = false;
            _dieCount = 0;
            _timer = 0;

            for (int i = 0; i < _deadMinions.Count; ++i)
            {
                Character.Actor minion = _deadMinions[i];
                if (minion != null)
                {
                    _minions.Add(minion);
                    _minionIds.Add(minion.gameObject.GetInstanceID());
                    // The actor might be a minion which use pooling to spawn
                    // However, the spawn method only work on UnityEnable method
                    // We need to call the OnSpawned method again manually
                    minion.GetComponent<Character.ActorPooling>().Reset();
                }
            }

            _deadMinions.Clear();
        }

        private void Update()
        {
            // The countdown runs only between the first death of a round and the revival.
            if (_startTimer)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    RebirthAll();
                }
            }
        }
    }
}
