/*
 * A charged skill that spawns a group of golems for each configured color and marks one group at
 * random as the one to clear. The spawn animation event starts the round: it spawns the groups,
 * shows that group's charging effect and starts a charge timer. Kills reach OnActorDie through the
 * "acdie" message. Clearing the chosen group damages in-sight allies, makes Shiva vulnerable and
 * ends the skill. Killing a golem of any other group kills the rest of that group and respawns it
 * in full. If the charge timer runs out first, every in-sight enemy takes explosion damage.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class SummonColorGroupTask : BaseSkill
    {
        [SerializeField]
        private GameObject _timerPrefab;
        [SerializeField]
        private string _animation;
        [SerializeField]
        private string _chargingAnimation;
        [SerializeField]
        private string _spawnEvent;
        [SerializeField]
        [Range(0, 100)]
        private float _chargingDuration;
        /// <summary>
        /// The length of _colors sets the number of groups; _golemPrefabs and _chargingEffects use
        /// the same group index, so each needs at least _colors.Length entries.
        /// </summary>
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private GameObject[] _golemPrefabs;
        /// <summary>
        /// Golems spawned per group, both when charging starts and when a wrong group is respawned.
        /// </summary>
        [SerializeField]
        [Range(1, 10)]
        private int _amountPerGroup;
        [SerializeField]
        private GameObject[] _chargingEffects;
        [SerializeField]
        private GameObject _explodeEffect;
        [SerializeField]
        private DamageDealer _damageDealer;

        /// <summary>
        /// _doneAnim marks the opening animation as finished; _charging is set by the spawn event
        /// and gates the charge timer.
        /// </summary>
        private bool _charging = false;
        private bool _doneAnim = false;
        private float _timer;
        /// <summary>
        /// Index of the group that must be cleared; it is chosen at random when the spawn event
        /// fires.
        /// </summary>
        private int _currentColorIndex;
        private Spine.EventData _eventData;

        /// <summary>
        /// Golems per group index, plus a set of all their instance ids for the fast membership
        /// check in OnActorDie.
        /// </summary>
        private Dictionary<int, List<Actor>> _golemDicts;
        private HashSet<int> _golemLookup;

        private GameObject _timerObject;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor>("acdie", OnActorDie);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor>("acdie", OnActorDie);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _golemLookup = new HashSet<int>();
            // The capacity of 3 is only a starting size; one entry is added per color.
            _golemDicts = new Dictionary<int, List<Actor>>(3);

            for (int i = 0; i < _colors.Length; ++i)
            {
                _golemDicts.Add(i, new List<Actor>(_amountPerGroup));
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();
            // OnAttack is subscribed only when the named event exists in the caster's animations.
            if (_spawnEvent.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_spawnEvent);

                if (_eventData != null)
                {
                    Caster.AnimationEngine.SubcribeEvent(OnAttack);
                }
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // The caster stays non-collidable for the whole skill until OnExit turns the collider
            // back on.
            Caster.SetActiveCollider(false);
            // Hides whichever charging effect the previous run left selected.
            _chargingEffects[_currentColorIndex].SetActive(false);

            // Reset
            _charging = false;
            _doneAnim = false;
            _timer = 0;
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_timerObject != null)
            {
                PoolFactory.Despawn(_timerObject);
                _timerObject = null;
            }

            _chargingEffects[_currentColorIndex].SetActive(false);

            // Reset
            _charging = false;
            _doneAnim = false;
            Caster.SetActiveCollider(true);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // The opening animation plays once, then the looping charging animation takes over.
            if (!_doneAnim)
            {
                if (Caster.AnimationEngine.EnsureSetAnimation(_animation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    _doneAnim = true;
                    Caster.AnimationEngine.ChangeAnimation(_chargingAnimation, true);
                }
            }

            // Charging begins only once OnAttack has fired; for example, with _chargingDuration 10
            // there are ten seconds to clear the chosen group before the explosion.
            if (_charging)
            {
                _timer += Time.deltaTime;
                if (_timer >= _chargingDuration)
                {
                    _timer = 0;
                    PoolFactory.Spawn(_explodeEffect, Vector3.zero, Quaternion.identity);

                    // Deal damage to the player
                    List<Actor> enemies = Caster.TargetFinder.InSightEnemy;
                    // Invincibility is cleared first so that it cannot block the explosion damage.
                    foreach (Actor enemy in enemies)
                    {
                        enemy.Health.Invincible = false;
                        _damageDealer.DealDamage(Caster, enemy, Id);
                    }

                    IsExecuting = false;
                }
            }
        }

        private void OnActorDie(Actor actor)
        {
            // Deaths outside execution, and deaths of actors not spawned by this skill, are
            // ignored.
            if (!IsExecuting
                || actor == null
                || !_golemLookup.Contains(actor.gameObject.GetInstanceID())) return;

            bool isGroupDie = false;
            int groupIndex = -1;
            for (int i = 0; i < _colors.Length; ++i)
            {
                if (_golemDicts[i].Contains(actor))
                {
                    if (i == _currentColorIndex)
                    {
                        isGroupDie = true;
                    }
                    groupIndex = i;
                    _golemDicts[i].Remove(actor);
                    _golemLookup.Remove(actor.gameObject.GetInstanceID());
                    break;
                }
            }

            // Killing the chosen group's last golem deals damage to every in-sight ally, sets the
            // caster's Vulnerable flag and ends the skill; the caster must be a ShivaActor.
            if (isGroupDie)
            {
                if (_golemDicts[groupIndex].Count == 0)
                {
                    List<Actor> allies = Caster.TargetFinder.InSightAllies;
                    for (int j = allies.Count - 1; j >= 0; --j)
                    {
                        Actor a = allies[j];
                        if (a != null)
                        {
                            _damageDealer.DealDamage(Caster, a, -999);
                        }
                    }

                    ShivaActor shiva = Caster as ShivaActor;
                    shiva.Vulnerable = true;
                    IsExecuting = false;
                }
            }
            else
            {
                // A golem from another group died, so that group is wiped and respawned in full
                // and a wrong kill never shrinks it; for example, with 3 per group, one wrong kill
                // kills the other 2 and spawns 3 new ones.
                List<Actor> diedGroup = _golemDicts[groupIndex];

                foreach (Actor a in diedGroup)
                {
                    a.Health.CurrentHealth = 0;
                    _golemLookup.Remove(a.gameObject.GetInstanceID());
                }

                _golemDicts[groupIndex].Clear();

                for (int i = 0; i < _amountPerGroup; ++i)
                {
                    Vector3 spawnPosition = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                    // z is forced to 0 so that golems stay on the 2D plane.
                    spawnPosition.z = 0;

                    Actor golem = PoolFactory.Spawn<Actor>(_golemPrefabs[groupIndex], spawnPosition, Quaternion.identity);
                    _golemDicts[groupIndex].Add(golem);
                    _golemLookup.Add(golem.gameObject.GetInstanceID());
                }
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            if (!IsExecuting
                || _eventData != e.data
                || !Caster.AnimationEngine.IsPlaying(_animation)) return;

            _charging = true;
            // The event starts a new round, so the previous round's tracking is dropped before the
            // new groups spawn.
            _golemLookup.Clear();
            // Reset
            for (int i = 0; i < _colors.Length; ++i)
            {
                _golemDicts[i].Clear();
            }

            // Shake the camera
            ShakePreset shakePreset = ProCamera2DShake.Instance.ShakePresets[0];
            ProCamera2DShake.Instance.Shake(shakePreset);

            // Random.Range with int bounds excludes the top value, so any valid group index can be
            // picked.
            _currentColorIndex = Random.Range(0, _colors.Length);
            _chargingEffects[_currentColorIndex].SetActive(true);

            // The timer object stays alive until OnExit despawns it.
            _timerObject = PoolFactory.Spawn(_timerPrefab, Vector3.zero, Quaternion.identity);

            for (int i = 0; i < _colors.Length; ++i)
            {
                for (int j = 0; j < _amountPerGroup; ++j)
                {
                    Vector3 spawnPosition = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                    spawnPosition.z = 0;

                    Actor golem = PoolFactory.Spawn<Actor>(_golemPrefabs[i], spawnPosition, Quaternion.identity);
                    _golemDicts[i].Add(golem);
                    _golemLookup.Add(golem.gameObject.GetInstanceID());
                }
            }
        }
    }
}
