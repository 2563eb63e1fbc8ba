/*
 * Turret enemy that, every cooldown seconds, spawns a fireball at its position, launches it
 * forward at fireballSpeed, and plays the optional sound on the parent AudioSource.
 */
using System.Collections;
using UnityEngine;

public class ShootFireballs : EnemyAI
{
    public Rigidbody fireballPrefab;
    public AudioClip sound;

    public float fireballSpeed = 3;
    public float cooldown = 0.5f;

    protected override IEnumerator RunAI()
    {
        while (true)
        {
            yield return new WaitForSeconds(cooldown);
            var fireball = Instantiate(fireballPrefab, transform.position, transform.rotation);
            fireball.velocity = transform.forward * fireballSpeed;
            if (sound)
            {
                GetComponentInParent<AudioSource>().PlayOneShot(sound);
            }
        }

    }
}
