/*
 * Spawns rows of obstacles across the spawn points at intervals that shrink as the level goes on.
 * On each Update where the next spawn time has passed, it makes one random pick: a wide obstacle,
 * a full row of stacks, or a Stage wave whose settings depend on time since level load. It then
 * schedules the next wave. Stage picks distinct lanes for blocks and fills the other lanes with a
 * ramp, a stack or nothing. Stage clears and refills the shared Blocks list on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlockSpawner : MonoBehaviour {

    public Transform[] spawnPoints;
    public GameObject blockPrefab;
    public GameObject rampPrefab;
    public GameObject WidePrefab;
    public GameObject stackPrefab;

    public float timeBetweenWaves = 1f;
    private float timeToSpawn = 1f;


    private void Start() {
        // When SaveSystem.returnFrame() gives 6, Random is seeded from the day of the year times
        // the year. The random sequence then starts from the same seed on any given date.
        if (SaveSystem.returnFrame() == 6) {
            UnityEngine.Random.InitState(DateTime.Now.DayOfYear*DateTime.Now.Year);
        }
    }


    private List<int> Blocks = new List<int>();

    void Update () {

        if (Time.time >= timeToSpawn) {
            // Random.Range with ints excludes the upper bound, so this gives a 1 in 10 chance of a
            // wide obstacle. Otherwise a second roll gives 1 in 15 for a full row of stacks.
            if (UnityEngine.Random.Range(0, 10) == 5) {
                Instantiate(WidePrefab, spawnPoints[0].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
            }
            else if (UnityEngine.Random.Range(0, 15) == 5) {
                // Every lane gets a stack, and each one is red with a 1 in 7 chance.
                for (int i = 0; i < spawnPoints.Length; i++) {
                    if (UnityEngine.Random.Range(0, 7) == 0) {
                        GameObject stackObject = Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
                        stackObject.GetComponent<SetTheme>().isRed = true;
                    }
                    else {
                        Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
                    }
                }
            }
            else {
                // Later stages place more blocks per row and fewer ramps and stacks, until the
                // last stage after 60 s.
                if (Time.timeSinceLevelLoad <= 20) {
                    Stage(1, 3, 10, 5);
                }
                else if (Time.timeSinceLevelLoad <= 30) {
                    Stage(2, 4, 8, 4);
                }
                else if (Time.timeSinceLevelLoad <= 40) {
                    Stage(2, 5, 6, 3);
                }
                else if (Time.timeSinceLevelLoad <= 60) {
                    Stage(3, 6, 5, 2);
                }
                else {
                    Stage(4, 5, 6, 3);
                }
            }
        
            // The interval starts at timeBetweenWaves and shrinks toward 40/84 of it. Example with
            // timeBetweenWaves 1 at 60 s: exp(-0.96) ≈ 0.383, so 40 / (40 + 44 × 0.617) ≈ 0.6 s.
            timeToSpawn = Time.time + 40*(timeBetweenWaves / (40 + 44 * (1 - Mathf.Exp(-0.016f * Time.timeSinceLevelLoad))));
        }
        
    }


    /// <summary>
    /// Places between min and max blocks, both inclusive, in distinct lanes. ramp and stack are
    /// counts out of a 1–40 roll for each free lane. max must not exceed the number of spawn
    /// points, or the retry loop cannot find an unused lane.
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
                // Rolls 1–ramp give a ramp, and the next ramp+1 to ramp+stack+1 give a stack. For
                // Stage(1, 3, 10, 5) that is 10/40 ramp, 6/40 stack and 24/40 empty. A stack is
                // red with a 1 in 5 chance.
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
