/*
 * Spawns one row of three lanes per wave. Each wave has a 1-in-15 chance of a single wide obstacle
 * across the row; otherwise a stage picked from time since level load fills three codes (0 empty,
 * 1 block, 2 ramp, 3 stack). Those codes are shuffled and placed at spawnPoints 0–2, and the
 * interval shortens with elapsed time by the same formula as SlalomSpawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TinySpawner : MonoBehaviour
{
    public float timeBetweenWaves = 1f;
    private float timeToSpawn = 1f;
    public Transform[] spawnPoints;
    public GameObject blockPrefab;
    public GameObject rampPrefab;
    public GameObject WidePrefab;
    public GameObject stackPrefab;

    List<int> Blocks = new List<int>();

    void Update()
    {
        if (Time.time >= timeToSpawn)
        {
            if (Random.Range(0, 15) == 5)
            {
                // The wide obstacle sits at spawnPoints[0], lowered by 0.5 and rescaled, and it
                // replaces the whole row for this wave.
                GameObject current = Instantiate(WidePrefab, spawnPoints[0].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                current.transform.localScale = new Vector3(6, 3.03f, 2.92f);
            }
            else if(Time.timeSinceLevelLoad <= 10)
            {
                // Stage limits in seconds since level load are 10, 40, 60 and 80; anything later
                // is stage 5.
                Stage(1);
            }
            else if (Time.timeSinceLevelLoad <= 40)
            {
                Stage(2);
            }
            else if (Time.timeSinceLevelLoad <= 60)
            {
                Stage(3);
            }
            else if (Time.timeSinceLevelLoad <= 80)
            {
                Stage(4);
            }
            else
            {
                Stage(5);
            }
            
            timeToSpawn = Time.time + 40 * (timeBetweenWaves/(40 + 44 * (1 - Mathf.Exp(-0.016f * Time.timeSinceLevelLoad))));
        }  
    }

    private void Stage(int stage)
    {
        Blocks.Clear();

        if(stage == 1)
        {
            Blocks.Add(Random.Range(1, 4));
            // Random.Range(0, 3) × 1.5 rounded up maps 0, 1, 2 to 0, 2, 3, so these entries are
            // empty, ramp or stack.
            Blocks.Add(Mathf.CeilToInt(Random.Range(0, 3) * 3f / 2f));
            Blocks.Add(Mathf.CeilToInt(Random.Range(0, 3) * 3f / 2f));
        }
        else if(stage == 2)
        {
            Blocks.Add(chanceObstacle(2));
            Blocks.Add(chanceObstacle(2));
            Blocks.Add(0);
        }
        else if(stage == 3)
        {
            // Stage 3 always has exactly one block and two empty codes.
            Blocks.Add(1);
            Blocks.Add(0);
            Blocks.Add(0);
        }
        else if(stage == 4)
        {
            Blocks.Add(1);
            Blocks.Add(chanceObstacle(4));
            Blocks.Add(0);
        }
        else if(stage == 5)
        {
            Blocks.Add(chanceObstacle(5));
            Blocks.Add(chanceObstacle(5));
            Blocks.Add(0);
        }

        // Shuffling means the build order above never fixes which lane gets which code.
        Blocks = Shuffle(Blocks);

        for(int i = 0; i < 3; i++)
        {
            if(Blocks[i] == 1)
            {
                Instantiate(blockPrefab, spawnPoints[i].position, Quaternion.identity);
            }
            else if(Blocks[i] == 2)
            {
                Instantiate(rampPrefab, spawnPoints[i].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
            }
            else if(Blocks[i] == 3)
            {
                Stack(i);
            }
            else
            {
                // Values 7, 8 and 9 pass, so an empty lane still gets something 3 times in 10: a
                // stack 1 time in 5, otherwise a ramp.
                if(Random.Range(0, 10) > 6)
                {
                    if(Random.Range(0,5) == 0)
                    {
                        Stack(i);
                    }
                    else
                    {
                        Instantiate(rampPrefab, spawnPoints[i].position - new Vector3(0, 0.5f, 0), Quaternion.identity);
                    }
                }
            }
        }
    }

    private void Stack(int i)
    {
        // Four in five stacks are normal, and one in five is marked red through SetTheme.
        if (Random.Range(0, 5) != 0)
        {
            Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
        }
        else
        {
            GameObject current = Instantiate(stackPrefab, spawnPoints[i].position, Quaternion.identity);
            current.GetComponent<SetTheme>().isRed = true;
        }
    }

    /// <summary>
    /// Fisher–Yates in place: each position swaps with a random index from itself to the end, and
    /// the same list is returned.
    /// </summary>
    List<int> Shuffle(List<int> list)
    {
        for(int i = 0; i < list.Count; i++)
        {
            int tmp = list[i];
            int next = Random.Range(i, list.Count);
            list[i] = list[next];
            list[next] = tmp;
        }
        return list;
    }

    /// <summary>
    /// With chance 1/x this returns a random code from 0 to 3, otherwise a block; for x = 2 the
    /// chance of a block is 1/2 + 1/2 × 1/4 = 5/8.
    /// </summary>
    private int chanceObstacle(int x)
    {
        if(Random.Range(1,x+1) == 1)
        {
            return Random.Range(0, 4);
        }
        return 1;
    }
}
