/*
 * Drives the in-run score text from a once-per-second tick and flags a new best. In Checkpoint,
 * Slalom and Double the tick still advances counter, but the text grows only through
 * PassedCheckpoint; in other modes the text shows counter. NewBest appears once the shown value
 * passes the stored SceneN high score for the active mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour
{
    private bool isCheckpoint;
    private float time;

    public Text scoreText;

    public int counter = -1;

    private int highscore;

    public GameObject NewBest;

    void OnEnable(){
        // Puts the next tick one second after re-enabling, so time spent disabled is not counted
        // all at once. On the first enable, Start runs afterwards and resets time to 0.
        time = Time.timeSinceLevelLoad + 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        NewBest.SetActive(false);
        time = 0;
        scoreText.text = "0";
        string check = SceneManager.GetActiveScene().name;
        if(check == "Checkpoint" || check == "Slalom" || check == "Double"){
            isCheckpoint = true;
        }
        highscore = PlayerPrefs.GetInt("Scene" + SaveSystem.returnFrame(), 0);
    }

    /// <summary>
    /// time is the next whole second to count. Because counter starts at -1, the first frame after
    /// load shows 0, then one step follows per second, catching up one step per frame after a
    /// stall.
    /// </summary>
    void Update(){
        if(!isCheckpoint && enabled && Time.timeSinceLevelLoad > time){
            counter++;
            scoreText.text = counter.ToString();
            time++;
        }
        else if (enabled && Time.timeSinceLevelLoad > time){
            counter++;
            time++;
        }

        // Zeroing highscore stops the check after it first fires; a stored best of 0 never shows
        // NewBest.
        if(highscore != 0 && int.Parse(scoreText.text) > highscore){
            NewBest.SetActive(true);
            highscore = 0;
        }
    }

    public void PassedCheckpoint(){
        if(enabled){
            scoreText.text = (int.Parse(scoreText.text) + 1).ToString();
        }
        
    }
}
