/*
 * Stretches this model vertically by the ratio of springBody's current height above it to the
 * height measured at Awake.
 */
using UnityEngine;
public class JumpStretch : MonoBehaviour
{
    public Transform springBody;

    private Vector3 modelScale;
    private float baseHeight;

    void Awake()
    {
        modelScale = transform.localScale;
        baseHeight = springBody.position.y - transform.position.y;
    }

    void LateUpdate()
    {
        transform.localScale = Vector3.Scale(modelScale, new Vector3(1, (springBody.position.y - transform.position.y) / baseHeight, 1));
    }
}
