/*
 * Base enemy whose Start launches the subclass's RunAI coroutine.
 */
using System.Collections;
using UnityEngine;

public abstract class EnemyAI : MonoBehaviour
{
    public void Start()
    {
        StartCoroutine(RunAI());
    }


    protected abstract IEnumerator RunAI();
}
