/*
 * Fades a highlight image: Start hides it within 0.1 s, then Select fades it in and DeSelect fades
 * it out over 0.3 s, ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class Selector : MonoBehaviour
{
    public Image selectImage;

    public void Start()
    {
        selectImage.CrossFadeAlpha(0f, 0.1f, true);
    }

    public void Select()
    {
        selectImage.CrossFadeAlpha(1f, 0.3f, true);
    }

    public void DeSelect()
    {
        selectImage.CrossFadeAlpha(0f, 0.3f, true);
    }
}
