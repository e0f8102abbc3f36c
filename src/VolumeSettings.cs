/*
 * Sets the global listener volume from the slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{
    public Slider slider;

    void Update()
    {
        AudioListener.volume = slider.value;
    }
}
