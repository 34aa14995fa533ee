/*
 * Boss ultimate skill. On cast it clears the totems left by SummonTotem, locks the boss down at
 * the center of its movement area, and spawns totems laid out by a pattern. The skill ends when
 * _duration passes, when the boss reaches full health during the healing idle, or when every
 * spawned totem reports zero health through "hzero". On exit the boss is unlocked and returned to
 * its default state, and surviving totems are sent to PeachTotemPreDeathState.
 */
using Framework.Character;
using TelraNor.EventSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class JungleBossUltimate : BaseSkill
    {
        [SerializeField]
        private GameObject _totemPrefab;
        [SerializeField]
        private Transform _totemPattern;
        [SerializeField]
        [Range(1f, 30f)]
        private float _duration = 15f;
        [SerializeField]
        private string _healingIdleAnimation;

        [SerializeField]
        SummonTotem _summonTotem;
        bool _isHealingIdle;
        float _timer;
        /// <summary>
        /// _totemIds holds every spawned GameObject's instance ID for the all-dead check.
        /// _listTotem holds only the totems that have an Actor, so they can be sent to the
        /// pre-death state on exit.
        /// </summary>
        HashSet<int> _totemIds;
        List<Actor> _listTotem;
        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }
        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }
        public override void UnityAwake()
        {
            base.UnityAwake();
            _totemIds = new HashSet<int>();
            _listTotem = new List<Actor>(5);
        }
        protected override void OnCasting()
        {
            base.OnCasting();
            //Kill all totems on map again (summoned by ability skill 2)
            _summonTotem.DestroyAllTotems();
            //Set state
            Caster.Health.Invincible = true;
            Caster.StatusEngine.IsLocked = true;
            Caster.StatusEngine.ClearAllStatus(false);
            Caster.SkillEngine.IsLocked = true;
            Caster.MovementEngine.BlockMovement = true;
            //Process
            _timer = 0f;
            _isHealingIdle = false;
            Vector3 midPosition = Caster.MovementEngine.MovementBound.Center;
            // Moves the boss to EmptyState before teleporting; OnExit restores it with
            // BackToDefaultState.
            Caster.ChangeState<TelraNor.StateMachine.EmptyState>();
            Caster.MovementEngine.Teleport(midPosition);
            //Create totem
            for (int i = 0; i < _totemPattern.childCount; i++)
            {
                // Each pattern child's local position is an offset from the center; for example,
                // center (0,0) and a child at (2,1) spawns a totem at (2,1).
                Vector3 totemPosition = _totemPattern.GetChild(i).localPosition;
                GameObject go = PoolFactory.Spawn(_totemPrefab, midPosition + totemPosition, Quaternion.identity);
                _totemIds.Add(go.GetInstanceID());
                Actor actor = go.GetComponent<Actor>();
                if (actor != null)
                {
                    _listTotem.Add(actor);
                    // Totems join the boss's team and layer.
                    actor.TeamId = Caster.TeamId;
                    actor.gameObject.layer = Caster.gameObject.layer;
                }
                Minion minion = go.GetComponent<Minion>();
                if (minion != null)
                {
                    minion.Master = Caster;
                }
            }
        }
        protected override void OnExit()
        {
            //Set state
            base.OnExit();
            Caster.Health.Invincible = false;
            Caster.SkillEngine.IsLocked = false;
            Caster.MovementEngine.BlockMovement = false;
            Caster.StatusEngine.IsLocked = false;
            Caster.BackToDefaultState();
            //Process
            for (int i = 0; i < _listTotem.Count; i++)
            {
                Actor actor = _listTotem[i];
                if (actor != null)
                {
                    actor.ChangeState<PeachTotemPreDeathState>();
                }
            }
            _listTotem.Clear();
            _totemIds.Clear();
        }
        protected override void OnExecuting()
        {
            base.OnExecuting();
            _timer += Time.deltaTime;
            // Duration cap: execution ends after _duration seconds whatever else happens.
            if (_timer >= _duration)
            {
                _timer = 0f;
                IsExecuting = false;
            }
            // First plays the casting animation through once, then loops the healing idle. The
            // full-health exit is checked only in the second phase, using exact equality.
            if (!_isHealingIdle)
            {
                if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    _isHealingIdle = true;
                }
            }
            else
            {
                Caster.AnimationEngine.ChangeAnimation(_healingIdleAnimation, true);
                if (Caster.Health.CurrentHealth == Caster.Health.MaxHealth)
                {
                    IsExecuting = false;
                }
            }
        }

        private void OnHealthZero(int id)
        {
            // Ignores ids that are not tracked totems. Once the last tracked id is removed,
            // execution ends. With an empty pattern no id is tracked, so only the timer or full
            // health can end the skill.
            if (!_totemIds.Contains(id))
                return;
            _totemIds.Remove(id);
            if (_totemIds.Count == 0)
            {
                IsExecuting = false;
            }
        }

    }
}
