/*
 * Tracks hit points for anything that can be hurt. Damage plays a hurt sound and tints meshes
 * toward red; at zero or below it shatters the object into voxel cubes that fly outward, then
 * destroys it. Update regenerates health up to maxHealth, scales the smoke with missing health,
 * and fades the red by restoring green and blue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Health : MonoBehaviour
{
    public float maxHealth = 1;
    public float initialHealthPercentage = 100;
    public AudioClip hurtSound;
    public AudioClip deathSound;
    public ParticleSystem smoke;

    public float deathExplosionPower = 2;

    private float health;
    public float regenerationRate;
    private MeshRenderer[] meshRenderers;
    /// <summary>
    /// Shared scratch list, reused on every death to collect the exploded cubes.
    /// </summary>
    private static List<GameObject> cubeBuffer = new List<GameObject>();

    public void Start()
    {
        health = maxHealth * initialHealthPercentage / 100;
        meshRenderers = GetComponentsInChildren<MeshRenderer>();
    }

    public void Damage(float damage)
    {
        PlayAudioClip2D.Play(hurtSound, 0.01f * damage);

        health -= damage;
        foreach (var renderer in meshRenderers)
        {
            // damage is the Lerp factor, so a hit of 1 or more turns the materials fully red.
            renderer.material.color = Color.Lerp(renderer.material.color, Color.red, damage);
        }

        if (health <= 0)
        {
            cubeBuffer.Clear();
            VoxelExploder.Explode(gameObject, cubeBuffer);

            float maxR = 0;
            foreach (var go in cubeBuffer)
            {
                if ((go.transform.position - transform.position).magnitude > maxR)
                {
                    maxR = (go.transform.position - transform.position).magnitude;
                }
            }

            foreach (var go in cubeBuffer)
            {
                var rb = go.GetComponent<Rigidbody>();
                // The push scales with the cube's distance divided by the farthest cube's
                // distance, so the farthest cube gets deathExplosionPower and nearer ones
                // proportionally less.
                rb.AddForce((rb.position - transform.position) * deathExplosionPower / maxR, ForceMode.VelocityChange);
            }

            PlayAudioClip2D.Play(deathSound, 0.01f);
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        health = Mathf.Min(health + regenerationRate * Time.deltaTime, maxHealth);
        if (smoke)
        {
            var emission = smoke.emission;
            // Empty health gives 50 smoke particles per second and full health gives none.
            emission.rateOverTime = (1 - health / maxHealth) * 50;
        }

       foreach (var renderer in meshRenderers) {
            var color = renderer.material.color;
            color.b = Mathf.Min(color.b + Time.deltaTime * 2, 1);
            color.g = Mathf.Min(color.g + Time.deltaTime * 2, 1);
            renderer.material.color = color;
        }
    }
}
