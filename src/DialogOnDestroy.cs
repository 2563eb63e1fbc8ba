/*
 * Speaks its dialog line and clip when this object is destroyed.
 */
using UnityEngine;

public class DialogOnDestroy : MonoBehaviour
{
    [TextArea] public string line;
    public AudioClip clip;

    public void OnDestroy()
    {
        DialogSystem.Speak(line, clip);
        gameObject.SetActive(false);
    }
}
