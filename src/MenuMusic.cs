/*
 * Keeps one music player alive across scene loads and mutes it from the Music preference every
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMusic : MonoBehaviour {
    int frame = 0;
    public bool theOriginal;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    void OnLevelWasLoaded(int level)
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Music");
        // Only a copy marked original removes the others; unmarked copies do nothing here.
        if(objects.Length > 1) // if we have 1 more or more than it should
        {

            if (theOriginal)
            {
                for (int m = 0; m < objects.Length; m++)
                {
                    if(!objects[m].GetComponent<MenuMusic>().theOriginal)
                    {
                        Destroy(objects[m]);
                    }
                }
            }
                
            
        }
        // A copy becomes the original once it reaches a non-menu scene, and it removes itself
        // there when that scene has a GameManager.
        if(SceneManager.GetActiveScene().name != "Menu")
        {
            theOriginal = true;
            if (GameObject.Find("GameManager") != null)
            {
                Destroy(gameObject);
            }
        }
    }
    void Update()
    {
        // A Music value of 1 means muted.
        if(PlayerPrefs.GetInt("Music", 0) == 1)
        {
            GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GetComponent<AudioSource>().mute = false;
        }
        frame = 0;
    }
}
