// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (current; RaycastAll finds nothing, since
// nothing is drawn), BaseEventData/PointerEventData, RaycastResult and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_Selected;

        // The scene's event system. Scenes are not written: when there is none, a placeholder EventSystem
        // object is created on demand (it lives until its scene is unloaded).
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    EventSystem[] all = FindObjectsOfType<EventSystem>();
                    s_Current = all.Length > 0 ? all[0] : new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        internal void SetSelected(GameObject selected) { m_Selected = selected; }

        // Nothing is drawn, so no graphic lies under any screen point: the result list is only cleared.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}
