/*
 * Drives the main menu. On start it handles the one-time leaderboard upload, clears the daily
 * score when the day changes, restores the click pitch, shows the banner ad and reports the
 * completion achievement. Button handlers play a click whose pitch sweeps up and down and switch
 * panels through the animator. end loads a mode's scene, except Double mode, which goes through a
 * paid confirmation panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.XR;

public class Menu : MonoBehaviour {
    public Text coins;
    /// <summary>
    /// Direction of the pitch sweep: +1 rising, -1 falling; click flips it at either end.
    /// </summary>
    int x = 1;
    /// <summary>
    /// Pitch in tenths: click applies pitch / 10, so the clamped range of 2 to 10 plays at 0.2 to
    /// 1.0.
    /// </summary>
    int pitch = 2;
    public GameObject sound;
    GameObject start;
    public Animator anim;
    public GameObject table;
    public GameObject store;
    public GameObject shapes;
    public GameObject themes;
    public GameObject highscores;
    public GameObject back;
    public GameObject classic;
    public GameObject chaos;
    public GameObject checkpoint;
    public GameObject slalom;
    public GameObject tiny;
    public GameObject Double;
    public GameObject daily;
    public GameObject DoublePanel;
    public Button continueButton;
    void Start () {
        // The PlayGames flag is set before uploading and cleared again by any failed report, so
        // uploads repeat on later starts until all of them succeed.
        if(PlayerPrefs.GetInt("PlayGames", 0) == 0)
        {   
            ReportAll();
        }
        // The day key is day-of-year times year; when it differs from the stored key, the daily
        // best in Scene6 is cleared, then the new key is stored.
        if(PlayerPrefs.GetInt("Day", 0) != DateTime.Now.DayOfYear * DateTime.Now.Year)
        {
            PlayerPrefs.SetInt("Scene6", 0);
        }
        PlayerPrefs.SetInt("Day", DateTime.Now.DayOfYear * DateTime.Now.Year);
        pitch = PlayerPrefs.GetInt("Pitch", 2);
        start = GameObject.Find("Start");
        if(PlayerPrefs.GetInt("Dev", 0) == 123)
        {
            GameObject.Find("WelcomeTo").GetComponent<Text>().text = "dev mode";
        }
        Advertisement.Banner.Show();
        if (IsEverythingUnlocked())
        {
            Social.ReportProgress("ACHIEVEMENT_FULLY_COMPLETED_ID", 100.0f, (bool success) => { });
        }
        // Leaving the menu while in Cardboard VR switches the XR device back to none.
        if(XRSettings.loadedDeviceName == "cardboard")
        {
            StartCoroutine(LoadDevice("None"));
        }
    }
    IEnumerator LoadDevice(string newDevice)
    {
        XRSettings.LoadDeviceByName(newDevice);
        // The device load completes at the end of the frame, so XR is enabled one frame later.
        yield return null;
        XRSettings.enabled = true;
    }
    public void StartGame()
    {
        anim.SetTrigger("PlayPressed");
        click();
    }
    public void Back()
    {
        anim.SetTrigger("BackPressed");
        click();
    }
    bool IsEverythingUnlocked()
    {
        // Every check must pass: the Themes string must be "1111", each of Store0 to Store60 (61
        // keys) must be non-zero, and none of Shape0 to Shape8 may equal 2.
        if(PlayerPrefs.GetString("Themes") != "1111")
        {
            return false;
        }
        for(int i = 0; i <= 60; i ++)
        {
            if(PlayerPrefs.GetInt("Store" + i) == 0)
            {
                return false;
            }
        }
        for (int i = 0; i < 9; i++)
        {
            if (PlayerPrefs.GetInt("Shape" + i) == 2)
            {
                return false;
            }
        }
        return true;
    }
    void ReportAll()
    {
        PlayerPrefs.SetInt("PlayGames", 1);

        List<string> leaderboardList = new List<string>() { "LEADERBOARD_CLASSIC_ID"
        , "LEADERBOARD_CHAOS_ID"
        , "LEADERBOARD_RACE_ID"
        , "LEADERBOARD_SLALOM_ID"
        , "LEADERBOARD_TINY_ID"
        , "LEADERBOARD_DOUBLE_ID"};
        // Leaderboard index i uploads the best stored under "Scene" + i, so the list order must
        // match the mode numbers; the daily score in Scene6 is not uploaded.
        for (int i = 0; i < leaderboardList.Count; i ++)
        {
            Social.ReportScore(PlayerPrefs.GetInt("Scene" + i, 0), leaderboardList[i], (bool success) => {
                if (!success)
                {
                    PlayerPrefs.SetInt("PlayGames", 0);
                }
            });
        }
        Social.ReportScore(Mathf.RoundToInt(SaveSystem.returnOverall()), "LEADERBOARD_OVERALL_ID_2", (bool success) => { });
    }
    public void Highscores()
    {
        click();
        table.SetActive(true);
        gameObject.SetActive(false);
    }
    public void end(string scene)
    {
        // Saved so the sweep resumes from the same pitch the next time the menu loads.
        PlayerPrefs.SetInt("Pitch", pitch);
        Advertisement.Banner.Hide(true);
        FindObjectOfType<BannerAd>().HideBanner();
        click();
        // Double mode is not loaded here: its panel shows. It needs 50 coins, and with less the
        // continue button is disabled. DoubleScene does the charge and load.
        if (scene == "Double")
        {
            DoublePanel.SetActive(true);
            if(PlayerPrefs.GetInt("Coins", 0) < 50)
            {
                continueButton.interactable = false;
            }
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }
    public void click()
    {
        // The steps run clamp, apply, then step, so the applied pitch stays within 2 to 10 even
        // when a step overshoots. For example, at 9 and rising, a step of 3 stores 12; the next
        // click clamps it to 10, plays at 1.0 and turns downward.
        if (pitch <= 2)
        {
            pitch = 2;
            x = 1;
        }
        else if (pitch >= 10)
        {
            pitch = 10;
            x = -1;
        }
        sound.GetComponent<AudioSource>().pitch = pitch / 10f;
        // Range with int arguments excludes the maximum, so the step is 1, 2 or 3.
        pitch += x * UnityEngine.Random.Range(1, 4);
        // A Sound value of 0 means sound is on.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            sound.GetComponent<AudioSource>().Play();
        }
    }
    public void DoubleScene()
    {
        click();
        // This method charges 50 coins without checking the balance; end disables the continue
        // button when there are fewer than 50 coins.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 50);
        SaveSystem.SavePlayer();
        SceneManager.LoadScene("Double");
    }
}
