/*
 * Summoning skill that spawns _spawnNumberPerCasting totems at random points inside the caster's
 * movement bound. One totem is kept as leader and marked by an effect placed above it. Totems are
 * tracked by Actor in _totems and by GameObject instance ID in _totemIds. The "killby" and
 * "endlifetime" messages remove them, picking a new leader when the leader goes and others remain,
 * and clearing the leader when none are left. When the caster reports zero health, or
 * DestroyAllTotems is called from another skill, every tracked totem's health is set to zero and
 * tracking is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.EventSystem;
using Framework.Character;
using TelraNor.Util;
using TelraNor.StateMachine;

namespace Framework.Skill
{
    public class SummonTotem : BaseSkill
    {
        [SerializeField]
        private GameObject _totemPrefab;
        [SerializeField]
        [Range(1, 10)]
        private int _spawnNumberPerCasting = 3;
        [SerializeField]
        private GameObject _totemLeaderEffect;
        private List<Actor> _totems;
        private HashSet<int> _totemIds;
        Actor _chosenTotem;
        Transform _leaderEffectTrans;
        public delegate void ChosenTotemDieDelegate(Actor totem);
        /// <summary>
        /// Raised only when the leader is removed through a kill and other totems remain, before a
        /// new leader is picked.
        /// </summary>
        public ChosenTotemDieDelegate OnChosenTotemDie;

        public Actor ChosenTotem
        {
            get
            {
                return _chosenTotem;
            }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<int>("hzero", OnHealthZero);
            Messenger.AddListener<Actor, Actor, int>("killby", OnTotemGetKilled);
            Messenger.AddListener<int,Actor>("endlifetime", OnTotemEndLifeTime);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnTotemGetKilled);
            Messenger.RemoveListener<int, Actor>("endlifetime", OnTotemEndLifeTime);
        }
        public override void UnityAwake()
        {
            base.UnityAwake();
            _totems = new List<Actor>(15);
            _totemIds = new HashSet<int>();
        }

        public override void UnityStart()
        {
            base.UnityStart();
            // The leader effect is spawned once and reused, hidden until a leader exists. The
            // leader code moves and toggles it, so it must exist before any cast.
            if(_leaderEffectTrans == null)
            {
                _leaderEffectTrans = PoolFactory.Spawn(_totemLeaderEffect, Vector3.zero, Quaternion.identity).transform;
                _leaderEffectTrans.gameObject.SetActive(false);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            for (int i = 0; i < _spawnNumberPerCasting; i++)
            {
                Vector3 spawnPos = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                GameObject go = PoolFactory.Spawn(_totemPrefab, spawnPos, Quaternion.identity);
                Actor actor = go.GetComponent<Actor>();
                // Only totems with an Actor are tracked; the rest still get a master if they carry
                // a Minion.
                if (actor != null)
                {
                    _totems.Add(actor);
                    _totemIds.Add(go.GetInstanceID());
                }

                Minion minion = go.GetComponent<Minion>();
                if (minion != null)
                {
                    minion.Master = Caster;
                }
            }

            // An existing leader is kept across casts.
            if (_chosenTotem == null)
            {
                ChooseTotemLeader();
            }
        }
        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }
        protected override void OnExit()
        {
            base.OnExit();
            Caster.AnimationEngine.ChangeAnimation("idle",true);
        }

        private void ChooseTotemLeader()
        {
            if (_totems.Count == 0)
                return;
            // Drops destroyed entries before the random pick.
            _totems.RemoveAll(item => item == null);
            _chosenTotem = _totems[UnityEngine.Random.Range(0, _totems.Count)];
            if (_chosenTotem != null)
            {
                Vector3 pos = _chosenTotem.CachedTransform.position;
                // The effect sits 0.2 above the totem's height; for example, base y 1 and Height 2
                // gives y 3.2.
                pos.y += _chosenTotem.Height + 0.2f;
                _leaderEffectTrans.gameObject.SetActive(true);
                _leaderEffectTrans.position = pos;
            }
        }

        private void OnTotemGetKilled(Actor defender, Actor attacker, int skillId)
        {
            // Totems are matched by GameObject instance ID, so kills of other actors are ignored.
            int id = defender.gameObject.GetInstanceID();
            if (!_totemIds.Contains(id))
                return;
            _totemIds.Remove(id);
            _totems.Remove(defender);
            // Leader lost with others left: hide the marker, notify listeners, then pick a new
            // leader.
            if (defender == _chosenTotem && _totems.Count > 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);
                if (OnChosenTotemDie != null)
                {
                    OnChosenTotemDie(_chosenTotem);
                }
                ChooseTotemLeader();
            }
            // Last totem gone: no leader and no marker.
            if (_totems.Count == 0)
            {
                _chosenTotem = null;
                _leaderEffectTrans.gameObject.SetActive(false);
            }
        }

        private void OnTotemEndLifeTime(int id, Actor actor)
        {
            if (!_totemIds.Contains(id))
                return;
            _totemIds.Remove(id);
            _totems.Remove(actor);
            // Same as the kill path, but without raising OnChosenTotemDie.
            if (actor == _chosenTotem && _totems.Count > 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);
                ChooseTotemLeader();
            }
            if (_totems.Count == 0)
            {
                _chosenTotem = null;
                _leaderEffectTrans.gameObject.SetActive(false);
            }
        }

        private void OnHealthZero(int id)
        {
            // Only the caster's own zero-health message clears the totems.
            if (id != Caster.gameObject.GetInstanceID())
                return;
            DestroyAllTotems();
        }

        public void DestroyAllTotems()
        {
            // Each totem's health is set to zero before tracking is cleared.
            for (int i = _totems.Count - 1; i >= 0; i--)
            {
                _totems[i].Health.CurrentHealth = 0f;
            }
            _totems.Clear();
            _totemIds.Clear();
            _chosenTotem = null;
            _leaderEffectTrans.gameObject.SetActive(false);
        } 
    }
}
