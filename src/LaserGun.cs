/*
 * Fires a laser beam along this transform's forward when Fire1 exceeds half, at most once per
 * coolDown seconds, and plays the shot sound on the parent AudioSource.
 */
using UnityEngine;

public class LaserGun : MonoBehaviour
{
    public Rigidbody laserBeamPrefab;
    public AudioClip sound;

    public float coolDown = 0.5f;
    public float laserVelocity = 10;
    private float lastFired;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetAxis("Fire1") > 0.5f && Time.time - lastFired > coolDown)
        {
            var laser = Instantiate(laserBeamPrefab, transform.position, transform.rotation);
            laser.velocity = transform.forward * laserVelocity;
            GetComponentInParent<AudioSource>().PlayOneShot(sound);
            lastFired = Time.time;
        }
    }
}
