/*
 * Runs a level scene where the player finds hostages, may toggle a map, and then escapes a timed
 * destruction. Scene events arrive through EventAdd by id: 1 counts a hostage and plays its
 * dialog, 2 starts the destruction coroutine and enables the exit trigger, 3 stops all coroutines
 * and plays the exit dialog and fade, and 4 loads the next level. The map toggles on the cover
 * input and closes itself when the character actually moves, and auto movement stays on while it
 * is shown. The destruction coroutine counts down DESTRUCTION_TIME, drives the timer image and
 * reloads the active scene at zero.
 */
using DorvoTec;
using DorvoTec.Scripting;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ManagerLvl7Scene1 : ManagerLvlBase
{

    /// <summary>
    /// Countdown length in seconds, and also the divisor that turns the remaining time into the
    /// 0..1 fill of destructionTimer.
    /// </summary>
    private const float DESTRUCTION_TIME = 120;

    [SerializeField]
    private GameObject joeGameObject;

    [SerializeField]
    private Animator cameraAnimator;

    [SerializeField]
    private Animator destructionPanelAnimator;

    [SerializeField]
    private Animator mapAnimator;

    [SerializeField]
    private ParticleSystem particlesDust;

    [SerializeField]
    private Image destructionTimer;

    [SerializeField]
    private Image destructionTimerIcon;

    [SerializeField]
    private EventTrigger exitTrigger;

    [SerializeField]
    private GameObject mapExit;

    [SerializeField]
    private GameObject[] mapHostages;

    [SerializeField]
    private GameObject[] realHostages;

    [SerializeField]
    private AudioClip boom;

    [SerializeField]
    private AudioClip stones;

    [SerializeField]
    private AudioClip stoneScape;

    [SerializeField]
    private AudioSource soundSource;

    [SerializeField]
    private HintController hint;

    private AutoMovement joeMovementController;
    private SubtitlesLvl7 subs;

    /// <summary>
    /// Incremented on every event 1, but only the values 1, 2 and 3 play a dialog; further
    /// increments do nothing.
    /// </summary>
    private int hostagesFound;

    private float timeToGameOver;

    /// <summary>
    /// Set on the first map toggle; if it is still false when event 2 arrives, the "bloodhound"
    /// achievement is awarded.
    /// </summary>
    private bool mapWasOpened;
    /// <summary>
    /// Starts true so the first toggle sends "Show".
    /// </summary>
    private bool mapIsHidden = true;

    void Start()
    {
        base.Start();
        joeMovementController = joeGameObject.GetComponent<AutoMovement>();
        subs = new SubtitlesLvl7();

        // Hides the timer UI at scene start; StartDestruction fades it back in.
        destructionTimer.CrossFadeAlpha(0, 0.3f, true);
        destructionTimerIcon.CrossFadeAlpha(0, 0.3f, true);

        StartCoroutine(hv.OpenFon(-1));
        StartCoroutine(hv.ShowDialog(-1, subs.subStart, 0f, 0.4f));

        // Static event subscription; OnDisable removes it so a disabled manager is no longer
        // called.
        InputManager.onCover += ShowHideMap;
        hint.Show();
    }

    void FixedUpdate()
    {
        // An open map closes again on the next physics step once the character is moving.
        if (!mapIsHidden && joeMovementController.IsMovingInFact())
        {
            ShowHideMap();
        }
    }

    void OnDisable()
    {
        InputManager.onCover -= ShowHideMap; 
    }

    private void ShowHideMap()
    {
        // The map is not opened while the controller already reports auto movement.
        if (joeMovementController.IsAutoMovement() && mapIsHidden) return;

        // Hides the map marker of every hostage whose scene object is inactive; realHostages needs
        // at least as many entries as mapHostages, since both are read with the same index.
        for (int i = 0; i < mapHostages.Length; i++)
        {
            if (!realHostages[i].activeInHierarchy)
            {
                mapHostages[i].SetActive(false);
            }
        }

        // The trigger is chosen from the state before the flip, so a hidden map gets "Show".
        mapAnimator.SetTrigger(mapIsHidden ? "Show" : "Hide");
        mapWasOpened = true;
        mapIsHidden = !mapIsHidden;
        // Auto movement is on exactly while the map is shown.
        joeMovementController.SetAutoMovement(!mapIsHidden);

        if (mapIsHidden)
        {
            hint.Show();
        }
        else
        {
            hint.Hide();
        }
    }


    public override void EventAdd(int id)
    {
        switch (id)
        {
            case 1:
                hostagesFound++;
                switch (hostagesFound)
                {
                    case 1:
                        StartCoroutine(hv.ShowDialog(-1, subs.subFirstHos, 7f, 1.7f));
                        break;
                    case 2:
                        StartCoroutine(hv.ShowDialog(-1, subs.subSecondHos, 7.2f, 2.5f));
                        break;
                    case 3:
                        StartCoroutine(hv.ShowDialog(2, subs.subThirdHos, 6.5f, 1.5f));
                        break;
                }
                break; 
            case 2:
                StartCoroutine(StartDestruction());
                if (!mapWasOpened)
                {
                    CoreManager.platformClient.Achieve("bloodhound");
                }
                exitTrigger.gameObject.SetActive(true);
                break;
            case 3:
                // Stops every coroutine on this component, including the destruction countdown, so
                // it cannot reload the scene after the exit event.
                StopAllCoroutines();
                StartCoroutine(hv.ShowDialog(4, subs.subExit, 0.4f, 0.4f));
                StartCoroutine(hv.HideFon(-1, false));
                CoreManager.platformClient.Achieve("run");
                break;
            case 4:
                CoreManager.LoadLevel(8, 1, true);
                break;
        }
    }

    public override void LoadNextLevel()
    {
        EventAdd(4);
    }

    private IEnumerator StartDestruction() 
    {
        hv.SetMusicVolume(0.4f);

        // The explosion follows event 2 after a 10 second delay.
        yield return new WaitForSeconds(10);

        StartCoroutine(hv.ShowDialog(-1, subs.subExploison, 0f, 0.4f));

        destructionTimer.CrossFadeAlpha(1, 0.3f, true);
        destructionTimerIcon.CrossFadeAlpha(1, 0.3f, true);

        cameraAnimator.SetTrigger("Destruction");
        mapExit.SetActive(true);
        particlesDust.Play();

        soundSource.PlayOneShot(boom);
        // The boom plays as a one-shot, and stoneScape is then played through the source's own
        // clip slot.
        soundSource.clip = stoneScape;
        soundSource.Play();

        yield return new WaitForSeconds(1);

        hv.ToMusicTrack(1);
        hv.SetMusicVolume(0.8f);
        joeMovementController.SetRunning(true);

        float timeToQuake = 0;
       

        int adamCounter = 0;
        timeToGameOver = DESTRUCTION_TIME;

        while (true)
        {
            yield return new WaitForEndOfFrame();
            timeToQuake += Time.deltaTime;
            timeToGameOver -= Time.deltaTime;

            // On timeout the panel animation and stones sound play, and after 2 seconds the active
            // scene is reloaded, restarting the level.
            if (timeToGameOver <= 0)
            {
                destructionPanelAnimator.SetTrigger("Destruction");
                soundSource.PlayOneShot(stones);
                yield return new WaitForSeconds(2);
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                yield break;
            }
            else
            {
                // Example: with 30 seconds left, the fill is 30 / 120 = 0.25.
                destructionTimer.fillAmount = timeToGameOver / DESTRUCTION_TIME; 
            }

            // Every 5 seconds the camera shake fires again and is counted; the fifth shake (about
            // 25 seconds) pushes adamCounter above 4, which plays subAdamExit and restarts the
            // count.
            if (timeToQuake > 5)
            {
                timeToQuake = 0;
                adamCounter++;
                cameraAnimator.SetTrigger("Destruction");
            }

            if (adamCounter > 4)
            {
                StartCoroutine(hv.ShowDialog(-1, subs.subAdamExit, 2, 0.4f));
                adamCounter = 0;
            }
        }
    }
}
