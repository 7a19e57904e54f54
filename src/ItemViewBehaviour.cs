/*
 * One journal entry for an item key. UpdateState switches the localization terms depending on
 * whether Inventory holds the key, and SetVisible fades the item image in with a delay.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ItemViewBehaviour : MonoBehaviour
{
    [SerializeField] private string itemNameKey;
    [SerializeField] private Localize secondLocalizeController;

    private Localize localizeController;
    private _2dxFX_Color itemImageColorController;

    private void Start()
    {
        itemImageColorController = GetComponentInChildren<_2dxFX_Color>();
        localizeController = GetComponentInChildren<Localize>();
    }

    /// <summary>
    /// With a second controller the text is split into terms ending in 1 and 2; key "knife" gives
    /// ItemsJournal/knife1 and ItemsJournal/knife2. A missing item shows the notFound term and
    /// clears the second text.
    /// </summary>
    public void UpdateState()
    {
        if (Singleton<Inventory>.Instance.IsItemExists(itemNameKey))
        {
            // Turning off the colour effect shows the item image unaltered.
            itemImageColorController.enabled = false;
            if(secondLocalizeController != null)
            {
                localizeController.Term = "ItemsJournal/" + itemNameKey + "1";
                secondLocalizeController.Term = "ItemsJournal/" + itemNameKey + "2";
            }
            else
            {
                localizeController.Term = "ItemsJournal/" + itemNameKey;
            }
        }
        else
        {
            localizeController.Term = "ItemsJournal/notFound";
            if(secondLocalizeController != null)
            {
                secondLocalizeController.GetComponent<Text>().text = string.Empty;
            }
        }
    }

    public void SetVisible()
    {
        if (Singleton<Inventory>.Instance.IsItemExists(itemNameKey))
        {
            StartCoroutine(ShowItemDelayed());
        }
    }

    /// <summary>
    /// Hides the image within 0.05 s, waits 0.7 s and fades it back in over 0.3 s. Real-time waits
    /// and fades ignore timeScale, so this also runs while the game is paused.
    /// </summary>
    IEnumerator ShowItemDelayed()
    {
        if(itemImageColorController == null)
        {
            yield break;
        }
        Image image = itemImageColorController.GetComponent<Image>();
        image.CrossFadeAlpha(0f, 0.05f, true);
        yield return new WaitForSecondsRealtime(0.7f);
        image.CrossFadeAlpha(1f, 0.3f, true);
    }
}
