/*
 * A single on-screen dialog box reached through a static instance: Speak shows a line, replaces
 * any voice clip that is playing, and schedules the text to clear.
 */
using UnityEngine;
using TMPro;
public class DialogSystem : MonoBehaviour
{
    public static DialogSystem instance;
    public AudioSource audioSource;
    public TextMeshProUGUI text;

    private float timeToHide;

    void Awake()
    {
        instance = this;
    }

    public static void Speak(string line, AudioClip sound)
    {
        if (instance && instance.audioSource)
        {
            instance.text.text = line;
            // Display time grows with length: a 20-character line stays for 3 seconds.
            instance.timeToHide = Time.time + line.Length * 0.15f;
            instance.audioSource.Stop();
            if (sound)
            {
                instance.audioSource.clip = sound;
                instance.audioSource.Play();
            }
        }
    }

    private void Update()
    {
        if (Time.time > timeToHide)
        {
            text.text = string.Empty;
        }
    }
}
