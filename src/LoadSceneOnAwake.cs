/*
 * Loads the named scene as soon as this object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnAwake : MonoBehaviour
{
    public string scene;

    void Awake()
    {
        SceneManager.LoadScene(scene);
    }
}
