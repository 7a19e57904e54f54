/*
 * Exercises the timed quick-time controller, the rapid-press QTEFastClick and the QTESequencer
 * that chains cutscenes with QTEs. Qte builds a controller whose onFail, onSuccess and onDone
 * listeners append to the shared results list, so each test asserts outcomes in the order they
 * fired. Shown maps the sprite currently on the renderer back to one of the two keys, which lets a
 * test press the right key or deliberately the other one. ProbeLevel collects the event ids raised
 * on the level, so the fast-click and sequencer tests can assert their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class QTETests : LevelTest
{
    /// <summary>
    /// Level manager whose EventAdd only appends each id in call order; LoadNextLevel is overridden
    /// empty, so finishing a QTE never leaves the scene.
    /// </summary>
    class ProbeLevel : ManagerLvlBase
    {
        public readonly List<int> events = new List<int>();
        public override void EventAdd(int id) { events.Add(id); }
        public override void LoadNextLevel() { }
    }

    readonly List<string> results = new List<string>();
    /// <summary>
    /// Kept in a field so the first test can count how many times this exact clip was played as a
    /// one-shot.
    /// </summary>
    readonly AudioClip failClip = AudioClip.Create("fail", 1f);
    readonly QTEController.QTEKeyInfo[] keys;

    public QTETests()
    {
        // The first test later finds an AudioSource by type and counts the fail clip among its
        // one-shots.
        new GameObject("Sound").AddComponent<AudioSource>();
        // Two keys, Z and X, each given separate sprite instances per device, so a displayed
        // sprite identifies exactly one key.
        keys = new[] { KeyCode.Z, KeyCode.X }.Select(k => new QTEController.QTEKeyInfo { key = k, spritePC = Blank(), spriteX1 = Blank(), spritePS4 = Blank() }).ToArray();
    }

    /// <summary>
    /// Activator with nonPublic true allows a non-public parameterless constructor to build the
    /// sprite.
    /// </summary>
    static Sprite Blank() { return (Sprite)Activator.CreateInstance(typeof(Sprite), true); }

    /// <summary>
    /// Every controller gets 1 s per key and a 0.5 s delay; failsCount and ignoreWrong vary per
    /// test, and playOnEnable false leaves starting to StartQTE.
    /// </summary>
    QTEController Qte(int count, int failsCount, bool ignoreWrong = false, bool playOnEnable = true)
    {
        var settings = new QTEController.QTESettings { count = count, timeForKey = 1f, delay = 0.5f, failsCount = failsCount, playOnEnable = playOnEnable,
            onFail = new UnityEvent(), onSuccess = new UnityEvent(), onDone = new UnityEvent() };
        settings.onFail.AddListener(() => results.Add("fail"));
        settings.onSuccess.AddListener(() => results.Add("success"));
        settings.onDone.AddListener(() => results.Add("done"));
        return Spawn<QTEController>("QTE", q =>
        {
            Set(q, "currentButtonRenderer", q.gameObject.AddComponent<SpriteRenderer>());
            Set(q, "animator", q.gameObject.AddComponent<Animator>());
            Set(q, "keys", keys);
            Set(q, "qteSettings", settings);
            Set(q, "ignoreWrongButton", ignoreWrong);
            Set(q, "fail", failClip);
        });
    }

    QTEController.QTEKeyInfo Shown(QTEController qte, bool pad = false)
    {
        var sprite = qte.GetComponent<SpriteRenderer>().sprite;
        // Compares with spritePC, or spriteX1 when pad is true; Single throws when no key or both
        // keys match, so a missing or unexpected sprite fails the test here.
        return keys.Single(k => (pad ? k.spriteX1 : k.spritePC) == sprite);
    }

    /// <summary>
    /// Press, one 0.02 s step, release, another step: the controller sees the key down on one frame
    /// and up on the next, and 0.04 s of game time passes.
    /// </summary>
    static void Hold(KeyCode key) { Input.Press(key); Engine.Step(0.02f); Input.Release(key); Engine.Step(0.02f); }

    [Fact]
    public void TimedQte_ShowsTheKeyAndSucceedsOnItFailsOnAWrongKeyOrTimeout()
    {
        var qte = Qte(2, 0);
        Run(0.1f);
        Hold(Shown(qte).key);
        Assert.Equal(new[] { "success" }, results);
        Run(1.7f);
        Hold(Shown(qte).key);
        // The second of the two keys completes the count, so onDone follows the second success.
        Assert.Equal(new[] { "success", "success", "done" }, results);
        Assert.True(qte.GetComponent<Animator>().IsTriggerSet("Success"));

        results.Clear();
        // Restarts the same controller; results were cleared so only outcomes of the new run are
        // checked.
        qte.StartQTE();
        Run(0.1f);
        Hold(keys.First(k => k != Shown(qte)).key);
        Assert.Equal(new[] { "fail" }, results);

        results.Clear();
        qte.StartQTE();
        // No outcome 1.1 s after the restart but a fail by 1.2 s, pinning the timeout between the
        // two.
        Run(1.1f);
        Assert.Empty(results);
        Run(0.1f);
        Assert.Equal(new[] { "fail" }, results);
        // Two fail plays: one for the wrong key and one for the timeout.
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<AudioSource>().oneShots.Count(c => c == failClip));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimedQte_IgnoresWrongKeysWhenSetAndAllowsItsFailsCount()
    {
        // With ignoreWrong the wrong key yields nothing, and with failsCount 1 the first timeout
        // (by 1.3 s) raises no fail; only after the 0.5 s delay and another 1.2 s does the second
        // timeout fail.
        var qte = Qte(1, 1, ignoreWrong: true);
        Run(0.1f);
        Hold(keys.First(k => k != Shown(qte)).key);
        Assert.Empty(results);
        Run(1.2f);
        Assert.Empty(results);
        Run(0.5f);
        Run(1.2f);
        Assert.Equal(new[] { "fail" }, results);
    }

    [Fact]
    public void TimedQte_OnAGamepadShowsThePadSpriteAndTakesThePadButton()
    {
        Spawn<InputManager>("GlobalSingltones");
        var qte = Qte(1, 0, playOnEnable: false);
        // A pad button pressed before StartQTE makes the controller show the pad sprites, as Shown
        // with pad true then finds.
        Hold(KeyCode.Joystick1Button0);
        qte.StartQTE();
        Run(0.1f);
        var key = Shown(qte, pad: true);
        // In this test Z is answered with Joystick1Button2 and X with Joystick1Button3.
        Hold(key.key == KeyCode.Z ? KeyCode.Joystick1Button2 : KeyCode.Joystick1Button3);
        Assert.Equal(new[] { "success", "done" }, results);
    }

    [Fact]
    public void FastClick_SucceedsWhenKeptUpLongEnoughAndFailsWhenEmpty()
    {
        var level = Spawn<ProbeLevel>("Manager");
        var bar = Ui("Bar").AddComponent<Image>();
        var mash = Spawn<QTEFastClick>("Mash", q =>
        {
            q.gameObject.AddComponent<Animator>();
            // The bar starts half full; the assertions compare against this 0.5.
            bar.fillAmount = 0.5f;
            Set(q, "progressBar", bar);
            Set(q, "button", Ui("Button").AddComponent<Image>());
            Set(q, "time", 2f);
            Set(q, "speed", 0.4f);
            Set(q, "clickPower", 0.1f);
            Set(q, "eventOnSuccess", 1);
            Set(q, "eventOnFail", 2);
        });
        Run(0.1f);
        mash.StartQTE(keys[0]);
        // Each round lasts 0.2 s (0.04 s inside Hold plus 0.16 s), so twelve rounds span 2.4 s,
        // past the 2 s time.
        for (int i = 0; i < 12; i++) { Hold(KeyCode.Z); Run(0.16f); }
        Assert.Equal(new[] { 1 }, level.events);
        Assert.True(bar.fillAmount > 0.5f);

        mash.StartQTE(keys[0]);
        // Without any press for 3 s the fail id 2 is raised and the bar is emptied to 0.
        Run(3f);
        Assert.Equal(new[] { 1, 2 }, level.events);
        Assert.Equal(0f, bar.fillAmount);
        // Starting again on the empty bar raises nothing within 0.1 s.
        mash.StartQTE(keys[0]);
        Run(0.1f);
        Assert.Equal(new[] { 1, 2 }, level.events);
    }

    [Fact]
    public void Sequencer_PlaysCutscenesInOrderStartingTheirQtesAndGoesToTheFailScene()
    {
        var level = Spawn<ProbeLevel>("Manager");
        var qte = Qte(1, 0, playOnEnable: false);
        // Durations of 1, 2 and 5 s; the first one's 1 s is why event 11 appears between the 0.5 s
        // and 1.1 s checks.
        var cuts = new[] { 1.0, 2.0, 5.0 }.Select((d, i) => { var c = new GameObject("Cut" + i).AddComponent<PlayableDirector>(); c.duration = d; return c; }).ToArray();
        var falling = new GameObject("Joe").AddComponent<Animator>();
        var sequencer = Spawn<QTESequencer>("Sequencer", s =>
        {
            // Start events are 10, 11 and 12; only the second cutscene has the QTE, and all share
            // the one fail animator with the Fall trigger.
            Set(s, "sequence", cuts.Select((c, i) => new QTESequencer.SequenceElement { cutscene = c, startEventId = 10 + i, qteForCutscene = i == 1 ? qte : null,
                objectsAndAnimationsForFail = new[] { new QTESequencer.AnimatorAndCommand { animator = falling, trigger = "Fall" } } }).ToArray());
            Set(s, "eventIdOnFail", 99);
        });
        Run(0.5f);
        Assert.Equal(new[] { 10 }, level.events);
        Assert.Equal(PlayState.Playing, cuts[0].state);
        Run(0.6f);
        Assert.Equal(new[] { 10, 11 }, level.events);
        // The QTE of the second cutscene has been started, since its renderer now shows a key
        // sprite.
        Assert.True(qte.GetComponent<SpriteRenderer>().sprite != null);

        // Failing pauses the running second cutscene and sets Fall; 3.6 s later the fail event 99
        // is raised and the third cutscene is paused.
        sequencer.ToFailScene();
        Assert.Equal(PlayState.Paused, cuts[1].state);
        Assert.True(falling.IsTriggerSet("Fall"));
        Run(3.6f);
        Assert.Equal(new[] { 10, 11, 99 }, level.events);
        Assert.Equal(PlayState.Paused, cuts[2].state);
    }
}
