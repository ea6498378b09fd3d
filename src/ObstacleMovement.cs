/*
 * Moves an obstacle toward the player along negative z, with its speed set at spawn according to
 * the current mode. Mode 1 launches obstacles physically with random force and spin. Other modes
 * give them a fixed velocity that rises with play time.
 */
using UnityEngine;

public class ObstacleMovement : MonoBehaviour {
    public Rigidbody rb;
    public float forwardForce = 50;
    public float upForce = 1000;
    public float torqueRange = 5;
    /// <summary>
    /// Cycles from 0 to 20; movement and cleanup only run when it is 0, which is once every 21
    /// frames.
    /// </summary>
    int frameCount;
    int frame;
    public string Type;
    // Use this for initialization
    void Start () {
        frame = SaveSystem.returnFrame();
        if (frame == 1)
        {
            if(Type == "StackBroken")
            {
                forwardForce = 500;
                return;
            }
            rb.mass = 2;
            forwardForce = 1000;
            if(Type != "Wide")
            {
                // upForce grows with game time; at time 0 it is 1000, so the upward push ranges
                // from 750 to 1999.
                upForce += Time.time * 5;
                rb.constraints = RigidbodyConstraints.None;
                rb.AddForce(Random.Range(-100, 100), Random.Range(750, 2000 - (1000 / upForce)), 0);
                rb.AddTorque(Random.Range(-torqueRange, torqueRange), Random.Range(-torqueRange, torqueRange), Random.Range(-torqueRange, torqueRange));
                
            }
            
        }
        else
        {
            float activeTime;
            if(frame == 5)
            {
                activeTime = FindObjectOfType<DoubleSpawner>().activeTime * 0.95f;
            }
            else
            {
                activeTime = Time.timeSinceLevelLoad;
            }
            // Adds at most 44, with growth that slows over time: after 60 seconds the bonus is
            // about 44 × (1 − e^−0.96) ≈ 27.
            forwardForce += 44 * (1-Mathf.Exp(-0.016f * activeTime));
            if (Type == "Ramp" || Type == "Wide")
            {
                transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
            }
        }
	}

    // Update is called once per frame
    void Update () {
        if(frameCount == 0)
        {
            if (frame != 1)
            {
                // forwardForce is used as a speed here, and it is reapplied whenever physics has
                // changed the velocity.
                if (rb.velocity.z != -forwardForce)
                {
                    rb.velocity = new Vector3(0, 0, -forwardForce);
                    if (Type == "Ramp" && transform.position.y > 0.5f)
                    {
                        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                    }
                }
            }
            else if(frame == 1)
            {
                rb.AddForce(0, 0, -forwardForce * Time.deltaTime * 20);
            }
            

            // Obstacles behind the player or fallen below the track are destroyed.
            if (transform.position.z < -15 || transform.position.y < -5)
            {
                Destroy(gameObject);
            }
        }
        else if(frameCount == 20)
        {
            // Set to -1 so that the increment below brings it back to 0.
            frameCount = -1;
        }
        frameCount++;

    }
}
