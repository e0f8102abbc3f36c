/*
 * When something enters this trigger, plays the point sound, shows floating text, destroys the
 * entering object, awards a special point and spawns a particle.
 */
using UnityEngine;

public class SpecialPoint : MonoBehaviour
{
    public ScoreHandler scoreHandler;
    public SpecialPointTextEffect specialPoint_FX;
    public SoundsManager soundManager;

    void OnTriggerEnter(Collider obj)
    {
        soundManager.Point_Sound();

        specialPoint_FX.TriggerSpecialEffect(obj.transform.position);
        // Destroy takes effect at the end of the frame, so obj.transform can still be read below.
        Destroy(obj.gameObject);

        scoreHandler.AssignSpecialPoint();

        // particle
        GameObject go = (GameObject)Instantiate(Resources.Load("SpecialScoreParticle"), obj.transform.position, Quaternion.identity);
        Vector3 v = Camera.main.transform.position;
        v += Camera.main.transform.forward * 10.0f;
        // Turns the particle toward a point 10 units in front of the camera.
        go.transform.LookAt(v);
    }
}
