/*
 * Popup for a received item. It shows the sprite at native size and the localized name under
 * "Items/", triggers the Show animation and plays a sound through the first AudioSource found.
 * Start falls back to the object named JournalHint when no hint is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DorvoTec.Scripting;

public class ItemNotification : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private Image img;
    [SerializeField] private Text nameView;
    [SerializeField] private AudioClip sound;
    [SerializeField] private HintController journalHint;

    void Start()
    {
        animator = GetComponent<Animator>();
        if(journalHint == null)
        {
            journalHint = GameObject.Find("JournalHint").GetComponent<HintController>();
        }
        journalHint.Hide();
    }

    public void ItemReceived(Sprite item, string itemName)
    {
        // Contains is case-sensitive, so "note3" skips the journal hint while "Note3" shows it.
        if (!itemName.Contains("note"))
        {
            journalHint.ShowAndHide();
        }
        img.sprite = item;
        img.SetNativeSize();
        nameView.text = ManagerLvlBase.GetString("Items/" + itemName);
        animator.SetTrigger("Show");
        FindObjectOfType<AudioSource>().PlayOneShot(sound);
    }
}
