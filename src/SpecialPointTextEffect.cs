/*
 * Floating text for a special point. It starts hidden, and when triggered it is placed at the
 * point's screen position and fades through ColorFadeEffect while drifting upward.
 */
using UnityEngine;

public class SpecialPointTextEffect : MonoBehaviour
{
    public ColorFadeEffect specialPoint_FadeFX;
    public float UpSpeed = 50f;

    private void Start()
    {
        specialPoint_FadeFX.TriggerFading(0f, 0f, 1f);
    }

    private void Update()
    {
        // Moves every frame, whether hidden or not.
        transform.position += transform.up * Time.deltaTime * UpSpeed; 
    }

    public void TriggerSpecialEffect(Vector3 TargetPosition)
    {
        Vector3 tempPosition = Camera.main.WorldToScreenPoint(TargetPosition);
        // x and y are screen pixels from WorldToScreenPoint, and z keeps its current value.
        transform.position = new Vector3(tempPosition.x, tempPosition.y, transform.position.z);

        specialPoint_FadeFX.TriggerFading(1f, 0f, 0.8f);
    }
}
