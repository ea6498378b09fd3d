/*
 * Shop button for one theme. Ownership is kept in the saved "Themes" string, one character per
 * theme, with theme 1 at index 0, while theme 0 is always owned. Update shows the price until the
 * theme is bought and narrows the button while its theme is selected. Clicked selects an owned
 * theme, or, with enough coins, charges the price, marks the flag and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ThemeButton : MonoBehaviour {

	public int ID;
	public string themeName;
	public int price;

	bool bought;

	void Start() {
		if(ID == 0) {
			bought = true;
		} else if(PlayerPrefs.GetString("Themes", "0000")[ID-1].ToString() == "1") {
			bought = true;
		}
	}
	
	void Update () {
		if(!bought) { GetComponentInChildren<Text>().text = themeName + " | x" + price.ToString(); }
		else { GetComponentInChildren<Text>().text = themeName; }

		if(PlayerPrefs.GetInt("Theme", 0) == ID) { GetComponent<RectTransform>().sizeDelta = new Vector2(600, 68); }
		else { GetComponent<RectTransform>().sizeDelta = new Vector2(830, 68); }
	}

	public void Clicked() {
		Debug.Log("Themes BEFORE: " + PlayerPrefs.GetString("Themes", "0000"));
		Debug.Log("ID: " + ID);

		if(bought) {
			PlayerPrefs.SetInt("Theme", ID);
		} else {
			if(PlayerPrefs.GetInt("Coins", 0) >= price) {
				PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - price);
				bought = true;

				PlayerPrefs.SetInt("Theme", ID);

				string str = PlayerPrefs.GetString("Themes", "0000");
				// A stored string of length 0 or 1 is reset to four zeros first; for example,
				// "0000" with ID 3 becomes "000" after Remove and "0010" after Insert.
				if(str.Length <= 1) { str = "0000"; }
				str = str.Remove(ID-1, 1);
				str = str.Insert(ID-1, "1");
				Debug.Log("str: " + str);
				PlayerPrefs.SetString("Themes", str);

				SaveSystem.SavePlayer();
			}
		}

		Debug.Log("Selected Theme: " + PlayerPrefs.GetInt("Theme", 0));
		Debug.Log("Themes AFTER: " + PlayerPrefs.GetString("Themes", "0000"));
	}

	public void Back() {
		SceneManager.LoadScene("Menu");
	}
	
}
