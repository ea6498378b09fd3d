/*
 * Spawns a pair of walls each wave, with a gap between them that moves left or right from one wave
 * to the next, so the open lane winds like a slalom course. Update sets the gap width and the
 * largest step from the wave counter ID. GenerateNext then moves the gap's left edge until it
 * fits, and SpawnPair places the walls and sometimes a ramp or stack inside the gap. The spawn
 * interval shrinks as time since the level loaded grows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlalomSpawner : MonoBehaviour
{
    public float timeBetweenWaves = 1f;
    private float timeToSpawn = 1f;
    public Transform[] spawnPoints;
    public GameObject rightPrefab;
    public GameObject leftPrefab;
    public GameObject rampPrefab;
    public GameObject stackPrefab;
    /// <summary>
    /// gap is the number of free spawn points between the two walls, and displacement is the
    /// largest step the gap's left edge may move per wave.
    /// </summary>
    int gap = 5;
    int displacement = 1;
    public int ID;
    int temp;
    /// <summary>
    /// -1 means no wave has been placed yet, so the first wave picks a random start.
    /// </summary>
    int starter = -1;
    void Update()
    {
        if(Time.time >= timeToSpawn)
        {
            // Tiers by ID: waves 0–1 have gap 5, 2–3 gap 4 and 4–5 gap 3; after that displacement
            // grows while the gap narrows, and later the gap becomes random.
            if (ID <= 5)
            {
                if (ID <= 1)
                {
                    gap = 5;
                }
                else if (ID <= 3)
                {
                    gap = 4;
                }
                else if (ID <= 5)
                {
                    gap = 3;
                }
            }
            else if (ID <= 10)
            {
                gap = 3;
                displacement = 2;
            }
            else if (ID <= 20)
            {
                gap = 3;
                displacement = 3;
            }
            else if (ID <= 30)
            {
                gap = Random.Range(2, 4);
                displacement = 4;
            }
            else if (ID <= 40)
            {
                gap = 2;
                displacement = 3;
            }
            else if (ID <= 50)
            {
                gap = Random.Range(1, 3);
                displacement = 2;
            }
            else
            {
                gap = Random.Range(1, 4);
                displacement = 4;
            }
            
            if(starter == -1)
            {
                starter = Random.Range(0, 16 - gap);
            }
            else
            {
                temp = starter;
                GenerateNext();

                // Retries until the new start lies in 0..16 - gap; each retry rolls again from the
                // previous starter, not from the rejected value.
                while (!(temp >= 0 && temp <= 16 - gap))
                {
                    GenerateNext();
                }
                starter = temp;
            }
            
            SpawnPair(starter, starter + gap + 1);
            ID++;
            // The interval is timeBetweenWaves × 40 / (40 + 44 × (1 − e^(−0.016t))), which equals
            // timeBetweenWaves at t = 0 and tends to 40/84 of it. At t = 60 s, e^(−0.96) ≈ 0.383,
            // so the denominator is about 67.2 and the interval is about 0.60 × timeBetweenWaves.
            timeToSpawn = Time.time + 40 * (timeBetweenWaves / (40 + 44 * (1 - Mathf.Exp(-0.016f * Time.timeSinceLevelLoad))));
        }  
    }

    private void GenerateNext()
    {
        temp = starter;

        if(temp == 0)
        {
            // At the left edge a step of 0 is allowed, so the gap may stay put; at the right edge
            // it must move left by at least 1.
            temp += Random.Range(0, displacement + 1);
        }
        else if (temp == 16 - gap)
        {
            temp -= Random.Range(1, displacement + 1);
        }
        else if (Random.Range(0, 2) == 1)
        {
            temp += Random.Range(1, displacement + 1);
        }
        else 
        {
            temp -= Random.Range(1, displacement + 1);
        }
    }

    private void SpawnPair(int left, int right)
    {
        // The walls sit just inside the bounds, at left + 1 and right - 1, each pushed 0.8
        // outward.
        Instantiate(leftPrefab, spawnPoints[left + 1].position - new Vector3(0.8f, 0, 0), Quaternion.identity);
        Instantiate(rightPrefab, spawnPoints[right - 1].position + new Vector3(0.8f, 0, 0), Quaternion.identity);
        // Extras appear only when the gap is at least 3. A ramp comes 1 time in 30; otherwise a
        // stack comes 1 time in 6, and 1 in 5 of those stacks is red. The index drawn runs from
        // left + 2 to right - 2.
        if(right - left > 3)
        {
            if(Random.Range(0, 30) == 5)
            {
                Instantiate(rampPrefab, spawnPoints[Random.Range(left + 2, right - 1)].position, Quaternion.identity);
            }  
            else if (Random.Range(0, 6) == 5)
            {
                if (Random.Range(0, 5) != 0)
                {
                    Instantiate(stackPrefab, spawnPoints[Random.Range(left + 2, right - 1)].position, Quaternion.identity);
                }
                else
                {
                    GameObject current = Instantiate(stackPrefab, spawnPoints[Random.Range(left + 2, right - 1)].position, Quaternion.identity);
                    current.GetComponent<SetTheme>().isRed = true;
                }
            }
                  
        }
        
    }
}
