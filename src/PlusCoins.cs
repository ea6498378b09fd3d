/*
 * Shows a "+amount" coin label under the CoinHolder-tagged object, starting at its local origin at
 * full scale in fully transparent dark grey; bye destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusCoins : MonoBehaviour
{
    public int amount;
    private RectTransform rect;
    private Text text;
    /// <summary>
    /// 50/255, about 0.2, the grey used for the text.
    /// </summary>
    float g = 50 / 255f;
    public float lerpAmount;
    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        text = GetComponent<Text>();
        transform.SetParent(GameObject.FindGameObjectWithTag("CoinHolder").transform);

        rect.transform.localPosition = new Vector3(0f, 0, 0);
        rect.transform.localScale = new Vector3(1f, 1, 1);
        text.color = new Color(g, g, g, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // An amount of zero leaves the label's existing text in place.
        if (amount != 0)
        {
            GetComponent<Text>().text = "+" + amount;
        }
    }

    public void bye()
    {
        Destroy(gameObject);
    }
}
