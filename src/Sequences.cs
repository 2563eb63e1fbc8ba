/*
 * Builds a DOTween sequence that rises while rotating, then squashes, with a relative X move
 * spanning the whole sequence, played four times in alternating directions.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(target.DOMoveY(2, 1));
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        sequence.Append(target.DOScaleY(0.2f, 1));
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration())
            .SetRelative());
        sequence.SetLoops(4, LoopType.Yoyo);
    }
}
