/*
 * In the Checkpoint scene, each frame this copies CheckpointManager's speed into the obstacle's
 * forward force. It reports player contacts by setting the manager's hit flag: 1 for an object
 * tagged Obstacle, 2 for one tagged Ramp. In other scenes it disables itself in Start, so Update
 * never runs there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Decides how the obstacles react to the player hitting it

public class CheckpointBehaviour : MonoBehaviour {

    /// <summary>
    /// Static, so every instance writes to and reads one shared value.
    /// </summary>
    public static float speed = 40f;
    private GameObject manager;

    private void Start() {
        if (SceneManager.GetActiveScene().name != "Checkpoint") {
            enabled = false;
            return;
        }
        manager = GameObject.FindGameObjectWithTag("CheckpointManager");
    }

    void Update() {
        speed = manager.GetComponent<CheckpointManager>().speed;
        gameObject.GetComponent<ObstacleMovement>().forwardForce = speed;
    }

    private void OnCollisionEnter(Collision collisionInfo) {
        if (enabled) {
            if (gameObject.tag == "Obstacle" && collisionInfo.collider.tag == "Player") {
                manager.GetComponent<CheckpointManager>().hit = 1;
            }
            else if (gameObject.tag == "Ramp" && collisionInfo.collider.tag == "Player") {
                manager.GetComponent<CheckpointManager>().hit = 2;
            }
        }
    }
}
