using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Level9Tests : LevelTest
    {
        ManagerLvl9Scene1 level;
        ActionHeal[] healings;
        GameObject[] stones;
        ParticleSystem blood;
        PlayableDirector[] cuts;
        int builds;

        // Level 9, scene 1 as its scene loads: the common level objects, the manager on the main camera, the sequencer,
        // the healings with their pulse monitors, the stones, the blood flow, and the fire.
        void BuildScene1()
        {
            builds++;
            Ui("Panel254").AddComponent<Image>();
            Spawn<show_subtitles>("subtitles65", s =>
            {
                Set(s, "text_line1", Ui("line1", s.transform).AddComponent<Text>());
                Set(s, "text_line2", Ui("line2", s.transform).AddComponent<Text>());
            });
            Spawn<FireTimerLvl9>("Fire", f => { f.gameObject.AddComponent<MeshRenderer>(); Set(f, "time", 1f); });
            healings = Enumerable.Range(0, 4).Select(i => Spawn<ActionHeal>("Heal" + i, h =>
            {
                h.gameObject.AddComponent<AudioSource>();
                h.pulsemonitor = Spawn<PulseMonitor>("Pulse" + i);
                h.isPulling = true;
                h.animationType = ActionHeal.HealingAnimType.cutscene;
                h.event_before_1 = 0;
                h.event_end = 3;
                h.event_lost = 2;
                h.hard_level = new[] { 0 };
                h.score_win_lvl = new[] { 1 };
                h.score_lost_lvl = new[] { 3 };
                h.speed_lvl = new[] { 60 };
            })).ToArray();
            stones = Enumerable.Range(0, 4).Select(i =>
            {
                var dust = new GameObject("Dust" + i);
                dust.SetActive(false);
                return Spawn<StoneDestruction>("Stone" + i, s =>
                {
                    s.gameObject.AddComponent<AudioSource>();
                    for (int p = 0; p < 6; p++) { var part = new GameObject("Part" + p); part.transform.SetParent(s.transform); part.AddComponent<Rigidbody>(); }
                    Set(s, "speedOfDestruction", 10f);
                    Set(s, "particles", dust);
                    Set(s, "audios", new[] { AudioClip.Create("rock", 1) });
                }).gameObject;
            }).ToArray();
            var bleeding = new GameObject("Bleeding");
            blood = new GameObject("Blood").AddComponent<ParticleSystem>();
            blood.transform.SetParent(bleeding.transform);
            cuts = new[] { 30.0, 30.0, 30.0 }.Select((d, i) => { var c = new GameObject("Cut" + i).AddComponent<PlayableDirector>(); c.duration = d; return c; }).ToArray();
            Spawn<QTESequencer>("Sequencer", s =>
            {
                Set(s, "sequence", cuts.Select(c => new QTESequencer.SequenceElement { cutscene = c, objectsAndAnimationsForFail = new QTESequencer.AnimatorAndCommand[0] }).ToArray());
                Set(s, "eventIdOnFail", 16);
            });
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.SetActive(false);
            cam.AddComponent<Camera>();
            level = cam.AddComponent<ManagerLvl9Scene1>();
            Set(level, "lvlNumber", 9);
            Set(level, "healings", healings);
            Set(level, "stones", stones.Select(s => s.GetComponent<StoneDestruction>()).ToArray());
            Set(level, "soldiers", new GameObject("Soldiers").AddComponent<PlayableDirector>());
            Set(level, "boom", new GameObject("Boom").AddComponent<PlayableDirector>());
            Set(level, "bloodFlow", blood);
            Set(level, "death", AudioClip.Create("death", 1));
            cam.SetActive(true);
        }

        void LoadScene1()
        {
            Engine.SceneBuilders["Lvl9Scene1"] = BuildScene1;
            SceneManager.LoadScene("Lvl9Scene1");
            Engine.Step(0.02f);
        }

        string Line { get { return GameObject.Find("line1").GetComponent<Text>().text; } }

        // The player presses use in the middle of the pulse's beat.
        void HealOnTheBeat() { Run(0.44f); Tap(KeyCode.E); Run(0.1f); }

        [Fact]
        public void Scene1_HealingsRockFallAndBloodFlowThenTheFireLoadsScene2()
        {
            Spawn<InputManager>("GlobalSingltones");
            LoadScene1();
            Run(1f);
            Assert.Equal("Subtitles/Lvl9/m009", Line);
            Assert.Equal(PlayState.Playing, cuts[0].state);
            Assert.Equal(9, CoreManager.profile.lastLevel);

            level.EventAdd(1); // the first cutscene's signal
            Run(2.7f);
            Assert.True(healings[0].pulsemonitor.gameObject.activeSelf);
            HealOnTheBeat();
            Assert.False(healings[0].pulsemonitor.gameObject.activeSelf);
            Assert.Equal(PlayState.Playing, cuts[1].state);
            Assert.Equal(4f, blood.emission.rateOverTime.constant);

            level.EventAdd(11);
            Run(1.3f);
            Assert.True(stones[1].GetComponentsInChildren<Rigidbody>().All(r => !r.isKinematic));
            Run(3f);
            Assert.Empty(stones[1].GetComponentsInChildren<Rigidbody>());

            level.EventAdd(5);
            Run(0.5f);
            Assert.Equal("Subtitles/Lvl9/m012", Line);
            Run(1.8f);
            HealOnTheBeat();
            Assert.Equal(PlayState.Playing, cuts[2].state);
            Assert.False(blood.transform.parent.gameObject.activeSelf);

            level.EventAdd(9);
            Run(4f);
            Assert.Equal("Lvl9Scene2", SceneName);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Scene1_AFailedHealingPlaysTheFailCutsceneAndDeathRestartsTheScene()
        {
            Spawn<InputManager>("GlobalSingltones");
            LoadScene1();
            Run(1f);
            healings[0].StartAction();
            Run(4f);
            Assert.False(healings[0].pulsemonitor.gameObject.activeSelf);
            Assert.Equal(PlayState.Paused, cuts[0].state);
            Assert.Equal(1, builds);
            Run(10f);
            Assert.Equal(2, builds);
            Assert.Equal("Lvl9Scene1", SceneName);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
