/*
 * A draggable UI puzzle piece that starts at a random quarter turn and locks only when dropped
 * near needPosition at zero rotation. While it is dragged, Update eases it toward the pointer, and
 * horizontal input turns it 90 degrees in an animated step, one turn at a time. On drop it either
 * slides into place and reports to PuzzleController, or slides back to the position it had in
 * Start. Once the piece is locked, drag callbacks are ignored. The nested IDragable interface is
 * also implemented by SymbolController.
 */
using DorvoTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class PuzzlePartController : MonoBehaviour, PuzzlePartController.IDragable
{
    /// <summary>
    /// Bundles the three drag handler interfaces with a query for whether the item is being
    /// dragged.
    /// </summary>
    public interface IDragable : IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        bool IsDragged();
    }

    /// <summary>
    /// Quarter-turn states around z; A270 is applied as -90 degrees.
    /// </summary>
    private enum Turn { A0, A90, A180, A270};  

    /// <summary>
    /// Target anchored position; a drop within 20 units of it at A0 locks the piece.
    /// </summary>
    [SerializeField]
    private Vector2 needPosition;


    private Turn[] allAngles = { Turn.A0, Turn.A90, Turn.A180, Turn.A270 };


    private bool onPosition;
    private PuzzleController puzzleController;

    private bool isDragging;
    /// <summary>
    /// The latest pointer screen position from OnDrag, which Update eases the piece toward.
    /// </summary>
    private Vector3 desiredPositionForFrame;

    private RectTransform rTransform;
    private Turn curTurn;
    /// <summary>
    /// Set by a turn coroutine and cleared by SetDesiredAngle, blocking new turns while one
    /// animates.
    /// </summary>
    private bool isRotating;

    private Vector2 startPoint;


    public bool IsDragged()
    {
        return isDragging;
    }

    void Start()
    {
        puzzleController = FindObjectOfType<PuzzleController>();
        rTransform = GetComponent<RectTransform>();
        startPoint = rTransform.anchoredPosition;

        if(!onPosition)
        {
            // Any of the four orientations can be picked, including A0, so a piece may start
            // correctly turned.
            curTurn = allAngles[Random.Range(0, allAngles.Length)];
            SetDesiredAngle();
        }
    }



    void Update()
    {
        if (isDragging)
        {
           // The lerp factor is 9 times unscaled frame time, so the piece follows the pointer
           // independently of Time.timeScale.
           rTransform.position = Vector2.Lerp(rTransform.position, desiredPositionForFrame, Time.unscaledDeltaTime * 9f);
        }

        if (isRotating) return;

        // Positive horizontal input runs TurnLeft and negative input runs TurnRight; when input is
        // cursor-key driven, InputManager.spacePressed must also be true.
        if (isDragging && InputManager.horizontal > 0.05f)
        {
            if (!InputManager.cursorKeysDriven || InputManager.spacePressed)
            {
                StartCoroutine(TurnLeft());
            }

        }
        else if (isDragging && InputManager.horizontal < -0.05f)
        {
            if (!InputManager.cursorKeysDriven || InputManager.spacePressed)
            {
                StartCoroutine(TurnRight());
            }
        }

        
    }


    private IEnumerator TurnRight()
    {
        isRotating = true;

        // The logical state advances before the animation, so a drag end that interrupts it still
        // snaps to the new angle.
        switch (curTurn)
        {
            case Turn.A0:
                curTurn = Turn.A90;
                break;
            case Turn.A90:
                curTurn = Turn.A180;
                break;
            case Turn.A180:
                curTurn = Turn.A270;
                break;
            case Turn.A270:
                curTurn = Turn.A0;
                break;
        }

        int counter = 0;
        // Ten steps of 9 degrees, one per frame, add up to exactly 90, which ends the loop.
        while(counter != 90)
        {
            counter += 9;
            rTransform.localRotation = Quaternion.Euler(0, 0, rTransform.localRotation.eulerAngles.z + 9);
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact angle for curTurn, removing drift from the Euler additions, and
        // clears isRotating.
        SetDesiredAngle();
    }

    private void SetDesiredAngle()
    {
        switch (curTurn)
        {
            case Turn.A0:
                rTransform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Turn.A90:
                rTransform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            case Turn.A180:
                rTransform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case Turn.A270:
                rTransform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
        }

        isRotating = false;
    }

    private IEnumerator TurnLeft()
    {
        isRotating = true;

        switch (curTurn)
        {
            case Turn.A0:
                curTurn = Turn.A270;
                break;
            case Turn.A90:
                curTurn = Turn.A0;
                break;
            case Turn.A180:
                curTurn = Turn.A90;
                break;
            case Turn.A270:
                curTurn = Turn.A180;
                break;
        }

        int counter = 0;
        while (counter != 90)
        {
            counter += 9;
            rTransform.localRotation = Quaternion.Euler(0, 0, rTransform.localRotation.eulerAngles.z - 9);
            yield return new WaitForEndOfFrame();
        }

        SetDesiredAngle();
    }

    public bool GetOnPosition()
    {
        return onPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        desiredPositionForFrame = eventData.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Scales the piece up by 10% and makes it the last sibling so it draws above the others;
        // OnEndDrag divides the scale back.
        if (onPosition) return;
        StopAllCoroutines();
        puzzleController.PuzzlePartDrag();
        transform.localScale = transform.localScale * 1.1f;
        transform.SetSiblingIndex(transform.parent.childCount -1);
        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onPosition) return;
        isDragging = false;
        transform.localScale = transform.localScale / 1.1f;
        // Cancels a turn in progress; SetDesiredAngle then snaps to curTurn and clears isRotating.
        StopAllCoroutines();
        SetDesiredAngle();

        // Example: dropped 15 units away at A0, the piece locks; at A90, or 25 units away, it
        // returns to startPoint.
        if (curTurn == Turn.A0 && Vector2.Distance(rTransform.anchoredPosition, needPosition) < 20)
        {
            StartCoroutine(SetObjectToDesiredPosition());
        }
        else
        {
            StartCoroutine(SetObjectToStartPosition());
        }
    }

    private IEnumerator SetObjectToDesiredPosition()
    {
        // The piece is locked and reported before the slide starts, so later drags are ignored at
        // once.
        onPosition = true;
        puzzleController.SetPartInOnPosition(this);

        // Eases at 8 times unscaled frame time until within 1 unit, then sets the exact position.
        while (Vector2.Distance(rTransform.anchoredPosition, needPosition) > 1f)
        {
            rTransform.anchoredPosition = Vector2.Lerp(rTransform.anchoredPosition, needPosition, Time.unscaledDeltaTime * 8);
            yield return new WaitForEndOfFrame();
        }
        rTransform.anchoredPosition = needPosition;
    }

    private IEnumerator SetObjectToStartPosition()
    {
        while (Vector2.Distance(rTransform.anchoredPosition, startPoint) > 1f)
        {
            rTransform.anchoredPosition = Vector2.Lerp(rTransform.anchoredPosition, startPoint,  Time.unscaledDeltaTime * 8);
            yield return new WaitForEndOfFrame();
        }
        rTransform.anchoredPosition = startPoint;
    }
}
