/*
 * Runs the reward screen shown at a checkpoint in double mode. ReachedCheckpoint freezes the
 * player, shows the panel and counts CoinCounter up to the current score; Double doubles that
 * target, and once the count reaches it, Continue resumes play through gameManager and
 * DoubleSpawner. StopNow banks the score as coins and ends the game. After gameManager reports the
 * end, the score text counts down to zero instead. Each count is an Invoke chain with one step per
 * incTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class doubleManager : MonoBehaviour
{
    public gameManager manager;
    public DoubleSpawner spawner;
    public GameObject DoublePanel;
    public Text CoinCounter;
    public Text ScoreText;
    public int score;
    public GameObject[] activeAtStart;
    bool isDoubled;
    bool ended = false;
    float incTime = 0.01f;
    public Text retryText;

    void Update()
    {
        // Continue is scheduled only once the counter reaches the doubled score, and clearing
        // isDoubled keeps it from being scheduled again.
        if (isDoubled == true && int.Parse(CoinCounter.text) == score)
        {
            Invoke("Continue", 0.4f);
            isDoubled = false;
        }
        if(ended == false && manager.gameHasEnded == true)
        {
            score = 0;
            ended = true;
            retryText.text = "click to exit";
            // 5 / (score + 1) per step makes the countdown last about 5 seconds; a score of 49
            // gives 0.1 s per step.
            incTime = 5 / (float.Parse(ScoreText.text) + 1);
            DecrementScore();
        }
    }

    void IncrementCoins()
    {
        if (int.Parse(CoinCounter.text) < score)
        {
            CoinCounter.text = (int.Parse(CoinCounter.text) + 1).ToString();
            // Each call adds one and schedules itself again until the counter equals score.
            Invoke("IncrementCoins", incTime);
        }
    }

    void DecrementScore()
    {
        print("Devrement");
        if(int.Parse(ScoreText.text) > 0) 
        {
            ScoreText.text = (int.Parse(ScoreText.text) - 1).ToString();
            Invoke("DecrementScore", incTime);
        }
    }

    public void ReachedCheckpoint()
    {
        if (ended == false)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().isKinematic = true;
            DoublePanel.SetActive(true);
            foreach (GameObject gm in activeAtStart)
            {
                gm.SetActive(true);
            }
            score = int.Parse(ScoreText.text);
            CoinCounter.text = "0";
            // Spreads the count over about 2 seconds; a score of 19 gives 0.1 s per step.
            incTime = 2f / (1 + score);
            IncrementCoins();
        }
        
    }

    public void StopNow()
    {
        ended = true;
        DoublePanel.SetActive(false);
        retryText.text = "click to exit";
        // Adds score to the saved coin total, already doubled if Double was pressed, before
        // saving.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + score);
        SaveSystem.SavePlayer();
        manager.EndGame();
    }

    public void Double()
    {
        score *= 2;
        // Spreads only the remaining count over about 2 seconds; a counter at 10 with a new target
        // of 20 gives 2/11 s per step.
        incTime = 2f / (score - int.Parse(CoinCounter.text) + 1);
        IncrementCoins();
        ScoreText.text = score.ToString();
        isDoubled = true;
    }

    void Continue()
    {
        DoublePanel.SetActive(false);
        manager.isContinuing = true;
        manager.Restart();
        spawner.Continue();
    }

    /// <summary>
    /// Freezes the checkpoints still in flight, as shutdown freezes the obstacles and the spawner.
    /// </summary>
    public void End()
    {
        foreach (CheckpointObject checkpoint in FindObjectsOfType<CheckpointObject>())
        {
            checkpoint.GetComponent<ObstacleMovement>().enabled = false;
        }
    }
}
