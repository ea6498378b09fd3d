/*
 * Shows a dismissable message panel, filled by DisplayText and closed by OK. On start it also runs
 * a one-time leaderboard upload and score cleanup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanel : MonoBehaviour {
    public GameObject panel;
	public Text titleText;
	public Text mainText;
    void Start () {
        // The Reward key works as a run-once marker; the first time through, a Race best above 100
        // in Scene2 is reset to 0.
        if(PlayerPrefs.GetInt("Reward") != 666)
        {
            PlayerPrefs.SetInt("Reward", 666);
            Social.ReportScore(Mathf.RoundToInt(SaveSystem.returnOverall()), "LEADERBOARD_OVERALL_ID_2", (bool success) => { });
            if(PlayerPrefs.GetInt("Scene2", 0) > 100 )
            {
                PlayerPrefs.SetInt("Scene2", 0);
            }
        }
        panel.SetActive(false);
    }
    public void DisplayText(string title, string main)
    {
        panel.SetActive(true);
        titleText.text = title;
		mainText.text = main;
    }
    public void OK()
    {
        panel.SetActive(false);
    }
}
