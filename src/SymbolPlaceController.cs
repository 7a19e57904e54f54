/*
 * A drop slot that shows the last dropped letter and tells PuzzleController when the slot becomes
 * correct or stops being correct.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SymbolPlaceController : MonoBehaviour, IDropHandler
{
    public enum EngSymbol
    {
        A, B, C, D, E, F, G,  H,  I,  J,  K,  L,  M, N,  O, P, Q, R, S, T, U, V, W, X, Y, Z, _
    }

    [SerializeField]
    private EngSymbol needSymbol;

    private PuzzleController puzzleController;

    private Text text;

    /// <summary>
    /// Starts as the "_" member; the text stays faded out until the first drop.
    /// </summary>
    private EngSymbol curSymbol = EngSymbol._;

    void Start()
    {
        puzzleController = FindObjectOfType<PuzzleController>();
        text = GetComponentInChildren<Text>();
        text.CrossFadeAlpha(0f, 0f, true);
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Dropping the letter the slot already holds changes nothing, so a correct slot is not
        // reported twice.
        if (curSymbol == puzzleController.GetCurrentDragSymbol()) return;

        // Example: a slot needing A that holds A, given B, reports false; holding C and given A,
        // it reports true; holding C and given B, it reports nothing.
        if (puzzleController.GetCurrentDragSymbol() != needSymbol && curSymbol == needSymbol)
        {
            puzzleController.SetSymbolOnPosition(false);
        }
        else if (puzzleController.GetCurrentDragSymbol() == needSymbol)
        {
            puzzleController.SetSymbolOnPosition(true);
        }

        curSymbol = puzzleController.GetCurrentDragSymbol();
        text.text = curSymbol.ToString();
        text.CrossFadeAlpha(1f, 0.5f, true);
    }
}
