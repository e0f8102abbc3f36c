/*
 * Plays a round with a pickup on every platform until one is collected. It then checks the pickup
 * sound, the saved bonus count and the bonus text placed over where the pickup was on screen. It
 * also checks the particle, which is gone after about three seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests
{
    /// <summary>
    /// Distance from the z axis, measured in the x-y plane only.
    /// </summary>
    static float Radius(Transform t) => new Vector3(t.position.x, t.position.y, 0).magnitude;

    [Fact]
    public void RunningIntoAPickupScoresABonusPointWithSoundTextAndParticle()
    {
        GameEventsManager events = Play.Load();
        // Inspector value: a pickup on every platform.
        events.platformSpawner.specialPointProbability = 0;
        Play.StartRound();
        GameObject[] before = GameObject.FindGameObjectsWithTag("SpecialPoint");
        Assert.All(before, p => Assert.NotNull(p.transform.parent.GetComponent<PlatformAI>()));

        string log = "";
        // Steps until the bonus score changes, for at most 600 frames, keeping the tagged objects
        // from just before each step so the collected one is the single object that went missing.
        for (int frame = 0; events.scoreHandler.SpecialScore == 0 && frame < 600; frame++)
        {
            before = GameObject.FindGameObjectsWithTag("SpecialPoint");
            log += Play.Log(() => Play.Step(events));
        }
        GameObject taken = before.Except(GameObject.FindGameObjectsWithTag("SpecialPoint")).Single();
        Assert.Contains("sound: Point", log);
        Assert.Equal(1, PlayerPrefs.GetInt("SpecialScore"));
        // A log with n jump sounds splits into n + 1 pieces, so Score must be one more than the
        // jumps made.
        Assert.Equal(log.Split("sound: Jump").Length, events.scoreHandler.Score);

        // The pickup sat on the axis side of its platform, and the text shows where it was.
        Vector3 onScreen = Camera.main.WorldToScreenPoint(taken.transform.position);
        Text text = Scene.Find("BonusText").GetComponent<Text>();
        Assert.True(text.color.a > 0.9f);
        Assert.Equal(onScreen.x, text.transform.position.x, 0);
        // The text may sit up to one unit above the pickup's screen point but not below it.
        Assert.InRange(text.transform.position.y - onScreen.y, -0.01f, 1);
        Assert.True(Radius(taken.transform) < Radius(taken.transform.parent));

        Assert.NotNull(Scene.Find("SpecialScoreParticle(Clone)"));
        Engine.Run(3.1f);
        Assert.Null(Scene.Find("SpecialScoreParticle(Clone)"));
    }
}
