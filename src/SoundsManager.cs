/*
 * Plays fixed sound effects by index from sounds, rotating through the audio sources so each call
 * uses the next one.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    public AudioSource[] audioSource;
    public AudioClip[] sounds;

    int audioSourceIndex = 0;
	
	void Update ()
    {
		
	}

    public void Start_Sound()
    {
        // Each effect sets its clip on the current source, so sounds needs at least six clips for
        // indices 0 to 5.
        audioSource[audioSourceIndex].clip = sounds[0];
        PlaySound();
    }

    public void Point_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[1];
        PlaySound();
    }

    public void Menu_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[2];
        PlaySound();
    }

    public void Death_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[3];
        PlaySound();
    }

    public void ColorFade_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[4];
        PlaySound();
    }

    public void Jump_Sound()
    {
        audioSource[audioSourceIndex].clip = sounds[5];
        PlaySound();
    }

    void PlaySound()
    {
        audioSource[audioSourceIndex].Play();
        // Round robin: with three sources, calls use 0, 1, 2, 0. A new sound does not stop either
        // of the last two.
        audioSourceIndex++;

        if (audioSourceIndex >= audioSource.Length)
        {
            audioSourceIndex = 0;
        }
    }
}
