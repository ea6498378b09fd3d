/*
 * Attaches itself to the Player at the local origin. It then picks a material set from the stored
 * "Material" value and gives child i the set's entry i. Each array therefore needs at least as
 * many entries as there are children. The dice set applies only when "Shape5" is not 1. Afterwards
 * the component disables itself.
 */
using UnityEngine;


// Materials for each child of the Player

public class DifferentSidedMat : MonoBehaviour
{
    public Material[] dice = new Material[6];
    public Material[] earth = new Material[6];
    public Material[] box = new Material[6];
    public Material[] basket = new Material[3];
    public Material[] tennis = new Material[6];
    public Material[] will = new Material[6];
    public Material[] pool = new Material[15];
    public Color[] poolColours = new Color[15];

    // Use this for initialization
    void Start()
    {
        transform.parent = GameObject.FindWithTag("Player").transform;
        transform.localPosition = new Vector3(0, 0, 0);

        if (PlayerPrefs.GetInt("Material", 0) == 36 && PlayerPrefs.GetInt("Shape5", 2) != 1) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = dice[i];
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 48) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = earth[i];
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 53) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = box[i];
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 54) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = basket[i];
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 56) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = tennis[i];
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 58) {
            // One draw, from 0 to 14, picks the ball. Child 1 gets pool[random]. Every other child
            // gets pool[0] tinted with poolColours[random], except that when random is above 8,
            // children from index 4 on are tinted light grey (241/255 ≈ 0.945).
            int random = UnityEngine.Random.Range(0, 15);
            for (int i = 0; i < transform.childCount; i++) {
                if (i != 1) {
                    GameObject child = transform.GetChild(i).gameObject;
                    child.GetComponent<Renderer>().material = pool[0];
                    if (random > 8 && i >= 4) {
                        float k = 241f / 255;
                        // Setting color through renderer.material works on that renderer's own
                        // material instance, so the shared pool[0] asset is not tinted.
                        child.GetComponent<Renderer>().material.color = new UnityEngine.Color(k, k, k);
                    }
                    else {
                        child.GetComponent<Renderer>().material.color = poolColours[random];
                    }
                    
                }
                else {
                    transform.GetChild(i).gameObject.GetComponent<Renderer>().material = pool[random];
                }
            }
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 60) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<Renderer>().material = will[i];
            }
        }
        enabled = false;
    }
}
