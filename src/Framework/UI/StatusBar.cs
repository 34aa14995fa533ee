/*
 * Status row of a hero on the battle screen: once bound to an actor with Initialize it follows the
 * statuses started ("ast") and ended ("rst") on that actor and lists the running ones, by name, in
 * its text.
 */
using System.Collections.Generic;
using System.Text;
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    public class StatusBar : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        private Actor _actor;
        private readonly List<BaseStatus> _statuses = new List<BaseStatus>();
        private bool _listening;

        /// <summary>
        /// The statuses running on the actor, oldest first.
        /// </summary>
        public IList<BaseStatus> Statuses
        {
            get { return _statuses; }
        }

        public void Initialize(Actor actor)
        {
            _actor = actor;
            _statuses.Clear();
            if (!_listening)
            {
                Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
                _listening = true;
            }
            Refresh();
        }

        private void OnDestroy()
        {
            if (_listening)
            {
                Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
                _listening = false;
            }
        }

        private void OnAddStatus(GameObject target, BaseStatus status)
        {
            if (!IsMine(target) || status == null || _statuses.Contains(status))
            {
                return;
            }
            _statuses.Add(status);
            Refresh();
        }

        private void OnRemoveStatus(GameObject target, BaseStatus status)
        {
            if (!IsMine(target) || !_statuses.Remove(status))
            {
                return;
            }
            Refresh();
        }

        private bool IsMine(GameObject target)
        {
            return _actor != null && target != null && target == _actor.gameObject;
        }

        private void Refresh()
        {
            if (_text == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _statuses.Count; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(_statuses[i].GetType().Name);
            }
            _text.text = sb.ToString();
        }
    }
}
