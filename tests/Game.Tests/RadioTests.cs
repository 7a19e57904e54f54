/*
 * Tests the radio minigame: two dials turned with WASD, a display with a three-segment battery, a
 * bulb that blinks by distance to a target, the tenth level built around the radio, and a quest
 * that tunes five targets in turn. BuildRadio puts the radio, its input, display and indicator on
 * one inactive UI object, points each part back at the radio and keeps the radio, bulb and battery
 * images in fields for the assertions. Tune steers the dials toward radio.target until
 * isInTargetRadius and fails the test if it never gets there. The class-level Hold keeps keys down
 * for a stretch of game time, unlike the single-frame Tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class RadioTests : LevelTest
{
    Radio.Radio radio;
    Image bulb;
    Image[] battery;

    // The radio's screen as the scene holds it: dials, display, indicator bulb, input; inactive until shown.
    Radio.Radio BuildRadio(float batterySpeed, ManagerLvl10Scene1 manager = null)
    {
        var go = Ui("Radio");
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        go.AddComponent<CanvasGroup>().alpha = 0f;
        radio = go.AddComponent<Radio.Radio>();
        var input = go.AddComponent<Radio.RadioInput>();
        var display = go.AddComponent<Radio.Display>();
        var indicator = go.AddComponent<Radio.TargetIndicator>();
        bulb = Ui("Bulb", go.transform).AddComponent<Image>();
        // Three segments; the battery test shows index 2 going out first and index 0 last.
        battery = Enumerable.Range(0, 3).Select(i => Ui("Battery" + i, go.transform).AddComponent<Image>()).ToArray();
        Set(radio, "batterySpeed", batterySpeed);
        Set(radio, "radioInput", input);
        Set(radio, "radioDisplay", display);
        Set(radio, "radioIndicator", indicator);
        Set(radio, "manager", manager);
        // Four noise clips of one second each.
        Set(radio, "noises", Enumerable.Range(0, 4).Select(i => AudioClip.Create("noise" + i, 1)).ToArray());
        // Input, display and indicator each get m_Radio set to this same radio.
        Set(input, "m_Radio", radio);
        Set(display, "m_Radio", radio);
        Set(display, "m_Rect", go.GetComponent<RectTransform>());
        Set(display, "m_HorizontalLine", Ui("H", go.transform).GetComponent<RectTransform>());
        Set(display, "m_VerticalLine", Ui("V", go.transform).GetComponent<RectTransform>());
        Set(display, "signalOk", Ui("Ok", go.transform).AddComponent<Image>());
        Set(display, "signalNo", Ui("No", go.transform).AddComponent<Image>());
        Set(display, "battery", battery);
        Set(indicator, "m_Radio", radio);
        // Indicator tuning: a maximum blink distance of 0.5, a pause range of 0.2 to 1.2 s and a
        // 0.2 s blink, from which the indicator test works out its expected interval.
        Set(indicator, "m_BlinkMaxDistance", 0.5f);
        Set(indicator, "m_BlinkDelayRange", new Vector2(0.2f, 1.2f));
        Set(indicator, "m_BlinkTime", 0.2f);
        Set(indicator, "m_Bulb", bulb);
        return radio;
    }

    // The player turns the dials with WASD until the target comes within the radius.
    void Tune()
    {
        // At most 200 steps of 0.02 s, that is 4 s of game time; the loop stops as soon as the
        // target radius is reached.
        for (int i = 0; i < 200 && !radio.isInTargetRadius; i++)
        {
            Vector2 d = radio.target - radio.position;
            var keys = new List<KeyCode>();
            // Each axis is pressed only while off by more than 0.01, D or A for x and W or S for
            // y; both axes can move in the same step.
            if (Math.Abs(d.x) > 0.01f) keys.Add(d.x > 0 ? KeyCode.D : KeyCode.A);
            if (Math.Abs(d.y) > 0.01f) keys.Add(d.y > 0 ? KeyCode.W : KeyCode.S);
            keys.ForEach(Input.Press);
            Engine.Step(0.02f);
            keys.ForEach(Input.Release);
        }
        // Catches a dial that never reached the radius within the 200 steps.
        Assert.True(radio.isInTargetRadius);
    }

    [Fact]
    public void Level10_ReloadTogglesTheRadioAndTheThreeSignalsLeadThroughTheCarsToLevel11()
    {
        Spawn<InputManager>("GlobalSingltones");
        var music = Spawn<MusicController>("Music", m =>
        {
            Set(m, "musicTracks", new[] { AudioClip.Create("t0", 60), AudioClip.Create("t1", 60) });
            Set(m, "firstTrack", m.gameObject.AddComponent<AudioSource>());
            Set(m, "secondTrack", m.gameObject.AddComponent<AudioSource>());
        });
        // Built inactive and switched on after all components are added, so they all wake with
        // their fields set.
        var hero = new GameObject("Joe") { tag = "Player" };
        hero.SetActive(false);
        hero.AddComponent<Animator>();
        Set(hero.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
        hero.AddComponent<MovementController>();
        var joe = hero.AddComponent<AutoMovement>();
        hero.SetActive(true);
        var cam = Camera.main.gameObject;
        Set(cam.AddComponent<CameraMove>(), "target", hero.transform);
        var car = new GameObject("TalibCar").AddComponent<Animator>();
        var helper = car.gameObject.AddComponent<AnimatorHelperLvl10Car>();
        GameObject Obj(string name, bool active = false) { var o = new GameObject(name); o.SetActive(active); return o; }
        // Five inactive EventTriggers; after the three signals the first three are expected
        // active.
        var triggers = new[] { "Mates", "Cars", "Cutscene", "SecondRadio", "ThirdRadio" }.Select(n => Obj(n).AddComponent<EventTrigger>()).ToArray();
        var secondCamera = Obj("SecondCamera");
        var manager = new GameObject("Manager");
        manager.SetActive(false);
        var level = manager.AddComponent<ManagerLvl10Scene1>();
        foreach (var t in triggers) t.manager = manager;
        BuildRadio(1f, level);
        // Reaching the target radius raises event 2 on the level.
        radio.onEnterTargetRadius.AddListener(() => level.EventAdd(2));
        Set(level, "lvlNumber", 10);
        Set(level, "autoMovement", joe);
        Set(level, "radioHand", Obj("RadioHand"));
        Set(level, "radioBody", Obj("RadioBody", true));
        Set(level, "radio", radio.gameObject);
        // Four dial targets for the level.
        Set(level, "targets", new[] { new Vector2(0.8f, 0.7f), new Vector2(0.2f, 0.3f), new Vector2(0.6f, 0.1f), new Vector2(0.5f, 0.5f) });
        Set(level, "signalTargets", new[] { Vector3.zero, Vector3.zero, Vector3.zero });
        Set(level, "matesTrigger", triggers[0]);
        Set(level, "carsTrigger", triggers[1]);
        Set(level, "cutsceneTrigger", triggers[2]);
        Set(level, "secondRadioTrigger", triggers[3]);
        Set(level, "thirdRadioTrigger", triggers[4]);
        Set(level, "cameraAnimator", cam.AddComponent<Animator>());
        Set(level, "cutsceneAnimator", cam.AddComponent<Animation>());
        Set(level, "finalSceneObjects", new[] { Obj("Final") });
        var minigun = Obj("Minigun");
        Set(level, "minigunAnimator", minigun.AddComponent<Animator>());
        var muzzle = minigun.AddComponent<MinigunFireLvl10>();
        muzzle.fire = Obj("MinigunFire");
        muzzle.fire.SetActive(false);
        Set(level, "bulletsLeft", Obj("BulletsL").AddComponent<ParticleSystem>());
        Set(level, "bulletsRight", Obj("BulletsR").AddComponent<ParticleSystem>());
        Set(level, "talibCar", car);
        Set(level, "talibs", new[] { Obj("Talib").AddComponent<Animator>() });
        Set(level, "secondCamera", secondCamera);
        Set(level, "hintController", Spawn<HintController>("Hint", h => Set(h, "image", Ui("HintImage").AddComponent<Image>())));
        // Activated last, after every field is set.
        manager.SetActive(true);
        // Six seconds in, the first subtitle key is shown.
        Run(6f);
        Assert.Equal("Subtitles/Lvl10/m001", Subtitle);

        for (int point = 0; point < 3; point++)
        {
            // Cleared each round so the later RadioOff check sees only this round's trigger.
            hero.GetComponent<Animator>().ResetTrigger("RadioOff");
            Tap(KeyCode.R);
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("RadioOn"));
            // The level then shows the radio within 1 s; tuning and 7 s more make it set RadioOff,
            // and the second EventAdd(1) hides the radio again.
            level.EventAdd(1); // the radio-on animation's event
            Run(1f);
            Assert.True(radio.gameObject.activeSelf);
            Assert.True(radio.IsEnabled());
            Tune();
            Run(7f);
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("RadioOff"));
            level.EventAdd(1); // the radio-off animation's event
            Run(3f);
            Assert.False(radio.gameObject.activeSelf);
        }
        Assert.All(triggers.Take(3), t => Assert.True(t.gameObject.activeSelf));
        // After the third signal, R no longer sets RadioOn.
        hero.GetComponent<Animator>().ResetTrigger("RadioOn");
        Tap(KeyCode.R);
        Assert.False(hero.GetComponent<Animator>().IsTriggerSet("RadioOn"));

        // Events 9 and 14, then 11 four times one second apart, are raised directly on the level.
        level.EventAdd(9);
        level.EventAdd(14);
        Run(5f);
        helper.JoeRun();
        for (int shot = 0; shot < 4; shot++) { level.EventAdd(11); Run(1f); }
        // Shoot switches the muzzle's fire object on.
        muzzle.Shoot(); // the minigun animation's event
        Assert.True(muzzle.fire.activeSelf);
        Run(10f);
        // Ten seconds later the second camera has replaced the main one, and 36 s after that the
        // "Comics9" scene is loaded.
        Assert.True(secondCamera.activeSelf);
        Assert.False(cam.activeSelf);
        Run(36f);
        Assert.Equal("Comics9", SceneName);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Presses all keys, runs the given time, releases them, and steps once more so the release is
    /// seen.
    /// </summary>
    static void Hold(float seconds, params KeyCode[] keys)
    {
        foreach (var k in keys) Input.Press(k);
        Run(seconds);
        foreach (var k in keys) Input.Release(k);
        Engine.Step(0.02f);
    }

    [Fact]
    public void Dials_MoveWithWasdStopAtTheirEndsAndFreezeWithoutInput()
    {
        // Battery speed 0; the joystick is horizontal with a 30 degree maximum.
        BuildRadio(0f).gameObject.SetActive(true);
        var stick = Ui("Stick").GetComponent<RectTransform>();
        Spawn<Radio.Joystick>("Joystick", j => { Set(j, "m_Radio", radio); Set(j, "m_IsHorizontal", true); Set(j, "m_MaxAngle", 30f); Set(j, "m_Joystick", stick); });
        radio.EnableRadio(new Vector2(0.9f, 0.9f));
        // D raises horizontal and S lowers vertical; about 0.2 of movement in 0.2 s to 0.7 and 0.3
        // is consistent with both dials starting at 0.5.
        Hold(0.2f, KeyCode.D, KeyCode.S);
        Assert.Equal(0.7f, radio.horizontal, 1);
        // Horizontal 0 to 1 maps to -30 to 30 degrees: 0.7 × 60 - 30 = 12, which the local euler
        // angle reports as 360 - 12 = 348.
        Assert.Equal(360f - (radio.horizontal * 60f - 30f), stick.localEulerAngles.z, 1);
        Assert.Equal(0.3f, radio.vertical, 1);
        Hold(1f, KeyCode.D, KeyCode.S);
        // A further second would carry both dials past their ends; they stop at 1 and 0.
        Assert.Equal(new Vector2(1f, 0f), radio.position);
        radio.DisableRadio();
        Hold(0.5f, KeyCode.A);
        // Once disabled, A leaves horizontal at 1.
        Assert.Equal(1f, radio.horizontal);
    }

    [Fact]
    public void Indicator_BlinksSlowerFartherAwayFromTheMinimumPauseAndLightsInsideTheRadius()
    {
        BuildRadio(0f).gameObject.SetActive(true);
        radio.EnableRadio(new Vector2(0.75f, 0.5f));
        var lit = new List<float>();
        bool was = false;
        // 120 steps of 0.02 s, 2.4 s in all, recording the time at each rising edge of the bulb's
        // alpha.
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(0.02f);
            bool now = bulb.color.a > 0f;
            if (now && !was) lit.Add(Time.time);
            was = now;
        }
        // distance 0.25 of max 0.5 in range (0.2, 1.2): a pause of 0.7 s after each 0.2 s blink
        Assert.Equal(0.9f, lit[2] - lit[1], 1);

        // 0.02 from the dials, inside the radius: the bulb stays solid white.
        radio.SetTarget(new Vector2(0.5f, 0.52f));
        Run(0.5f);
        Assert.Equal(Color.white, bulb.color);
        // About 0.71 from the dials, farther than the 0.5 blink distance; within 1.5 s the bulb is
        // clear.
        radio.SetTarget(new Vector2(0f, 0f));
        Run(1.5f);
        Assert.Equal(Color.clear, bulb.color);
    }

    [Fact]
    public void Battery_DrainsEvenWhileOffAndRechargesByTheTimeOff()
    {
        // At speed 10 the top segment is still lit after 2 s and gone after 4 s, with the middle
        // one lit.
        BuildRadio(10f).gameObject.SetActive(true);
        radio.EnableRadio(new Vector2(0f, 0f));
        Run(2f);
        Assert.True(battery[2].gameObject.activeSelf);
        Run(2f);
        Assert.False(battery[2].gameObject.activeSelf);
        Assert.True(battery[1].gameObject.activeSelf);
        // Three seconds off; switching on again credits those 3 s once.
        radio.DisableRadio();
        Run(3f);
        radio.EnableRadio(new Vector2(0f, 0f)); // 60 - 30 + 3 s × 6.67 = 50
        radio.SetOutOfSignal(); // on: no second credit for the same 3 s off
        // Draining again, the middle segment is still lit 1.4 s later and gone by 1.8 s.
        Run(1.4f);
        Assert.True(battery[1].gameObject.activeSelf);
        Run(0.4f);
        Assert.False(battery[1].gameObject.activeSelf);
        // The last segment turns red and fades.
        Assert.Equal(Color.red, battery[0].color);
        Assert.Equal(0f, battery[0].canvasRenderer.GetAlpha()); // the last segment fading out
        // Drain stops; the radio is then off for 6 s before it is switched on again.
        Set(radio, "batterySpeed", 0f);
        radio.DisableRadio();
        Run(6f);
        radio.EnableRadio(new Vector2(0f, 0f)); // 32 + 6 s × 6.67 = 72
        Run(0.1f);
        Assert.All(battery.Take(2), b => Assert.Equal(1f, b.canvasRenderer.GetAlpha())); // the top one blinks
    }

    [Fact]
    public void RadioQuest_AtARadioPointUseStartsTuningFiveTargetsWithCommentsThenCompletes()
    {
        // Subtitles write into this Text, so the assertions read the shown line from it.
        var text = Ui("SubtitleText").AddComponent<Text>();
        Spawn<Subtitles>("Subtitles", s => Set(s, "m_Text", text));
        Spawn<InputManager>("GlobalSingltones");
        BuildRadio(0f);
        var icon = new GameObject("UseRadio");
        icon.SetActive(false);
        var quest = Spawn<EastRadio>("EastRadio", q =>
        {
            Set(q, "m_Radio", radio);
            Set(q, "m_InTriggerComment", "Here");
            Set(q, "m_HeroComments", new[] { "one", "two", "three", "four", "five" });
            Set(q, "m_UseRadioHelpIcon", icon);
        });
        // Reaching the radio point shows the use icon and the in-trigger comment.
        quest.OnRadioPoint();
        Assert.True(icon.activeSelf);
        Assert.Contains("Here", text.text);
        // E hides the icon and shows the radio.
        Tap(KeyCode.E);
        Assert.False(icon.activeSelf);
        Assert.True(radio.gameObject.activeSelf);

        // For each of the five targets: tune in, one step later the matching comment appears, and
        // 1.6 s passes before the next target.
        foreach (var comment in new[] { "one", "two", "three", "four", "five" })
        {
            Tune();
            Run(0.02f);
            Assert.Contains(comment, text.text);
            Run(1.6f);
        }
        // After the fifth comment the radio is hidden and the quest component disabled.
        Assert.False(radio.gameObject.activeSelf);
        Assert.False(quest.enabled);
        Assert.Empty(Engine.Exceptions);
    }
}
