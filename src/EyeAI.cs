/*
 * Eye enemy that turns to face the player every frame in Update while its coroutine strafes and
 * shoots. Each cycle it pushes toward the player if farther than followDistance, or away if
 * closer, and adds a sideways kick. It then pulses its first child's scale for one second and
 * fires a laser beam forward.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EyeAI : EnemyAI
{
    public AudioClip sound;
    public Rigidbody laserBeamPrefab;

    private GameObject player;
    private Rigidbody body;

    public float followDistance = 3;
    public float laserVelocity = 10;

    protected override IEnumerator RunAI()
    {
        body = GetComponent<Rigidbody>();
        // The player is looked up only once, so a player that appears later is never tracked.
        player = GameObject.FindGameObjectWithTag("Player");
        int facing = 1;

        while (true)
        {
            if (player)
            {
                var isFar = (player.transform.position - transform.position).magnitude > followDistance;
                facing = Random.value < 0.9f ? facing : -facing;
                body.AddForce(transform.forward * 2 * (isFar? 1 : -1)  + transform.right * facing * 4, ForceMode.VelocityChange);
            }

            yield return transform.GetChild(0).DOPunchScale(-Vector3.up * 0.02f, 1, 5).WaitForCompletion();
            var beam = Instantiate(laserBeamPrefab, transform.position + Vector3.up * 0.7f, transform.rotation);
            beam.velocity = transform.forward * laserVelocity;
            GetComponentInParent<AudioSource>().PlayOneShot(sound);

        }
    }

    private void Update()
    {
        if (player)
        {
            var lookAtPos = player.transform.position;
            lookAtPos.y = transform.position.y;
            transform.LookAt(lookAtPos);
        }
    }
}
