/*
 * Loads the Win scene delay seconds after any collider enters the trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameWinOnTrigger : MonoBehaviour
{
    public float delay = 5;
    private IEnumerator OnTriggerEnter(Collider other)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Win");
    }
}
