/*
 * Drifting asteroid enemy: it starts with a random horizontal velocity and a random spin about the
 * vertical axis, then after each physics step it damps its speed by 10% while that speed exceeds
 * speedLimit.
 */
using System.Collections;
using UnityEngine;

public class AsteroidAI : EnemyAI
{
    public float speedLimit = 2;
    public float angularVelocity = 2;

    protected override IEnumerator RunAI()
    {
        var body = GetComponent<Rigidbody>();
        var velocity2d = Random.insideUnitCircle * speedLimit;
        body.velocity = new Vector3(velocity2d.x, 0, velocity2d.y);
        body.angularVelocity = new Vector3(0, Random.Range(-angularVelocity,angularVelocity), 0);

        while (true)
        {
            yield return new WaitForFixedUpdate();
            if (body.velocity.sqrMagnitude > speedLimit * speedLimit)
            {
                body.velocity *= 0.9f;
            }
        }
    }
}
