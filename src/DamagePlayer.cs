/*
 * Damages a Player-tagged object on collision, at most once per coolDown seconds, through its
 * Health component.
 */
using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    public float damage = 1;
    public float coolDown = 0.5f;

    private float lastDamaged;

    void OnCollisionEnter(Collision collision)
    {
        if (Time.time > lastDamaged + coolDown && collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Health>().Damage(damage);
            lastDamaged = Time.time;
        }
    }
}
