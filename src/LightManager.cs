/*
 * Fades the scene's ambient light toward a target color drawn from a palette, and copies that
 * target into the platform material's outline color. ScoreHandler asks for a new random target
 * through ChangeTargetColor. Update runs the fade a step each frame. ResetColorToOriginal snaps
 * everything back to the first palette entry.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{
    public SoundsManager soundManager;
    public GameEventsManager gameEventsManager;
    public Material platformMaterial;
    Color currentLightColor, outLinePlatformMaterialColor;
    public Color targetColor;
    public Color32[] ColorLists = new Color32[6];

    public float ColorFadeTime = 2;
    float lerpValue;

    private void Start()
    {
        RenderSettings.ambientLight = ColorLists[0];
        targetColor = ColorLists[0];
        currentLightColor = RenderSettings.ambientLight;
        platformMaterial.SetColor("_OutlineColor", targetColor);
    }

    void Update()
    {
        // Each Lerp starts from the already blended color. With ColorFadeTime 2 and 0.02 s frames,
        // lerpValue grows by 0.01 a frame and each frame closes a growing share of the remaining
        // gap. The target is reached at the latest when lerpValue hits 1.
        currentLightColor = RenderSettings.ambientLight;

        if (targetColor != currentLightColor)
        {
            ShiftColor(targetColor);
        }
        else
        {
            lerpValue = 0f;
        }

        if (Input.GetKeyDown(KeyCode.D) && gameEventsManager.ActiveMenu == 0)
        {
          // Pressing D in the main menu wipes every saved preference, including high score and
          // unlocked balls; during a round and on the other screens it does nothing.
          PlayerPrefs.DeleteAll();  
        }
    }

    void ShiftColor(Color targetCol)
    {
        lerpValue += Time.deltaTime / ColorFadeTime;
        RenderSettings.ambientLight = Color.Lerp(currentLightColor, targetCol, lerpValue);
    }

    public void ChangeTargetColor()
    {
        // A new color is drawn only while the target equals the current ambient color, and draws
        // equal to it are rejected. While a fade is unfinished, the target is left as it is.
        while(targetColor == currentLightColor)
        { 
            targetColor = ColorLists[Random.RandomRange(0, ColorLists.Length)];
        }

        platformMaterial.SetColor("_OutlineColor", targetColor);
        soundManager.ColorFade_Sound();
    }

    public void ResetColorToOriginal()
    {
        targetColor = ColorLists[0];
        RenderSettings.ambientLight = targetColor;
        currentLightColor = RenderSettings.ambientLight;
        platformMaterial.SetColor("_OutlineColor", targetColor);
    }
}
