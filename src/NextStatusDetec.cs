using UnityEngine;

public class NextStatusDetec : MonoBehaviour
{
    /// <summary>
    /// Starts true, so it stays true until a "Map" collider leaves this trigger.
    /// </summary>
    public bool isStatueDetec = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Map")
        {
            isStatueDetec = true;
            Debug.Log(isStatueDetec);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Map")
        {
            // Only an exit clears the flag; overlapping several "Map" colliders can clear it while
            // one still touches.
            isStatueDetec = false;
            Debug.Log(isStatueDetec);
        }
    }

}
