/*
 * Colours this object, or with setChildren every renderer under it, from the stored Theme index;
 * theme 4 swaps in the space material when one is assigned, and isRed keeps the theme's red
 * channel while setting green and blue to 82/255.
 */
using UnityEngine;

public class SetTheme : MonoBehaviour
{
    private int theme;
    public bool setChildren;
    public Material space;
    public bool isRed;

    //Red, Blue, Orange, Pink, Space, Green
    public Color[] Colours;
    
    // Start is called before the first frame update
    void Start()
    {
        theme = PlayerPrefs.GetInt("Theme",0);
        if(theme == 4 && space != null){
            GetComponent<Renderer>().material = space;
        }
        else{
            Color temp = Colours[theme];
            if(isRed){
                temp = new Color(temp.r, 82f/255, 82f/255);
            }
            if(!setChildren){
                GetComponent<Renderer>().material.color = temp;
            }
            else{
                Renderer[] renderers = GetComponentsInChildren<Renderer>();
                foreach(Renderer rendererI in renderers){
                    rendererI.material.color = temp;
                }
            }
        }
    }
}
