// Stand-in for Unity's UnityEngine.EventSystems: the event system, pointer event data and the handler interfaces that the player's clicks and drags are delivered through.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        void Awake() { current = this; }
        void OnEnable() { current = this; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem EventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem EventSystem) : base(EventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public object module;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData EventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData EventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData EventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData EventData); }
}
