/*
 * Works as a two-state button that shows image1 when status is 0 and image2 when it is 1. status
 * is loaded from PlayerPrefs under the key named in MusicOrSound, and Click flips it and stores it
 * back. With no key set it still toggles but saves nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonImageChanger : MonoBehaviour
{
    private Button button;
    public Sprite image1;
    public Sprite image2;
    public string MusicOrSound;
    int status;

    void Start()
    {
       button = GetComponent<Button>();
       if(!string.IsNullOrEmpty(MusicOrSound))
       {
            status = PlayerPrefs.GetInt(MusicOrSound, 0);
       }
       Refresh();
    }

    void Update()
    {
        
    }

    public void Click()
    {
        // status × (−1) + 1 maps 0 to 1 and 1 to 0.
        status = status * (-1) + 1;
        if(!string.IsNullOrEmpty(MusicOrSound))
        {
            PlayerPrefs.SetInt(MusicOrSound, status);
        }
        Refresh();
    }

    private void Refresh()
    {
        if(status == 0)
        {
            button.image.overrideSprite = image1;
        }
        else
        {
            button.image.overrideSprite = image2;
        }
    }
}
