/*
 * Runs the end-of-run panel: when enabled, it decides whether the ad and paid-continue options
 * stay available, compares the run's score with the stored best for the current mode, and saves
 * progress. While the panel is shown, Update raises the coin price of a continue over time. Pay
 * deducts that price, and Continue restarts the run through the scene's gameManager and hides the
 * panel, so the next enable rechecks everything. ContinueFinished and Hover set the hover flag,
 * which Update reads to reload the level on any key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelComplete : MonoBehaviour
{
    public gameManager manager;
    public Text score;
    public Text highscore;
    public Text game;
    public Text over;
    public Text SCORE;
    public GameObject pause;
    public Text continueText;
    public GameObject watchAd;
    public GameObject continueButton;
    /// <summary>
    /// Base coin price of a continue; each Continue adds 40, so a second continue starts at 80.
    /// </summary>
    private int amountToContinue = 40;
    private int retryNum;
    /// <summary>
    /// Time-based surcharge on the continue price; Continue does not reset it, so it keeps growing
    /// across continues.
    /// </summary>
    private float increase;
    public bool hover;

    void OnEnable()
    {
        //Make it so they can only continue a limited numebr of times
        if(!Advertisement.IsReady("rewardedVideo") || (PlayerPrefs.GetInt("VideoAd", 0) != 2 && PlayerPrefs.GetInt("VideoAd", 0) != 4))
        {
            watchAd.SetActive(false);
        }
        else
        {
            watchAd.SetActive(true);
        }
        // After two continues, or in modes 2, 3 and 5, both continue options are destroyed and
        // retryNum becomes -1.
        if((retryNum != -1 && retryNum >= 2 || (SaveSystem.returnFrame() == 2 || SaveSystem.returnFrame() == 3 || SaveSystem.returnFrame() == 5)))
        {
            Destroy(watchAd);
            Destroy(continueButton);
            retryNum = -1;
        }
        pause.SetActive(false);
        // Best scores are stored per mode under "Scene" plus the mode number, so mode 3 reads
        // "Scene3"; a missing key gives 0.
        int highscoreNum = PlayerPrefs.GetInt("Scene" + SaveSystem.returnFrame());
        // The score label must hold a plain integer, because int.Parse throws on anything else;
        // mode 5 then takes its score from the doubleManager instead.
        int scoreNum = int.Parse(score.text);
        if(SaveSystem.returnFrame() == 5)
        {
            scoreNum = FindObjectOfType<doubleManager>().score;
        }
        if(scoreNum > highscoreNum)
        {
            PlayerPrefs.SetInt("Scene" + SaveSystem.returnFrame(), scoreNum);
            highscoreNum = scoreNum;
            game.text = "NEW";
            over.text = "HIGH";
            over.fontSize = 90;
            SCORE.text = "SCORE!";
            Social.ReportScore(Mathf.RoundToInt(SaveSystem.returnOverall()), "LEADERBOARD_OVERALL_ID_1", (bool success) => {});
            //100 progress
            if(scoreNum >= 100)
            {
                // Only modes 0, 1, 3 and 4 have a 100-point achievement; a new best of 100 or more
                // in any other mode reports nothing here.
                if(SaveSystem.returnFrame() == 0)
                {
                    Social.ReportProgress("ACHIEVEMENT_CENTURION_ID", 100.0f, (bool success) => { });
                }
                else if (SaveSystem.returnFrame() == 1)
                {
                    Social.ReportProgress("ACHIEVEMENT_CHAOS_MASTER_ID", 100.0f, (bool success) => { });
                }
                else if (SaveSystem.returnFrame() == 3)
                {
                    Social.ReportProgress("ACHIEVEMENT_SLALOM_CHAMPION_ID", 100.0f, (bool success) => { });
                }
                else if (SaveSystem.returnFrame() == 4)
                {
                    Social.ReportProgress("ACHIEVEMENT_TINY_MAESTRO_ID", 100.0f, (bool success) => { });
                }
            }

        }
        highscore.text = "HIGHSCORE: " + highscoreNum;
        // Runs for every result, whether or not it beat the best.
        SaveSystem.Report(scoreNum);
        SaveSystem.SavePlayer();
        Debug.Log("Saving...");
    }
    public void LoadNextLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
    public void ContinueFinished()
    {
        hover = true;
        manager.Restart();
        if (SaveSystem.returnFrame() == 3)
        {
            GameObject.Find("SlalomManager").GetComponent<SlalomManager>().End();
        }
        else if (SaveSystem.returnFrame() == 5)
        {
            GameObject.Find("DoubleManager").GetComponent<doubleManager>().End();
        }

    }
    void Update()
    {
        if(continueText!=null)
        {
            // The surcharge grows by 3 per scaled second, so after 5 seconds it is 15 and the
            // label shows 40 + 15 = 55.
            increase += Time.deltaTime * 3;
            continueText.text = "CONTINUE\ncosts x" + (Mathf.RoundToInt(increase) + amountToContinue);
        }
        // The reload only happens at normal time scale and after ContinueFinished has set hover;
        // Hover clears it again. Mode 5 returns to the menu instead of reloading.
        if(Time.timeScale == 1 && Input.anyKey && hover)
        {
            if (SaveSystem.returnFrame() == 5)
            {
                SceneManager.LoadScene("Menu");
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            
        }
    }
    public void Pay()
    {
        // Uses the same formula as the label, so the charge matches the price shown at the moment
        // of the click.
        int amount = Mathf.RoundToInt(increase) + amountToContinue;
        // With too few coins nothing happens and the panel stays up.
        if (PlayerPrefs.GetInt("Coins", 0) >= amount)
        {
            Debug.Log("Pay");
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - amount);
            Continue();
        }
        
    }
    public void Continue()
    {
        GameObject.Find("GameManager").GetComponent<gameManager>().Restart();
        // The raised count and base price are what OnEnable and the price label see the next time
        // the panel opens.
        retryNum++;
        amountToContinue += 40;
        pause.SetActive(true);
        gameObject.SetActive(false);
    }
    public void Hover()
    {
        hover = false;
    }
}
