/*
 * Runs one round of play. Start resets global time and audio. EndGame, called on death, slows time
 * and fades the first AudioSource's pitch, and Normal then shows completeLevelUI after a delay.
 * WatchAd or Pay set isContinuing, so that Restart revives the player and re-enables spawning;
 * otherwise Restart stops spawners and obstacles and may show an ad. The flags gameHasEnded,
 * isContinuing, isPaused and slowsound, and the PlayerPrefs keys VR, VideoAd and Coins, carry
 * state between these calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameManager : MonoBehaviour
{

	/// <summary>
	/// Set by EndGame and cleared only by a continuing Restart; while it is true, coin awards
	/// nothing, pitch does not recover and the VR any-key pause is skipped.
	/// </summary>
	public bool gameHasEnded = false;
    public string placementId = "video";
	public float restartDelay = 1f;
    public int saveCoins;
    public int frame;
    GameObject[] list;
    float deltaTime = 0.0f;
    public GameObject completeLevelUI;
    public GameObject score;
    public GameObject pauseCanvas;
    public GameObject Coins;
    
    bool isPaused = false;
    public int returnScore = 0;
    public float slowness = 10f;
    float coinGainConstant = 0.05f;
    public bool isContinuing = false;
    bool slowsound;
    void Start()
    {
        mute();
        isContinuing = false;
        // Time.timeScale and fixedDeltaTime are static, so values left by a slowed or paused
        // earlier round are reset here before play starts.
        GetComponents<AudioSource>()[0].pitch = 1f;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02F;
        pauseCanvas.SetActive(false);

        frame = SaveSystem.returnFrame();


        coinGainConstant = .001f;//modify this to increase or decrease rate at which coins are earned the longer one survives

        PlayerPrefs.SetInt("VR", 0);
        // With the cardboard XR device loaded, every canvas moves to camera space one unit in
        // front of the main camera, and the VR flag is stored for Update and Pause.
        if (UnityEngine.XR.XRSettings.loadedDeviceName == "cardboard")
        {
            PlayerPrefs.SetInt("VR", 1);
            Canvas[] canvas = FindObjectsOfType<Canvas>();
            foreach (Canvas can in canvas)
            {
                can.renderMode = RenderMode.ScreenSpaceCamera;
                can.worldCamera = Camera.main;
                can.planeDistance = 1;
            }
        }
    }
    void Update()
    {


        // Pitch moves by the scaled Time.deltaTime each frame: after a death it falls from 1 to 0,
        // and otherwise it climbs back to 1 unless the round has ended or time scale is 0.
        if (slowsound)
        {

            if (GetComponents<AudioSource>()[0].pitch > 0) {
                GetComponents<AudioSource>()[0].pitch = Mathf.Max(GetComponent<AudioSource>().pitch - Time.deltaTime, 0);
            }
            
        }
        else if (!slowsound && GetComponents<AudioSource>()[0].pitch < 1 && !gameHasEnded && Time.timeScale != 0)
        {
            
            GetComponents<AudioSource>()[0].pitch = Mathf.Min(GetComponent<AudioSource>().pitch + Time.deltaTime, 1);
        }

        // In VR any key pauses and switches the XR device to None; resuming through Pause switches
        // back to cardboard.
        if (!gameHasEnded && PlayerPrefs.GetInt("VR",0) == 1 && Input.anyKeyDown && !isPaused)
        {
            Pause();
            StartCoroutine(FindObjectOfType<PauseMenu>().LoadDevice("None"));
        }
    }
    public void CompleteLevel1()
    {
        completeLevelUI.SetActive(true);
    }
    public void EndGame()//dead
    {
        // The second AudioSource plays on every call while the Sound pref is 0, even after the
        // game has ended.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            GetComponents<AudioSource>()[1].Play();

        }
        
        if (!gameHasEnded)
        {
            gameHasEnded = true;
            score.GetComponent<Score>().enabled = false;
            // fixedDeltaTime is set back to 0.02 first, so that Slow always divides from 0.02.
            GetComponents<AudioSource>()[0].pitch = 1f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02F;
            Slow();
            Debug.Log("GAME OVER");
            // Invoke counts scaled time: 1 / 10 gives 0.1 s, which at time scale 0.1 lasts about
            // one real second before Normal shows the UI.
            Invoke("Normal", restartDelay / slowness);
        }
    }
    public void WatchAd()
    {
        Debug.Log("WatchAD");
        placementId = "rewardedVideo";
        ShowAd();
        isContinuing = true;
        completeLevelUI.GetComponent<LevelComplete>().Continue();
    }
    public void Pay()
    { 
        isContinuing = true;
        completeLevelUI.GetComponent<LevelComplete>().Pay();
    }
    public void Restart()
    {
        // An ad is shown only when VideoAd reads 0 on a restart that is not continuing.
        int vidAd = PlayerPrefs.GetInt("VideoAd", 0);
        if (!isContinuing)
        {


            shutdown();
            Debug.Log("vidAd: " + vidAd);


            if (vidAd == 0)
            {
                placementId = "video";
                ShowAd();
            }
        }
        else//if continuing 
        {
            slowsound = false;
            GameObject.FindGameObjectWithTag("Player").GetComponent<playerCollision>().Continue();
            score.GetComponent<Score>().enabled = true;

            // Frame 5 re-enables no spawner, frame 4 re-enables TinySpawner, and any other frame
            // re-enables BlockSpawner.
            if (SaveSystem.returnFrame() != 5)
            {
                if (SaveSystem.returnFrame() != 4)
                {
                    GameObject.Find("BlockSpawner").GetComponent<BlockSpawner>().enabled = true;
                }
                else
                {
                    GameObject.Find("BlockSpawner").GetComponent<TinySpawner>().enabled = true;
                }
            }
            
            isContinuing = false;


            gameHasEnded = false;



            list = GameObject.FindGameObjectsWithTag("Broken");
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] != null)
                {
                    Destroy(list[i]);
                }
                
            }


        }

        // This runs in both branches, so the stored value goes 0,1,2,3,4,5 and then back to 0, and
        // with no continues an ad is tried on every sixth restart; a negative value also resets to
        // 0.
        if (vidAd >= 5 || vidAd < 0)
        {
            PlayerPrefs.SetInt("VideoAd", 0);
        }
        else
        {
            PlayerPrefs.SetInt("VideoAd", vidAd + 1);
        }
    }


    public void Slow()
    {
        slowsound = true;
        // With slowness 10, time scale becomes 0.1 and fixedDeltaTime becomes 0.02 / 10 = 0.002,
        // which keeps 50 physics steps per real second.
        Time.timeScale = 1 / slowness;
        Time.fixedDeltaTime = Time.fixedDeltaTime / slowness;
    }

    public void Normal()
    {
        completeLevelUI.SetActive(true);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02F;
    }

    public void shutdown()
    {
        // Disables the first MonoBehaviour that GetComponent finds on BlockSpawner, not a named
        // spawner type.
        GameObject.Find("BlockSpawner").GetComponent<MonoBehaviour>().enabled = false;

        list = GameObject.FindGameObjectsWithTag("Obstacle");
        for (int i = 0; i < list.Length; i++)
        {
            list[i].GetComponent<ObstacleMovement>().enabled = false;
        }

        list = GameObject.FindGameObjectsWithTag("Ramp");
        for (int i = 0; i < list.Length; i++)
        {
            list[i].GetComponent<ObstacleMovement>().enabled = false;
        }

        list = GameObject.FindGameObjectsWithTag("Stack");
        for (int i = 0; i < list.Length; i++)
        {

            list[i].GetComponent<ObstacleMovement>().enabled = false;
            // ObstacleMovement is used unchecked on every Stack object, while StackBehaviour is
            // checked for null.
            if (list[i].GetComponent<StackBehaviour>() != null)
            {
                list[i].GetComponent<StackBehaviour>().enabled = false;
            }
        }
    }

    public void coin(bool isRed)
    {
        if (!gameHasEnded)//do not collect coins after dead
        {
            // Seconds since load are rounded to a whole number, multiplied by 0.001 and rounded
            // up. At 1499.6 s, 1500 × 0.001 = 1.5 → 2 coins; any time from 1 to 999 s gives 1, and
            // under 0.5 s gives 0. Red coins then multiply this by 5.
            int earnedCoins = (int)Mathf.Ceil(coinGainConstant * (float.Parse(Time.timeSinceLevelLoad.ToString("0"))));//number rounded up but decimals are not counted

            if (isRed)
            {
                earnedCoins *= 5;//red coins are worth five points instead of 1 yellow coin
            }

            // In frame 5 coins are not added to the Coins pref; instead Score.PassedCheckpoint is
            // called once per coin.
            if (frame == 5)
            {

                for (int i = 0; i < earnedCoins; i++)
                {
                    score.GetComponent<Score>().PassedCheckpoint();
                }
            }
            else
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + earnedCoins);
            }

            GameObject coins = Instantiate(Coins, new Vector3(0, 0, 0), Quaternion.identity);

            coins.GetComponent<PlusCoins>().amount = earnedCoins;
        }
    }
   public void Pause()
    {
        if (!isPaused)
        {
            Time.timeScale = 0;
            isPaused = true;
            pauseCanvas.SetActive(true);
            GetComponents<AudioSource>()[0].pitch = 0f;

        }
        else
        {
            if (PlayerPrefs.GetInt("VR", 0) == 1)
            {
              
                StartCoroutine(FindObjectOfType<PauseMenu>().LoadDevice("cardboard"));
            }

            slowsound = false;
            // On resume the first source starts at half pitch, and Update raises it back to 1 over
            // half a second of scaled time.
            GetComponents<AudioSource>()[0].pitch = .5f;
            Time.timeScale = 1f;
            isPaused = false;
            pauseCanvas.SetActive(false);

            // Sideways force is reloaded from the Sensitivity pref, default 80, so a value saved
            // since the last resume takes effect.
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().sidewaysForce = PlayerPrefs.GetInt("Sensitivity", 80);
        }
    }

    public void ShowAd()
    {


        // The ad shows only when the placement is ready and neither the Dev pref nor the NoAds
        // pref holds its specific value.
        if (UnityEngine.Advertisements.Advertisement.IsReady(placementId) && (PlayerPrefs.GetInt("Dev",0) != 123 && PlayerPrefs.GetInt("NoAds", 0) != 4972))
        {
            // HandleShowResult only logs the outcome; WatchAd sets continuing whatever the result.
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
            UnityEngine.Advertisements.Advertisement.Show(placementId,options);
        }
    }
    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Debug.Log("The ad was successfully shown.");
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            Debug.Log("The ad was skipped before reaching the end.");
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Failed)
        {
            Debug.LogError("The ad failed to be shown.");
        }
    }

    public void mute()
    {
        // A Music pref of 1 mutes the first AudioSource; any other value unmutes it.
        if (PlayerPrefs.GetInt("Music", 0) == 1)
        {
            GetComponents<AudioSource>()[0].mute = true;
        }
        else
        {
            GetComponents<AudioSource>()[0].mute = false;
        }
    }
}
