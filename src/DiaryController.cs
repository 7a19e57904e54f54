/*
 * Runs a pause book that InputManager.onEsc opens and closes. Opening sets Time.timeScale to 0,
 * shows the cursor and subscribes the directional and use handlers, and closing undoes each of
 * these. While the book is open, vertical input goes by the book's current paper to the menu
 * selectors, the SettingsController or the second menu's selectors. Horizontal input goes to the
 * SettingsController first and otherwise flips pages, and use triggers the highlighted entry.
 * Turning to LAST_PAGE closes the book after half a second, and because time is frozen while open,
 * the waits and fades here run on unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DiaryController : MonoBehaviour
{
    /// <summary>
    /// Paper indices compared with ControledBook.currentPaper to decide which page the input
    /// belongs to. A paper that matches none of them ignores vertical and use input.
    /// </summary>
    [SerializeField] private int MENU_PAGE;
    [SerializeField] private int SECOND_MENU_PAGE;
    [SerializeField] private int SETTINGS_PAGE;
    [SerializeField] private int ITEMS_PAGE;
    [SerializeField] private int LAST_PAGE;

    [SerializeField] private Image background;

    [SerializeField] private SettingsController settingsController;
    /// <summary>
    /// Index i of selectors is acted on by case i of the MENU_PAGE switch in OnEnterButton, and
    /// index i of selectorsEnd by case i of the SECOND_MENU_PAGE switch.
    /// </summary>
    [SerializeField] private Selector[] selectors;
    [SerializeField] private Selector[] selectorsEnd;
    /// <summary>
    /// Description scroll that Update eases toward desiredScrollPosition, where 1 is the top and 0
    /// the bottom of a ScrollRect's vertical range.
    /// </summary>
    [SerializeField] private ScrollRect scrollDesc;

    [SerializeField] private AudioClip page;
    [SerializeField] private AudioClip open;
    [SerializeField] private AudioClip close;

    [SerializeField] private Text control;
    [SerializeField] private Image controlBack;
    [SerializeField] private Sprite keyb;
    [SerializeField] private Sprite gamep;
    /// <summary>
    /// Localization key suffix: ChangeTextControl looks up "Diary/" plus this value, and adds
    /// "gamepad" for any input type other than keyboard.
    /// </summary>
    [SerializeField] private string controlValue;

    private const string ANIM_TRIGGER_SHOW = "Show";
    private const string ANIM_TRIGGER_HIDE = "Hide";

    /// <summary>
    /// -1 means no selector is highlighted yet. Both menu pages share this value, so it can reach
    /// SECOND_MENU_PAGE outside that page's range.
    /// </summary>
    private int currentSelectorPos = -1;
    private float desiredScrollPosition = 1f;

    /// <summary>
    /// Input type seen on the last check; Update refreshes the control hint only when
    /// InputManager.inputType differs from it.
    /// </summary>
    private InputManager.InputType preInputType;

    private ItemViewBehaviour[] itemViews;
    private Animator animator;
    private AutoFlip pagesFlipper;
    /// <summary>
    /// True while the book is open. ShowHideDiary toggles it, and DelayedHide clears it before its
    /// first wait.
    /// </summary>
    private bool shown = false;
    private AudioSource aSource;
  
    void Start()
    {
        // Collected once here; each opening calls UpdateState on every view in this array.
        itemViews = FindObjectsOfType<ItemViewBehaviour>();
        animator = GetComponent<Animator>();
        pagesFlipper = GetComponent<AutoFlip>();
        pagesFlipper.SetSound(page);
        background.gameObject.SetActive(true);
        aSource = GetComponent<AudioSource>();
        // A zero-length fade makes the background transparent at once but leaves it active, so
        // later CrossFadeAlpha calls can fade it in. The true argument lets fades run while
        // timeScale is 0.
        background.CrossFadeAlpha(0f, 0f, true);
        InputManager.onEsc += ShowHideDiary;
        ChangeTextControl();
    }

    private void Update()
    {
        // DelayedHide sets shown to false before it first waits, so reaching LAST_PAGE starts one
        // coroutine rather than one per frame.
        if(shown && pagesFlipper.ControledBook.currentPaper == LAST_PAGE)
        {
            StartCoroutine(DelayedHide(0.5f));   
        }
        else if(shown && pagesFlipper.ControledBook.currentPaper == MENU_PAGE && InputManager.cursorKeysDriven)
        {
            // Moves a share of the remaining distance each frame, using unscaled time because the
            // game is paused. At 60 frames per second the share is 3/60 = 0.05 of the gap per
            // frame.
            scrollDesc.verticalNormalizedPosition = Mathf.Lerp(scrollDesc.verticalNormalizedPosition, desiredScrollPosition, Time.unscaledDeltaTime * 3f);
        }

        if (preInputType != InputManager.inputType)
        {
            preInputType = InputManager.inputType;
            ChangeTextControl();
        }
    }

    /// <summary>
    /// Keyboard input uses the key "Diary/" + controlValue and every other input type appends
    /// "gamepad", so a controlValue of "Close" gives "Diary/Close" or "Diary/Closegamepad".
    /// SetNativeSize resizes the image to the sprite just assigned.
    /// </summary>
    public void ChangeTextControl()
    {
        if (InputManager.inputType == InputManager.InputType.keyboard)
        {
            control.text = I2.Loc.ScriptLocalization.Get("Diary/" + controlValue);
            controlBack.sprite = keyb;
            controlBack.SetNativeSize();
        }
        else
        {
            controlBack.sprite = gamep;
            controlBack.SetNativeSize();
            control.text = I2.Loc.ScriptLocalization.Get("Diary/" + controlValue + "gamepad");
        }
    }

    private void ShowHideDiary()
    {

        // Escape is ignored while a PuzzleController reports itself shown, which leaves the book
        // and timeScale as they are.
        PuzzleController puzzle = FindObjectOfType<PuzzleController>();
        if (puzzle != null && puzzle.IsShown())
        {
            return;
        }

        if (shown)
        {
            // Closing returns to paper 0 and removes the handlers added on opening, so reopening
            // does not subscribe them a second time.
            pagesFlipper.ControledBook.currentPaper = 0;
            pagesFlipper.ControledBook.RightArraw.gameObject.SetActive(false);
            pagesFlipper.ControledBook.LeftArraw.gameObject.SetActive(false);
            settingsController.Refresh(this);
            animator.SetTrigger(ANIM_TRIGGER_HIDE);
            aSource.PlayOneShot(close);
            InputManager.onUp -= OnUp;
            InputManager.onDown -= OnDown;
            InputManager.onRight -= OnRight;
            InputManager.onLeft -= OnLeft;
            InputManager.onUse -= OnEnterButton;
            background.CrossFadeAlpha(0f, 0.3f, true);
            Cursor.visible = false;
            Time.timeScale = 1f;
        }
        else
        {
            animator.SetTrigger(ANIM_TRIGGER_SHOW);
			aSource.PlayOneShot(open);
            InputManager.onUp += OnUp;
            InputManager.onDown += OnDown;
            InputManager.onRight += OnRight;
            InputManager.onLeft += OnLeft;
            InputManager.onUse += OnEnterButton;
            settingsController.Refresh(this);
            pagesFlipper.ControledBook.RightArraw.gameObject.SetActive(true);
            pagesFlipper.ControledBook.LeftArraw.gameObject.SetActive(true);
            background.CrossFadeAlpha(1f, 0.5f, true);
            foreach(var itemView in itemViews)
                itemView.UpdateState();
            Cursor.visible = true;
            // With timeScale at 0, scaled-time updates and coroutines stop, but the diary's own
            // waits use WaitForSecondsRealtime and keep running.
            Time.timeScale = 0f;
        }

        shown = !shown;
    }

    private void OnUp()
    {
        OnVertical(1);
    }

    private void OnDown()
    {
        OnVertical(-1);
    }

    private void OnRight()
    {
        OnHorizontal(1);
    }

    private void OnLeft()
    {
        OnHorizontal(-1);
    }

    private void OnHorizontal(int input)
    {
        // The settings controller gets first claim on left and right input; when it returns true,
        // no page is flipped.
        if(settingsController.OnHorizontal(input))
        {
            return;
        }

        if (input > 0)
        {
            FlipPageRight();
            return;
        }
        pagesFlipper.FlipLeftPage();
    }

    private void OnVertical(int input)
    {
        if (pagesFlipper.ControledBook.currentPaper == MENU_PAGE)
        {
		
            if (currentSelectorPos >= 0) selectors[currentSelectorPos].DeSelect();

            // Normal movement. From -1, down gives 0 and up gives -2, which the clamp raises to 0,
            // so the first press highlights entry 0.
            if (currentSelectorPos != selectors.Length-1)
            {
                if (input > 0)
                    currentSelectorPos--;
                else
                    currentSelectorPos++;
                currentSelectorPos = Mathf.Clamp(currentSelectorPos, 0, selectors.Length - 1);
                selectors[currentSelectorPos].Select();
            }
            else
            {
                // The last selector doubles as a scroll control. Pressing down while the target is
                // the top scrolls to the bottom instead of moving. Pressing up first scrolls back
                // to the top and moves the highlight up only once the target is already the top.
                if (input > 0)
                {
                    if (Mathf.Approximately(desiredScrollPosition, 1f))
                    {
                        currentSelectorPos--;
                    }
                    else
                    {
                        // Setting cursorKeysDriven enables the easing toward desiredScrollPosition
                        // in Update.
                        InputManager.cursorKeysDriven = true;
                        desiredScrollPosition = 1f;
                    }
                }
                else if (Mathf.Approximately(desiredScrollPosition, 1f))
                {
                    InputManager.cursorKeysDriven = true;
                    desiredScrollPosition = 0f;
                }
                selectors[currentSelectorPos].Select();
            }
		}
		else if (pagesFlipper.ControledBook.currentPaper == SETTINGS_PAGE)
		{
			if (input > 0)
			{
				settingsController.OnUp();
			}
			else
			{
				settingsController.OnDown();
			}
		}
        else if(pagesFlipper.ControledBook.currentPaper == SECOND_MENU_PAGE)
        {
            // Clamped before deselecting because currentSelectorPos may still be -1 or an index
            // from MENU_PAGE. For example, 5 becomes 4 when selectorsEnd has five entries.
            currentSelectorPos = Mathf.Clamp(currentSelectorPos, 0, selectorsEnd.Length - 1);
            if (currentSelectorPos >= 0) selectorsEnd[currentSelectorPos].DeSelect();
            if (input > 0)
                currentSelectorPos--;
            else
                currentSelectorPos++;
            currentSelectorPos = Mathf.Clamp(currentSelectorPos, 0, selectorsEnd.Length - 1);
            selectorsEnd[currentSelectorPos].Select();
        }
    }

    private void OnEnterButton()
    {
        // Positions that no case covers, such as -1 before anything is highlighted, do nothing.
        if(pagesFlipper.ControledBook.currentPaper == MENU_PAGE)
        {
            switch(currentSelectorPos)
            {
                case 0:
                    OnRestartClick();
                    break;

                case 1:
                    OnResumeClick();
                    break;
				
				case 2:
					OnItemsClick();
					break;
				
                case 3:
                    OnSettingsClick();
                    break;

                case 4:
                    OnMainMenuClick();
                    break;
            
                case 5:
                    OnQuitClick();
                    break;
            }
        }
        else if(pagesFlipper.ControledBook.currentPaper == SECOND_MENU_PAGE)
        {
            switch(currentSelectorPos)
            {
                case 0:
                    OnResumeClick();
                    break;

                case 1:
                    OnItemsClick();
                    break;

                case 2:
                    OnSettingsClick();
                    break;
                
                case 3:
                    OnMainMenuClick();
                    break;

                case 4:
                    OnQuitClick();
                    break;
            }
        }
        else if (pagesFlipper.ControledBook.currentPaper == SETTINGS_PAGE)
        {
            settingsController.OnEnter();
        }
    }

    private void OnDisable()
    {
        // Removing a delegate that is not subscribed leaves the event unchanged, so this works
        // whether the book was open or closed.
        InputManager.onUp -= OnUp;
        InputManager.onDown -= OnDown;
        InputManager.onRight -= OnRight;
        InputManager.onLeft -= OnLeft;
        InputManager.onUse -= OnEnterButton;
        InputManager.onEsc -= ShowHideDiary;
    }

    //================PUBLIC METHODS============

    public void FlipPageRight()
    {
        pagesFlipper.FlipRightPage();
    }

    public void OnResumeClick()
    {
        ShowHideDiary();
    }

    public void OnRestartClick()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before the active
        // scene is reloaded by name.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnItemsClick()
    {
        // Runs as a coroutine because reaching a page can take several timed flips.
        StartCoroutine(FlipToPage(ITEMS_PAGE));
    }

    public void OnSettingsClick()
    {
        StartCoroutine(FlipToPage(SETTINGS_PAGE));
    }

    public void OnMainMenuClick()
    {
        Time.timeScale = 1f;
        CoreManager.LoadMenu();
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }

    //================CO ROUTINES================

    private IEnumerator DelayedHide(float delay)
    {
        // These first steps run at once, so input stops and Update does not start another hide.
        // The rest waits on real time because timeScale is still 0.
        shown = false;
        pagesFlipper.ControledBook.RightArraw.gameObject.SetActive(false);
        pagesFlipper.ControledBook.LeftArraw.gameObject.SetActive(false);
        InputManager.onUp -= OnUp;
        InputManager.onDown -= OnDown;
        InputManager.onRight -= OnRight;
        InputManager.onLeft -= OnLeft;
        InputManager.onUse -= OnEnterButton;
        settingsController.Refresh(this);
        yield return new WaitForSecondsRealtime(delay); 
        pagesFlipper.ControledBook.currentPaper = 0;
        background.CrossFadeAlpha(0f, 0.3f, true);
        animator.SetTrigger(ANIM_TRIGGER_HIDE);
        Time.timeScale = 1f;
    }

    private IEnumerator FlipToPage(int pageNum)
    {
        // Flips one paper at a time toward pageNum, waiting PageFlipTime of real time plus a frame
        // end between flips; jumps of more than one paper use 0.15 s flips. From paper 1 to 4 the
        // distance is 3, so three right flips of 0.15 s run, and PageFlipTime is then set to 0.5.
        if(pagesFlipper.ControledBook.currentPaper != pageNum)
        {
            if (Mathf.Abs(pagesFlipper.ControledBook.currentPaper - pageNum) > 1)
                pagesFlipper.PageFlipTime = 0.15f;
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
}
