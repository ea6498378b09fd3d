/*
 * Camera follow that places the camera each physics step relative to the player and turns it
 * toward the player. In saved first-person view it sits at the player with zero rotation instead.
 * Start sets fog and background from Colours indexed by the saved Theme and publishes player as
 * the static target; frontPower, raised while a frontRamp exists, lifts the camera by 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class followPlayer : MonoBehaviour
{
    public int id;
    public Transform player;
    public Vector3 offset;
    public static bool collided;
    public static Transform target;
    public static bool frontPower = false;
    private float lift;
    public GameObject checkpointManager;
    public bool firstPerson;
    private float speed;
    public Color[] Colours;


    void Start()
    {
        if(PlayerPrefs.GetInt("View", 0) == 1)
        {
            firstPerson = true;
        }
        target = player;
        Color color = Colours[PlayerPrefs.GetInt("Theme", 0)];
        RenderSettings.fogColor = color;
        GetComponent<Camera>().backgroundColor = color;
    }

    void FixedUpdate()
    {
        if (!firstPerson)
        {
            if (frontPower)
            {
                lift = 3f;
            }
            else
            {
                lift = 0;
            }

            if (checkpointManager != null && checkpointManager.GetComponent<CheckpointManager>().time > 0)
            {
                speed = checkpointManager.GetComponent<CheckpointManager>().speed;
                // While a checkpoint manager has time left, z is pulled back by Lerp(−30, 0,
                // 80/speed): 0 at speed 80 or below, −15 at 160. The field of view widens 0.8
                // degrees per unit of speed above 40.
                transform.position = player.position + new Vector3(3 * player.position.x / 70, lift + (player.position.y + 6.25f) / 7.25f, (player.position.y - 37.25f) / 7.25f + Mathf.Lerp(-30, 0, 80/speed));
                GetComponent<Camera>().fieldOfView = 59 + (speed - 40) * 0.8f;
            }
            else
            {
                transform.position = player.position + new Vector3(3 * player.position.x / 70, lift + (player.position.y + 6.25f) / 7.25f, (player.position.y - 37.25f) / 7.25f);
                // Without a running checkpoint, the field of view grows with the player's height
                // and with the lift.
                GetComponent<Camera>().fieldOfView = 59 + player.position.y + lift * 5;
            }
            
            // A positive id replaces the computed position with the fixed offset, and id 2 also
            // keeps its current rotation.
            if (id > 0)
            {
                transform.position = player.position + offset;
            }
            if (id != 2)
            {
                transform.LookAt(player);
            }
            
        }
        else
        {
            transform.position = player.position;
            transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        
    }
}
