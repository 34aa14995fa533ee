/*
 * State for a ground surface that applies slow, damage over time and attribute-stealing statuses
 * to enemies standing in it, and caps how much all steal effects together may take.
 * TriggerStayEvent2D applies the statuses once per enemy, recording its StatusEngine in
 * _statusDict and its steal effect in _stealthDict; TriggerExitEvent2D and Exit undo that. Execute
 * sums the stolen amounts each tick and switches every steal effect's chance between 0 and 1 when
 * the total crosses the cap. When a message names the master's id, stealing stops and the master
 * is dropped.
 */
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class BrigandSurfaceState : State<Actor>
    {
        private DamageDealer _damageDealer;
        [SerializeField]
        private GameObject _damageOvertime;
        [SerializeField]
        private GameObject _slow;
        [SerializeField]
        private GameObject _stealDamage;

        /// <summary>
        /// Fraction of the master's base attack that all enemies together may lose to stealing; 0.5
        /// with a base attack of 200 caps the total at 100.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _capStealthPercentage;
        private Actor _master;

        private int _sourceId;
        private bool _canStealDamage;
        private float _maxStealth;
        private Dictionary<int, StealthAttributeEffect> _stealthDict;

        /// <summary>
        /// Latest sum from CalculateTotalStolenAmount, refreshed on every Execute while a master is
        /// set.
        /// </summary>
        public float _totalGain;
        

        public DamageDealer DamageDealer { get => _damageDealer; set => _damageDealer = value; }
        public Actor Master {
            get => _master;
            // Assigning null skips the recompute, so _sourceId and _maxStealth keep their old
            // values.
            set { _master = value;
                if(_master != null)
                {
                    _sourceId = _master.gameObject.GetInstanceID();
                    _maxStealth = _capStealthPercentage * Master.Attribute.GetAttributeBaseValue("attack");
                }
            }
        }

        private Dictionary<int, StatusEngine> _statusDict;

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnMasterDie);
            // Stealing starts allowed each time the object is enabled, undoing a stop left by an
            // earlier master death.
            _canStealDamage = true;
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnMasterDie);
        }

        protected override void Awake()
        {
            base.Awake();
            _statusDict = new Dictionary<int, StatusEngine>(5);
            _stealthDict = new Dictionary<int, StealthAttributeEffect>(5);
        }

        public override void Enter()
        {
            base.Enter();
            // Only the engine map is cleared here; _stealthDict is emptied in Exit and on master
            // death.
            _statusDict.Clear();
        }

        public override void Exit()
        {
            base.Exit();

            foreach (var engine in _statusDict.Values)
            {
                engine.ClearStatuses(gameObject.GetInstanceID(), false);
            }

            _statusDict.Clear();
            _stealthDict.Clear();
        }

        public override void Execute()
        {
            base.Execute();

            if (Master != null)
            {
                _totalGain = CalculateTotalStolenAmount();
                // With a cap of 100, a total of exactly 100 already counts as full and blocks
                // further stealing.
                bool canStealByCount = _totalGain < _maxStealth;

                // Chances are rewritten only when the allowed state flips, not on every tick.
                if (_canStealDamage && !canStealByCount)
                {
                    foreach (var effect in _stealthDict.Values)
                    {
                        effect.Chance = 0.0f;
                    }
                }
                else if (!_canStealDamage && canStealByCount)
                {
                    foreach (var effect in _stealthDict.Values)
                    {
                        effect.Chance = 1.0f;
                    }
                }

                _canStealDamage = canStealByCount;
            }
        }

        public override void TriggerStayEvent2D(Collider2D other)
        {
            base.TriggerStayEvent2D(other);

            // If actor collider is an NPC,
            // it has StatusEngine and all necessary status prefab
            // apply the Slow/DOT/SteakDamage
            int entityId = other.gameObject.GetInstanceID();

            // Skipping entities already in _statusDict keeps the statuses from being added again
            // on every stay callback while the enemy remains inside.
            if (!machine.EnemyLayerMask.Contains(other.gameObject)
            || !machine.IsInsideCollider(other.transform.position)
            || _statusDict.ContainsKey(entityId)
            )
            {
                return;
            }

            StatusEngine statusEngine = other.GetComponent<StatusEngine>();
            if (statusEngine != null)
            {
                // Apply
                if (_slow != null)
                {
                    AddStatus(statusEngine, _slow);
                }

                // The damage over time gets a copy of the surface's damage data, which BrigandArea
                // sets.
                var dot = AddStatus(statusEngine, _damageOvertime) as DamageOvertime;
                if (dot != null)
                {
                    dot.DamageDealer.CopyData(_damageDealer);
                }

                // A steal status that this same surface left on the enemy, such as one still
                // counting down after the enemy walked out, is taken back over with its duration
                // reset rather than adding a second one.
                if (Master != null && _canStealDamage && !_stealthDict.ContainsKey(entityId))
                {
                    if (statusEngine.HasStatus<PeriodicalStealAttribute>(gameObject.GetInstanceID()))
                    {
                        PeriodicalStealAttribute status = statusEngine.GetStatus<PeriodicalStealAttribute>(gameObject.GetInstanceID());
                        status.IgnoreDuration = true;
                        status.ResetDuration();
                        status.Owner = Master;

                        StealthAttributeEffect effect = status.StealEffect;
                        effect.TotalGainCap = _maxStealth;
                        _stealthDict.Add(entityId, effect);
                    }
                    else
                    {
                        PeriodicalStealAttribute status = AddStatus(statusEngine, _stealDamage) as PeriodicalStealAttribute;

                        if (status != null)
                        {
                            status.Owner = Master;

                            StealthAttributeEffect effect = status.StealEffect;
                            effect.TotalGainCap = _maxStealth;
                            _stealthDict.Add(entityId, effect);
                        }
                    }
                }
            }
        }

        public override void TriggerExitEvent2D(Collider2D other)
        {
            base.TriggerExitEvent2D(other);

            if (!machine.EnemyLayerMask.Contains(other.gameObject))
            {
                return;
            }

            int entityId = other.gameObject.GetInstanceID();
            if (_statusDict.ContainsKey(entityId))
            {
                // Remove
                StatusEngine statusEngine = _statusDict[entityId];

                // Leaving removes the enemy from both maps, takes away this surface's damage over
                // time, and lets every PeriodicalStealAttribute on it count down its duration
                // again.
                _stealthDict.Remove(entityId);
                _statusDict.Remove(entityId);
                statusEngine.ClearStatuses<DamageOvertime>(gameObject.GetInstanceID(), false);

                foreach (var status in statusEngine.Statuses)
                {
                    if (status != null && status.GetType() == typeof(PeriodicalStealAttribute))
                    {
                        status.IgnoreDuration = false;
                    }
                }
            }
        }

        private BaseStatus AddStatus(StatusEngine statusEngine, GameObject prefab)
        {
            // Apply
            var status = statusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), prefab, false);
            if (status != null)
            {
                // Duration is ignored while the enemy is tracked; leaving the surface, or the
                // state's Exit, removes or releases these statuses.
                status.IgnoreDuration = true;

                int entityId = statusEngine.gameObject.GetInstanceID();
                // An engine is registered only once, even though AddStatus runs up to three times
                // per enemy.
                if (!_statusDict.ContainsKey(entityId))
                {
                    _statusDict.Add(entityId, statusEngine);
                }
            }

            return status;
        }

        private float CalculateTotalStolenAmount()
        {
            float mountOfStolen = 0;
            foreach(var effect in _stealthDict.Values)
            {
                // Destroyed effects compare equal to null in Unity and are skipped.
                if (effect != null)
                {
                    mountOfStolen += effect.TotalGain;
                }
            }
            return mountOfStolen;
        }

        private void OnMasterDie(int id)
        {
            // Messages for other ids are ignored; for the master's id, each tracked steal status
            // is stopped and no new stealing starts until the object is enabled again.
            if(id != _sourceId)
            {
                return;
            }

            _canStealDamage = false;

            foreach (var effect in _stealthDict.Values)
            {
                var status = effect.GetComponent<BaseStatus>();
                if (status != null)
                {
                    status.Stop();
                }
            }

            _stealthDict.Clear();
            Master = null;
        }
    }
}
