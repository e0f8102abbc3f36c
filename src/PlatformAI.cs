/*
 * Moves one platform into the lane its QuadrantValue selects. The rotation snaps to the lane's
 * stored angles, while x and y slide there at 60 units per second. StretchMesh sets the platform's
 * length and stores the world-space depth the spawner uses to place platforms end to end.
 */
using UnityEngine;

public class PlatformAI : MonoBehaviour
{
    public int QuadrantValue;
    public float BoundZ;
    public MeshRenderer meshRenderer;
    float movementSpeed = 60f;

    public void StretchMesh(int value)
    {
        Vector3 t = transform.localScale;
        t.z = value;
        transform.localScale = t;
        // Bounds are read after the new scale is applied, so BoundZ matches the current length.
        BoundZ = meshRenderer.bounds.size.z;
    }

    private void Update()
    {
        float x = QuadrantValues.QuadrantPositions[QuadrantValue].x;
        float y = QuadrantValues.QuadrantPositions[QuadrantValue].y;

        // z keeps its current value, so the spawner's depth placement is not undone.
        Vector3 targetPosition = new Vector3(x, y, transform.position.z);
        Vector3 targetRotation = QuadrantValues.QuadrantRotations[QuadrantValue];

        if (transform.eulerAngles != targetRotation)
        {
            transform.eulerAngles = targetRotation;
        }

        if (transform.position != targetPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeed * Time.deltaTime);
        }
    }

    public void ForceReset()
    {
        // Puts the platform straight into lane 0 at z 0, without the gradual move in Update.
        QuadrantValue = 0;

        Vector3 targetPosition = new Vector3(QuadrantValues.QuadrantPositions[QuadrantValue].x,
                                                QuadrantValues.QuadrantPositions[QuadrantValue].y, 0);

        Vector3 targetRotation = QuadrantValues.QuadrantRotations[QuadrantValue];

        transform.eulerAngles = targetRotation;
        transform.position = targetPosition;
    }
}
