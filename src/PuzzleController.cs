/*
 * Runs a two-stage puzzle inside a book UI. First the player places picture parts until 21 are in
 * position. The book then flips to a Morse page, where placed symbols are counted until 18 are in
 * place. Progress goes to the ManagerLvlBase on the main camera as EventAdd ids 12 to 16 and then
 * 3. Show and Hide animator triggers with a fading background open and close the book, and a text
 * label follows the pointer while a symbol is dragged. After the Morse stage, the morzeDone flag
 * makes the symbol-drag methods return early.
 */
using DorvoTec;
using DorvoTec.Scripting;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleController : MonoBehaviour
{
    const string ANIM_TRIGGER_SHOW = "Show";
    const string ANIM_TRIGGER_HIDE = "Hide";

    [SerializeField]
    Image background;
    [SerializeField]
    ParticleSystem partSetParticle;

    [SerializeField]
    Transform parts;
    [SerializeField]
    Transform pageWithParts;
    [SerializeField]
    Text draggingSymbolView;

    [SerializeField]
    AudioClip page, open, placedPuzzle, placedCode, takeCode, close;

    [SerializeField]
    Text hint;

    [SerializeField]
    string hintPc, hintDs, hintGamepad;

    Animator animator;
    AutoFlip pagesFlipper;

    /// <summary>
    /// Counts placed picture parts; a count of exactly 21 completes the first stage.
    /// </summary>
    int partsOnPostion = 0;
    /// <summary>
    /// Flips on every ShowHidePuzzle call, whatever the animation is doing, and chooses which
    /// trigger the next call sends.
    /// </summary>
    bool shown;

    ManagerLvlBase manager;

    SymbolPlaceController.EngSymbol draggingSymbol;
    Vector2 desiredDraggingSymbolPosition;

    /// <summary>
    /// Net number of symbols in place, raised and lowered by SetSymbolOnPosition.
    /// </summary>
    int symbolsOnPostion = 0;
    bool morzeDone = false;

    AudioSource aSource;

    private void Start()
    {
        animator = GetComponent<Animator>();
        pagesFlipper = GetComponent<AutoFlip>();
        aSource = GetComponent<AudioSource>();

        pagesFlipper.SetSound(page);
        background.gameObject.SetActive(true);
        // The background object is active but faded to zero alpha at once, so later CrossFadeAlpha
        // calls can fade it in.
        background.CrossFadeAlpha(0, 0, true);

        draggingSymbolView.CrossFadeAlpha(0, 0, true);

        manager = Camera.main.GetComponent<ManagerLvlBase>();

    }

    public bool IsShown()
    {
        return shown;
    }

    private void Update()
    {
        // Moves the label a fraction of the remaining distance each frame, using unscaled time so
        // it still follows when the time scale changes. At 60 fps the fraction is about 0.17.
        draggingSymbolView.transform.position = Vector2.Lerp(draggingSymbolView.transform.position, desiredDraggingSymbolPosition, Time.unscaledDeltaTime * 10);
        // The hint is re-localized every frame for the current input type; any other input type
        // keeps the previous text.
        switch (InputManager.inputType)
        {
            case InputManager.InputType.keyboard:
                hint.text = I2.Loc.ScriptLocalization.Get(hintPc);
                break;
            case InputManager.InputType.DS4:
                hint.text = I2.Loc.ScriptLocalization.Get(hintDs);
                break;
            case InputManager.InputType.XOne:
                hint.text = I2.Loc.ScriptLocalization.Get(hintGamepad);
                break;
        }
    }

    public void ShowHidePuzzle()
    {
        if (shown)
        {
            // Closing resets the book's current paper index to 0.
            pagesFlipper.ControledBook.currentPaper = 0;
            animator.SetTrigger(ANIM_TRIGGER_HIDE);
            aSource.PlayOneShot(close);
            background.CrossFadeAlpha(0, .3f, true);
        }
        else
        {
            animator.SetTrigger(ANIM_TRIGGER_SHOW);
            aSource.PlayOneShot(open);
            background.CrossFadeAlpha(1, .5f, true);
        }
        shown = !shown;
    }

    public void DelayedShow(AutoMovement autoMovement)
    {
        StartCoroutine(DelayedShowPuzzle(autoMovement));
    }

    /// <summary>
    /// Waits 2.5 s of scaled time, opens the book, then re-enables the movement controller it was
    /// given.
    /// </summary>
    IEnumerator DelayedShowPuzzle(AutoMovement autoMovement)
    {
        yield return new WaitForSeconds(2.5f);
        ShowHidePuzzle();
        autoMovement.SetAutoMovement(true);
    }

    public void FlipPageRight()
    {
    }

    public void SetPartInOnPosition(PuzzlePartController puzzlePart)
    {
        // Disables the placed part's own component so its script stops running.
        puzzlePart.enabled = false;
        partsOnPostion++;
        partSetParticle.Play();
        // The scale grows by a compounding 10 percent per part, so after 21 parts it is about
        // 1.1^21 ≈ 7.4 times the original.
        background.transform.localScale *= 1.1f;
        aSource.PlayOneShot(placedPuzzle);

        // The check is for exactly 21. Below that, a coin flip raises event 12, and the manager
        // rolls its own 28 percent on top.
        if (partsOnPostion == 21)
        {
            StartCoroutine(PuzzleCompleted());
        }
        else if (Random.Range(0, 2) != 0)
        {
            manager.EventAdd(12);
        }

    }

    /// <summary>
    /// Raises event 13, then waits 6 s. It reparents the parts onto the page so they turn with it
    /// and flips one page with a 1 s flip time. Two seconds later it raises event 14.
    /// </summary>
    IEnumerator PuzzleCompleted()
    {
        manager.EventAdd(13);
        yield return new WaitForSeconds(6);
        parts.SetParent(pageWithParts);
        pagesFlipper.PageFlipTime = 1;
        pagesFlipper.FlipRightPage();
        yield return new WaitForSeconds(2);
        manager.EventAdd(14);
    }

    /// <summary>
    /// Steps one page at a time toward pageNum. It uses a 0.15 s flip when the target is more than
    /// one page away and restores 0.5 s afterward. Each step waits the flip time in real time, plus
    /// the end of the frame.
    /// </summary>
    IEnumerator FlipToPage(int pageNum)
    {
        if (pagesFlipper.ControledBook.currentPaper != pageNum)
        {
            if (Mathf.Abs(pagesFlipper.ControledBook.currentPaper - pageNum) > 1)
            {
                pagesFlipper.PageFlipTime = 0.15f;
            }
            while (pagesFlipper.ControledBook.currentPaper != pageNum)
            {
                if (pagesFlipper.ControledBook.currentPaper > pageNum)
                {
                    pagesFlipper.FlipLeftPage();
                }
                else
                {
                    pagesFlipper.FlipRightPage();
                }
                yield return new WaitForSecondsRealtime(pagesFlipper.PageFlipTime);
                yield return new WaitForEndOfFrame();
            }
            pagesFlipper.PageFlipTime = 0.5f;
        }
    }

    public void SetDraggingSymbol(SymbolPlaceController.EngSymbol symbol, Vector2 pos)
    {
        if (morzeDone)
            return;
        aSource.PlayOneShot(takeCode);
        draggingSymbol = symbol;
        draggingSymbolView.transform.position = pos;
        draggingSymbolView.text = draggingSymbol.ToString();
        draggingSymbolView.CrossFadeAlpha(1, 0.2f, true);
        // A 50 percent roll here, times the manager's 28 percent, gives a Morse hint on about 14
        // percent of pickups.
        if (Random.Range(0, 2) != 0)
        {
            manager.EventAdd(15);
        }
    }

    /// <summary>
    /// Not guarded by morzeDone, so the placement sound still plays after the Morse stage ends.
    /// </summary>
    public void ResetDraggingSymbol()
    {

        aSource.PlayOneShot(placedCode);
        // After this, GetCurrentDragSymbol returns EngSymbol._.
        draggingSymbol = SymbolPlaceController.EngSymbol._;
        draggingSymbolView.CrossFadeAlpha(0, 0.15f, true);
    }

    public SymbolPlaceController.EngSymbol GetCurrentDragSymbol()
    {
        return draggingSymbol;
    }

    public void OnDragSymbol(Vector2 eventDataPosition)
    {
        if (morzeDone)
            return;
        desiredDraggingSymbolPosition = eventDataPosition;
    }

    public void SetSymbolOnPosition(bool onPos)
    {
        if (morzeDone)
            return;
        if (onPos)
        {
            symbolsOnPostion++;
        }
        else
        {
            symbolsOnPostion--;
        }

        // The count is clamped at zero and must equal 18 exactly. MorzeDone sets morzeDone before
        // its first yield, so later calls return early and it cannot start twice.
        if (symbolsOnPostion < 0)
        {
            symbolsOnPostion = 0;
        }
        else if (symbolsOnPostion == 18)
        {
            StartCoroutine(MorzeDone());
        }
    }

    /// <summary>
    /// Unlocks the "morse" achievement and raises event 16, which hides the cursor and stops the
    /// player. It closes the book after 5 s and raises event 3, the boom, 5 s later.
    /// </summary>
    IEnumerator MorzeDone()
    {
        morzeDone = true;

        CoreManager.platformClient.Achieve("morse");

        manager.EventAdd(16);
        yield return new WaitForSeconds(5);
        ShowHidePuzzle();
        yield return new WaitForSeconds(5);
        manager.EventAdd(3);
    }

    public void PuzzlePartDrag()
    {
        aSource.PlayOneShot(placedPuzzle);
    }
}
