using UnityEngine;
using UnityEngine.UI;

// Creates the glow effect of the prices to be highlighted in the Shop

public class GlowEffect : MonoBehaviour
{
    private float time;
    public int locked;
    private Color col;
    public bool hide;


    // Use this for initialization
    void Start()
    {
        // Random start phase of 0 to 3.0 so the prices do not pulse in step.
        time = Random.Range(0, 31) / 10f;
        // locked is 1-based into lockColours, so a value of 0 is out of range.
        col = GameObject.Find("Shop Manager").GetComponent<ShopManager>().lockColours[locked-1];
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime * 2.5f;
        // Alpha swings between 0.45 and 0.95, one cycle roughly every 2.5 s.
        GetComponent<Image>().color = new Color(col.r, col.g, col.b, 0.7f + 0.25f * Mathf.Sin(time));
    }
}
