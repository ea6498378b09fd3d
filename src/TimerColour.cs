/*
 * Tints the checkpoint timer text from CheckpointManager.time each frame, fading from grey toward
 * red as the time falls under 10 seconds. checkpoint() starts a flash: the colour blends to blue
 * within about 0.1 s, since lerpAmount rises 10 per second. It then eases back over about 1.25 s
 * at 0.8 per second toward the timer's current tint, after which passed clears and normal tinting
 * resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimerColour : MonoBehaviour
{
    public Text text;
    public GameObject manager;
    private float time;

    public bool passed = false;
    private bool down = false;
    private Color startColor;
    private Color returnColor;
    public float lerpAmount;

    // Update is called once per frame
    void Update()
    {
        time = manager.GetComponent<CheckpointManager>().time;
        {
            if (time <= 10 && !passed)
            {
                // Lerp weight time / 10 gives grey at 10 seconds and red at 0.
                text.color = Color.Lerp(new Color(1, 50f / 255, 50f / 255), new Color(50f / 255, 50f / 255, 50f / 255), time / 10);
            }
        }

        if(passed)
        {
            if (lerpAmount < 1 && !down)
            {
                text.color = Color.Lerp(startColor, new Color(50f / 255, 50f / 255, 1), lerpAmount);
                lerpAmount += 10 * Time.deltaTime;
            }
            else
            {
                // Once lerpAmount reaches 1 the flash switches to its fade-back phase; down stays
                // set until checkpoint() is called again.
                down = true;
            }

            if (down)
            {
                returnColor = Color.Lerp(new Color(1f, 50f / 255, 50f / 255), new Color(50f / 255, 50f / 255, 50f / 255), time / 10);
                text.color = Color.Lerp(returnColor, new Color(50f / 255, 50f / 255, 1), lerpAmount);
                lerpAmount -= 0.8f * Time.deltaTime;
            }

            if (lerpAmount < 0)
            {
                passed = false;
            }
        }
    }
    public void checkpoint()
    {
        startColor = text.color;
        lerpAmount = 0;
        down = false;
        passed = true;
    }
    public void Disable()
    {
        return;
    }
}
