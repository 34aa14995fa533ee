/*
 * While enabled, listens to every "hzero" broadcast and invokes _onMasterDie when the sent id
 * matches the master GameObject's instance id. That is the id the health components send. The
 * listener is added in OnEnable and removed in OnDisable, so a disabled minion ignores its
 * master's death.
 */
using UnityEngine;
using UnityEngine.Events;

using TelraNor.EventSystem;

namespace Framework.Character
{
    public class Minion : MonoBehaviour
    {
        public int SummonSkillId
        {
            get; set;
        } = -999;


        [SerializeField]
        private Actor _master;
        [SerializeField]
        private UnityEvent _onMasterDie;

        public Actor Master
        {
            get
            {
                return _master;
            }

            set
            {
                _master = value;
            }
        }

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }


        private void OnHealthZero(int id)
        {
            // A minion with no master ignores every broadcast.
            if(_master!=null && _master.gameObject.GetInstanceID() == id)
            {
                _onMasterDie.Invoke();
            }
        }
    }
}
