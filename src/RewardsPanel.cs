using UnityEngine;
using UnityEngine.UI;

public class RewardsPanel : MonoBehaviour
{
	public int id;
	public int status;//1- done, 2-now, 0-not started
	public int amount;
	public Text AmountText;
	public GameObject image;

	// Start is called before the first frame update
	void Start()
	{
		// Status 0 keeps the prefab colour.
		if (status == 1)
		{
			float grey = 147f / 255f;
			GetComponent<Image>().color = Color.white * grey;
		}
		else if (status == 2)
		{
			// Color expects 0 to 1 components, so 255 displays as full green.
			GetComponent<Image>().color = new Color(0, 255, 0);
		}
		AmountText.text = "Day " + (id + 1) + ":\nx" + amount;

		// Icon scale grows with the log of amount. It is 0 at amount 1 and about 0.22 at 10.
		// Amounts below 1 give a negative or infinite scale.
		float scale = -0.17f + 0.17f * (Mathf.Log(amount));

		image.transform.localScale = new Vector2(scale, scale);
	}

}
