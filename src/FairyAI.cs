/*
 * Companion that eases toward a point two units from the player along their current line, raised
 * by height, and faces the player's raised position only while it is still moving noticeably.
 */
using UnityEngine;

public class FairyAI : MonoBehaviour
{
    public Transform player;
    private Vector3 velocity;
    public float height = 1.5f;

    void LateUpdate()
    {
        if (player)
        {
            var targetPos = player.position - (player.position - transform.position).normalized * 2;
            targetPos.y = player.position.y + height;
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, 0.3f);
            if (velocity.magnitude > 0.01)
            {
                transform.LookAt(player.position + Vector3.up * height);
            }
        }
    }
}
