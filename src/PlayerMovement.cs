/*
 * Steers the player sideways each physics step from the D/A keys, from a touch on the right or
 * left half of the screen, or from the accelerometer when the Tilt setting is on. Boost becomes 1
 * whenever the player is not steering. Dropping below y 0.5 calls Breakup on playerCollision.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody rb;
    public float forwardForce = 2000f;
    public float sidewaysForce = 80f;
    public int boost;
    public int tilt;
    // Start is called before the first frame update
    void Start()
    {
        sidewaysForce = PlayerPrefs.GetInt("Sensitivity", 80);
        if (SaveSystem.returnFrame() == 1)
        {
            rb.mass = 3;
        }
        tilt = PlayerPrefs.GetInt("Tilt", 0);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (tilt == 0)
        {
            if (Input.GetKey("d") || (Input.mousePosition.x > Screen.width / 2 && Input.touchCount > 0))
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so sensitivity 80 with a
                // 0.02 s step adds 1.6 to the x velocity each step.
                rb.AddForce(sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
                boost = 0;
            }
            else if (Input.GetKey("a") || (Input.mousePosition.x < Screen.width / 2 && Input.touchCount > 0))
            {
                rb.AddForce(-sidewaysForce * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
                boost = 0;
            }
            else
            {
                boost = 1;
            }
        }
        else//if tilt is turned on
        {
            float input = Input.acceleration.x;
            rb.AddForce(sidewaysForce * input * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
            
            //boost only when held around the center
            if (Mathf.Abs(input) < 0.15)
            {
                boost = 1;
            }
            else
            {
                boost = 0;
            }
        }

        if (rb.position.y < 0.5f)
        {
            GetComponent<playerCollision>().Breakup();
        }
    }
}
