/*
 * Enemy that loops forever: it waits one second, turns to a random yaw over half a second, then
 * takes an instant forward velocity kick of 4.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BadShipAI : EnemyAI
{
    protected override IEnumerator RunAI()
    {
        var body = GetComponent<Rigidbody>();

        while (true)
        {
            yield return new WaitForSeconds(1);
            yield return transform.DORotate(new Vector3(0, Random.Range(0, 360), 0), 0.5f).SetEase(Ease.InOutQuad).WaitForCompletion();
            body.AddForce(transform.forward * 4, ForceMode.VelocityChange);
        }
    }
}
