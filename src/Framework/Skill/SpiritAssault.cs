/*
 * Listens for mine-trigger broadcasts from its caster and, with probability _chance, spawns a
 * turret at the mine's position clamped to the movement bound. Only one turret is kept: a new
 * spawn sets the previous turret's lifetime to 0. When the tracked turret's health reaches zero,
 * its lifetime is set to 14 and it stops being tracked. ZenaSkillUpgrader changes _chance through
 * Chance.
 */
namespace Framework.Skill
{
    using Framework.Character;
    using TelraNor.Util;
    using UnityEngine;

    public class SpiritAssault : BaseSkill
    {
        [SerializeField]
        private Summon.MinionPrefab _turret;
        [SerializeField]
        private GameObject _summonEffect;
        [SerializeField, Range(0.0f, 1.0f)]
        private float _chance;
        [SerializeField]
        private int _skillId;
        [SerializeField]
        private float _turretLifeTime;
        /// <summary>
        /// The turret most recently spawned by this skill that has not been released yet.
        /// </summary>
        private Actor _currentActor;

        public SpiritAssault()
        {
        }

        public float Chance
        {
            get
            {
                return this._chance;
            }

            set
            {
                this._chance = value;
            }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            // Listeners are added on enable and removed on disable, so broadcasts sent while the
            // skill is disabled are ignored.
            TelraNor.EventSystem.Messenger.AddListener<int>("hzero", this.OnHealthZero);
            TelraNor.EventSystem.Messenger.AddListener<Actor, Actor>("trm", this.OnTriggerMine);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            TelraNor.EventSystem.Messenger.RemoveListener<int>("hzero", this.OnHealthZero);
            TelraNor.EventSystem.Messenger.RemoveListener<Actor, Actor>("trm", this.OnTriggerMine);
        }

        private void OnHealthZero(int id)
        {
            // Only the tracked turret reacts; health-zero messages for other ids are ignored.
            if(this._currentActor != null && this._currentActor.Id == id)
            {
                LifeTimeActor lifeTime = this._currentActor as LifeTimeActor;
                lifeTime.LifeTime = 14;
                this._currentActor = null;
            }
        }

        private void OnTriggerMine(Actor mine, Actor owner)
        {
            // Only mines owned by this skill's caster count, and each trigger rolls against
            // _chance separately; for example, a chance of 0.3 spawns on about 30% of triggers.
            if (mine == null || owner == null || owner != this.Caster || !MathUtils.RandomBoolean(this._chance))
                return;

            if(this._currentActor != null)
            {
                LifeTimeActor lifeTime = this._currentActor as LifeTimeActor;
                // Setting the old turret's lifetime to 0 replaces it, so at most one turret from
                // this skill is tracked at a time.
                lifeTime.LifeTime = 0;
                this._currentActor = null;
            }

            var pos = mine.CachedTransform.position;
            pos = MathUtils.Bound2D(pos, this.Caster.MovementEngine.MovementBound);

            if(this._summonEffect != null)
                PoolFactory.Spawn(this._summonEffect, pos, Quaternion.identity);

            GameObject newBean = PoolFactory.Spawn(this._turret.Prefab, pos, Quaternion.identity);
            Actor beanActor = newBean.GetComponent<Actor>();

            if (beanActor != null)
            {
                // Assumes the spawned prefab is a LifeTimeActor.
                var lifeTimeActor = beanActor as LifeTimeActor;
                lifeTimeActor.LifeTime = this._turretLifeTime;

                if (this._turret.AttributeSetter != null)
                {
                    this._turret.AttributeSetter.SetAttributes(beanActor, this.Caster);
                }

                // The turret copies the caster's team, HP bar sprite and movement bound, and it is
                // made a minion of the caster when it has a Minion component.
                beanActor.ChangeTeam(this.Caster.TeamId);
                beanActor.HPBarSprite = this.Caster.HPBarSprite;
                beanActor.MovementEngine.MovementBound = this.Caster.MovementEngine.MovementBound;

                Minion minion = newBean.GetComponent<Minion>();

                if (minion != null)
                {
                    minion.Master = this.Caster;
                }

                this._currentActor = beanActor;
            }
        }
    }
}
