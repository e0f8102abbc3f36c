using UnityEngine;

public class RotatingBallEffect : MonoBehaviour
{
    //Speed of the self rotation
    public float speed = 300f;

    void Update()
    {
        // Spins the ball around its local x axis at speed degrees per second.
        transform.Rotate(speed * Time.deltaTime, 0, 0);
    }
}
