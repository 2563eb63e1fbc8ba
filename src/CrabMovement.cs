/*
 * Crab enemy that, every quarter second while a Player-tagged object exists, chirps, turns to face
 * it on the horizontal plane, then scuttles sideways with a small forward and upward kick.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CrabMovement : EnemyAI
{
    public AudioClip sound;

    private int facing = 1;

    protected override IEnumerator RunAI()
    {
        while (true)
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                var lookAtPos = player.transform.position;
                lookAtPos.y = transform.position.y;
                GetComponent<AudioSource>().PlayOneShot(sound);
                yield return transform.DOLookAt(lookAtPos, 0.25f).WaitForCompletion();

                // Keeps the sidestep direction with 90% chance and flips it otherwise, so the crab
                // mostly moves one way.
                facing = Random.value < 0.9f? facing : -facing;
                GetComponent<Rigidbody>().AddForce(transform.right * 2 * facing + transform.forward * 0.5f + transform.up, ForceMode.VelocityChange);
            }

            yield return new WaitForSeconds(0.25f);
        }
    }
}
