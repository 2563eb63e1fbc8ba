/*
 * Every 0.2 s, tweens the light to 75–125% of its starting intensity and nudges the object within
 * 0.05 units of its starting local position, forever.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Waver : MonoBehaviour
{
	IEnumerator Start()
	{
        Vector3 pos = transform.localPosition;
        Light light = GetComponent<Light>();
        float intensity = light.intensity;

        while(true)
        {
            light.DOIntensity(intensity * Random.Range(0.75f, 1.25f), 0.2f).SetEase(Ease.InOutQuad);
            yield return transform.DOLocalMove(pos + Random.insideUnitSphere * 0.05f, 0.2f).SetEase(Ease.InOutQuad).WaitForCompletion();
        }
	}
}
