/*
 * Turns a checkpoint flat in Start. Each frame it checks whether the checkpoint has reached or
 * passed the player's z position. The first time it does, in the Checkpoint scene it adds 5 s to
 * the manager, tells Score, and increases the spawner's var. In other scenes it notifies
 * doubleManager. The passed flag makes this happen only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The checkpoints

public class CheckpointObject : MonoBehaviour
{
    private Transform player;
    private GameObject manager;
    private bool passed;
    private bool isDouble = true;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        gameObject.transform.Rotate(new Vector3(-90, 0, 0));
        if (SceneManager.GetActiveScene().name == "Checkpoint") {
            manager = GameObject.Find("Checkpoint Manager");
            isDouble = false;
        }
    }

    void Update()
    {
        if (gameObject.transform.position.z <= player.position.z && !passed) {
            if (!isDouble) {
                manager.GetComponent<CheckpointManager>().Checkpoint(5);
                GameObject.Find("Score").GetComponent<Score>().PassedCheckpoint();
                FindObjectOfType<CheckpointBlockSpawner>().var++;
            }
            else {
                FindObjectOfType<doubleManager>().ReachedCheckpoint();
            }
            passed = true;
        }
    }
}
