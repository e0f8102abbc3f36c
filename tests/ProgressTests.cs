/*
 * Checks saved progress and the SDK hooks. A bought ball, the scores and the games played survive
 * a scene reload, and key D clears them only from the main menu. The SDK starts with the scene,
 * and Escape quits through it.
 */
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void ProgressSurvivesARestartAndKeyDWipesItFromTheMainMenuOnly()
    {
        GameEventsManager events = Play.Load(() => PlayerPrefs.SetInt("SpecialScore", 20));
        Play.Tap("Shop");
        Engine.Run(1);
        ShopItem item = Play.Item(1);
        Engine.Tap(Scene.PointOf(item.gameObject));
        Play.Tap("ShopClose");
        Engine.Run(1);
        Play.StartRound();
        Play.ScoreTo(events, 3);
        // D pressed mid-round must leave the saved data alone.
        Engine.Key(KeyCode.D);
        Play.Die(events);

        Scene.Load();
        Engine.Frame();
        events = Object.FindObjectOfType<GameEventsManager>();
        ScoreHandler score = events.scoreHandler;
        // Twenty bonus points less ball 1's price of 5 leaves 15, the unlocked list gains ball 1
        // and it stays selected.
        Assert.Equal((3, 15, 1, "0,1,", 1), (score.HighScore, score.SpecialScore, score.GamesPlayed, score.Balls_Unlocked, score.CurrentUsingBallID));
        item = Play.Item(1);
        Assert.True(item.AlreadyBought);
        Assert.Same(item.ballRenderer.material.mainTexture, events.sphereTransform.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal("HIGH SCORE: 3", events.menu_HighScorePoints.text);

        // Back on the main menu, D wipes every saved value, leaving only ball 0 unlocked and in
        // use.
        Engine.Key(KeyCode.D);
        Scene.Load();
        Engine.Frame();
        score = Object.FindObjectOfType<ScoreHandler>();
        Assert.Equal((0, 0, 0, "0,", 0), (score.HighScore, score.SpecialScore, score.GamesPlayed, score.Balls_Unlocked, score.CurrentUsingBallID));
    }

    [Fact]
    public void TheSdkStartsWithTheSceneAndEscapeExitsThroughIt()
    {
        ASCSDKInterface sdk = ASCSDKInterface.Instance;
        // Counts the entries already sent so the new ones can be read by index.
        int sent = sdk.gameData.Count;
        Play.Load();
        Assert.True(sdk.initialized);
        Assert.Equal(3, sdk.gameData[sent].dataType);

        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        string log = Play.Log(() => Engine.Key(KeyCode.Escape));
        Application.quitting -= onQuit;
        Assert.True(quit);
        // Escape sends a type 5 entry after the load's type 3, and the SDK's exit line is the
        // first thing printed.
        Assert.Equal(5, sdk.gameData[sent + 1].dataType);
        Assert.Equal("SDK: exit", log.Split('\n')[0]);
    }
}
