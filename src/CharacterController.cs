/*
 * Moves the player from the input axes and, on Space, swaps its form among the Resources prefabs
 * Status1 to StatusN. OverNextStatus first skips forms whose NextStatusDetec trigger reports map
 * overlap. GetNextStatus then advances one form and rebuilds the sprite and collider.
 * Global.banChange blocks the swap.
 */
using UnityEngine;

//角色控制

public class CharacterController : MonoBehaviour
{
    public float moveSpeed = 1f;
    public Rigidbody2D rb2D;
    Vector2 movement;

    /// <summary>
    /// Form number, counted from 1 and wrapping from statusMax back to 1; statusTrigger[k] belongs
    /// to form k+1.
    /// </summary>
    int statusCount = 1;

    [HideInInspector]
    public SpriteRenderer thisSprite;
    [HideInInspector]
    public PolygonCollider2D thisCollider;
    public GameObject nextStatus;
    public GameObject[] statusTrigger;

    [Header("状态信息")]
    GameObject statusPrefab;
    public int statusMax;

    Vector2 lastPos;

    void Start()
    {
        thisSprite = GetComponent<SpriteRenderer>();
        statusPrefab = Resources.Load("Status1") as GameObject;
        thisSprite.sprite = statusPrefab.GetComponent<SpriteRenderer>().sprite;
        thisCollider = gameObject.AddComponent<PolygonCollider2D>();
        thisCollider.enabled = true;
        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        if (Input.GetKeyDown(KeyCode.Space) && !Global.banChange)
        {
            OverNextStatus();
            GetNextStatus();
            // Puts back the position that the last frame ended with.
            transform.position = lastPos;
        }
        lastPos = transform.position;

        Debug.Log(statusCount);
    }

    private void FixedUpdate()
    {
        // Raw axes are -1, 0 or 1, so with moveSpeed 1 and a 0.02 fixed step the body moves 0.02
        // units per axis per step.
        rb2D.MovePosition(rb2D.position + movement * moveSpeed * Time.fixedDeltaTime);
    }

    void GetNextStatus()
    {
        if (statusCount >= statusMax)
        {
            statusCount = 1;
        }
        else
        {
            statusCount++;
        }
        
        statusPrefab = Resources.Load("Status" + statusCount) as GameObject;

        // The old collider is replaced rather than kept, so the new one takes the new sprite's
        // outline.
        Destroy(thisCollider);
        thisSprite.sprite = statusPrefab.GetComponent<SpriteRenderer>().sprite;
        thisCollider = gameObject.AddComponent<PolygonCollider2D>();
        thisCollider.enabled = true;
    }

    //进入下一个状态需无障碍
    void OverNextStatus()
    {
        // Checks the other forms ahead; it stops at the first one whose trigger is not set.
        for (int i = 0; i < statusMax - 1; i++)
        {
            // With statusMax 3 and statusCount 1, index 1 (form 2) is checked first. If it is
            // blocked, statusCount becomes 2 and index 2 is checked; if that is clear, the loop
            // stops and GetNextStatus lands on form 3.
            int nextCount = statusCount - 1;
            if (statusCount >= statusMax)
            {
                nextCount = 0;
            }
            else
            {
                nextCount++;
            }

            if (statusTrigger[nextCount].GetComponent<NextStatusDetec>().isStatueDetec)
            {
                if (statusCount >= statusMax)
                {
                    statusCount = 1;
                }
                else
                {
                    statusCount++;
                }
            }
            else
            {
                return;
            }
        }
    }
}
