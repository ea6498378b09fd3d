/*
 * Handles the player's death and revival. A collision with an Obstacle outside the Checkpoint
 * scene calls Breakup, which stops movement, tells gameManager the game has ended, hides the
 * player and spawns stackObject in its place. Continue, called by gameManager on a revived round,
 * undoes this and drops the player at (0, 10, 0). MenuBreakup does the same break without ending
 * the game.
 */
using UnityEngine;

public class playerCollision : MonoBehaviour
{
    /// <summary>
    /// Cleared on the first Obstacle hit so that later contacts do not break the player again; only
    /// Continue sets it back.
    /// </summary>
    bool active = true;
    public GameObject stackObject;
    public PlayerMovement movement;
    
    bool isCheckpoint = false;
    // Start is called before the first frame update
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Checkpoint")
        {
            isCheckpoint = true;
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (!isCheckpoint)
        {
            if (active && collisionInfo.collider.tag == "Obstacle")
            {
                active = false;
                Debug.Log("collision");
                Breakup();
            }
        }
        
        
    }
    public void Breakup()
    {
        movement.enabled = false;
        FindObjectOfType<gameManager>().EndGame();

        GetComponent<Collider>().enabled = false;
        GetComponent<Renderer>().enabled = false;
        GetComponent<PlayerMaterial>().enabled = false;

        for (var i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        Instantiate(stackObject, transform.position, transform.rotation);
        // The hidden player is made kinematic and kept at its height.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        GetComponent<Rigidbody>().isKinematic = true;

    }
    public void Continue()
    {
        movement.enabled = true;

        GetComponent<Collider>().enabled = true;
        GetComponent<Renderer>().enabled = true;

        for (var i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        GetComponent<PlayerMaterial>().enabled = true;
        GetComponent<PlayerMaterial>().Begin();

        

        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // This assignment replaces None, so afterwards only the Z position is frozen.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
        GetComponent<Rigidbody>().isKinematic = false;
        transform.position = new Vector3(0, 10, 0);
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        active = true;
    }

    public void MenuBreakup()
    {
        movement.enabled = false;

        GetComponent<Collider>().enabled = false;
        GetComponent<Renderer>().enabled = false;
        GetComponent<PlayerMaterial>().enabled = false;

        for (var i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        // Unlike Breakup, the pieces spawn with no rotation and the Y position is not frozen.
        Instantiate(stackObject, transform.position, Quaternion.identity);
        GetComponent<Rigidbody>().isKinematic = true;
    }
}
