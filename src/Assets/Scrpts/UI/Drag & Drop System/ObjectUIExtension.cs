/*
 * Drags a placed object between cells. Pointer down remembers its current cell and drag makes it
 * follow the pointer. Pointer up drops it into the hovered cell if that is an empty cell two
 * levels below a PanelUIExtension, and otherwise back into the remembered cell. It then copies the
 * panel's type and tells its laser or mirror renderer to record the place. OnPointerDown must come
 * first, or StartCell is null whenever the target is refused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scrpts.UI.Drag___Drop_System
{
    public class ObjectUIExtension : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public PanelUIExtension.Type type;

        private Transform StartCell;

        public void OnPointerDown(PointerEventData eventData)
        {
            StartCell = transform.parent;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData != null)
            {
                transform.position = eventData.position;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            var cell = IsCell(eventData?.pointerEnter) && eventData.pointerEnter.transform.childCount == 0
                ? eventData.pointerEnter.transform
                : StartCell;
            transform.SetParent(cell);
            transform.position = cell.position;
            type = cell.parent.parent.GetComponent<PanelUIExtension>().type;

            if (TryGetComponent<LaserRenderer>(out var lr))
            {
                lr.OnDropDown();
            }

            if (TryGetComponent<MirrorRenderer>(out var mr))
            {
                mr.OnDropDown();
            }
        }

        private static bool IsCell(GameObject target)
        {
            var row = target == null ? null : target.transform.parent;
            return row != null && row.parent != null && row.parent.GetComponent<PanelUIExtension>() != null;
        }
    }
}
