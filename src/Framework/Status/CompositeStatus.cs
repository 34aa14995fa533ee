/*
 * Groups several status prefabs into one status. When started, it adds each configured sub-status
 * to the parent Actor through its StatusEngine, using the same source and SourceId, and keeps the
 * created instances by index. It forwards duration increases to those instances. On end it clears
 * everything the engine holds under that SourceId.
 */
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Status
{
    public class CompositeStatus : BaseStatus
    {
        [SerializeField]
        private BaseStatus[] _subStatuses = null;
        /// <summary>
        /// Instances created by StartStatus, indexed like _subStatuses; an entry stays null when
        /// the engine returned no status.
        /// </summary>
        private BaseStatus[] _runtimeStatuses;

        private Character.Actor _actor = null;

        public BaseStatus[] SubStatuses
        {
            get 
            { 
                return _subStatuses; 
            }
        }

        protected override void Awake()
        {
            base.Awake();

            _runtimeStatuses = new BaseStatus[_subStatuses.Length];
            
            // Copies this status's duration and stacking settings onto every configured sub-status
            // before any of them is added, so the added copies match the composite.
            foreach(BaseStatus s in _subStatuses)
            {
                s.Duration = Duration;
                s.IgnoreDuration = this.IgnoreDuration;
                s.MaxStack = this.MaxStack;
                s.MaxGlobalStack = this.MaxGlobalStack;
            }
        }

        public override void IncreaseDuration(float amount)
        {
            base.IncreaseDuration(amount);

            // Null entries are skipped because AddStatus may have returned nothing for a
            // sub-status or StartStatus has not run yet.
            foreach(BaseStatus status in _runtimeStatuses)
            {
                if (status != null)
                {
                    status.IncreaseDuration(amount);
                }
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
            if (_actor != null)
            {
                for(int i = 0; i < _subStatuses.Length; ++i)
                {
                    BaseStatus prefab = _subStatuses[i];                    
                    BaseStatus status = _actor.StatusEngine.AddStatus(this.SourceGameObject, this.SourceId, prefab.gameObject, false);
                    _runtimeStatuses[i] = status;


                    // Exact type match only: a subclass of Zombie does not trigger the broadcast.
                    if(status != null && status.GetType() == typeof(Zombie))
                    {
                        Messenger.Broadcast("shisc");
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Sub-statuses were added with this SourceId, so clearing by it removes them
                // together with anything else filed under that id.
                _actor.StatusEngine.ClearStatuses(this.SourceId, false);
            }
        }
    }
}
