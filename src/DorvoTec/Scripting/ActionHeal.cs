/*
 * Runs a staged healing minigame at a trigger zone. While the hero stands in the zone and the
 * action is active, the component is enabled and listens to InputManager.onUse. A use press turns
 * the hero to face up, starts the heal animation and starts the PulseMonitor with the current
 * level's difficulty and its win and loss thresholds. Update watches the monitor's scores:
 * reaching the loss threshold raises event_lost and ends the attempt, while reaching the win
 * threshold advances to the next level or, after the last one, raises event_end and deactivates
 * the action. isPulling bypasses the hero's turn, the busy checks and the movement, audio and icon
 * cleanup.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DorvoTec.Scripting
{
    public class ActionHeal : MonoBehaviour
    {
        public bool active;
        private AutoMovement autoMovement;
        private bool on_action = false;

        public int event_before_1 = 3;
        public int event_before_2 = 8;
        public int event_before_3 = 9;
        public int event_end = 10;
        public int event_lost = 5;

        private IconAction icon_anim;

        public PulseMonitor pulsemonitor;

        private int score_win = 0;
        private int score_lost = 0;
        public int[] score_win_lvl;
        public int[] score_lost_lvl;
        public int[] speed_lvl;
        public int[] hard_level;

        private ManagerLvlBase manager;
        private int level = 0;
        private int save_hand;
        /// <summary>
        /// Chooses which hero animation ActionOn starts: heal and sit_heal call Heal with false and
        /// true respectively, and cutscene starts none.
        /// </summary>
        public enum HealingAnimType
        {
            heal,
            sit_heal,
            cutscene
        }
        public HealingAnimType animationType;

        int hard_level_pulsometr;

        EquipmentProvider equipmentProvider;

        public bool isPulling;

        private void Start()
        {
            manager = Camera.main.GetComponent<ManagerLvlBase>();
            icon_anim = GetComponentInChildren<IconAction>();

            
            hard_level_pulsometr = hard_level[0];
            SetLevelPuls(0);
            this.enabled = false;
        }

        /// <summary>
        /// Input is subscribed only while the component is enabled, so every assignment to enabled
        /// also switches whether use presses are heard.
        /// </summary>
        private void OnEnable()
        {
            InputManager.onUse += OnUse;
        }

        private void OnDisable()
        {
            InputManager.onUse -= OnUse;
        }

        //return this script is allow to work
        public void SetActive(bool work)
        {
            active = work;
            // enabled follows work only while the hero is inside the zone; outside it, only the
            // flag changes.
            if (on_action) enabled = work;
            if (enabled) icon_anim.OnAnimation();
        }

        private void Update()
        {
            // Loss is tested first, so a frame in which both thresholds are met counts as a loss.
            if (pulsemonitor.GetNoScore() >= score_lost)
            {
                manager.EventAdd(event_lost);
                ActionOff();
            }
            else if (pulsemonitor.GetYesScore() >= score_win)
            {
                pulsemonitor.OffPulsemonitor();
                {
                    // With three hard_level entries, winning level 0 loads level 1 and winning
                    // level 1 loads level 2; winning level 2 makes level + 1 equal 3, so the end
                    // event fires here. Case 2 below is reached only with four or more entries.
                    if (level + 1 == hard_level.Length)
                    {
                        manager.EventAdd(event_end);
                        // Clearing active before ActionOff means no icon is shown and
                        // DelayedEnabled never re-enables the component.
                        active = false;
                        ActionOff();
                        return;
                    }
                    switch (level)
                    {
                        case 0:
                            hard_level_pulsometr = hard_level[1];
                            SetLevelPuls(1);
                            manager.EventAdd(event_before_2);
                            if (animationType == HealingAnimType.sit_heal && autoMovement != null) autoMovement.Heal(true);
                            break;
                        case 1:
                            hard_level_pulsometr = hard_level[2];
                            SetLevelPuls(2);
                            manager.EventAdd(event_before_3);
                            if (animationType == HealingAnimType.sit_heal && autoMovement != null) autoMovement.Heal(true);
                            break;
                        case 2:
                            manager.EventAdd(event_end);
                            active = false;
                            ActionOff();
                            break;
                    }

                    level++;
                }
            }
        }

        private void OnUse()
        {
            // Requires the hero in the zone and the action active; ActionOn sets enabled false
            // while it waits for the turn, so presses during the turn are ignored.
            if (on_action && active && (enabled == true))
            {
                if (!isPulling)
                {
                    // Presses made while the hero is busy or turning are dropped rather than
                    // queued.
                    if (!autoMovement.IsInAction() && !autoMovement.IsTurning())
                    {
                        StartCoroutine(ActionOn());
                    }
                }
                else
                {
                    // In pulling mode OnTriggerEnter never caches autoMovement, so it may be null
                    // on this path; ActionOn null-checks it before every use reached here.
                    StartCoroutine(ActionOn());
                }
            }
        }

        public void StartAction()
        {
            StartCoroutine(ActionOn());

        }

        void ActionOff()
        {
            if (!isPulling)
            {
                autoMovement.SetAutoMovement(false);

                // Stops every AudioSource on this object, including the heal sound that ActionOn
                // starts.
                AudioSource[] audios = GetComponents<AudioSource>();
                foreach (AudioSource audio in audios) audio.Stop();

                if (active) icon_anim.OnAnimation();
                autoMovement.StopAnyAction();
            }
            enabled = false;
            pulsemonitor.OffPulsemonitor();
            if (equipmentProvider != null) equipmentProvider.ShowWeapon();
            // The component comes back after 1.2 s only if active is still true, which gives a
            // short pause after a loss before use presses are heard again.
            StartCoroutine(DelayedEnabled());
        }

        IEnumerator DelayedEnabled()
        {
            yield return new WaitForSeconds(1.2f);
            if (active) this.enabled = true;
        }

        IEnumerator ActionOn()
        {
            if (autoMovement != null)
            {
                autoMovement.SetAutoMovement(true);
                autoMovement.StopMovementImidiately();
            }
            yield return new WaitForEndOfFrame();
            // повернуться к компу
            float startTurnTime = Time.time;
            if (!isPulling)
            {
                autoMovement.SetAutoMovement(true);
                icon_anim.OffAnimation(true);
                autoMovement.TurnUpAI();
                enabled = false; // отключаем скрипт на время 
                // The turn is re-issued every 2 s until IsTurnedUp reports true; there is no
                // overall limit, so the coroutine keeps waiting for as long as it does not.
                while (!autoMovement.IsTurnedUp())
                {
                    if ((startTurnTime + 2f < Time.time) && !autoMovement.IsTurnedUp())
                    {
                        startTurnTime = Time.time;
                        autoMovement.TurnUpAI();
                    }
                    yield return null;
                }
            }
            switch (animationType)
            {
                case HealingAnimType.heal:
                    if (autoMovement != null) autoMovement.Heal(false);
                    break;
                case HealingAnimType.sit_heal:
                    if (autoMovement != null) autoMovement.Heal(true);
                    break;
                case HealingAnimType.cutscene:

                    break;
            }
            GetComponent<AudioSource>().Play();
            if (equipmentProvider!=null) equipmentProvider.HideWeapon();
            // On the first level, a non-zero event_before_1 is raised in place of starting the
            // monitor, and the pulse then starts only when OnPulsometr is called.
            if (level == 0 && event_before_1 != 0) manager.EventAdd(event_before_1);
            else OnPulsometr();
        }

        public void OnPulsometr()
        {
            pulsemonitor.OnPulsemonitor(hard_level_pulsometr, score_win, score_lost);
            enabled = true;
        }

        /// <summary>
        /// Each per-level array is indexed by lvl, so each needs an entry for every level that is
        /// reached (indices 0 to 2 here).
        /// </summary>
        private void SetLevelPuls(int lvl)
        {
            score_win = score_win_lvl[lvl];
            score_lost = score_lost_lvl[lvl];
            pulsemonitor.SetSpeed(speed_lvl[lvl]);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag.Equals("Player") || other.gameObject.tag.Equals("Hero"))
            {
                on_action = true;
                if (active) enabled = true;
                if (enabled) icon_anim.OnAnimation();

                if (!isPulling) autoMovement = other.gameObject.GetComponent<AutoMovement>();
                // EquipmentProvider is cached in both modes; ActionOn hides its weapon and
                // ActionOff shows it again when one is present.
                equipmentProvider = other.gameObject.GetComponent<EquipmentProvider>();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag.Equals("Player") || other.gameObject.tag.Equals("Hero"))
            {
                on_action = false;
                // Leaving the zone disables the component, which unsubscribes it from use presses
                // and stops Update's score checks.
                enabled = false;
                icon_anim.OffAnimation(false);
            }
        }


    }
}
