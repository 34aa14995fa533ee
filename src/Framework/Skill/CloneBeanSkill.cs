/*
 * Skill that spawns copies of a prefab at random points around the caster, clamps them to the
 * caster's movement bound, and makes each copy share the caster's team, layer and patrol waypoint
 * index. The spawned total is capped by _maxNumber. The skill ends in the same call that spawns.
 */
namespace Framework.Skill
{
    using Framework.AI;
    using Framework.Character;
    using TelraNor.Util;
    using UnityEngine;

    public class CloneBeanSkill : BaseSkill
    {
        [SerializeField]
        private GameObject _beanPrefabs;
        [SerializeField]
        private Bound2D _localBound;
        /// <summary>
        /// Total number spawned by this skill; nothing in this class lowers it, so the cap covers
        /// every cast made by this instance.
        /// </summary>
        private int _count;

        [SerializeField, Range(1, 10)]
        private float _spawnPerCall = 1;

        [SerializeField, Range(1, 10)]
        private int _maxNumber = 1;

        public CloneBeanSkill()
        {
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            if (this._count > this._maxNumber)
                return;

            // For example, with _spawnPerCall 3 and _maxNumber 5, the first cast spawns 3, the
            // second spawns 2, and later casts spawn none.
            for(int i = 0; i < _spawnPerCall && this._count < this._maxNumber; i++)
            {
                this._count++;
                Vector3 position = MathUtils.RandomPointInBound2D(this._localBound) + this.Caster.CachedTransform.position;
                // The random offset comes from _localBound around the caster, then gets clamped to
                // the movement bound so a copy cannot appear outside the area the caster may move
                // in.
                position = MathUtils.Bound2D(position, this.Caster.MovementEngine.MovementBound);
                GameObject newBean = PoolFactory.Spawn(this._beanPrefabs, position, Quaternion.identity);
                Actor beanActor = newBean.GetComponent<Actor>();

                if (beanActor != null)
                {
                    beanActor.TeamId = this.Caster.TeamId;
                    beanActor.gameObject.layer = this.Caster.gameObject.layer;
                    // Copies continue the patrol from the caster's current waypoint; this assumes
                    // both the copy and the caster have an ActorPatrolWaypoint state.
                    beanActor.GetState<ActorPatrolWaypoint>().CurrentWayPointIndex = this.Caster.GetState<ActorPatrolWaypoint>().CurrentWayPointIndex;
                }
            }

            // Ending here makes the cast instantaneous, with no executing phase.
            this.IsExecuting = false;
        }
    }
}
