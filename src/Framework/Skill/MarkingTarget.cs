/*
 * Marks a random subset of the enemies the caster can see. Casting stops and blocks movement, then
 * picks up to _targetNumber distinct enemies from those in sight. OnExecuting keeps the casting
 * animation playing and ends the skill when that animation completes. The Spine event _eventName,
 * firing during that animation, spawns an optional effect and adds _markStatus to each picked
 * enemy. The skill's DamageDealer data is copied into the status's own DamageDealer. OnExit lifts
 * the movement block.
 */
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using Spine;
using System.Collections.Generic;
using UnityEngine;


namespace Framework.Skill
{
    public class MarkingTarget : BaseSkill
    {
        [SerializeField]
        GameObject _markStatus;
        [SerializeField]
        [Range(1, 20)]
        int _targetNumber;
        [SerializeField]
        string _eventName;
        [SerializeField]
        DamageDealer _damageDealer;

        [SerializeField]
        GameObject _effect;
        [SerializeField]
        Transform _effectPivot;

        /// <summary>
        /// Working copy of the in-sight enemies; a pick is removed from it so no enemy is chosen
        /// twice.
        /// </summary>
        List<Actor> _domainList;
        List<Actor> _selectedList;

        EventData _eventData;

        public override void UnityAwake()
        {
            base.UnityAwake();
            _domainList = new List<Actor>(20);
            // Capacity is taken from _targetNumber at Awake time; the list still grows if the
            // value is raised later.
            _selectedList = new List<Actor>(_targetNumber);
        }

        public override void UnityStart()
        {
            base.UnityStart();
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);

            if(_eventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnMark);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;
            _domainList.Clear();
            _selectedList.Clear();

            var tempList = Caster.TargetFinder.InSightEnemy;
            for (int i = 0; i < tempList.Count; i++)
            {
                _domainList.Add(tempList[i]);
            }

            Actor tempActor = null;
            // Sampling without replacement. With 5 enemies in sight and _targetNumber 3, three
            // distinct enemies are picked; with only 2 in sight, both are picked and the loop
            // stops when the domain is empty.
            for (int i = 0; i < _targetNumber && _domainList.Count > 0; i++)
            {
                int index = Random.Range(0, _domainList.Count);
                tempActor = _domainList[index];
                _domainList.RemoveAt(index);
                _selectedList.Add(tempActor);
            }

        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            // EnsureSetAnimation is checked every frame, and completion of the casting animation
            // is the only way this skill finishes.
            if(Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false))
            {
            
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
        }

        void OnMark(TrackEntry trackEntry, Spine.Event e)
        {
            if(_eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            if(_effect != null)
            {
                PoolFactory.Spawn(_effect, _effectPivot.position, Quaternion.identity);
            }

            foreach (Actor actor in _selectedList)
            {

                // The caster's object and instance id are passed to AddStatus as the status
                // source.
                BaseStatus baseStatus = actor.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _markStatus, false);
                
                // When either the status or the skill's DamageDealer is missing, the mark is
                // applied without damage data.
                if (baseStatus != null && _damageDealer != null)
                {
                    DamageDealer dealer = baseStatus.GetComponent<DamageDealer>();
                    
                    if(dealer != null)
                    {
                        dealer.CopyData(_damageDealer);
                    }
                }
            }

        }
    }
}
