using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene as the host does and plays it as a player would.</summary>
static class Play
{
    /// <summary>The scene after its first frame, with no saved progress unless prefs are given.</summary>
    public static GameEventsManager Load(Action prefs = null)
    {
        Scene.Load();
        PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        Engine.Frame();
        return UnityEngine.Object.FindObjectOfType<GameEventsManager>();
    }

    /// <summary>What the engine and the game print while the action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static void Tap(string name) => Engine.Tap(Scene.PointOf(Scene.Find(name)));

    /// <summary>The shop item that sells the ball with that id.</summary>
    public static ShopItem Item(int id) => Engine.Objects.Select(g => g.GetComponent<ShopItem>()).Single(i => i != null && i.itemId == id);

    /// <summary>Starts a round with a tap off the buttons and waits until the player is level.</summary>
    public static void StartRound()
    {
        Engine.Tap(new Vector2(360, 700));
        Engine.Run(0.7f);
    }

    /// <summary>Jumps near the end of each platform until the score is reached.</summary>
    public static void ScoreTo(GameEventsManager events, int score)
    {
        for (int frame = 0; events.scoreHandler.Score < score && frame < 60 * 60; frame++)
        {
            Step(events);
        }
        Assert.Equal(score, events.scoreHandler.Score);
    }

    /// <summary>A jump when the ball nears the end of its platform, else a frame.</summary>
    public static void Step(GameEventsManager events)
    {
        GameControls controls = events.gameControls;
        PlatformAI platform = controls.currentPlatform;
        if (controls.Ball_Ground && controls.Sphere.position.z >= platform.transform.position.z + platform.BoundZ / 2 - 0.6f)
        {
            Engine.Key(KeyCode.Space);
        }
        else
        {
            Engine.Frame();
        }
    }

    /// <summary>Stops jumping and waits for the retry screen.</summary>
    public static void Die(GameEventsManager events)
    {
        for (int frame = 0; events.ActiveMenu == 1 && frame < 60 * 10; frame++)
        {
            Engine.Frame();
        }
        Assert.Equal(2, events.ActiveMenu);
    }
}
