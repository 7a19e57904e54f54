/*
 * A draggable letter in the symbol puzzle: it holds one EngSymbol and forwards drag begin, move
 * and end to the scene's PuzzleController, which tracks the symbol being dragged so a
 * SymbolPlaceController can read it on drop. Hovering fades the Text to half alpha and back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SymbolController : MonoBehaviour, PuzzlePartController.IDragable, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private SymbolPlaceController.EngSymbol symbol;

    private PuzzleController puzzleController;
    private Text view;

    private bool isDragging;

    void Start()
    {
        puzzleController = FindObjectOfType<PuzzleController>();
        view = GetComponent<Text>();   
    }

    public SymbolPlaceController.EngSymbol GetSymbol()
    {
        return symbol;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The symbol stays registered until OnEndDrag calls ResetDraggingSymbol; Unity's event
        // system sends the drop to the slot before the end drag, so the slot still sees the
        // symbol.
        puzzleController.SetDraggingSymbol(symbol, eventData.position);

        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        puzzleController.ResetDraggingSymbol();

        isDragging = false;
    }

    public bool IsDragged()
    {
        return isDragging;
    }

    public void OnDrag(PointerEventData eventData)
    {
        puzzleController.OnDragSymbol(eventData.position);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        view.CrossFadeAlpha(0.5f, 0.1f, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        view.CrossFadeAlpha(1, 0.15f, true);
    }
}
