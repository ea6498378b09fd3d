using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the slalom bonus that grows while gates keep being passed, then adds it to the score.
/// </summary>
public class SlalomBonusScore : MonoBehaviour
{
    public Text text;

    float lerpAmount = -1; bool on;

    float number = 1;

    public GameObject score;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        text.color = new Color(1, 0, 0, 0);
        GameObject.Find("ScoreBonus").GetComponent<Text>().color = new Color(1, 0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // The size shrinks as the bonus grows: 0 gives about 25, 10 about 46, heading toward 70; a
        // value near -11.1 divides by zero.
        text.fontSize = Mathf.RoundToInt(70 + 50/(-float.Parse(text.text)*0.1F - 1.11F));
        if(lerpAmount >= 0 && lerpAmount < 1){
            lerpAmount += 5 * Time.deltaTime;
            text.color = Color.Lerp(new Color(50F/255, 50F/255, 50F/255), new Color(1, 0, 0, 0), lerpAmount);
            GameObject.Find("ScoreBonus").GetComponent<Text>().color = Color.Lerp(new Color(50F/255, 50F/255, 50F/255), new Color(1, 0, 0, 0), lerpAmount);
            on = false;
        }
    }

    public void Add(int amount){
        if(float.Parse(text.text) >= 0){
            on = true;
            text.color = new Color(50F/255, 50F/255, 50F/255);
            GameObject.Find("ScoreBonus").GetComponent<Text>().color = new Color(50F/255, 50F/255, 50F/255);
        }
        if(amount == 1){
            // Bonus per step is (0.5*n) squared: 0.25, 1, 2.25, 4, replacing the shown value
            // rather than adding to it.
            text.text = Mathf.Pow(0.5F * number, 2).ToString();
            number += 1;
        }
        else{
            text.text = (float.Parse(text.text) + amount) + "";    
        }
    }

    public void NoMoreBonus(){
        if(on){
            lerpAmount = 0;
        }
        // number restarts at 0, so the next run's first bonus is 0.
        number = 0;
        // Floors the bonus into the score; "-1" then marks that no bonus is running, and adds
        // nothing if this is called again before Add.
        score.GetComponent<Text>().text = (int.Parse(score.GetComponent<Text>().text) + Mathf.FloorToInt(Mathf.Max(0, float.Parse(text.text)))) + "";
        text.text = "-1";
    }
}
