using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports press and release on its object (pedals, hold buttons) to whoever subscribes.
/// </summary>
public class PointerHandleEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void PointerEventHandle(PointerEventData eventData);

    public event PointerEventHandle OnDown;
    public event PointerEventHandle OnUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp(eventData);
        }
    }
}
