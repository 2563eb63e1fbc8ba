/*
 * Hopping blob enemy loop: it turns to a random yaw over one second, leaps forward and up with an
 * instant velocity change, squash-pulses its first child's scale, then plays the hop sound.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BlobMovement : EnemyAI
{
    public AudioClip sound;

    protected override IEnumerator RunAI()
    {
        var body = GetComponent<Rigidbody>();

        while (true)
        {
            yield return transform.DORotate(new Vector3(0, Random.Range(0, 360), 0), 1).SetEase(Ease.InOutQuad).WaitForCompletion();
            body.AddForce(transform.forward * 2 + transform.up * 3, ForceMode.VelocityChange);
            yield return transform.GetChild(0).DOPunchScale(Vector3.up * 0.03f, 0.5f, 5).WaitForCompletion();
            GetComponent<AudioSource>().PlayOneShot(sound);
        }
    }
}
