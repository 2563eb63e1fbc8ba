/*
 * Loads the named scene when the configured input button is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeWorldOnInput : MonoBehaviour
{
    public string input;
    public string world;

    void Update()
    {
        if (Input.GetButtonUp(input))
        {
            SceneManager.LoadScene(world);
        }
    }
}
