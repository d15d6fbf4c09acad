/*
 * Sets Global.nextLevel when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

//地图终点检测
public class NextLevel : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Global.nextLevel = true;
        }
    }
}
