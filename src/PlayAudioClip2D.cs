/*
 * Exposes this object's AudioSource through a static field so any script can play one-shot clips
 * through it.
 */
using UnityEngine;

public class PlayAudioClip2D : MonoBehaviour
{
    public static AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public static void Play(AudioClip clip, float volume)
    {
        source.PlayOneShot(clip, volume);
    }
}
