/*
 * Tracks whether this trigger overlaps any Map-tagged collider; CharacterController reads the flag
 * before a form change.
 */
using UnityEngine;

public class NextStatusDetec : MonoBehaviour
{
    /// <summary>
    /// Set while a "Map" collider overlaps this trigger.
    /// </summary>
    public bool isStatueDetec;
    /// <summary>
    /// Counts overlapping Map colliders: with two overlapping, one leaving gives 1, so the flag
    /// stays set.
    /// </summary>
    int mapCount;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Map")
        {
            mapCount++;
            isStatueDetec = true;
            Debug.Log(isStatueDetec);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Map")
        {
            isStatueDetec = --mapCount > 0;
            Debug.Log(isStatueDetec);
        }
    }

}
