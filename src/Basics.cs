/*
 * Shows two equivalent ways to tween: a shortcut DOMove on cubeA and a generic DOTween.To getter
 * and setter on cubeB, each moving relatively by (-2,2,0) and yoyo-looping forever.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Plugins.Options;

public class Basics : MonoBehaviour
{
    private void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }

    public Transform cubeA;
    public Transform cubeB;
}
