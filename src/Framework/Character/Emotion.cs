/*
 * Shows emotion bubbles above the actor in reaction to global messenger events: being hit, a kill
 * report naming this actor, and a status being added. Each handler first filters the broadcast
 * down to this actor, then may roll a chance and spawn a pooled bubble prefab under the actor's
 * transform at a fixed height. Listeners are added in Awake and removed in OnDestroy with the same
 * keys and signatures, and each bubble pool is warmed with five entries up front.
 */
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class Emotion : MonoBehaviour
    {
        private Actor _actor;

        private void OnDestroy()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKilledBy);
            Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
        }

        private void Awake()
        {
            _actor = GetComponent<Actor>();
            PoolFactory.WarmPool(Constants.PREFAB_EMO_SUPRISE, 5);
            PoolFactory.WarmPool(Constants.PREFAB_EMO_WARY, 5);
            PoolFactory.WarmPool(Constants.PREFAB_EMO_HAPPY, 5);
            PoolFactory.WarmPool(Constants.PREFAB_EMO_AMAZE, 5);
            PoolFactory.WarmPool(Constants.PREFAB_EMO_RAGE, 5);
            PoolFactory.WarmPool(Constants.PREFAB_EMO_SAD, 5);
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
            Messenger.AddListener<Actor, Actor, int>("killby", OnKilledBy);
            Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
        }

        /// <summary>
        /// Reacts only when this object is the one hit, the skill id is 2, and the caster is among
        /// the enemies in sight.
        /// </summary>
        private void OnHit(Actor caster, int id, int skillId)
        {
            if (id != gameObject.GetInstanceID() || skillId != 2 || !_actor.TargetFinder.InSightEnemy.Contains(caster))
            {
                return;
            }
            // The offset starts at zero and is raised to 0.6 above the actor's height. Every
            // bubble in this class uses the same offset.
            Vector3 pos = Vector3.zero;
            pos.y += _actor.Height + 0.6f;
            // The chance passed in grows with remaining health. At 50% health it is 0.7 for the
            // surprise bubble, otherwise amaze; at full health it exceeds 1.
            PoolFactory.Spawn(MathUtils.RandomBoolean(0.2f + _actor.Health.CurrentHealthPercentage) ? Constants.PREFAB_EMO_SUPRISE : Constants.PREFAB_EMO_AMAZE, _actor.CachedTransform, pos, Quaternion.identity);
        }

        private void OnKilledBy(Actor defender, Actor attacker, int skillId)
        {
            // Ignored unless this actor is the one named, and also when its Die flag is already
            // set.
            if (defender == null || defender != _actor || _actor.Die)
            {
                return;
            }
            // For team 1, the wary bubble is skipped when five or more allies are in sight; four
            // allies still show it.
            if (defender.TeamId == 1)
            {
                int heroics = defender.TargetFinder.InSightAllies.Count;
                if (heroics >= 5)
                {
                    return;
                }
                Vector3 pos = Vector3.zero;
                pos.y += _actor.Height + 0.6f;
                PoolFactory.Spawn(Constants.PREFAB_EMO_WARY, _actor.CachedTransform, pos, Quaternion.identity);
            }
            else
            {
                // Other teams show a happy bubble only when tagged Hero, with a 0.1 chance.
                if (defender.CompareTag("Hero"))
                {
                    if (MathUtils.RandomBoolean(0.1f))
                    {
                        Vector3 pos = Vector3.zero;
                        pos.y += _actor.Height + 0.6f;
                        PoolFactory.Spawn(Constants.PREFAB_EMO_HAPPY, _actor.CachedTransform, pos, Quaternion.identity);
                    }
                }
            }
        }

        private void OnAddStatus(GameObject go, BaseStatus status)
        {
            // Only statuses added to this GameObject count, and each call spawns at most one
            // bubble.
            if (go != gameObject)
            {
                return;
            }
            if (status.GetType() == typeof (Rage) && MathUtils.RandomBoolean(0.1f))
            {
                Vector3 pos = Vector3.zero;
                pos.y += _actor.Height + 0.6f;
                PoolFactory.Spawn(Constants.PREFAB_EMO_RAGE, _actor.CachedTransform, pos, Quaternion.identity);
            }
            else if (status.IsNegative)
            {
                if (MathUtils.RandomBoolean(0.1f))
                {
                    Vector3 pos = Vector3.zero;
                    pos.y += _actor.Height + 0.6f;
                    PoolFactory.Spawn(Constants.PREFAB_EMO_SAD, _actor.CachedTransform, pos, Quaternion.identity);
                }
            }
        }
    }
}
