/*
 * Mimic enemy that, every quarter second while a Player-tagged object exists, plays its optional
 * sound, turns to face the player horizontally, hops forward and up, and bobs its lid in a
 * half-unit jump.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MimicAI : EnemyAI
{
    public Transform lid;
    public AudioClip sound;

    protected override IEnumerator RunAI()
    {
        while (true)
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                var lookAtPos = player.transform.position;
                lookAtPos.y = transform.position.y;
                if (sound)
                {
                    GetComponent<AudioSource>().PlayOneShot(sound);
                }
                yield return transform.DOLookAt(lookAtPos, 0.25f).WaitForCompletion();
                GetComponent<Rigidbody>().AddForce(transform.forward * 1 + transform.up * 2, ForceMode.VelocityChange);
                // The lid tween is not awaited, so it plays during the following wait.
                lid.DOLocalJump(lid.localPosition, 0.5f, 1, 0.5f).SetEase(Ease.InOutQuad);
            }
            yield return new WaitForSeconds(0.25f);
        }
    }
}
