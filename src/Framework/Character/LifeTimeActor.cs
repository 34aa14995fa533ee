/*
 * An Actor that counts game time while it is alive and not in its end state. When the count
 * reaches _lifeTime, the counter resets and "endlifetime" is broadcast with the instance id and
 * this actor. Then _onEndLifeTime is invoked, and the actor switches to _endLifeTimeState if a
 * type is chosen. Disabling and Reset zero the counter so the actor gets a full lifetime again.
 */
using UnityEngine;
using UnityEngine.Events;

using TelraNor.StateMachine;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class LifeTimeActor : Actor
    {
        [SerializeField]
        private float _lifeTime;
        [SerializeField]
        [TypeReferences.ClassExtends(typeof(State))]
        private TypeReferences.ClassTypeReference _endLifeTimeState;

        private float _timer;

        [SerializeField]
        private UnityEvent _onEndLifeTime;

        public float LifeTime
        {
            get
            {
                return _lifeTime;
            }

            set
            {
                _lifeTime = value;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _timer = 0f;
        }

        protected override void Update()
        {
            base.Update();

            // The counter pauses during death or the end state, so the expiry fires once per entry
            // rather than every frame.
            if(Die || IsCurrentState(_endLifeTimeState))
            {
                return;
            }

            _timer += Time.deltaTime;
            // For example, with _lifeTime 5 at a steady 60 frames per second, expiry comes on
            // about frame 300. A lifetime of 0 expires on the first counted frame.
            if(_timer >= _lifeTime)
            {
                _timer = 0f;
                Messenger.Broadcast<int, Actor>("endlifetime", gameObject.GetInstanceID(), this);
                _onEndLifeTime.Invoke();

                // With no end state chosen, the counter simply restarts, and the expiry repeats
                // every _lifeTime seconds.
                if (_endLifeTimeState.Type != null)
                {
                    ChangeState(_endLifeTimeState);
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            _timer = 0f;
        }
    }

}
