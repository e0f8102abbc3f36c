/*
 * Starts the same alpha fade on every ColorFadeEffect on this object or its children.
 */
using UnityEngine;

public class FadeGroupEffect : MonoBehaviour
{
    private ColorFadeEffect[] colorFadeEffects;

    void Awake()
    {
        // Looked up once in Awake, so effects added later are not faded.
        colorFadeEffects = this.GetComponentsInChildren<ColorFadeEffect>();
    }


    public void FadeAllElements(float start, float end, float speed)
    {
        foreach(ColorFadeEffect colorFadeEffect in colorFadeEffects)
        {
            colorFadeEffect.TriggerFading(start, end, speed);
        }
    }
}
