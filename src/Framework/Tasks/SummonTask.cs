/*
 * Summons minions the way SpawnSurface does, but also tracks them. Each spawned Actor is added to
 * _minions and given the caster's team, HP bar sprite, movement bound and facing. When it has a
 * Minion component, it also gets a master and the owning skill's id. While enabled, the task
 * listens for the hzero message carrying an instance id, drops the matching minion and stale
 * entries, and raises _onAllMinionDie when the last one is gone.
 */
using Framework.Skill;
using static Framework.Skill.Summon;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine.Events;
using UnityEngine;

namespace Framework.Tasks {
    public class SummonTask : SkillTask, ISummonSkill {
        [SerializeField]
        private GameObject _summonEffect;
        [SerializeField]
        private MinionPrefab[] _monsterPrefabs;
        [SerializeField]
        private Transform _customPivot;
        [SerializeField]
        private Bound2D _localBound;
        [SerializeField]
        private UnityEvent _onAllMinionDie;
        /// <summary>
        /// Minions spawned by this task that have not yet been reported gone. Created in
        /// UnityAwake, and the same list instance is handed out through Minions.
        /// </summary>
        private List<Actor> _minions;

        public List<Actor> Minions { get { return _minions; } }

        public override void UnityEnable() {
            base.UnityEnable();

            // Subscribed only while enabled and removed in UnityDisable, so deaths reported while
            // the task is disabled are never seen.
            Messenger.AddListener<int>("hzero", OnMinionDie);
        }

        public override void UnityDisable() {
            base.UnityDisable();

            Messenger.RemoveListener<int>("hzero", OnMinionDie);
        }

        public override void UnityAwake() {
            base.UnityAwake();
            _minions = new List<Actor>(2);
        }

        /// <summary>
        /// Walks backward so RemoveAt does not skip entries, drops null entries met along the way,
        /// and stops at the first actor whose GameObject instance id equals the reported id.
        /// Example: with [A, null, B] and B reported, only B is removed, because the scan starts at
        /// the end and breaks there.
        /// </summary>
        private void OnMinionDie(int id) {
            bool matched = false;
            for (int i = _minions.Count - 1; i >= 0; i--) {
                var minion = _minions[i];
                if (minion == null) {
                    _minions.RemoveAt(i);
                } else if (minion.gameObject.GetInstanceID() == id) {
                    matched = true;
                    _minions.RemoveAt(i);
                    break;
                }
            }

            // Second pass drops every remaining minion whose GameObject is inactive in the
            // hierarchy.
            for (int i = _minions.Count - 1; i >= 0; i--) {
                var minion = _minions[i];
                if (minion == null || !minion.gameObject.activeInHierarchy) {//in case bug
                    _minions.RemoveAt(i);
                }
            }

            // The event fires only when the reported id belonged to this task and the list ended
            // up empty. Pruning the last stale entry on someone else's death does not raise it.
            if (matched) {
                if (_minions.Count == 0) {
                    _onAllMinionDie.Invoke();
                }
            }
        }

        public override void Begin() {
            base.Begin();

            // With TeamId 1 and more than 30 entries in GameManager.AllEnemies, nothing is spawned
            // and the task completes at once.
            if (Caster.TeamId == 1 && GameManager.AllEnemies.Count > 30) {//stop summon
                IsCompleted = true;
                return;
            }

            // Minions from earlier casts stay in _minions and new ones are appended, so the
            // all-died event waits for every tracked minion.
            foreach (var prefab in _monsterPrefabs) {
                for (int i = 0; i < prefab.Amount; i++) {
                    var position = MathUtils.RandomPointInBound2D(_localBound) + (_customPivot == null ? Caster.CachedTransform.position : _customPivot.position);
                    //limit random position inside movement bound
                    var fixedPosition = MathUtils.Bound2D(position, Caster.MovementEngine.MovementBound, 0, 0, 0, 0);
                    if (_summonEffect != null) {
                        PoolFactory.Spawn(_summonEffect, fixedPosition, Quaternion.identity);
                    }
                    var monster = PoolFactory.Spawn(prefab.Prefab, fixedPosition, Quaternion.identity);
                    var actor = monster.GetComponent<Actor>();
                    if (actor != null) {
                        if (prefab.AttributeSetter != null) {
                            prefab.AttributeSetter.SetAttributes(actor, Caster);
                        }
                        actor.ChangeTeam(Caster.TeamId);
                        actor.HPBarSprite = Caster.HPBarSprite;
                        actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
                        actor.MovementEngine.SyncGraphicDirection(Caster.MovementEngine.FacingDirection);//fix hidden behind overlap sprite
                        _minions.Add(actor);

                        Minion minionBehavior = monster.GetComponent<Minion>();
                        if (minionBehavior != null) {
                            minionBehavior.Master = Caster;
                            // SummonSkillId is set only when this task belongs to a skill.
                            if (Skill != null) {
                                minionBehavior.SummonSkillId = Skill.Id;
                            }
                        }
                    }
                }
            }

            IsCompleted = true;
        }
    }
}
