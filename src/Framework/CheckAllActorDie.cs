/*
 * Fires a UnityEvent once every listed actor is dead. The check runs on each "endieanim" message;
 * the message id is ignored and the whole array is scanned again.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;
using UnityEngine.Events;

namespace Framework
{
	public class CheckAllActorDie : MonoBehaviour
	{
        [SerializeField]
        private Actor[] _actors;
        [SerializeField]
        private UnityEvent _onAllDie;

        private bool _invoke;

        private void OnEnable()
        {
            Messenger.AddListener<int>("endieanim", OnHealthZero);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("endieanim", OnHealthZero);
        }

        private void OnHealthZero(int id)
        {
            // After the event has fired, _invoke stays true, so later messages never fire it
            // again.
            if (_invoke)
                return;

            _invoke = true;
            for (var i = 0; i < _actors.Length; i++)
            {
                var actor = _actors[i];
                // Null entries count as dead, so a destroyed actor does not hold the event back.
                if (actor != null && !actor.Die)
                {
                    _invoke = false;
                    break;
                }
            }

            if (_invoke)
                _onAllDie.Invoke();
        }
	}
}
