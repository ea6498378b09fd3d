/*
 * Keeps this object's AudioSource in step with the Sound pref. Start mutes the source or, for a
 * one-time event, plays it once, and Update re-reads the pref every 51 frames.
 */
using UnityEngine;
using UnityEngine.UI;


public class muteSound : MonoBehaviour
{
    int frame = 0;
    AudioSource source;
    public bool oneTimeEvent = true;

    // Start is called before the first frame update
    void Start()
    {
        
        source = GetComponent<AudioSource>();
        if (source != null)
        {
            if (PlayerPrefs.GetInt("Sound",0) == 1)
            {
                source.mute = true;
                if (oneTimeEvent)
                {

                    // A muted one-time sound needs no further checks, so the component disables
                    // itself, and the value 51 keeps the counter off the refresh value.
                    frame = 51;
                    enabled = false;
                }

            }
            else
            {
                if (oneTimeEvent)
                {
                    source.Play();
                }
                
            }
        }
        else
        {
            frame = 51;
            enabled = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The counter runs from 0 to 50, so the pref is re-read on every 51st frame.
        if (frame == 50)
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 1)
            {
                source.mute = true;
                
            }
            else
            {
                source.mute = false;
            }
            frame = 0;
        }
        else
        {
            frame++;
        }
    }
}
