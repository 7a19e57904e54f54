/*
 * Drives a UI cursor from InputManager and turns its use events into drag-and-drop on UI objects.
 * Update moves the cursor to InputManager.cursor, easing toward it when keys drive the cursor.
 * While use is held, Drag raycasts under the cursor, begins dragging the first IDragable it hits
 * and keeps feeding it drag events. On onUse, StopDrag gives OnDrop to the first IDropHandler
 * under the cursor and then ends the drag. The hidden flag set by Hide and Show gates all of this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DorvoTec;

public class CursorMovement : MonoBehaviour
{
    private RectTransform cursor;
    private EventSystem eventSystem;
    private bool hidden;
    private PuzzlePartController.IDragable dragObj;
    // Start is called before the first frame update
    void Start()
    {
        cursor = GetComponent<RectTransform>();
        // These are static events, so OnDisable must remove the handlers or they would keep
        // calling this component.
        InputManager.onUseHold += Drag;
        InputManager.onUse += StopDrag;
        eventSystem = FindObjectOfType<EventSystem>();
        // Starts hidden, so no movement or dragging happens until Show is called.
        Hide();
    }

    private void StopDrag()
    {
        if (hidden)
        {
            return;
        }
        if (dragObj != null)
        {
            PointerEventData p = new PointerEventData(eventSystem);
            p.position = cursor.position;
            List<RaycastResult> r = new List<RaycastResult>();
            eventSystem.RaycastAll(p, r);
            if (r.Count > 0)
            {
                for (int i = 0; i < r.Count; i++)
                {
                    // EventSystem sorts raycast results front-first, so only the frontmost drop
                    // handler receives the drop.
                    var otherObj = r[i].gameObject.GetComponent<IDropHandler>();
                    if (otherObj != null)
                    {
                        otherObj.OnDrop(p);
                        break;
                    }
                }
            }
            // OnEndDrag runs after any OnDrop, and it also runs when nothing is hit.
            dragObj.OnEndDrag(p);
        }
        dragObj = null;
    }

    private void Drag()
    {
        if (hidden)
        {
            return;
        }
        PointerEventData p = new PointerEventData(eventSystem);
        p.position = cursor.position;
        // A drag in progress continues without a raycast, so the object follows the cursor even if
        // it slips out from under it.
        if (dragObj != null && dragObj.IsDragged())
        {
            dragObj.OnDrag(p);
            return;
        }
        List<RaycastResult> r = new List<RaycastResult>();
        eventSystem.RaycastAll(p, r);
        if (r.Count > 0)
        {
            for (int i = 0; i < r.Count; i++)
            {
                // Each hit overwrites dragObj, so it ends null when none of the hits is draggable.
                dragObj = r[i].gameObject.GetComponent<PuzzlePartController.IDragable>();
                if (dragObj != null)
                {
                    if (dragObj.IsDragged())
                    {
                        dragObj.OnDrag(p);
                    }
                    else
                    {
                        dragObj.OnBeginDrag(p);
                    }
                    break;
                }
            }
        }
    }

    public void Hide()
    {
        hidden = true;
        cursor.GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0, 0.5f, true);
    }

    public void Show()
    {
        hidden = false;
        cursor.GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(1, 0.5f, true);
        DorvoTec.InputManager.DropCursor();
    }

    void OnDisable()
    {
        InputManager.onUseHold -= Drag;
        InputManager.onUse -= StopDrag;
    }

    // Update is called once per frame
    void Update()
    {
        if (hidden)
        {
            return;
        }
        Vector3 newTargetPos = InputManager.cursor;
        // Lerp by unscaledDeltaTime*5 closes about 8% of the gap per frame at 60 fps and ignores
        // the time scale.
        cursor.position = InputManager.cursorKeysDriven? Vector3.Lerp(cursor.position, newTargetPos, Time.unscaledDeltaTime * 5) : newTargetPos;
    }
}
