using UnityEngine;

public class markerFollow : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        // Copies position plus a fixed offset every frame. Rotation is left alone.
        transform.position = player.position + offset;
    }
}
