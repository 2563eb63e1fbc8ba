/*
 * Each frame scales the light's starting intensity by the curve at t, where t grows by one every
 * duration seconds.
 */
using UnityEngine;

public class AnimateLightIntensity : MonoBehaviour
{
    public AnimationCurve curve;
    public float duration;
    public Light _light;

    private float t;
    private float intensity;

    void Start()
    {
        intensity = _light.intensity;
    }

    void Update()
    {
        _light.intensity = intensity * curve.Evaluate(t);
        t += Time.deltaTime / duration;
    }
}
