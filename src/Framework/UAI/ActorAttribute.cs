/*
 * Component holding a named value that is kept in the range 0 to 1.
 */
using UnityEngine;

namespace Framework.UAI {
    public class ActorAttribute : MonoBehaviour {

        #region Fields
        private float _value;
        private string _name;
        #endregion //Fields

        #region Properties

        public float Value {
            get { return _value; }
            // Subclasses write through this setter; for example, 1.5 is stored as 1 and -0.2 as 0.
            protected set { _value = Mathf.Clamp(value, 0, 1); }
        }

        public string Name {
            get { return _name; }
        }

        #endregion//Properties

        #region Methods
        private void Awake() {

        }
        #endregion //Methods
    }

}
