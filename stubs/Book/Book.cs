// Stand-in for the page-flip book asset: Book and AutoFlip.
// Not the asset: no page is drawn or curled; a flip takes PageFlipTime unscaled seconds, then the paper count moves (see README, stubs/).
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour
{
    /// <summary>How many papers the book has (host-set, as the scene would); currentPaper runs from 0 (closed) to it.</summary>
    public int paperCount;

    /// <summary>How many papers are turned over to the left.</summary>
    public int currentPaper;

    public Image RightArraw;
    public Image LeftArraw;

    internal bool CanFlipRight
    {
        get { return currentPaper < paperCount; }
    }

    internal bool CanFlipLeft
    {
        get { return currentPaper > 0; }
    }

    // A turned page shows the arrows for the flips that are still possible.
    internal void Turn(int step)
    {
        currentPaper = Mathf.Clamp(currentPaper + step, 0, paperCount);
        if (RightArraw != null)
        {
            RightArraw.gameObject.SetActive(CanFlipRight);
        }
        if (LeftArraw != null)
        {
            LeftArraw.gameObject.SetActive(CanFlipLeft);
        }
    }
}

public class AutoFlip : MonoBehaviour
{
    public Book ControledBook;
    public float PageFlipTime = 1f;

    AudioClip flipSound;
    int flipStep;
    float flipEnd;

    public void SetSound(AudioClip clip)
    {
        flipSound = clip;
    }

    public void FlipRightPage()
    {
        if (flipStep == 0 && ControledBook.CanFlipRight)
        {
            StartFlip(1);
        }
    }

    public void FlipLeftPage()
    {
        if (flipStep == 0 && ControledBook.CanFlipLeft)
        {
            StartFlip(-1);
        }
    }

    void StartFlip(int step)
    {
        flipStep = step;
        flipEnd = Time.realtimeSinceStartup + PageFlipTime;
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && flipSound != null)
        {
            source.PlayOneShot(flipSound);
        }
        if (PageFlipTime <= 0f)
        {
            EndFlip();
        }
    }

    void Update()
    {
        if (flipStep != 0 && Time.realtimeSinceStartup >= flipEnd)
        {
            EndFlip();
        }
    }

    void EndFlip()
    {
        ControledBook.Turn(flipStep);
        flipStep = 0;
    }
}
