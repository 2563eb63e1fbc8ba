/*
 * Speaks its line when any collider enters, then deactivates itself.
 */
using UnityEngine;
public class DialogTrigger : MonoBehaviour
{
    [TextArea] public string line;
    public AudioClip clip;

    public void OnTriggerEnter(Collider collider)
    {
        DialogSystem.Speak(line, clip);
        gameObject.SetActive(false);
    }
}
