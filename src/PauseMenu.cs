/*
 * Runs the in-game pause panel and its settings. Any key or tap that is not on a UI element calls
 * the gameManager's Pause. The handlers store sound, music, sensitivity, view, tilt and VR choices
 * in PlayerPrefs and pass them on to the camera, player movement and canvases. Sound and Music use
 * 0 for on and 1 for off, and mute keeps the toggles in step with them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour {
    public GameObject manager;
    public Slider slider;
    public Text text;
    public Toggle sound;
    public Toggle music;
    /// <summary>
    /// Starts false in each scene, so View has to be called once in Start to match a stored
    /// first-person choice.
    /// </summary>
    bool firstPerson;
    public Text viewText;
	public Text tiltText;
	public Text vrText;
	// Use this for initialization
	void Start () {
        if(manager == null)
        {
            manager = GameObject.Find("GameManager");
        }
        if (PlayerPrefs.GetInt("View", 0) == 1)
        {
            // View flips firstPerson from false to true and writes View = 1 again.
            View();
        }
        // Sensitivity defaults to 80 when none is stored.
        slider.value = PlayerPrefs.GetInt("Sensitivity", 80);
        text.text = "Sensitivity: " + slider.value;
        // Tilt toggles the stored value, so calling it twice leaves the value unchanged while
        // setting the label and passing the value to PlayerMovement.
        Tilt();
        Tilt();
	}
    void OnDisable()
    {

    }
    void OnEnable()
    {
        // Runs each time the panel opens, so the toggles reflect the current preferences.
        mute();

    }
    void mute()
    {
        if(PlayerPrefs.GetInt("Sound", 0) == 1)
        {
            sound.isOn = false;
        }
        else
        {
            sound.isOn = true;
		}
        if (PlayerPrefs.GetInt("Music", 0) == 1)
        {
            music.isOn = false;
        }
        else
        {
            music.isOn = true;
        }
    }
    public void ValueChangeCheck()
    {
        text.text = "Sensitivity: " + slider.value;
        PlayerPrefs.SetInt("Sensitivity", Mathf.RoundToInt(slider.value));
    }
    bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, results);
        // Any raycast hit counts as over UI, including the sensitivity slider.
        return results.Count > 0;
    }
    void Update()
    {
        //Check if screen is touched AND that screen isn't sensitivity touch control thing
        if(enabled && Input.anyKeyDown && !IsPointerOverUIObject())
        {
            manager.GetComponent<gameManager>().Pause();
        }
    }
    void OnMouseOver()
    {
        
    }
    void OnMouseExit()
    {

    }
    public void Exit()
    {
        // Resets the time scale to 1 before leaving, so the menu does not inherit a changed value.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
    public void Sound()
    {
        int data;
        // A ticked toggle stores 0, meaning sound is on.
        if (sound.isOn)
        {
            data = 0;
        }
        else
        {
            data = 1;
        }
        PlayerPrefs.SetInt("Sound", data);
        mute();
    }
    public void Music()
    {
        int data;
        if (music.isOn)
        {
            data = 0;
        }
        else
        {
            data = 1;
        }
        PlayerPrefs.SetInt("Music", data);
        mute();
        // The gameManager is told as well, so its own audio follows the new setting.
        manager.GetComponent<gameManager>().mute();
    }
    public void View()
    {
        if(!firstPerson)
        {
            viewText.text = "Switch to third person";
            PlayerPrefs.SetInt("View", 1);
        }
        else
        {
            viewText.text = "Switch to first person";
            PlayerPrefs.SetInt("View", 0);
        }
        firstPerson = !firstPerson;
        // The camera follower reads this flag.
        FindObjectOfType<followPlayer>().firstPerson = firstPerson;

    }
    public void Tilt()
    {
		if(PlayerPrefs.GetInt("Tilt", 0) == 0)
        {
            PlayerPrefs.SetInt("Tilt", 1);
            tiltText.text = "Switch to touch controls";
        }
        else
        {
            PlayerPrefs.SetInt("Tilt", 0);
		    tiltText.text = "Switch to tilt controls";
        }
        FindObjectOfType<PlayerMovement>().tilt = PlayerPrefs.GetInt("Tilt", 0);
	}
    public void VR()
    {
        // Switching VR off returns every canvas to overlay rendering.
        if(PlayerPrefs.GetInt("VR", 0) == 1)
        {
            vrText.text = "Switch to VR mode";
            PlayerPrefs.SetInt("VR", 0);
            StartCoroutine(LoadDevice("None"));
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            }
        }
        else
        {
            vrText.text = "Switch to normal mode";
            // Entering VR also forces tilt controls on and updates the tilt label and
            // PlayerMovement to match.
            PlayerPrefs.SetInt("VR", 1);
            PlayerPrefs.SetInt("Tilt", 1);
            tiltText.text = "Switch to touch controls";
            FindObjectOfType<PlayerMovement>().tilt = PlayerPrefs.GetInt("Tilt", 0);
            StartCoroutine(LoadDevice("cardboard"));
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                // Overlay canvases are not drawn in the XR eye views, so each canvas is moved onto
                // the main camera at distance 1.
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = Camera.main;
                canvas.planeDistance = 1;
            }
        }
    }
    public IEnumerator LoadDevice(string newDevice)
    {
        XRSettings.LoadDeviceByName(newDevice);
        // Loading finishes at the end of the frame, so XR is enabled one frame later.
        yield return null;
        XRSettings.enabled = true;
    }
}
