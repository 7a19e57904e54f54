/*
 * Opens a door once, on the first Player entry. It notifies the player's AutoMovement, fires the
 * Open animation, plays a sound and raises openEvent on the scene manager. It then fades the
 * room's darkness sprite out while shifting a light toward a target colour.
 */
using System.Collections;
using UnityEngine;

using DorvoTec.Scripting;
public class DoorController : MonoBehaviour
{
    private const string ANIM_TRIGGER_OPEN = "Open";

    [SerializeField]
    private SpriteRenderer darknessForReveal;

    [SerializeField]
    private Light lightForReveal;

    [SerializeField]
    private Color lightResutColor;

    private Animator animator;
    private bool opened = false;

    [SerializeField]
    private AudioClip openSound;

    [SerializeField]
    private int openEvent;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (opened) return;

        if (!other.CompareTag("Player")) return;

        opened = true;

        other.GetComponent<AutoMovement>().OpenDoor();

        animator.SetTrigger(ANIM_TRIGGER_OPEN);

        StartCoroutine(RevealDarknessInRoom());

        // Plays through whichever AudioSource FindObjectOfType returns first, which need not be on
        // this door.
        FindObjectOfType<AudioSource>().PlayOneShot(openSound);

        // The result is used without a check, so this throws if no ManagerLvlBase is active.
        FindObjectOfType<ManagerLvlBase>().EventAdd(openEvent);

    }
    IEnumerator RevealDarknessInRoom()
    {
        yield return new WaitForSeconds(0.4f);

        // A Lerp factor of Time.deltaTime*5 closes about 8% of the gap per frame at 60 fps. The
        // loop stops at alpha 0.1 and snaps to clear, and the light keeps whatever colour it
        // reached.
        while (darknessForReveal.color.a > 0.1f)
        {
            darknessForReveal.color = Color.Lerp(darknessForReveal.color, Color.clear, Time.deltaTime * 5f);
            lightForReveal.color = Color.Lerp(lightForReveal.color, lightResutColor, Time.deltaTime * 5f);
            yield return new WaitForEndOfFrame();
        }
        darknessForReveal.color = Color.clear;
    }
}
