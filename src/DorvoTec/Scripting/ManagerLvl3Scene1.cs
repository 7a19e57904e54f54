/*
 * Runs the first scene of level three as a chain of numbered events. Start seats the hero,
 * disables the WaitInputwsdaEvent component on this object and queues event 1; the opening dialog
 * names event 2, which stands the hero up and re-enables that component. Event 4 disables it
 * again, plays the door sound and starts the fade naming event 5, which loads level 3 scene 2.
 */
using UnityEngine;
using DorvoTec;

namespace DorvoTec.Scripting
{
    public class ManagerLvl3Scene1 : ManagerLvlBase
    {

        [SerializeField] private AutoMovement hero;
        [SerializeField] private AudioClip door;
        [SerializeField] private AudioSource audioSource;

        private subtitlesLvl3 sub;

        private WaitInputwsdaEvent wait;

        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 1:
                    StartCoroutine(hv.ShowDialog(2, sub.scene1_first, 3f, 0.4f));
                    break;
                case 2:
                    hero.StandUp();
                    this.wait.enabled = true;
                    break;
                case 3:
                    StartCoroutine(hv.ShowDialog(-1, sub.scene1_kyrator, 0f, 0.4f));
                    break;
                case 4:
                    this.wait.enabled = false;
                    StartCoroutine(hv.HideFon(5, true));
                    audioSource.PlayOneShot(door);
                    break;
                case 5:
                    Debug.Log("ManagerLvl3Scene1: scene finished.");
                    CoreManager.LoadLevel(3, 2, false);
                    break;
                case 6:
                    StartCoroutine(hv.ShowRandomDialog(-1, sub.scene1_wait));
                    break;
            }

        }

        public override void LoadNextLevel()
        {
            // Loads the next scene directly, skipping the fade and door sound of event 4.
            EventAdd(5);
        }

        protected override void Start()
        {
            hero.SitDown();
            lvlNumber = 3;
            sceneNumber = 1;
            base.Start();
            wait = GetComponent<WaitInputwsdaEvent>();
            wait.enabled = false;
            sub = new subtitlesLvl3();

            StartCoroutine(hv.OpenFon(-1));
            StartCoroutine(hv.WaitNextEvent(1, 0.7f));

        }
    }
}
