/*
 * Drives a menu cube that starts spinning shortly after start and jumps with random torque when
 * clicked. Every 100 clicks it breaks apart through playerCollision, and the click count starts
 * over.
 */
using UnityEngine;

public class MenuCube : MonoBehaviour {
    float counter = 0;
	void Start ()
    {
        Invoke("Rotate", 0.2f);
	}
    void Rotate()
    {
        GetComponent<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360)));
    }
    void Update()
    {
        if(counter >= 100)
        {
            GetComponent<playerCollision>().MenuBreakup();
            counter = 0;
        }
    }

    private void OnMouseDown()
    {
        GetComponent<Rigidbody>().AddForce(new Vector3(0,UnityEngine.Random.Range(5, 45), 0)*5);
        GetComponent<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360))* 0.1f);
        // Caps the count at 100 so that Update sees exactly 100.
        if(counter < 100)
        {
            counter += 1;
        }
    }
}
