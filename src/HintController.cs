/*
 * Fades a hint image, and an optional button label and icon, in and out, and each frame matches
 * the label or icon to the current input type. ShowAndHide shows the hint and schedules a hide
 * after 8 seconds, which any later Show or Hide cancels. Attract doubles the scale, and Update
 * eases it back toward 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorvoTec;

public class HintController : MonoBehaviour {

    [SerializeField] private Image image;
    
    [SerializeField] private Text textBtn;
    [SerializeField] private Image imageBtn;

    [SerializeField] private string keyboard;
    [SerializeField] private string gamepad;

    [SerializeField] private Sprite gamepadDS;
   
    

    public void Show()
    {
        // Stops any pending HideDelayed, so an earlier ShowAndHide cannot hide this newer showing.
        StopAllCoroutines();
        image.CrossFadeAlpha(1f, 0.3f, false);
        // The button parts fade only when both references are assigned.
        if (textBtn == null)
            return;
        if (imageBtn == null)
            return;
        textBtn.CrossFadeAlpha(1f, 0.3f, false);
        imageBtn.CrossFadeAlpha(1f, 0.3f, false);
    }

    public void Hide()
    {
        StopAllCoroutines();
        image.CrossFadeAlpha(0f, 0.3f, false);
        if (textBtn == null)
            return;
        if (imageBtn == null)
            return;
        textBtn.CrossFadeAlpha(0f, 0.3f, false);
        imageBtn.CrossFadeAlpha(0f, 0.3f, false);
    }

    public void Attract()
    {
        transform.localScale = Vector3.one* 2f;
    }

    public void ShowAndHide()
    {
        Show();
        StartCoroutine(HideDelayed(8f));
    }

    private IEnumerator HideDelayed(float delay)
    {
        // WaitForSeconds runs on scaled time, so the hide is held back while timeScale is 0.
        yield return new WaitForSeconds(delay);
        Hide();
    }

    private void Update()
    {
        // Closes deltaTime*2 of the gap to scale 1 each frame, about 1/30 at 60 frames per second,
        // so the effect of Attract fades out gradually.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime*2f);
        
        if (textBtn == null)
            return;

        if (imageBtn == null)
            return;

        switch (InputManager.inputType)
        {
            case InputManager.InputType.keyboard:
                textBtn.text = keyboard;
                // A clear color hides the icon without disabling it.
                imageBtn.color = Color.clear;
                break;
            case InputManager.InputType.DS4:
                // DS4 shows the gamepadDS sprite when one is assigned and otherwise falls back to
                // the gamepad text.
                if (gamepadDS != null)
                {
                    textBtn.text = string.Empty;
                    imageBtn.sprite = gamepadDS;
                    imageBtn.color = Color.white;
                }
                else
                {
                    textBtn.text = gamepad;
                    imageBtn.color = Color.clear;
                }
                break;
            case InputManager.InputType.XOne:
                textBtn.text = gamepad;
                imageBtn.color = Color.clear;
                break;
        }
    }

}
