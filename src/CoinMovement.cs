using UnityEngine;
using UnityEngine.SceneManagement;

// Decides coin movement

public class CoinMovement : MonoBehaviour {

    public Rigidbody rb;
    public float forwardForce = 2000f;

    void Start() {
        // Later coins push harder, with 5 extra per second since load: 2150 at 30 s.
        forwardForce += Time.timeSinceLevelLoad * 5;
    }

    // We use Fixed Update as there are physics to do

    void FixedUpdate() {

        // Add a forward force
        rb.AddForce(0, 0, -forwardForce * Time.deltaTime);

        // Check if the coin has passed the player or dropped too low
        if (transform.position.z < -8 || transform.position.y < -4) {
            Destroy(gameObject);
        }

    }
}
