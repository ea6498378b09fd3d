/*
 * Adjusts the pieces of a broken player when it spawns, according to the stored Material choice.
 */
using UnityEngine;

public class PlayerBroken : MonoBehaviour {
    public Vector2[] positions = new Vector2[4];
    public Color[] poolColours;
	void Start ()
    {
        if (PlayerPrefs.GetInt("Material", 0) == 29)
        {
            int j = 0;
            // Children are first collected into an array, then gravity is turned off on each
            // piece.
            GameObject[] gameObjects = new GameObject[transform.childCount];
            foreach (Transform child in transform)
            {
                gameObjects[j] = child.gameObject;
                j++;
            }
			foreach ( GameObject obj in gameObjects)
			{
				obj.GetComponent<Rigidbody>().useGravity = false;
			}
		}
		if (PlayerPrefs.GetInt("Material", 0) == 58)
		{
			// poolColours needs at least one colour per child, matched by child index.
			for (int i = 0; i < transform.childCount; i ++)
			{
				transform.GetChild(i).GetComponent<Renderer>().material.color = poolColours[i];
			}
		}
	}

}
