/*
 * On hitting anything not tagged progenitor, deals 1 damage to the Health on it or a parent and
 * blasts nearby rigidbodies outward. It then removes the collider, mesh and light and stops
 * particle emission, so existing particles fade before the object is destroyed after
 * destructionDelay.
 */
using UnityEngine;

public class LaserImpact : MonoBehaviour
{
    public float destructionDelay;
    public float explosionForce = 1;
    public float explosionRadius = 0.25f;
    public float upwardsModifier = 0.5f;
    public string progenitor = "Player";

    void OnTriggerEnter(Collider other)
    {
        // Colliders carrying the shooter's tag are ignored, so a shot passes through its own side.
        if (other.tag == progenitor)
        {
            return;
        }

        var health = other.GetComponentInParent<Health>();
        if (health)
        {
            health.Damage(1);
        }

        var cs = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (var c in cs)
        {
            var rb = c.GetComponentInParent<Rigidbody>();
            if (rb)
            {
                rb.AddExplosionForce(explosionForce, transform.position, explosionRadius, upwardsModifier, ForceMode.Impulse);
            }
        }

        Destroy(GetComponent<Collider>());
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<Light>());

        var ps = GetComponent<ParticleSystem>();
        if (ps)
        {
            var emission = ps.emission;
            emission.enabled = false;
        }

        Destroy(gameObject, destructionDelay);
    }
}
