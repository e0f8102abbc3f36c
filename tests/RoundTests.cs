/*
 * Drives whole rounds through Play's taps, jumps and deaths. The tests cover the main menu, round
 * start, scoring and turning, death, the retry screen, the rating panel, the ad schedule and the
 * reset on retry. Each test begins with Play.Load, so saved prefs start empty unless the test sets
 * them. The ad test reads GameControls' private static death counter by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Alpha of a named UI graphic, used to tell whether it is shown or faded out.
    /// </summary>
    static float Alpha(string name) => Scene.Find(name).GetComponent<Graphic>().color.a;

    [Fact]
    public void TheMainMenuShowsSavedProgressAndPulsesTapToPlay()
    {
        GameEventsManager events = Play.Load(() =>
        {
            PlayerPrefs.SetInt("GamesPlayed", 5);
            PlayerPrefs.SetInt("HighScore", 7);
            PlayerPrefs.SetInt("SpecialScore", 3);
        });
        Engine.Run(1);
        Assert.Equal("GAMES PLAYED: 5", events.menu_gamesPlayedPoints.text);
        Assert.Equal("HIGH SCORE: 7", events.menu_HighScorePoints.text);
        Assert.Equal("3", events.menu_specialScorePoints.text);
        Assert.Equal(1, Alpha("GamesPlayed"));

        // Samples 240 frames so the pulse is seen both nearly transparent and nearly opaque.
        var alphas = Enumerable.Range(0, 240).Select(i => { Engine.Frame(); return Alpha("TapToPlay"); }).ToList();
        Assert.Contains(alphas, a => a < 0.1f);
        Assert.Contains(alphas, a => a > 0.9f);
    }

    [Fact]
    public void ATapOffTheButtonsStartsARoundAndATapOnOneDoesNot()
    {
        GameEventsManager events = Play.Load();
        // A tap on Rate opens a link but leaves the menu at 0 and games played uncounted.
        Assert.Contains("open: ", Play.Log(() => Play.Tap("Rate")));
        Assert.Equal(0, events.ActiveMenu);
        Assert.Equal(0, PlayerPrefs.GetInt("GamesPlayed"));

        // A tap at (360, 700), off every button, starts the round, plays the start sound and
        // counts a game.
        string log = Play.Log(() => Engine.Tap(new Vector2(360, 700)));
        Assert.Contains("sound: Start", log);
        Assert.Equal(1, events.ActiveMenu);
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Engine.Run(1);
        // A second later the menu stats have faded out and the score is shown.
        Assert.Equal(0, Alpha("GamesPlayed"));
        Assert.Equal(1, Alpha("Score"));
    }

    [Fact]
    public void EachJumpScoresAndTurnsTowardTheNextSlotWhilePlatformsBehindMoveToTheFront()
    {
        GameEventsManager events = Play.Load();
        GameControls controls = events.gameControls;
        PlatformAI first = controls.currentPlatform;
        Play.StartRound();
        // After StartRound's 0.7 s the player is level and the ball's spin effect is on.
        Assert.Equal(Vector3.zero, controls.transform.eulerAngles);
        Assert.True(controls.rotatingBallEffect.enabled);

        for (int score = 1; score <= 12; score++)
        {
            int from = controls.currentPlatform.QuadrantValue;
            // Records the quadrant and target z turn before each point. For example, from slot 7
            // to slot 0, (0 - 7 + 8) % 8 is 1, so the turn must be +45.
            float turn = controls.targetEulerRotation.z;
            Play.ScoreTo(events, score);
            int to = controls.currentPlatform.QuadrantValue;
            // One slot round the tube, and 45 degrees the same way.
            Assert.Equal((to - from + 8) % 8 == 1 ? 45 : -45, controls.targetEulerRotation.z - turn);
        }
        Engine.Run(0.3f);
        // After 0.3 s the rotation has caught up to 45 degrees per quadrant, to three places.
        Assert.Equal(45 * controls.currentPlatform.QuadrantValue, controls.transform.eulerAngles.z, 3);
        Assert.True(controls.transform.position.z > 20);
        // The first platform, passed long ago, was moved to the front, as was the whole ring.
        Assert.True(first.transform.position.z > 20);
        Assert.True(events.platformSpawner.AllPlatforms.Last().transform.position.z > controls.transform.position.z + 20);
    }

    [Fact]
    public void MissingAPlatformPlaysTheDeathSoundAndTheBallFalls()
    {
        // Passing the far edge on the ground, with no jump at all.
        GameEventsManager events = Play.Load();
        Play.StartRound();
        string log = Play.Log(() => Play.Die(events));
        // With no jump, Die waits out the fall, the score stays 0 and the ball ends below -9
        // locally.
        Assert.Contains("sound: Death", log);
        Assert.Equal(0, events.scoreHandler.Score);
        Assert.True(events.ballTransform.localPosition.y < -9);

        // Landing short of the next platform, after a jump taken too early.
        events = Play.Load();
        Play.StartRound();
        Engine.Key(KeyCode.Space);
        Engine.Run(0.3f);
        Assert.True(events.gameControls.death);
        // The early jump itself counts one point before the death.
        Assert.Equal(1, events.scoreHandler.Score);
    }

    [Fact]
    public void TheRetryScreenShowsTheScoresAndReportsToTheLeaderboard()
    {
        // The saved high score of 9 beats this round's 4, so the retry screen shows 4 and 9 while
        // the leaderboard still receives 4 and one evaluation is counted.
        GameEventsManager events = Play.Load(() => PlayerPrefs.SetInt("HighScore", 9));
        Play.StartRound();
        Play.ScoreTo(events, 4);
        Play.Die(events);
        Engine.Frame();
        Assert.True(events.retry_Menu.activeSelf);
        Assert.Equal("4", events.retry_ScorePoints.text);
        Assert.Equal("9", events.retry_HighScorePoints.text);
        Assert.Equal(4, events.leaderboard.scores.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("Evaluations"));
    }

    [Fact]
    public void TheRatingPanelOpensOnThe30thDeathOnly()
    {
        // Starting from 28, the first death makes 29 and leaves the panel closed, and the second
        // makes 30 and opens it.
        GameEventsManager events = Play.Load(() => PlayerPrefs.SetInt("Evaluations", 28));
        GameObject panel = events.gameControls.evaluation.gameObject;
        Play.StartRound();
        Play.Die(events);
        Assert.False(panel.activeSelf);

        Play.Tap("Retry");
        Play.StartRound();
        Play.Die(events);
        Assert.True(panel.activeSelf);
        Assert.Equal(30, PlayerPrefs.GetInt("Evaluations"));
    }

    [Fact]
    public void FromThe11thDeathAVideoAdOnMultiplesOf4ElseAnInterstitialOnEvenCounts()
    {
        FieldInfo deaths = typeof(GameControls).GetField("ADSNum", BindingFlags.NonPublic | BindingFlags.Static);
        GameEventsManager events = Play.Load();
        ASCSDKInterface sdk = ASCSDKInterface.Instance;
        // Plays at least 14 rounds and keeps going until the counter reaches 14, so counts 11 to
        // 14 are always covered.
        for (int round = 0; round < 14 || (int)deaths.GetValue(null) < 14; round++)
        {
            int videos = sdk.videos, interstitials = sdk.interstitials;
            Play.StartRound();
            Play.Die(events);
            int n = (int)deaths.GetValue(null);
            // Worked example: 12 is over 10 and a multiple of 4, so one video. 14 is even but not
            // a multiple of 4, so one interstitial. 11 and 13 show neither.
            Assert.Equal(n > 10 && n % 4 == 0 ? 1 : 0, sdk.videos - videos);
            Assert.Equal(n > 10 && n % 4 != 0 && n % 2 == 0 ? 1 : 0, sdk.interstitials - interstitials);
            Play.Tap("Retry");
        }
    }

    [Fact]
    public void RetryResetsEverythingAndANewRoundPlays()
    {
        GameEventsManager events = Play.Load();
        // Pickups on every platform, so their removal on retry can be checked.
        events.platformSpawner.specialPointProbability = 0;
        Vector3 start = events.playerTransform.position;
        // A death before the first jump, then one after eleven.
        Play.StartRound();
        Play.Die(events);
        Play.Tap("Retry");
        // Retry after a round with no jumps already puts the player back at the start.
        Assert.Equal(start, events.playerTransform.position);
        Play.StartRound();
        Play.ScoreTo(events, 11);
        GameObject[] pickups = GameObject.FindGameObjectsWithTag("SpecialPoint");
        Assert.NotEmpty(pickups);
        Play.Die(events);

        Play.Tap("Retry");
        Assert.Equal(0, events.ActiveMenu);
        Assert.False(events.retry_Menu.activeSelf);
        Assert.Equal(0, events.scoreHandler.Score);
        Assert.Equal(start, events.playerTransform.position);
        // The reset restores a 10 degree x tilt, detaches the ball and puts it at y -3.65.
        Assert.Equal(new Vector3(10, 0, 0), events.playerTransform.eulerAngles);
        Assert.Null(events.ballTransform.parent);
        Assert.Equal(-3.65f, events.ballTransform.position.y, 4);
        // The light goes straight back to the first colour, and the current platform is in
        // quadrant 0 again.
        Assert.Equal((Color)events.lightManager.ColorLists[0], RenderSettings.ambientLight);
        Assert.All(pickups, p => Assert.DoesNotContain(p, GameObject.FindGameObjectsWithTag("SpecialPoint")));
        Assert.Equal(0, events.gameControls.currentPlatform.QuadrantValue);

        // A fresh round must still score up to 5 after the reset.
        Play.StartRound();
        Play.ScoreTo(events, 5);
    }
}
