/*
 * Destroys its own GameObject once DestructionTimer, counted down each frame by frame time,
 * reaches zero or below.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    //Timer where objects are being destroyed
    public float DestructionTimer = 3f;

    void Start()
    {

    }

    void Update()
    {
        DestructionTimer -= Time.deltaTime;
        if (DestructionTimer <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
