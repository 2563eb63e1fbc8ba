/*
 * Turtle enemy that repeatedly plays its optional sound, hops forward and up, then turns 45
 * degrees over half a second, keeping its turn direction 90% of the time.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class TurtleAI : EnemyAI
{
    public AudioClip sound;
    private int facing = 1;

    protected override IEnumerator RunAI()
    {
        while (true)
        {
            if (sound)
            {
                GetComponent<AudioSource>().PlayOneShot(sound);
            }
            facing = Random.value < 0.9f ? facing : -facing;

            GetComponent<Rigidbody>().AddForce(transform.forward * 3 + transform.up * 2, ForceMode.VelocityChange);
            // Rotation target adds 45 degrees to the yaw in euler space.
            yield return transform.DORotate(transform.eulerAngles + Vector3.up * facing * 45, 0.5f).WaitForCompletion();
        }
    }
}
