using UnityEngine;

/// <summary>
/// Plays the scene's sound effects through the AudioSource of its object; each scene holds one.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public static void PlaySFX(AudioClip clip, float volume = 1f)
    {
        instance.audioSource.PlayOneShot(clip, volume);
    }
}
