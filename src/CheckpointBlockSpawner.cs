/*
 * Spawns obstacle rows like the timed spawner, but counts waves. After ten waves it drops a
 * checkpoint in place of the next wave and resets the count. Difficulty follows var, which
 * CheckpointObject increases for each checkpoint passed. The gap between waves depends on the
 * CheckpointManager speed when that manager is found, and is fixed otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Spawns the obstacles

public class CheckpointBlockSpawner : MonoBehaviour {

    public Transform[] spawnPoints;
    public GameObject blockPrefab;
    public GameObject rampPrefab;
    public GameObject WidePrefab;
    public GameObject stackPrefab;
    public GameObject checkpointPrefab;

    private float timeToSpawn;
    public float timeBetweenWaves = 1f;
    public int waves;
    private int checkpoint = 10;
    private GameObject Checkpointmanager;
    public int var;

    void Start () {
        if (SceneManager.GetActiveScene().name == "Checkpoint") {
            Checkpointmanager = GameObject.FindGameObjectWithTag("CheckpointManager");
        }
    }

    private List<int> Blocks = new List<int>();


    void Update () {

        if (Time.time >= timeToSpawn) {
            // waves counts up to 10, so the next due slot places a checkpoint. Every cycle is ten
            // waves plus one checkpoint slot.
            if (waves >= checkpoint) {
                waves = 0;
                // Placed at x 0 and height 200, level in z with the first spawn point.
                Instantiate(checkpointPrefab, new Vector3(0, 200, spawnPoints[0].position.z), Quaternion.identity);
            }
            else {
                waves++;
                if (UnityEngine.Random.Range(0, 10) == 5) {
                    Instantiate(WidePrefab, spawnPoints[0].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                }
                else {
                    // var is the number of checkpoints passed, so the stage gets harder as
                    // checkpoints are cleared.
                    if (var <= 5) {
                        Stage(1, 3, 10, 5);
                    }
                    else if (var <= 10) {
                        Stage(2, 4, 8, 4);
                    }
                    else if (var <= 20) {
                        Stage(2, 5, 6, 4);
                    }
                    else if (var <= 30) {
                        Stage(3, 5, 4, 3);
                    }
                    else {
                        Stage(3, 6, 3, 1);
                    }
                }
            }
            // Outside the Checkpoint scene no manager is looked up, so waves fall back to a fixed
            // timeBetweenWaves gap.
            if (Checkpointmanager == null) {
                timeToSpawn = Time.time + timeBetweenWaves;
                return;
            }
            // Higher speed gives a shorter gap. With timeBetweenWaves 1, speed 40 gives 1 s and
            // speed 60 gives about 0.67 s. When the manager sets speed to 0, the float division
            // gives infinity and no later wave becomes due.
            timeToSpawn = Time.time + 40 * (timeBetweenWaves / Checkpointmanager.GetComponent<CheckpointManager>().speed);
        }


    }


    /// <summary>
    /// Places min to max blocks, both inclusive, in distinct lanes and fills each other lane from a
    /// 1–40 roll. max must not exceed the number of spawn points, or the retry loop never ends.
    /// </summary>
    private void Stage(int min, int max, int ramp, int stack) {
        int random = UnityEngine.Random.Range(min, max + 1);
        Blocks.Clear();
        for (int i = 0; i < random; i++) {
            int s = UnityEngine.Random.Range(0, spawnPoints.Length);
            while (Blocks.Contains(s)) {
                s = UnityEngine.Random.Range(0, spawnPoints.Length);
            }
            Blocks.Add(s);
        }

        for (int j = 0; j < spawnPoints.Length; j++) {
            if (Blocks.Contains(j)) {
                Instantiate(blockPrefab, spawnPoints[j].position, Quaternion.identity);
            }
            else {
                // For Stage(3, 6, 3, 1), rolls 1–3 give a ramp, 4–5 a stack (red with a 1 in 5
                // chance) and 6–40 nothing.
                int random2 = UnityEngine.Random.Range(1, 41);
                if (1 <= random2 && random2 <= ramp) {
                    Instantiate(rampPrefab, spawnPoints[j].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                }
                else if (random2 <= (ramp + stack) + 1) {

                    if (UnityEngine.Random.Range(0, 5) == 0) {
                        GameObject stackObject = Instantiate(stackPrefab, spawnPoints[j].position, Quaternion.identity);
                        stackObject.GetComponent<SetTheme>().isRed = true;
                    }
                    else {
                        Instantiate(stackPrefab, spawnPoints[j].position, Quaternion.identity);
                    }

                }
            }
        }
    }
}
