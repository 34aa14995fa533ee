/*
 * Drives one actor's utility AI. Awake builds the AI from the serialized brain and wraps the
 * sibling Actor in a context. Update processes the AI each frame, but only while the actor has AI
 * enabled.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
    public class ActorUAI : MonoBehaviour, IContextProvider, IBrainProvider {
        #region Fields

        [SerializeField]
        private Brain _brain;

        private UtilityAI.AI _ai;
        
        private ActorContext _context;

        private Actor _actor;
        #endregion // Fields

        #region Properties

        public Brain Brain {
            get {
                return _brain;
            }
        }

        #endregion // Properties

        #region Methods
        private void Awake() {
            _ai = new UtilityAI.AI(_brain);
            _actor = GetComponent<Actor>();
            _context = new ActorContext{
                Actor = _actor
            };
        }
        private void Update() {
            if (_actor.EnableAI) {
                // The AI gets this component as its context provider, and GetContext returns the
                // same context object on every call.
                _ai.Process(this);
            }
        }

        public IContext GetContext() {
            return _context;
        }
        #endregion // Methods
    }
}
