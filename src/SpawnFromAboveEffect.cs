/*
 * Slides an object between its start position and an offset along y or x. Lerper drives the slide,
 * running between 1 and 0 over lerpTime seconds.
 */
using UnityEngine;

public class SpawnFromAboveEffect : MonoBehaviour
{
    public int SpawnPosition = 0;
    public float Lerper = 1f;
    public float lerpTime = .5f;
    public bool OutIn = false;
    public float maxValue = 60f;

    private float basePositionX, basePositionY;

    private void Start()
    {
        if(SpawnPosition == 1)
        {
            // In horizontal mode the offset is minus the screen width, so Lerper 1 places the
            // object that far to the left.
            maxValue = -Screen.width;
        }
        basePositionY = transform.position.y;
        basePositionX = transform.position.x;
    }

    private void Update()
    {
        Lerper = Mathf.Clamp(Lerper, 0f, 1f);

        Vector3 temp = transform.position;

        if (SpawnPosition == 0)
        {
            temp.y = Mathf.Lerp(basePositionY, maxValue + basePositionY, Lerper);
        }
        if (SpawnPosition == 1)
        {
            temp.x = Mathf.Lerp(basePositionX, maxValue + basePositionX, Lerper);
        }
        
        transform.position = temp;

        // OutIn false moves toward the base position and true moves toward the offset. With
        // lerpTime 0.5, a full slide takes half a second.
        if (!OutIn)
        {
            Lerper -= Time.deltaTime / lerpTime;
        }
        else
        {
            Lerper += Time.deltaTime / lerpTime;
        }
    }
}
