/*
 * Plays a comics scene of two photo panels with the keyboard and checks the camera, subtitles,
 * photo effects, achievements and the scene that follows. Comics builds the core manager, a camera
 * controller, music with two audio sources, the photos and the controller. The tests then tap
 * arrow keys and run time between the taps.
 */
using System.Linq;
using DorvoTec;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class ComicsTests : LevelTest
{
    ComicsController.ComicsPhoto[] photos;
    Camera cam;

    // A comics scene: the camera that moves over the photos, the music, the photos with their effects, the notification.
    ComicsController Comics(string nextScene)
    {
        Spawn<CoreManager>("GlobalSingltones");
        cam = Camera.main;
        // The camera starts at size 10. Photo 0 has zoom 4 and photo 1 zoom 0, and the first test
        // expects size 4 over the first photo and 10 over the second.
        cam.orthographicSize = 10f;
        cam.gameObject.AddComponent<ComicsCameraController>();
        Spawn<MusicController>("Music", m =>
        {
            Set(m, "musicTracks", Enumerable.Range(0, 4).Select(i => AudioClip.Create("track" + i, 60)).ToArray());
            Set(m, "firstTrack", m.gameObject.AddComponent<AudioSource>());
            Set(m, "secondTrack", m.gameObject.AddComponent<AudioSource>());
        });
        photos = Enumerable.Range(0, 2).Select(i =>
        {
            var photo = new GameObject("Photo" + i);
            var effect = new GameObject("Fire" + i);
            effect.SetActive(false);
            return new ComicsController.ComicsPhoto { photo = photo.AddComponent<_2dxFX_GrayScale>(), photoLastComics = photo.AddComponent<_2dxFX_BurnFX>(),
                effectObject = effect, zoom = i == 0 ? 4f : 0f, cameraPosition = new Vector3(20f * (i + 1), 0f, -10f) };
        }).ToArray();
        // Every photo starts fully grey. The second test expects the current photo's grey to drop
        // below 0.1 while the previous one stays above 0.9.
        foreach (var p in photos) p.photo._EffectAmount = 1f;
        return Spawn<ComicsController>("Comics", c =>
        {
            Set(c, "photos", photos);
            Set(c, "cameraExitPos", new Vector3(0f, -30f, -10f));
            Set(c, "nextScene", nextScene);
            Set(c, "notificationEnd", Ui("NotificationEnd").AddComponent<Text>());
            Set(c, "next", AudioClip.Create("next", 1));
        });
    }

    [Fact]
    public void LastComic_ArrowsMoveOverThePanelsThenRecordTheEndAndOpenTheMenuOnTheCredits()
    {
        // The main menu has a builder registered, so the scene load at the end can build it.
        Engine.SceneBuilders[MainMenuScene.Name] = MainMenuScene.Build;
        Comics("MainMenu");
        Run(2f);
        Tap(KeyCode.RightArrow);
        Run(1.2f);
        Assert.Equal("Subtitles/Comics10/c1_p1", Subtitle);
        Run(4f);
        // Precision 0 rounds to whole numbers, so the camera only has to be near x = 20.
        Assert.Equal(20f, cam.transform.position.x, 0);
        Assert.Equal(4f, cam.orthographicSize, 0);
        Run(30f);
        Tap(KeyCode.UpArrow);
        Run(2.7f);
        Assert.Equal("Subtitles/Comics10/c2_p1", Subtitle);
        Run(6f);
        Assert.Equal(40f, cam.transform.position.x, 0);
        Assert.Equal(10f, cam.orthographicSize, 0);
        // Moving on from the first photo turns on its effect object and burns the photo almost
        // fully.
        Assert.True(photos[0].effectObject.activeSelf);
        Assert.True(photos[0].photoLastComics.Destroyed > 0.9f);
        Run(20f);

        // The left arrow on the last panel ends the comics at once: the profile is marked over and
        // the end achievement is granted.
        Tap(KeyCode.LeftArrow);
        Assert.True(CoreManager.profile.isOver);
        Assert.Contains("end", Achievements());
        Run(9.1f);
        Assert.Equal("MainMenu", SceneName);
        // Once the credits open, the over flag is cleared again.
        Run(6f);
        Assert.Equal("MainMenu: credits", Program.Screen());
        Assert.False(CoreManager.profile.isOver);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ComicBeforeTheClass_PlaysItsPanelsLinesGreysThePreviousPhotoAndRecordsFarewell()
    {
        Comics("1ClassHQ");
        Run(2f);
        Tap(KeyCode.DownArrow);
        Run(1.2f);
        Assert.Equal("Subtitles/Comics3/c1_p1", Subtitle);
        Tap(KeyCode.DownArrow);
        Run(2.7f);
        Assert.Equal("Subtitles/Comics3/c1_p2", Subtitle);
        Run(30f);
        Tap(KeyCode.DownArrow);
        Run(1.2f);
        Assert.Equal("Subtitles/Comics3/c2_p1", Subtitle);
        Run(6f);
        Assert.True(photos[0].photo._EffectAmount > 0.9f);
        Assert.True(photos[1].photo._EffectAmount < 0.1f);
        Run(30f);
        // This comic's final tap grants farewell but not end, and the class scene loads about
        // three seconds later.
        Tap(KeyCode.DownArrow);
        Assert.Contains("farewell", Achievements());
        Assert.DoesNotContain("end", Achievements());
        Run(3.1f);
        Assert.Equal("1ClassHQ", SceneName);
    }
}
