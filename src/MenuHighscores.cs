/*
 * Fills the highscores panel with each mode's best from Scene0 to Scene6, plus the overall score
 * as a percentage. It also holds a hidden admin entry. AdminGetCoins counts presses made while
 * sound and music are both off. Update opens the input field once the count reaches 4 and both are
 * turned back on. Admin first checks a code, then applies one command on the following call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuHighscores : MonoBehaviour {
    public GameObject menu;
    public Text scores;
    /// <summary>
    /// admin counts presses from 0 to 4; -1 locks the sequence, and only Start sets it back to 0.
    /// </summary>
    int classic, chaos, race, slalom, tiny, Double, daily, admin;
    private bool isAdmin;
    public Text overall;
	void Start () {
        admin = 0;
        isAdmin = false;
        classic = PlayerPrefs.GetInt("Scene0", 0);
        chaos = PlayerPrefs.GetInt("Scene1", 0);
        race = PlayerPrefs.GetInt("Scene2", 0);
        slalom = PlayerPrefs.GetInt("Scene3", 0);
        tiny = PlayerPrefs.GetInt("Scene4", 0);
        Double = PlayerPrefs.GetInt("Scene5", 0);
        daily = PlayerPrefs.GetInt("Scene6", 0);
        scores.text = "Classic - " + classic + "\nChaos - " + chaos + "\nRace - " + race + "\nSlalom - " + slalom + "\nTiny - " + tiny + "\nDouble - " + Double + "\nDaily - " + daily;
        // The overall value is in hundredths of a percent: 4567 shows as "45.67 %".
        overall.text = "Overall player score:" + "\n" +  (SaveSystem.returnOverall() / 100f).ToString("F2") + " % ";
    }
    public void Back()
    {
        isAdmin = false;
        admin = -1;
        menu.SetActive(true);
        menu.GetComponent<Menu>().click();
        gameObject.SetActive(false);
    }
    public void AdminGetCoins()
    {
        // Any press made out of order, or while either setting is on, resets the count to -1.
        if(gameObject.activeSelf && PlayerPrefs.GetInt("Sound", 0) == 1 && PlayerPrefs.GetInt("Music", 0) == 1 && admin < 4 && admin >= 0)
        {
            admin ++;
        }
        else
        {
            admin = -1;
        }
    }
    void Update()
    {
        if (admin == 4 && PlayerPrefs.GetInt("Sound", 0) == 0 && PlayerPrefs.GetInt("Music", 0) == 0)
        {
            FindObjectOfType<InputField>().enabled = true;
        }
        if(admin == -1)
        {
            FindObjectOfType<InputField>().enabled = false;
            FindObjectOfType<InputField>().text = "";
        }

    }
     
    public void Admin(string input)
    {
        // A command only runs on the call after a correct code; whatever the input, admin mode
        // then ends.
        if (isAdmin)
        {
            if (input == "ads")
            {
                PlayerPrefs.SetInt("NoAds", 4972);
                
            }
            else if (input == "1000")
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + 1000);
                SaveSystem.SavePlayer();

            }
            else if (input == "500")
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + 500);
                SaveSystem.SavePlayer();
            }
            isAdmin = false;
            admin = -1;
        }
        // The expected code comes from Random seeded with the current minute, so it stays the same
        // throughout that minute.
        UnityEngine.Random.InitState(DateTime.Now.Minute);
        if(UnityEngine.Random.Range(100000, 999999).ToString() == input)
        {
            isAdmin = true;
        }
    }
}
