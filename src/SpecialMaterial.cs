/*
 * Runs once on start: reparents this object to the Player at its origin and, unless the saved
 * Material is 36 with Shape7 at 1, copies the renderer material from GetComponentInParent onto its
 * children, skipping the first three when refractor is set, then disables itself.
 */
using UnityEngine;

public class SpecialMaterial : MonoBehaviour
{
    private Material mat;
    private int j;
    public bool refractor;

    void Start()
    {
        transform.parent = GameObject.FindWithTag("Player").transform;
        transform.localPosition = new Vector3(0, 0, 0);

        if (PlayerPrefs.GetInt("Material", 0) != 36 || PlayerPrefs.GetInt("Shape7", 2) != 1)
        {
            mat = GetComponentInParent<Renderer>().material;

            if (refractor)
            {
                j = 3;
            }

            for (int i = j; i < transform.childCount; i++)
            {
                gameObject.transform.GetChild(i).gameObject.GetComponent<Renderer>().material = mat;
            }
        }

        this.enabled = false;
    }
}
