using UnityEngine;

public class RampMovement : MonoBehaviour
{
    public Rigidbody rb;//platform's rigidbody
    public float forwardForce = 50f;//incrimently increase speed
    public int Type;

    private GameObject player;
    bool typeSet;
    private void Awake()
    {
        // Height is snapped to 0.5 in Awake, before Start and the first physics step.
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
    }
    void Start()
    {

        //get rigid body component
        rb = GetComponent<Rigidbody>();
        // Frame mode 1 switches to force-driven movement with a fixed force of 2000.
        if (SaveSystem.returnFrame() == 1)
        {
            Type = 1;
            forwardForce = 2000;
        }
        else
        {
            // Speed rises with time since level load toward 50+44=94. After 60 s the added term is
            // 44*(1-e^-0.96), about 27, giving roughly 77.
            forwardForce += 44 * (1 - Mathf.Exp(-0.016f * Time.timeSinceLevelLoad));
        }
    }
    void Update()
    {
        if (Type == 0)//multi sine terrain
        {
            // Velocity is reset on the first frame, or whenever z speed falls below 90% of the
            // target, for example when z is above -45 with a force of 50.
            if (!typeSet||rb.velocity.z > forwardForce*-0.9)
            {
                //set x and y velocity to zero while keeping z velocity
                rb.velocity = new Vector3(0, 0, -(forwardForce));
                typeSet = true;
                if (transform.position.y > 0.5f)
                {
                    transform.position = new Vector3(transform.position.x,0.5f, transform.position.z);
                }
            }
        }
        else if (Type == 1)//shuffle
        {
            // The force is applied in Update and scaled by deltaTime, so the push per frame
            // depends on frame time.
            rb.AddForce(0, 0, -forwardForce * Time.deltaTime);
            typeSet = false;
        }

        //optimise and delete cubes that fall of the map
        if (transform.position.z < -15 || transform.position.y < -5)
        {
            Destroy(gameObject);
        }
    }
}
