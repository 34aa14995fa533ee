/*
 * Listens on the messenger for "tryattack" broadcasts aimed at this state's GameObject. On a match
 * it records a horizontal direction pointing from the attacker to this actor and fires
 * _onDetectingHit. SlidingState reads that direction through HitDirection.
 */
namespace Framework.Character
{
    using TelraNor.EventSystem;
    using TelraNor.Inspector;
    using TelraNor.StateMachine;
    using UnityEngine;
    using UnityEngine.Events;

    public class HitDetectionState : State<Actor>
    {
        [SerializeField]
        private bool _usingTagFilter;
        [SerializeField, Tag]
        private string _tag;
        [SerializeField]
        private UnityEvent _onDetectingHit;
        private Vector3 _dir;

        public HitDetectionState()
        {
        }

        public Vector3 HitDirection
        {
            get
            {
                return this._dir;
            }
        }

        /// <summary>
        /// The listener exists only while the component is enabled, so hits broadcast while it is
        /// disabled are not recorded.
        /// </summary>
        private void OnEnable()
        {
            Messenger.AddListener<Actor, GameObject, int>("tryattack", this.OnHit);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, GameObject, int>("tryattack", this.OnHit);
        }

        private void OnHit(Actor attacker, GameObject target, int skillId)
        {
            // Only attacks aimed at this GameObject with skill id -1 are handled; all other
            // broadcasts are ignored.
            if (attacker == null || target != this.gameObject || skillId != -1)
                return;

            if (this._usingTagFilter && !attacker.CompareTag(this._tag))
                return;

            // The vector is normalized before y is zeroed, so any height difference leaves a
            // horizontal vector shorter than 1.
            this._dir = Vector3.Normalize(machine.CachedTransform.position - attacker.CachedTransform.position);
            this._dir.y = 0.0f;
            // The direction is stored before the event fires, so listeners that read HitDirection
            // get the new value.
            this._onDetectingHit.Invoke();
        }
    }
}
