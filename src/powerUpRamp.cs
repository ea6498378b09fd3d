/*
 * When the player touches this object, it spawns rampPowerUp at the player's position and destroys
 * itself.
 */
using UnityEngine;

public class powerUpRamp : MonoBehaviour
{
    public GameObject rampPowerUp;
    public GameObject player;

    void OnCollisionEnter(Collision collisionInfo)
    {

        if (collisionInfo.collider.tag == "Player")
        {
            Instantiate(rampPowerUp, player.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

    }
}
