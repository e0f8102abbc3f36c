/*
 * Load rebuilds the whole game world from an empty engine: it creates the manager objects, the
 * twelve platforms, the player with its camera and ball, the shop with its own camera, the
 * screen-pixel canvas menus and two prefabs, then assigns every cross-reference field by hand.
 * Make creates each object and its component, and Label, Button and Panel build the repeated UI
 * pieces on top of it. Nothing runs during Load; Awake and Start happen on the next Engine.Frame,
 * so a caller loads and then runs a frame. Find, PointOf, Cameras and OnScreen are read-only
 * queries over the loaded scene that the host uses to turn a name into a screen point and to
 * decide what is visible.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading the game's scene: makes the objects, adds the game's
/// components, sets the inspector values and wires the fields, as the scene file would in Unity.
/// The host and the tests load the game through it.
/// </summary>
public static class Scene
{
    /// <summary>Empties the engine and loads the scene; its first frame has not run yet.</summary>
    public static void Load()
    {
        // Reset comes first; otherwise objects from an earlier Load would stay in Engine.Objects
        // ahead of the new ones, and Find would return the old copy.
        Engine.Reset();

        //Managers
        var events = Make<GameEventsManager>("GameEventsManager", null, Vector3.zero);
        var score = Make<ScoreHandler>("ScoreHandler", null, Vector3.zero);
        var spawner = Make<PlatformSpawner>("PlatformSpawner", null, Vector3.zero);
        var lights = Make<LightManager>("LightManager", null, Vector3.zero);
        var sounds = Make<SoundsManager>("SoundsManager", null, Vector3.zero);
        var shopManager = Make<ShopManager>("ShopManager", null, Vector3.zero);
        var leaderboard = Make<Leaderboard>("Leaderboard", null, Vector3.zero);
        Make<EventSystem>("EventSystem", null, Vector3.zero);

        // Three separate sources are added to the same object, so the array holds three distinct
        // components.
        sounds.audioSource = Enumerable.Range(0, 3).Select(i => sounds.gameObject.AddComponent<AudioSource>()).ToArray();
        sounds.sounds = new[] { "Start", "Point", "Menu", "Death", "ColorFade", "Jump" }.Select(n => new AudioClip { name = n }).ToArray();

        var outline = new Material { name = "PlatformOutline" };
        lights.soundManager = sounds;
        lights.gameEventsManager = events;
        lights.platformMaterial = outline;
        lights.ColorLists = new[]
        {
            new Color32(80, 170, 255, 255), new Color32(255, 120, 90, 255), new Color32(120, 220, 120, 255),
            new Color32(250, 200, 60, 255), new Color32(200, 120, 240, 255), new Color32(60, 220, 220, 255)
        };
        score.lightManager = lights;

        // Both shop arrays hold ten entries, from Ball0 at price 0 to Ball9 at price 100.
        shopManager.ballTextures = Enumerable.Range(0, 10).Select(i => new Texture { name = "Ball" + i }).ToArray();
        shopManager.ballPrice = new[] { 0, 5, 10, 15, 20, 30, 40, 50, 75, 100 };

        //Platforms: the first eight are the slots round the tube, slot k turned 45k degrees
        var platformsContainer = new GameObject("Platforms").transform;
        spawner.gameEventsManager = events;
        // Twelve platforms but only eight angles, so platforms 8 to 11 reuse slots 0 to 3 further
        // along z.
        spawner.AllPlatforms = new PlatformAI[12];
        for (int i = 0; i < spawner.AllPlatforms.Length; i++)
        {
            // Example: i = 10 gives k = 2, an angle of 90 degrees, and a position of about (4.15,
            // 0, 40).
            int k = i % 8;
            double angle = 45 * k * Math.PI / 180;
            var platform = Make<PlatformAI>("Platform" + i, platformsContainer,
                                            new Vector3((float)(4.15 * Math.Sin(angle)), (float)(-4.15 * Math.Cos(angle)), 4 * i));
            // Slots 3 to 6 lie on the upper half of the tube and are turned 180 degrees less. Slot
            // 4, at y = +4.15, gets 0, the same as slot 0 at the bottom; slot 3 gets -45 and slot
            // 6 gets 90.
            platform.transform.eulerAngles = new Vector3(0, 0, k >= 3 && k <= 6 ? 45 * k - 180 : 45 * k);
            // The mesh is two units long, so a stretch of 1, 2 or 3 gives 2, 4 or 6.
            var mesh = Make<MeshRenderer>("Mesh", platform.transform, platform.transform.position);
            mesh.transform.localScale = new Vector3(1.5f, 0.3f, 2);
            mesh.sharedMaterial = outline;
            platform.meshRenderer = mesh;
            spawner.AllPlatforms[i] = platform;
        }

        //Player, with the main camera behind the ball, tilted until a round begins
        var controls = Make<GameControls>("Player", null, new Vector3(0, 0, -2));
        // Engine.Frame calls Start and Update only on enabled behaviours, so the player does
        // nothing until it is enabled.
        controls.enabled = false;
        var cameraSwitch = Make<CameraSwitchMenuView>("Main Camera", controls.transform, new Vector3(0, 0, -12));
        cameraSwitch.gameObject.AddComponent<Camera>();
        // The tag lets Camera.main find this camera.
        cameraSwitch.gameObject.tag = "MainCamera";
        controls.transform.eulerAngles = new Vector3(10, 0, 0);

        var ball = new GameObject("Ball");
        // y = -3.65 puts the ball 0.5 above slot 0, which sits at y = -4.15.
        ball.transform.position = new Vector3(0, -3.65f, -2);
        var sphere = Make<MeshRenderer>("Sphere", ball.transform, ball.transform.position);
        sphere.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        sphere.sharedMaterial = new Material { name = "Ball" };
        var rotatingBall = sphere.gameObject.AddComponent<RotatingBallEffect>();
        rotatingBall.enabled = false;
        // Engine.Triggers reports a pair only when at least one box is a trigger. Pickup boxes are
        // not triggers, so this trigger box is what lets the ball touch them.
        sphere.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var specialPoint = sphere.gameObject.AddComponent<SpecialPoint>();

        controls.platformSpawawner = spawner;
        controls.gameEventsManager = events;
        controls.ball = ball.transform;
        controls.Sphere = sphere.transform;
        // The player starts on Platform0, the slot directly below the ball.
        controls.currentPlatform = spawner.AllPlatforms[0];
        controls.rotatingBallEffect = rotatingBall;
        controls.soundManager = sounds;

        //Shop: a row with one item, laid out again by GameShop, seen by its own camera
        var shop = Make<GameShop>("GameShop", null, new Vector3(100, 0, 0));
        var row = Make<SpriteRenderer>("Row", shop.transform, new Vector3(100, 0, 0));
        var item = Make<ShopItem>("ShopItem", row.transform, new Vector3(99.9f, -1, -1));
        item.ballRenderer = item.gameObject.AddComponent<MeshRenderer>();
        item.ballRenderer.sharedMaterial = new Material { name = "ShopBall" };
        // This box is what Physics.Raycast in Buy.RaycastToBuy can hit. Program.PrintScreen also
        // lists the item through this box, with the Price text appended.
        item.gameObject.AddComponent<BoxCollider>();
        item.priceTextMesh = Make<TextMesh>("Price", item.transform, new Vector3(99.9f, -1.7f, -1));
        item.lockerImage = Make<SpriteRenderer>("Lock", item.transform, new Vector3(99.9f, -1, -1.2f));
        item.Hat = Make<SpriteRenderer>("Hat", item.transform, new Vector3(99.9f, -0.5f, -1));
        item.Sprites = new Sprite { name = "Hat" };
        item.RightSprite = new Sprite { name = "RightRow" };
        item.shopManager = shopManager;
        item.scoreHandler = score;
        item.playerSphere = sphere.gameObject;
        item.GEM = events;

        var shopCamera = Make<Camera>("ShopCamera", null, new Vector3(101.25f, 0, -9));
        shopCamera.transform.eulerAngles = new Vector3(15, 0, 0);
        // A rect.x of 20 keeps this camera out of Cameras(), so it is neither printed nor used by
        // PointOf until its rect.x drops below 1.
        shopCamera.rect = new Rect(20, 0, 1, 1);
        var viewPort = shopCamera.gameObject.AddComponent<ViewPortMovement>();
        viewPort.parentReference = cameraSwitch.transform;
        viewPort.offset = 20;

        var shopBall = Make<MeshRenderer>("ShopBall", null, new Vector3(101.25f, 1.5f, -5));
        shopBall.sharedMaterial = new Material { name = "ShopBall" };
        // Inactive objects are skipped by Find, PrintScreen and the frame loop.
        shopBall.gameObject.SetActive(false);
        item.menu_Sphere = shopBall.gameObject;

        shop.firstPlatform = row.gameObject;
        shop.shopManager = shopManager;
        shop.scoreHandler = score;
        shop.cameraView = shopCamera.transform;

        //Canvas, in screen pixels
        var canvas = Make<Buy>("Canvas", null, Vector3.zero);
        canvas.shopCamera = shopCamera;
        shop.buyScript = canvas;
        Transform ui = canvas.transform;

        var gameplayScore = Label("Score", ui, 360, 1150, "0");
        var mainMenu = Make<FadeGroupEffect>("MainMenu", ui, Vector3.zero);
        var gamesPlayed = Label("GamesPlayed", mainMenu.transform, 360, 900, "GAMES PLAYED: ");
        var highScore = Label("HighScore", mainMenu.transform, 360, 830, "HIGH SCORE: ");
        var tapToPlay = Label("TapToPlay", mainMenu.transform, 360, 520, "TAP TO PLAY").gameObject.AddComponent<ConstantFadeEffect>();
        // GetComponent returns the ColorFadeEffect that Label has already added.
        tapToPlay.colorFadeEffect = tapToPlay.GetComponent<ColorFadeEffect>();
        Button("Shop", mainMenu.transform, 200, 300, events.ShopMenuActivate);
        Button("Settings", mainMenu.transform, 520, 300, events.SettingsMenuActivate);
        Button("Rate", mainMenu.transform, 120, 120, events.RateGame);
        Button("Share", mainMenu.transform, 280, 120, events.ShareGame);
        Button("Facebook", mainMenu.transform, 440, 120, events.OpenFacebookFanPage);
        Button("Twitter", mainMenu.transform, 600, 120, events.OpenTwitterFanPage);

        var bonusPoints = Label("BonusPoints", ui, 620, 1220, "0");
        var bonusPanel = bonusPoints.gameObject.AddComponent<SpawnFromAboveEffect>();
        bonusPanel.maxValue = 200;

        var retryMenu = Make<FadeGroupEffect>("RetryMenu", ui, Vector3.zero);
        var retryScore = Label("RetryScore", retryMenu.transform, 360, 900, "0");
        var retryHighScore = Label("RetryHighScore", retryMenu.transform, 360, 800, "0");
        Button("Retry", retryMenu.transform, 360, 450, events.RetryGame);
        // Because the retry menu is inactive, none of its children can be found or tapped until it
        // is activated.
        retryMenu.gameObject.SetActive(false);

        var shopMenu = Panel("ShopMenu", ui, 1);
        Button("ShopClose", shopMenu.transform, 640, 1180, events.ShopMenuDeactivate);
        var gold = Label("GoldText", shopMenu.transform, 360, 980, "NOT ENOUGH POINTS");
        // PrintScreen skips texts whose alpha is zero, so this message stays unlisted until its
        // colour changes.
        gold.color = new Color(1, 1, 1, 0);
        var shopView = Label("ShopTitle", ui, 360, 1080, "BALLS").gameObject.AddComponent<SpawnFromAboveEffect>();
        shopView.maxValue = 300;
        shopView.OutIn = true;

        var settingsMenu = Panel("SettingsMenu", ui, 1);
        Button("SettingsClose", settingsMenu.transform, 640, 1180, events.SettingsMenuDeactivate);
        var volume = Make<Image>("Volume", settingsMenu.transform, new Vector3(360, 640, 0));
        ((RectTransform)volume.transform).sizeDelta = new Vector2(500, 60);
        // The Image makes the volume control pass PrintScreen's Graphic alpha check. The Slider
        // makes it count as a button, and Value then appends its value.
        volume.gameObject.AddComponent<VolumeSettings>().slider = volume.gameObject.AddComponent<Slider>();

        var bonusText = Label("BonusText", ui, 360, 640, "+1").gameObject.AddComponent<SpecialPointTextEffect>();
        bonusText.specialPoint_FadeFX = bonusText.GetComponent<ColorFadeEffect>();
        specialPoint.scoreHandler = score;
        specialPoint.specialPoint_FX = bonusText;
        specialPoint.soundManager = sounds;

        var evaluation = Label("Evaluation", ui, 360, 640, "ENJOYING THE GAME? RATE US!").gameObject.AddComponent<Evaluation>();
        // BonusText and Evaluation share the screen centre (360, 640); only one of them is active
        // at first.
        evaluation.gameObject.SetActive(false);
        controls.evaluation = evaluation;

        events.scoreHandler = score;
        events.platformSpawner = spawner;
        events.lightManager = lights;
        events.soundManager = sounds;
        events.leaderboard = leaderboard;
        events.gameControls = controls;
        events.ballTransform = ball.transform;
        events.playerTransform = controls.transform;
        events.sphereTransform = sphere.transform;
        events.platformsContainer = platformsContainer;
        events.gameplay_Score = gameplayScore;
        events.gameplay_Score_FadeFX = gameplayScore.GetComponent<ColorFadeEffect>();
        events.specialPointScoreEffect = bonusPanel;
        events.cameraSwitchViewEffect = cameraSwitch;
        events.menu_TapToPlay_ConstantFadeFX = tapToPlay;
        events.menu_specialScorePoints = bonusPoints;
        events.menu_gamesPlayedPoints = gamesPlayed;
        events.menu_HighScorePoints = highScore;
        events.shop_menu_SpawnFX = shopMenu;
        events.shop_view_SpawnFX = shopView;
        events.gameShop = shop;
        events.shopBall = shopBall.gameObject;
        events.retry_Menu = retryMenu.gameObject;
        events.retry_ScorePoints = retryScore;
        events.retry_HighScorePoints = retryHighScore;
        events.Settings_MenuSpawnFX = settingsMenu;
        events.main_Menu_FadeFX = mainMenu;
        events.retry_Menu_FadeFX = retryMenu;
        events.GoldText = gold.gameObject.AddComponent<Animator>();

        //Prefabs loaded by name
        var pickup = Make<BoxCollider>("SpecialPoint", null, Vector3.zero);
        pickup.gameObject.tag = "SpecialPoint";
        pickup.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        // Resources.Add removes the prefab from Engine.objects, so it gets no Awake, no Update and
        // no trigger checks, and Find cannot see it.
        Resources.Add("SpecialPoint", pickup.gameObject);
        Resources.Add("SpecialScoreParticle", Make<SelfDestroy>("SpecialScoreParticle", null, Vector3.zero).gameObject);
    }

    static T Make<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        // Only Graphic-derived components such as Text and Image get a RectTransform. PointOf
        // treats RectTransform objects as UI, so a Buy or FadeGroupEffect object under the canvas
        // is handled as a 3D object.
        var gameObject = new GameObject(name, typeof(T), typeof(Graphic).IsAssignableFrom(typeof(T)) ? typeof(RectTransform) : typeof(Transform));
        gameObject.transform.parent = parent;
        // The position is set after the parent so that the value given is the world position.
        gameObject.transform.position = position;
        return gameObject.GetComponent<T>();
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        var label = Make<Text>(name, parent, new Vector3(x, y, 0));
        label.text = text;
        ((RectTransform)label.transform).sizeDelta = new Vector2(600, 60);
        label.gameObject.AddComponent<ColorFadeEffect>();
        return label;
    }

    static void Button(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        var image = Make<Image>(name, parent, new Vector3(x, y, 0));
        ((RectTransform)image.transform).sizeDelta = new Vector2(140, 90);
        image.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        image.gameObject.AddComponent<ColorFadeEffect>();
    }

    /// <summary>A panel that slides in from the left; it starts out of the screen.</summary>
    static SpawnFromAboveEffect Panel(string name, Transform parent, int spawnPosition)
    {
        var panel = Make<SpawnFromAboveEffect>(name, parent, Vector3.zero);
        panel.SpawnPosition = spawnPosition;
        panel.OutIn = true;
        return panel;
    }

    /// <summary>The first active object of that name.</summary>
    public static GameObject Find(string name)
    {
        // Objects are searched in creation order, so with duplicate names the earliest wins. For
        // example, Find("Mesh") returns Platform0's mesh.
        return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>A UI object's centre, or a 3D object's point on the screen of the first camera that sees it.</summary>
    public static Vector2 PointOf(GameObject target)
    {
        if (target.transform is RectTransform)
        {
            // Canvas positions are already screen pixels, so a UI object's position is used as it
            // stands.
            return target.transform.position;
        }
        // First throws InvalidOperationException when no camera sees the target. Program.Main
        // catches it and prints "?" with the message.
        return Cameras().Select(c => c.WorldToScreenPoint(target.transform.position)).First(p => OnScreen(p));
    }

    /// <summary>The active cameras whose viewport is on the screen.</summary>
    public static Camera[] Cameras()
    {
        // A camera is kept when its viewport overlaps 0 to 1 horizontally. The default rect (0, 0,
        // 1, 1) passes; the shop camera's x of 20 fails rect.x < 1.
        return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>())
                     .Where(c => c != null && c.enabled && c.rect.x < 1 && c.rect.x + c.rect.width > 0).ToArray();
    }

    /// <summary>
    /// z &gt; 0 means the point is in front of the camera. The pixel bounds are inclusive, from 0
    /// to 720 across and 0 to 1280 up.
    /// </summary>
    public static bool OnScreen(Vector3 p) => p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
}
