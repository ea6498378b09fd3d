/*
 * Unless PlayerMaterial left Type at 36, replaces the plain cube with a hollow or frame cube when
 * the Shape1 or Shape2 key is 1, hiding this renderer, spawning the shape and giving
 * playerCollision its broken version.
 */
using UnityEngine;

public class PlayerShape : MonoBehaviour
{
    public GameObject HollowCube;
    public GameObject FrameCube;
    public GameObject HollowCubeBroken;
    public GameObject FrameCubeBroken;
    // Start is called before the first frame update
    void Start()
    {
        int mat = GetComponent<PlayerMaterial>().Type;
        Debug.Log("Type: " + mat);

        if (mat != 36)//not mud
        {
            if (PlayerPrefs.GetInt("Shape1") == 1)
            {

                GetComponent<Renderer>().enabled = false;


                GetComponent<playerCollision>().stackObject = HollowCubeBroken;
                Instantiate(HollowCube, transform.position, Quaternion.identity);


            }

            // With both keys set, both shapes spawn and the frame's broken version is the one
            // kept.
            if (PlayerPrefs.GetInt("Shape2") == 1)
            {

                GetComponent<Renderer>().enabled = false;


                GetComponent<playerCollision>().stackObject = FrameCubeBroken;
                Instantiate(FrameCube, transform.position, Quaternion.identity);



            }
        }

    }
}
