using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Invokes onHold once per frame while the pointer is pressed on this element and also inside its
/// rect. Leaving the rect pauses the calls, and re-entering while still pressed resumes them until
/// the pointer is released.
/// </summary>
public class HoldEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    private bool m_IsInRect;
    private bool m_IsPressed;
    public UnityEvent onHold = new UnityEvent();

    private void Update()
    {
        if (m_IsPressed && m_IsInRect)
        {
            onHold.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_IsPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_IsPressed = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        m_IsInRect = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_IsInRect = false;
    }
}
