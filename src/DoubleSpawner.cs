/*
 * Spawns obstacle rows with a Fling that launches some objects. Spawning pauses after every 8 s of
 * active time to drop a checkpoint and resumes when Continue is called. buffer holds the total
 * paused time, so activeTime, which sets difficulty and intervals, excludes pauses. stackLim
 * counts down a run of stack-only rows: each wave slot in a run lowers it by one, and normal waves
 * resume when it reaches 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Spawns the doble version obstacles

public class DoubleSpawner : MonoBehaviour {

    public Transform[] spawnPoints;
    public GameObject blockPrefab;
    public GameObject rampPrefab;
    public GameObject WidePrefab;
    public GameObject stackPrefab;
    public GameObject checkpointPrefab;

    public float timeBetweenWaves = 1f;
    private float timeToSpawn = 1f;

    private int stackLim;

    public float activeTime;
    private float buffer;
    private float timeOfPause;


    private void Start() {
        // Starting at 5 makes the level open with four gapped stack rows at short intervals, then
        // one empty slot with a full interval, before normal waves.
        stackLim = 5;
    }


    private List<int> Blocks = new List<int>();
    private bool isSpawning = true;
    private float checkpointGap = 8f;

    void Update () {
        activeTime = Time.timeSinceLevelLoad - buffer;


        // checkpointGap moves up by 8, so checkpoints come at 8, 16, 24 s of active time. The
        // pause start is recorded for Continue.
        if (isSpawning && activeTime >= checkpointGap) {
            checkpointGap += 8f;
            timeOfPause = Time.timeSinceLevelLoad;
            Checkpoint();
            isSpawning = false;
        }

        if ((isSpawning) && (Time.time >= timeToSpawn)) {
            if (stackLim <= 0) {
                // 1 in 13 chance of a wide obstacle. Otherwise there is a 1 in 10 chance of a full
                // row of stacks with no gaps.
                if (UnityEngine.Random.Range(0, 13) == 5) {
                    Instantiate(WidePrefab, spawnPoints[0].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                }
                else if (UnityEngine.Random.Range(0, 10) == 5) {
                    JustStacks(false);
                }
                else {
                    if (activeTime <= 20) {
                        // Only this first stage sets launch to false, so its blocks and ramps are
                        // never flung. Its stacks still go to Fling.
                        Stage(1, 3, 9, 5, false);
                    }
                    else if (activeTime <= 30) {
                        Stage(2, 4, 8, 6, true);
                    }
                    else if (activeTime <= 50) {
                        Stage(2, 5, 6, 8, true);
                    }
                    else if (activeTime <= 60) {
                        Stage(3, 6, 5, 9, true);
                    }
                    else {
                        Stage(3, 5, 6, 9, true);
                    }
                }
                // Same shrinking interval as the timed spawner, but driven by activeTime. After
                // each normal wave there is a 1 in 15 chance to start a new run of stack rows.
                timeToSpawn = Time.time + 40 * (timeBetweenWaves / (40 + 44 * (1 - Mathf.Exp(-0.016f * activeTime))));
                // A value of 6 gives five stack rows and one empty slot.
                if (UnityEngine.Random.Range(0, 15) == 1) {
                    stackLim = 6;
                }
            }
            else {
                if (stackLim != 1) {
                    JustStacks(true);
                    // Stack rows come at 3/8 of the normal interval. Example: at activeTime 0 with
                    // timeBetweenWaves 1, the gap is 0.375 s.
                    timeToSpawn = Time.time + 40 * (timeBetweenWaves / (40 + 44 * (1 - Mathf.Exp(-0.016f * activeTime) )) * (3f/8f) );
                }
                else {
                    timeToSpawn = Time.time + 40 * (timeBetweenWaves / (40 + 44 * (1 - Mathf.Exp(-0.016f * activeTime))));
                }
                stackLim -= 1;
            }
        }

    }


    /// <summary>
    /// With gaps, each lane is left empty with a 1 in 5 chance. Any stack that is placed is red
    /// with a 1 in 5 chance and is passed to Fling.
    /// </summary>
    private void JustStacks(bool gaps) {
        for (int i = 0; i < spawnPoints.Length; i++) {
            if ((!gaps) || UnityEngine.Random.Range(0, 5) != 0) {
                if (UnityEngine.Random.Range(0, 5) != 0) {
                    GameObject part = Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
                    Fling(part);
                }
                else {
                    GameObject part = Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
                    part.GetComponent<SetTheme>().isRed = true;
                    Fling(part);
                }
            }
        }
    }


    /// <summary>
    /// Places min to max blocks, both inclusive, in distinct lanes and fills the other lanes from a
    /// 1–40 roll. max must not exceed the number of spawn points, or the retry loop never ends.
    /// </summary>
    private void Stage(int min, int max, int ramp, int stack, bool launch) {
        GameObject block = gameObject;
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
                block = Instantiate(blockPrefab, spawnPoints[j].position, Quaternion.identity);
                if (launch) {
                    Fling(block);
                }
            }
            else {
                // For Stage(2, 5, 6, 8, true), rolls 1–6 give a ramp, 7–15 a stack and 16–40
                // nothing.
                int random2 = UnityEngine.Random.Range(1, 41);
                if (1 <= random2 && random2 <= ramp) {
                    block = Instantiate(rampPrefab, spawnPoints[j].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                    if (launch) {
                        Fling(block);
                    }
                }
                else if (random2 <= (ramp + stack) + 1) {

                    if (UnityEngine.Random.Range(0, 5) != 0) {
                        block = Instantiate(stackPrefab, spawnPoints[j].position, Quaternion.identity);
                    }
                    else {
                        block = Instantiate(stackPrefab, spawnPoints[j].position, Quaternion.identity);
                        block.GetComponent<SetTheme>().isRed = true;
                    }
                    Fling(block);
                }
            }
        }
    }

    public void Checkpoint() {
        // Placed at x 0 and height 200, level in z with the first spawn point.
        Instantiate(checkpointPrefab, new Vector3(0, 200, spawnPoints[0].position.z), Quaternion.identity);
    }

    public void Continue() {
        // Example: paused at 8.0 s and resumed at 11.5 s. buffer grows by 3.5, so activeTime
        // carries on from 8.0 and the next checkpoint comes at 16 s of active time.
        buffer += (Time.timeSinceLevelLoad - timeOfPause);
        isSpawning = true;
    }


    public void Fling(GameObject t) {
        // 1 in 3 chance to launch. Sideways force is an int from -100 to 99 times 100, and upward
        // force is a float from 750 to 1250 times 30. Torque is the same random amount on every
        // axis.
        if (UnityEngine.Random.Range(0, 3) == 0) {
            t.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-100, 100) * 100, UnityEngine.Random.Range(750f, 1250f) * 30, 0);
            t.GetComponent<Rigidbody>().AddTorque(Vector3.one * UnityEngine.Random.Range(-100, 100));
        }
    }

}
