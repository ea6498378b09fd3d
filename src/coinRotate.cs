/*
 * Spinning coin display that shows the saved coin count every frame. A click kicks the spin to
 * 800, which decays back toward 70, and in the Menu scene it also calls
 * MenuHighscores.AdminGetCoins. Start resets the saved AdNumber to 0 whenever the stored day is
 * not today.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class coinRotate : MonoBehaviour
{
    public Text coins;
    public GameObject panel;
    bool showAd;
    public float speed = 70;

    void Start()
    {
        if(PlayerPrefs.GetString("Date", "") != System.DateTime.Today.ToString())
        {
            PlayerPrefs.SetString("Date", System.DateTime.Today.ToString());
            PlayerPrefs.SetInt("AdNumber", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        coins.text = "x" + PlayerPrefs.GetInt("Coins", 0).ToString();
        transform.Rotate(0, Time.deltaTime * - speed, 0);
        // Speed above 70 drops by 2 × (speed − 70) per second, so the excess decays roughly
        // exponentially, and Max keeps it from going under 70.
        speed = Mathf.Max(speed - 2 * Time.deltaTime * (speed - 70), 70);
    }

    private void OnMouseDown()
    {
        speed = 800;
        if(SceneManager.GetActiveScene().name == "Menu")
        {
            GameObject.FindObjectOfType<MenuHighscores>().AdminGetCoins();
        }
    }

    public void AddCoins()
    {
        panel.SetActive(true);
    }
}
