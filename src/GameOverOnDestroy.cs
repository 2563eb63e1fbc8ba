/*
 * When this object is destroyed, a separate loader object created at Start gets a component that
 * waits three seconds and then loads the given scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverOnDestroy : MonoBehaviour
{
    public string scene;
    private GameObject loader;

    private void Start()
    {
        loader = new GameObject("loader");
    }

    void OnDestroy()
    {
        if (loader)
        {
            loader.AddComponent<Loader>().scene = scene;
        }
    }

    private class Loader : MonoBehaviour
    {
        public string scene;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(3);
            SceneManager.LoadScene(scene);
        }
    }
}
