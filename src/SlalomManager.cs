/*
 * Scores the slalom run from the passes its gate blocks report. Each two passes advance ColourID
 * so the next gate pair is tinted, add a checkpoint to Score and a step to the bonus, and play a
 * sound. A negative count ends the bonus and breaks up the player, once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SlalomManager : MonoBehaviour
{
    public int ColourID = 1;

    public Score score;

    public int passed;

    GameObject[] list;

    private bool reset;

    // Start is called before the first frame update
    void Start()
    {
        ColourID = 1;
        score = GameObject.Find("Score").GetComponent<Score>();
    }

    void Update(){
        if(passed >= 2){
            ColourID++;
            score.PassedCheckpoint();
            FindObjectOfType<SlalomBonusScore>().Add(1);
            GetComponent<AudioSource>().Play();
            passed = 0;
        }
        else if(passed < 0 && reset == false){
            FindObjectOfType<SlalomBonusScore>().NoMoreBonus();
            GameObject.FindGameObjectWithTag("Player").GetComponent<playerCollision>().Breakup();
            reset = true;
        }
    }

    /// <summary>
    /// Stops spawning, gate movement and this manager's own Update.
    /// </summary>
    public void End(){
        GameObject.Find("BlockSpawner").GetComponent<SlalomSpawner>().enabled = false;

        list = GameObject.FindGameObjectsWithTag("SlalomLeft");

        for (int i = 0; i < list.Length; i++){
            list[i].GetComponent<ObstacleMovement>().enabled = false;
        }

        list = GameObject.FindGameObjectsWithTag("SlalomRight");

        for (int i = 0; i < list.Length; i++){
            list[i].GetComponent<ObstacleMovement>().enabled = false;
        }

        GetComponent<SlalomManager>().enabled = false;
    }
}
