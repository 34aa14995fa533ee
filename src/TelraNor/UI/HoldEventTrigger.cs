/*
 * Put on a UI button: while the pointer holds it down, OnHold is raised once when it goes down and
 * then once every frame until the pointer is released or leaves the button. IsHolding tells
 * whether it is held now. Disabling the component lets go of it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TelraNor.UI
{
    public class HoldEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        private UnityEvent _onHold = new UnityEvent();

        private bool _pressedThisFrame;

        public UnityEvent OnHold { get { return _onHold; } }

        public bool IsHolding { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsHolding = true;
            _pressedThisFrame = true;
            _onHold.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IsHolding = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            IsHolding = false;
        }

        private void Update()
        {
            if (!IsHolding)
            {
                return;
            }

            // The press itself already raised the event for this frame.
            if (_pressedThisFrame)
            {
                _pressedThisFrame = false;
                return;
            }

            _onHold.Invoke();
        }

        private void OnDisable()
        {
            IsHolding = false;
            _pressedThisFrame = false;
        }
    }
}
