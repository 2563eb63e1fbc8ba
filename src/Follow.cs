/*
 * Smoothly trails to a point one unit ahead of the target along the target's forward direction.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform target;

    private Vector3 velocity;

    void LateUpdate()
    {
        if (target)
        {
            transform.position = Vector3.SmoothDamp(transform.position, target.position + target.forward * 1, ref velocity, 0.4f);
        }
    }
}
