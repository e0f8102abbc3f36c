/*
 * Exercises the menus through taps and drags: the settings panel sliding in and out with its
 * volume slider, the shop camera's viewport following the main camera, and the rate, share and
 * social links. Play.Log captures the console so each test can read the sound and open lines the
 * game prints.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SettingsSlideInAndTheVolumeSliderSetsTheVolume()
    {
        GameEventsManager events = Play.Load();
        Transform panel = events.Settings_MenuSpawnFX.transform;
        Play.Tap("Settings");
        Engine.Run(1);
        Assert.Equal(4, events.ActiveMenu);
        // Once open, the panel sits at x 0, the Shop button is faded out and the main camera has
        // moved 20 units left.
        Assert.Equal(0, panel.position.x);
        Assert.Equal(0, Scene.Find("Shop").GetComponent<Graphic>().color.a);
        Assert.Equal(-20, Camera.main.transform.position.x);

        Play.Tap("Volume");
        Assert.Equal(0.5f, AudioListener.volume, 2);
        // Dragging along the slider's row from x 150 to 560 raises the volume from 0.5 to 0.9.
        Engine.Drag(new Vector2(150, 640), new Vector2(560, 640), 0.2f);
        Engine.Frame();
        Assert.Equal(0.9f, AudioListener.volume, 2);
        Assert.Contains("sound: Menu (volume 0.9)", Play.Log(() => Play.Tap("SettingsClose")));

        Engine.Run(1.5f);
        // Closing slides the panel a full screen width to the left and returns to menu 0 with the
        // Shop button shown again.
        Assert.Equal(-Screen.width, panel.position.x);
        Assert.Equal(0, events.ActiveMenu);
        Assert.Equal(1, Scene.Find("Shop").GetComponent<Graphic>().color.a);
    }

    [Fact]
    public void TheShopCameraViewportFollowsTheMainCamera()
    {
        GameEventsManager events = Play.Load();
        Camera shopCamera = events.gameShop.cameraView.GetComponent<Camera>();
        Assert.Equal(20, shopCamera.rect.x);
        Play.Tap("Shop");
        for (int frame = 0; frame < 40; frame++)
        {
            Engine.Frame();
            // Each frame the viewport x is the camera x plus 20, so it goes from 20 to 0 as the
            // camera reaches x -20.
            Assert.Equal(Camera.main.transform.position.x + 20, shopCamera.rect.x);
        }
        Assert.Equal(0, shopCamera.rect.x);
    }

    [Fact]
    public void LinksOpenAndRateAndShareOnlyOutsideARound()
    {
        GameEventsManager events = Play.Load();
        string store = events.platformSpawner.StoreGameURL;
        // Each of the four taps prints one open line, in tap order, and Share wraps the store link
        // in a sharer URL.
        string log = Play.Log(() => new[] { "Rate", "Share", "Facebook", "Twitter" }.ToList().ForEach(Play.Tap));
        Assert.Equal(new[]
        {
            "open: " + store,
            "open: https://www.facebook.com/sharer/sharer.php?u=" + store,
            "open: " + events.platformSpawner.FacebookUrl,
            "open: " + events.platformSpawner.TwitterURL
        }, log.Trim().Split('\n'));

        Play.StartRound();
        // Mid-round, RateGame and ShareGame print nothing, and after a death RateGame opens the
        // store again.
        Assert.Equal("", Play.Log(() => { events.RateGame(); events.ShareGame(); }));
        Play.Die(events);
        Assert.Contains("open: " + store, Play.Log(events.RateGame));
    }
}
