/*
 * Level manager that turns integer event ids into scene actions. The actions are delayed healings,
 * stone destruction, QTE sequencer steps, dialogs, blood-flow changes, fades, and loading the next
 * scene or reloading this one. Start sets up subtitles, finds the sequencer, and begins the
 * fade-in and first dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using DorvoTec.Scripting;
using DorvoTec;

public class ManagerLvl9Scene1 : ManagerLvlBase
{
    /// <summary>
    /// Events 1, 4, 5 and 6 use healing indices 0–3. Events 13, 11, 12 and 14 use stone indices
    /// 0–3, so both arrays need at least four entries.
    /// </summary>
    [SerializeField] private ActionHeal[] healings;
    [SerializeField] private StoneDestruction[] stones;
    [SerializeField] private PlayableDirector soldiers;
    [SerializeField] private PlayableDirector boom;
    [SerializeField] private ParticleSystem bloodFlow;
    [SerializeField] private AudioClip death;

    private SubtitlesLvl9 subtitles;
    private QTESequencer sequencer;

    protected override void Start()
    {
        base.Start();

        subtitles = new SubtitlesLvl9();
        sequencer = FindObjectOfType<QTESequencer>();

        StartCoroutine(hv.OpenFon());
        StartCoroutine(hv.ShowDialog(-1, subtitles.sub1, 0.055f));
    }

    public override void EventAdd(int id)
    {
        switch (id)
        {
            case 1:
                StartCoroutine(DelayedHealing(0, 2.6f));
                break;
            case 2:
                sequencer.ToFailScene();
                break;
            // Event 3 closes the current cutscene and moves the sequencer on, then cuts the blood
            // rate by 6. For example, 15 becomes 9, then 3, then -3, which is clamped to 0 and
            // hides the emitter's parent.
            case 3:
                sequencer.BreakCurCutScene();
                sequencer.UpgradeSequencePostion();
                sequencer.ToNextScene();

                // The emission module writes through to the particle system, so assigning
                // rateOverTime on this local copy changes the live effect.
                var emissionBlood = bloodFlow.emission;

                emissionBlood.rateOverTime = 
                    emissionBlood.rateOverTime.constant - 6f;

                if (emissionBlood.rateOverTime.constant <= 0f)
                {
                    emissionBlood.rateOverTime = 0f;
                    bloodFlow.transform.parent.gameObject.SetActive(false);
                }
                break;
            case 4:
                StartCoroutine(DelayedHealing(1, 2.6f));
                StartCoroutine(hv.ShowDialog(-1, subtitles.sub3, 0.055f));
                break;
            case 5:
                StartCoroutine(DelayedHealing(2, 2.2f));
                StartCoroutine(hv.ShowDialog(-1, subtitles.sub2, 0.055f));
                break;
            case 6:
                StartCoroutine(DelayedHealing(3, 2.2f));
                break;
            case 7:
                hv.ToMusicTrack(1);
                StartCoroutine(hv.ShowDialog(-1, subtitles.subTaylorDeath, 0.06f));
                break;
            case 8:
                StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioDeath, 0.06f));
                break;
            case 9:
                hv.GetFon().color = new Color(183f / 255f, 107f / 255f, 21f / 255f, 0f);
                StartCoroutine(hv.HideFon(10, false));
                break;
            case 10:
                // Fades the background to black over 0.5 seconds, ignoring timescale. The scene
                // loads after 0.7 seconds, so the fade ends first.
                hv.GetFon().CrossFadeColor(Color.black, 0.5f, true, false);
                StartCoroutine(DelayedLoadNextScene());
                break;
            case 11:
                stones[1].StartDestruction();
                break;
            case 12:
                stones[2].StartDestruction();
                break;
            case 13:
                stones[0].StartDestruction();
                break;
            case 14:
                stones[3].StartDestruction();
                break;
            // Event 15 swaps the soldiers timeline for the explosion timeline, advances the
            // sequencer like event 3, and cuts the blood rate by 9.
            case 15:
                soldiers.Stop();
                boom.Play();

                sequencer.BreakCurCutScene();
                sequencer.UpgradeSequencePostion();
                sequencer.ToNextScene();

                var emissionBlood2 = bloodFlow.emission;

                emissionBlood2.rateOverTime =
                    emissionBlood2.rateOverTime.constant - 9f;
                break;
            case 16:
                hv.GetAudioSourceForOneShot().PlayOneShot(death);

                StartCoroutine(hv.HideFon(17, false));
                break;
            case 17:
                // Reloads the active scene by name, restarting it.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
        }
    }

    public override void LoadNextLevel()
    {
        CoreManager.LoadLevel(9, 2);
    }

    /// <summary>
    /// Waits for the given delay, then starts the chosen healing action.
    /// </summary>
    private IEnumerator DelayedHealing(int healingNumber, float delay)
    {
        yield return new WaitForSeconds(delay);

        healings[healingNumber].StartAction();
    }

    private IEnumerator DelayedLoadNextScene()
    {
        yield return new WaitForSeconds(0.7f);
        CoreManager.LoadLevel(9, 2);
    }
}
