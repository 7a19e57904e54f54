/*
 * Drives level 9 and the prologue through scenes built in code. BuildScene1 and BuildScene2 are
 * registered in Engine.SceneBuilders under a scene name, so SceneManager.LoadScene builds them.
 * Every build passes through BuildCommon, so builds counts them and a restart shows as a second
 * build. Scene 1 tests step the manager with EventAdd and press E on the pulse's beat. Scene 2
 * tests walk Joe with W, shoot with the mouse and answer QTEs through PressShown. The fields are
 * overwritten by each build, so a test always reads the latest build's objects.
 */
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using Player;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class Level9Tests : LevelTest
{
    ManagerLvl9Scene1 level;
    ActionHeal[] healings;
    GameObject[] stones;
    ParticleSystem blood;
    PlayableDirector[] cuts;
    /// <summary>
    /// Raised once per BuildCommon call; a test sees 2 after the level restarts.
    /// </summary>
    int builds;
    ManagerLvl9Scene2 level2;
    Animator joe, talib;
    Image aim;
    Sprite[] aims;
    QTEController[] qtes;
    CameraMovementLvl9 camera9;

    // Level 9, scene 1 as its scene loads: the common level objects, the manager on the main camera, the sequencer,
    // the healings with their pulse monitors, the stones, the blood flow, and the fire.
    void BuildScene1()
    {
        BuildCommon();
        Spawn<FireTimerLvl9>("Fire", f => { f.gameObject.AddComponent<MeshRenderer>(); Set(f, "time", 1f); });
        // Four healings, each with its own PulseMonitor and one-element difficulty arrays: level
        // 0, speed 60, score 1 to win and 3 to lose.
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
        // Each stone holds six child Rigidbodies and an inactive dust object. The first scene test
        // expects stone 1's parts to turn non-kinematic and then be removed.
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
        // The blood particles sit under Bleeding, whose active state is checked after the second
        // healing.
        var bleeding = new GameObject("Bleeding");
        blood = new GameObject("Blood").AddComponent<ParticleSystem>();
        blood.transform.SetParent(bleeding.transform);
        // Three 30 s cutscenes go to the sequencer in order, with no fail animations and fail
        // event 16. Each healing's progress shows as the next cut playing.
        cuts = new[] { 30.0, 30.0, 30.0 }.Select((d, i) => { var c = new GameObject("Cut" + i).AddComponent<PlayableDirector>(); c.duration = d; return c; }).ToArray();
        Spawn<QTESequencer>("Sequencer", s =>
        {
            Set(s, "sequence", cuts.Select(c => new QTESequencer.SequenceElement { cutscene = c, objectsAndAnimationsForFail = new QTESequencer.AnimatorAndCommand[0] }).ToArray());
            Set(s, "eventIdOnFail", 16);
        });
        // The camera stays inactive until its fields are written, so ManagerLvl9Scene1's Awake
        // runs only at SetActive(true), with healings, stones and blood already in place.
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

    /// <summary>
    /// The builder must be registered before LoadScene; one 0.02 s step follows the load.
    /// </summary>
    void LoadScene1()
    {
        Engine.SceneBuilders["Lvl9Scene1"] = BuildScene1;
        SceneManager.LoadScene("Lvl9Scene1");
        Engine.Step(0.02f);
    }

    /// <summary>
    /// Reads line1, which BuildCommon creates under the subtitles object; the tests compare it with
    /// keys such as "Subtitles/Lvl9/m009".
    /// </summary>
    string Line { get { return GameObject.Find("line1").GetComponent<Text>().text; } }

    // The player presses use in the middle of the pulse's beat.
    void HealOnTheBeat() { Run(0.44f); Tap(KeyCode.E); Run(0.1f); }

    [Fact]
    public void Scene1_HealingsRockFallAndBloodFlowThenTheFireLoadsScene2()
    {
        // The input singleton is spawned outside the scene builders, so a restart does not build
        // it again.
        Spawn<InputManager>("GlobalSingltones");
        LoadScene1();
        Run(1f);
        Assert.Equal("Subtitles/Lvl9/m009", Line);
        Assert.Equal(PlayState.Playing, cuts[0].state);
        Assert.Equal(9, CoreManager.profile.lastLevel);

        level.EventAdd(1); // the first cutscene's signal
        // 2.7 s after event 1 the first pulse monitor is up. One press on the beat hides it,
        // starts cut 1 and sets the blood rate to 4 per second.
        Run(2.7f);
        Assert.True(healings[0].pulsemonitor.gameObject.activeSelf);
        HealOnTheBeat();
        Assert.False(healings[0].pulsemonitor.gameObject.activeSelf);
        Assert.Equal(PlayState.Playing, cuts[1].state);
        Assert.Equal(4f, blood.emission.rateOverTime.constant);

        // Event 11 frees stone 1's parts within 1.3 s, and 3 s more removes them all.
        level.EventAdd(11);
        Run(1.3f);
        Assert.True(stones[1].GetComponentsInChildren<Rigidbody>().All(r => !r.isKinematic));
        Run(3f);
        Assert.Empty(stones[1].GetComponentsInChildren<Rigidbody>());

        // Event 5 brings line m012. The next healing on the beat plays cut 2 and hides the
        // bleeding, and event 9 leads to Lvl9Scene2 within 4 s.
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
        // The first healing is started with no press. After 4 s the monitor is hidden and cut 0
        // paused with builds still 1. 10 s later a second build of Lvl9Scene1 shows the restart.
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

    void BuildCommon()
    {
        // Counted before any object is made, so every build counts, scene 1 or 2.
        builds++;
        Ui("Panel254").AddComponent<Image>();
        Spawn<show_subtitles>("subtitles65", s =>
        {
            Set(s, "text_line1", Ui("line1", s.transform).AddComponent<Text>());
            Set(s, "text_line2", Ui("line2", s.transform).AddComponent<Text>());
        });
    }

    /// <summary>
    /// Sprite has no public constructor. CreateInstance with nonPublic true gives a bare instance,
    /// a distinct one per call, so a QTE key can be found by sprite reference.
    /// </summary>
    static Sprite Blank() { return (Sprite)System.Activator.CreateInstance(typeof(Sprite), true); }

    /// <summary>
    /// Objects start inactive by default, so the components added here run Awake only when the
    /// object is activated.
    /// </summary>
    static GameObject Obj(string name, bool active = false, params System.Type[] components)
    {
        var o = new GameObject(name);
        o.SetActive(active);
        foreach (var c in components) o.AddComponent(c);
        return o;
    }

    // A timed QTE of the knife fight; the scene wires its end to the manager's next event.
    QTEController Qte(string name, int onDone, int onFail)
    {
        // One key with 1 s to press it. The listeners read level2 when they fire and pass onDone
        // or onFail to EventAdd.
        var settings = new QTEController.QTESettings { count = 1, timeForKey = 1f, onSuccess = new UnityEvent(), onDone = new UnityEvent(), onFail = new UnityEvent() };
        settings.onDone.AddListener(() => level2.EventAdd(onDone));
        settings.onFail.AddListener(() => level2.EventAdd(onFail));
        return Spawn<QTEController>(name, q =>
        {
            Set(q, "currentButtonRenderer", q.gameObject.AddComponent<SpriteRenderer>());
            Set(q, "animator", q.gameObject.AddComponent<Animator>());
            // Z and X each get their own blank sprite, the link PressShown follows from the sprite
            // shown back to the key.
            Set(q, "keys", new[] { KeyCode.Z, KeyCode.X }.Select(k => new QTEController.QTEKeyInfo { key = k, spritePC = Blank() }).ToArray());
            Set(q, "qteSettings", settings);
        });
    }

    // Level 9, scene 2 (or the prologue): Joe walking into the sandstorm, the talib, the pistol and its aim, the fight's QTEs and props.
    void BuildScene2(bool prologue)
    {
        BuildCommon();
        // Made inactive and tagged before CameraMovementLvl9 is added and the camera switched on.
        var cam = Obj("Main Camera", false, typeof(Camera));
        cam.tag = "MainCamera";
        camera9 = cam.AddComponent<CameraMovementLvl9>();
        cam.SetActive(true);
        Spawn<MusicController>("Music", m =>
        {
            Set(m, "musicTracks", new[] { AudioClip.Create("t0", 60), AudioClip.Create("t1", 60) });
            Set(m, "firstTrack", m.gameObject.AddComponent<AudioSource>());
            Set(m, "secondTrack", m.gameObject.AddComponent<AudioSource>());
        });
        joe = Spawn<OneDirectionMovementController>("Joe", j => { j.gameObject.AddComponent<Animator>(); Set(j, "dustParticles", j.gameObject.AddComponent<ParticleSystem>()); }).GetComponent<Animator>();
        talib = Obj("Talib", false, typeof(Animator)).GetComponent<Animator>();
        // Eight aim sprites and seven bullets. WalkAndShoot's eight clicks leave the aim on
        // aims[0] with NoBullets set and seven objects named Shell.
        aims = Enumerable.Range(0, 8).Select(i => Blank()).ToArray();
        aim = Ui("Aim").AddComponent<Image>();
        aim.gameObject.AddComponent<Animator>();
        var cursor = aim.gameObject.AddComponent<AimCursor>();
        Set(cursor, "aim_png", aims); Set(cursor, "cursor", aim.GetComponent<RectTransform>()); Set(cursor, "bullets", 7);
        var shell = Engine.Asset(new GameObject("Shell"));
        var shooter = Spawn<SandstormShooter>("Pistol", s =>
        {
            // Starts disabled; only the pistol test turns it on itself.
            s.enabled = false;
            s.gameObject.AddComponent<AudioSource>();
            Set(s, "aim", aim.GetComponent<RectTransform>());
            Set(s, "fire", Obj("Fire"));
            Set(s, "shell", shell);
            Set(s, "casePoint", s.transform);
            Set(s, "shots", new[] { AudioClip.Create("shot", 1) });
            Set(s, "noBullets", AudioClip.Create("click", 1));
        });
        // Three disabled automatic shot sounds, each with its own SoundPlayer holding four clips
        // named Shoot1 to Shoot4.
        var shots = new[] { "Shots1", "Shots2", "Stones" }.Select(n => Spawn<AutoSoundShot>(n, a =>
        {
            a.enabled = false;
            Set(a, "maxShotTime", 1f);
            Set(a, "soundPlayer", Spawn<SoundPlayer>(n + "Player", p => { Set(p, "source", p.gameObject.AddComponent<AudioSource>());
                Set(p, "sounds", Enumerable.Range(1, 4).Select(k => new SoundPlayer.Sound { name = "Shoot" + k, clip = AudioClip.Create("Shoot" + k, 1) }).ToArray()); }));
        })).ToArray();
        // The manager object starts inactive, so ManagerLvl9Scene2 has all its fields before
        // SetActive(true) ends the build.
        var manager = Obj("Manager");
        level2 = manager.AddComponent<ManagerLvl9Scene2>();
        // Done and fail events per QTE: 15/14, 18/17 and 25/24 for the three fight QTEs, and 0/52
        // for both hit QTEs.
        qtes = new[] { Qte("Qte1", 15, 14), Qte("Qte2", 18, 17), Qte("Qte3", 25, 24), Qte("QteHit", 0, 52), Qte("QteHitFirst", 0, 52) };
        var mash = Spawn<QTEFastClick>("Mash", q =>
        {
            q.gameObject.AddComponent<Animator>();
            var bar = Ui("Bar").AddComponent<Image>();
            bar.fillAmount = 0.5f; // half full, as the scene starts it: untapped, it runs empty before the time is up
            Set(q, "progressBar", bar);
            Set(q, "button", Ui("Button").AddComponent<Image>());
            Set(q, "time", 2f); Set(q, "speed", 0.4f); Set(q, "clickPower", 0.1f);
            Set(q, "eventOnSuccess", 12); Set(q, "eventOnFail", 13);
            Set(q, "key", new QTEController.QTEKeyInfo { key = KeyCode.Space });
        });
        // Name and value pairs written in order. The prologue differs only in lvlNumber 20,
        // sceneNumber 1 and isPrologue true.
        var fields = new (string, object)[] { ("lvlNumber", prologue ? 20 : 9), ("sceneNumber", prologue ? 1 : 2), ("isPrologue", prologue), ("joeAnimator", joe),
            ("cameraMovement", camera9), ("talib", talib.gameObject), ("shooter", shooter), ("qteFastClick", mash), ("qte1", qtes[0]), ("qte2", qtes[1]), ("qte3", qtes[2]),
            ("qteHit", qtes[3]), ("qteHitFirst", qtes[4]), ("autoSoundShot1", shots[0]), ("autoSoundShot2", shots[1]), ("autoSoundStone", shots[2]),
            ("breath", manager.AddComponent<AudioSource>()), ("talibDamage", new[] { AudioClip.Create("ouch", 1) }), ("pistolDisable", Obj("PistolHolster", true)),
            ("pistolEnable", Obj("PistolHand", false, typeof(BoxCollider), typeof(Rigidbody))), ("ak47", Obj("AK47", true, typeof(Rigidbody)).GetComponent<Rigidbody>()),
            ("knife", Obj("Knife", false, typeof(Rigidbody))), ("knife1", Obj("Knife1")), ("stone", Obj("Stone").transform), ("joeHand", joe.transform),
            ("stoneRB", Obj("StoneBody", true, typeof(Rigidbody)).GetComponent<Rigidbody>()), ("stoneCol", Obj("StoneCol", true, typeof(BoxCollider)).GetComponent<Collider>()),
            ("hat", Obj("Hat", true, typeof(BoxCollider), typeof(Rigidbody))), ("talibRenderer", Obj("TalibBody", true, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>()) };
        foreach (var (name, value) in fields) Set(level2, name, value);
        foreach (var name in new[] { "bloodJoe", "bloodJoeKill", "bloodJoeFoot", "bloodJoeFeet", "bloodJoeChin", "bloodTalib" }) Set(level2, name, Obj(name));
        manager.SetActive(true);
    }

    // Walks Joe through the sandstorm until the talib comes, then the Gun animation's event hands him the pistol and he shoots.
    void WalkAndShoot(float walked = 15f)
    {
        // Holding W, Joe's Speed passes 0.5 within 20 s, and 30 s more brings the talib and the
        // Gun trigger.
        Input.Press(KeyCode.W);
        Run(20f);
        Assert.True(joe.GetFloat("Speed") > 0.5f);
        Run(30f);
        Input.Release(KeyCode.W);
        Assert.True(talib.gameObject.activeSelf);
        Assert.True(joe.IsTriggerSet("Gun"));
        joe.transform.position = new Vector3(0f, 0f, 40f); // where the walk took him
        // Event 3 starts the shooting. Eight clicks 0.3 s apart spend all seven bullets, and the
        // eighth finds none.
        level2.EventAdd(3);
        Run(0.1f);
        for (int shot = 0; shot < 8; shot++) { Tap(KeyCode.Mouse0); Run(0.3f); }
        Assert.Same(aims[0], aim.sprite);
        Assert.True(aim.GetComponent<Animator>().GetBool("NoBullets"));
        Assert.Equal(7, GameObject.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Shell")));
        // The distance walked decides the outcome. The default 15 puts Joe at z 55; the 10 of the
        // too-close test leaves him at z 50, and he is killed.
        joe.transform.position = new Vector3(0f, 0f, 40f + walked); // where the shooting's root motion took him
        level2.EventAdd(5); // the end of the shooting
    }

    void PressShown(QTEController qte)
    {
        // Single throws unless exactly one key's sprite is the very instance shown, which Blank's
        // distinct sprites allow.
        var key = qte.GetComponent<SpriteRenderer>().sprite;
        Tap(Get<QTEController.QTEKeyInfo[]>(qte, "keys").Single(k => k.spritePC == key).key);
    }

    static T Get<T>(object target, string field) { return MainMenuScene.Get<T>(target, field); }

    [Fact]
    public void Scene2_SandstormShootingAndKnifeFightEndInTheBossAchievementAndLevel10()
    {
        Spawn<InputManager>("GlobalSingltones");
        Engine.SceneBuilders["Lvl9Scene2"] = () => BuildScene2(false);
        SceneManager.LoadScene("Lvl9Scene2");
        Run(0.1f);
        WalkAndShoot();
        Run(4f);
        // Eight taps 0.1 s apart answer the Mash bar. A second later the first QTE has slowed time
        // to 0.3, and pressing its key restores 1.
        for (int i = 0; i < 8; i++) { Tap(KeyCode.Space); Run(0.1f); }
        Run(1f);
        Assert.Equal(0.3f, Time.timeScale);
        Run(0.2f);
        PressShown(qtes[0]);
        Assert.Equal(1f, Time.timeScale);
        level2.EventAdd(16);
        Run(0.2f);
        PressShown(qtes[1]);
        Assert.True(talib.IsTriggerSet("Success1"));
        // With the anchor at (5, 0, 0) and position (1, 0, 2), the talib ends at (6, 0, 2), the
        // position offset from the anchor, and has no parent.
        var corrector = talib.gameObject.AddComponent<TalibSandstormPositionCorrector>();
        var anchor = new GameObject("TalibAnchor");
        anchor.transform.position = new Vector3(5f, 0f, 0f);
        Set(corrector, "positions", new[] { new Vector3(1f, 0f, 2f) });
        Set(corrector, "tempParent", anchor.transform);
        corrector.CorrectPosition(0); // the fight animation's event
        Assert.Equal(new Vector3(6f, 0f, 2f), talib.transform.position);
        Assert.Null(talib.transform.parent);
        level2.EventAdd(29);
        Run(0.2f);
        PressShown(qtes[2]);
        // Each hit event slows time to 0.0004 for its QTE; event 40 uses QteHitFirst, and the
        // others use QteHit.
        foreach (int hit in new[] { 40, 42, 44, 45, 46 })
        {
            level2.EventAdd(hit);
            Run(0.2f);
            Assert.Equal(0.0004f, Time.timeScale);
            PressShown(qtes[hit == 40 ? 4 : 3]);
        }
        // Event 47 records "boss". A second later the camera sits at its new local position with a
        // field of view under 60, and 15 s on Comics8 has loaded.
        level2.EventAdd(47);
        Assert.Contains("boss", Achievements());
        Run(1f);
        Assert.Equal(new Vector3(-0.62f, 0.4f, 3.44f), camera9.transform.localPosition);
        Assert.True(Camera.main.fieldOfView < 60f);
        Run(15f);
        Assert.Equal("Comics8", SceneName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Scene2_ShootingTooCloseGetsJoeKilledAndRestartsTheScene()
    {
        Spawn<InputManager>("GlobalSingltones");
        Engine.SceneBuilders["Lvl9Scene2"] = () => BuildScene2(false);
        SceneManager.LoadScene("Lvl9Scene2");
        Run(0.1f);
        WalkAndShoot(10f);
        // Too close, the shooting ends in KillJoe1 and the Mash QTE never shows. Event 6 then
        // brings a second build of Lvl9Scene2 within 9 s.
        Assert.True(joe.IsTriggerSet("KillJoe1"));
        Run(4f);
        Assert.False(GameObject.Find("Mash").GetComponent<Animator>().IsTriggerSet("Show"));
        level2.EventAdd(6); // the kill animation's event
        Run(9f);
        Assert.Equal(2, builds);
        Assert.Equal("Lvl9Scene2", SceneName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Pistol_DisabledLeavesOtherShootersAndShootsAgainWhenEnabled_DisabledCursorStaysHidden()
    {
        Spawn<InputManager>("GlobalSingltones");
        BuildScene2(false);
        var pistol = GameObject.FindObjectOfType<SandstormShooter>();
        int others = 0;
        // Counts onShoot raised through InputManager. After the pistol is switched off and on, one
        // click raises it once and drops one shell.
        InputManager.onShoot += () => others++;
        pistol.enabled = true;
        Run(0.1f);
        pistol.enabled = false;
        pistol.enabled = true;
        Tap(KeyCode.Mouse0);
        Assert.Equal(1, others);
        Assert.Single(GameObject.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Shell"));
        // DisableCursor hides the aim within 0.1 s even though the pistol is still enabled.
        pistol.DisableCursor();
        Run(0.1f);
        Assert.False(aim.gameObject.activeSelf);
    }

    [Fact]
    public void Prologue_StartedByNewGameEndsAfterTheShootingInLevel1()
    {
        // The game is started through Program.Start with dataPath and 480. 25 s later Return and
        // Space start a new game, and the prologue, built by BuildScene2(true), loads within 3 s.
        Program.Start(dataPath, 480);
        Engine.SceneBuilders["Prologue"] = () => BuildScene2(true);
        Run(25f);
        Tap(KeyCode.Return);
        Tap(KeyCode.Space);
        Run(3f);
        Assert.Equal("Prologue", SceneName);
        // line1 is read after each of 100 steps of 0.02 s, so "WtoGo" counts if it shows at any
        // point in those 2 s.
        Assert.Contains("WtoGo", Enumerable.Range(0, 100).Select(_ => { Engine.Step(0.02f); return Line; }).ToArray());
        WalkAndShoot();
        // In the prologue the same shooting ends in Joe's Success1. 20 s later level 1 loads, with
        // lastLevel still 0.
        Assert.True(joe.IsTriggerSet("Success1"));
        Run(20f);
        Assert.Equal("Lvl1Scene1", SceneName);
        Assert.Equal(0, CoreManager.profile.lastLevel);
        Assert.Empty(Engine.Exceptions);
    }
}
