/*
 * Enables every EnemyAI on an entering collider's object and its children, so disabled enemies
 * start their AI.
 */
using UnityEngine;

public class EnemyTriggerer : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        foreach (var enemy in other.GetComponentsInChildren<EnemyAI>())
        {
            if (enemy)
            {
                enemy.enabled = true;
            }
        }
    }
}
