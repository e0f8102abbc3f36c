/*
 * Each frame ties this camera's viewport x to the parent transform's x plus offset, leaving y,
 * width and height unchanged.
 */
using UnityEngine;

public class ViewPortMovement : MonoBehaviour
{
    public Transform parentReference;
    Camera camera;
    public float offset = -100;

	void Start ()
    {
        camera = GetComponent<Camera>();
	}
	
	void Update ()
    {
        camera.rect = new Rect(parentReference.position.x + offset, camera.rect.y, camera.rect.width, camera.rect.height);
    }
}
