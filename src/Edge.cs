/*
 * Sets Global.gameOver when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

//地图边缘检测
public class Edge : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Global.gameOver = true;
        }
    }
}
