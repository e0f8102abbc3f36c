using UnityEngine;

/// <summary>
/// Pulses a text's alpha: waits out an initial delay, then loops fade out and fade in each over
/// MaxTime, until disableFading fades it out once and stops.
/// </summary>
public class ConstantFadeEffect : MonoBehaviour
{
    //Fade effect that is pulsed constantly
    public ColorFadeEffect colorFadeEffect;
    private float timer = 2.0f;
    //Self fading bool
    private bool FadeInOut;

    //fade maximum time for the effect/max value for transparency
    private float MaxTime = 1.0f;

    //Bools for the checks if the texts have been already visible and disabled
    private bool spawned;
    public bool disableFading;
    public bool disabledEffect;


    void Start()
    {
        colorFadeEffect.TriggerFading(0f, 1f, 1f);
    }

    void Update()
    {
        //If disabled then return
        if (disabledEffect)
        {
            return;
        }
        //If timer > 2 and not spawned then only count down
        if (timer > 2 && !spawned)
        {
            //Do nothing until the timer drops to 1
            timer -= Time.deltaTime;
            if (timer <= 1f)
            {
                spawned = true;
            }
            return;
        }

        //If disabled then fade out and stop the effect
        if (disableFading && !disabledEffect)
        {
            // The pulse's alpha runs opposite to the timer, so the fade out starts from one minus
            // the timer, about the pulse's current level.
            colorFadeEffect.TriggerFading(1f - timer, 0f, 3f);
            disabledEffect = true;
        }

        //Timer ticks if checks first condition
        if (timer > 0 && !FadeInOut)
        {
            timer -= Time.deltaTime;
            //If less then switches
            if (timer <= 0)
            {
                FadeInOut = !FadeInOut;
                // FadeInOut false counts down to 0 then fades out; true counts up to MaxTime then
                // fades back in.
                colorFadeEffect.TriggerFading(1f, 0f, MaxTime);
            }

        }

        //Timer ticks if checks second condition
        if (timer < MaxTime && FadeInOut)
        {
            timer += Time.deltaTime;
            if (timer >= MaxTime)
            {
                FadeInOut = !FadeInOut;
                colorFadeEffect.TriggerFading(0f, 1f, MaxTime);
            }
        }
    }
}
