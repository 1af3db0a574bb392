/*
 * Relays the EventSystem's pointer down, drag and up callbacks on this object to delegates that
 * other components register.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖动物体时候用到的事件中转
/// </summary>
public class DragObj : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public delegate void DragEvent(UnityEngine.EventSystems.PointerEventData data);

    private DragEvent onPointDown, onPointUp, onDrag;

    public void AddEvent(DragEvent down, DragEvent up, DragEvent drag)
    {
        // Handlers are combined, not replaced, so each AddEvent call adds another listener.
        // Invocation is skipped while a delegate is empty.
        onPointDown += down;
        onPointUp += up;
        onDrag += drag;
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        onDrag?.Invoke(eventData);
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        onPointDown?.Invoke(eventData);
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        onPointUp?.Invoke(eventData);
    }
}
