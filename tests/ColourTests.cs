/*
 * Checks the light colour change on the eleventh point. The first ten points keep the target at
 * the list's first colour. The eleventh picks another, sets the platform outline to it and plays
 * the fade sound. The ambient light is between the two colours after a tenth of a second and
 * reaches the new one within two seconds.
 */
using UnityEngine;
using Xunit;

public class ColourTests
{
    [Fact]
    public void TheLightFadesToAnotherColourOnTheEleventhPoint()
    {
        GameEventsManager events = Play.Load();
        LightManager lights = events.lightManager;
        Color first = lights.ColorLists[0];

        for (int i = 0; i < 10; i++)
        {
            events.scoreHandler.AssignPoint();
        }
        Assert.Equal(first, lights.targetColor);

        string log = Play.Log(() => events.scoreHandler.AssignPoint());
        Assert.NotEqual(first, lights.targetColor);
        Assert.Equal(lights.targetColor, lights.platformMaterial.GetColor("_OutlineColor"));
        Assert.Contains("sound: ColorFade", log);

        Engine.Run(0.1f);
        Assert.NotEqual(first, RenderSettings.ambientLight);
        Assert.NotEqual(lights.targetColor, RenderSettings.ambientLight);
        Engine.Run(2);
        Assert.Equal(lights.targetColor, RenderSettings.ambientLight);
    }
}
