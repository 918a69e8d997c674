// Stand-in for Unity's UnityEngine.EventSystems: the event system, pointer event data and the handler interfaces that the player's clicks and drags are delivered through.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        void Awake() { current = this; }
        void OnEnable() { current = this; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem EventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData EventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData EventData); }
    public interface IDragHandler { void OnDrag(PointerEventData EventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData EventData); }
}
