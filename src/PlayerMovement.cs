/*
 * Drives the player's rigidbody. While a short downward sphere cast finds ground, vertical input
 * accelerates it forward, horizontal input turns it, and the laser guns are enabled; in the air
 * the guns are disabled. Hard horizontal collisions with objects on level layers cost health.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody body;
    private Health health;
    private LaserGun[] laserGuns;

    public LayerMask levelLayer;
    public float wallCollisionThreshold = 1;
    public float wallCollisionDamage = 1;
    public float acceleration = 1;
    public float angularAcceleration = 1;


    void Start()
    {
        body = GetComponent<Rigidbody>();
        health = GetComponent<Health>();
        laserGuns = GetComponentsInChildren<LaserGun>();
    }

    private void FixedUpdate()
    {
        if (Physics.SphereCast(new Ray(transform.position + transform.up * 0.4f, Vector3.down), 0.3f, 0.2f))
        {
            body.AddForce(body.transform.forward *  Input.GetAxis("Vertical") * acceleration, ForceMode.Acceleration);
            body.AddTorque(Vector3.up * Input.GetAxis("Horizontal") * angularAcceleration, ForceMode.Acceleration);
            foreach (var laserGun in laserGuns)
            {
                laserGun.enabled = true;
            }
        }
        else
        {
            foreach (var laserGun in laserGuns)
            {
                laserGun.enabled = false;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A first contact goes through the same check as sustained contact, so an impact can cause
        // damage on its first frame.
        OnCollisionStay(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        var impulse = collision.impulse;
        impulse.y = 0;

        // Checks that the other object's layer is in the mask and that the horizontal impulse
        // exceeds mass times threshold: with mass 2 and threshold 1, an impulse above 2 hurts.
        if ((levelLayer.value & (1 << collision.gameObject.layer)) != 0 && impulse.magnitude > body.mass * wallCollisionThreshold)
        {
            health.Damage(wallCollisionDamage);
        }
    }
}
