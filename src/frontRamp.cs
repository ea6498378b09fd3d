/*
 * Ramp carried in front of the player: turned 180 degrees on start, moved each physics step to 0.5
 * below and 0.6 along z from the player, and it keeps followPlayer.frontPower raised for as long
 * as it exists.
 */
using UnityEngine;

public class frontRamp : MonoBehaviour
{
    private Transform player;
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        transform.Rotate(0f, 180f, 0f);
        followPlayer.frontPower = true;
    }

    void FixedUpdate()
    {
        transform.position = player.position + new Vector3(0, -0.5f, 0.6f);
    }

    void OnDestroy()
    {
        followPlayer.frontPower = false;
    }
}
