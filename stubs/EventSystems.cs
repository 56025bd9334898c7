// Unity stand-in: the pointer events of UnityEngine.EventSystems that the drag and drop scripts take.
// No event system runs here: the example makes the events and calls the handlers, as Unity would.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
