/*
 * Builds the material shop grid and handles its back and shuffle buttons. Start spawns one item
 * per entry of mat and gives each ShopObject a material index from orderOfMats. That table sets
 * the display order and lists every index from 0 to 60 once, so mat must not be longer than it.
 * The shuffle key lives in PlayerPrefs; while it is 1, the selection highlight Quad is moved off
 * screen and ShopObject stops placing it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    public GameObject item;
    public GameObject container;
    public GameObject glow;
    public Image shuffBut;

    public Material[] mat;
    public Material[] locked;
    public Color[] lockColours;

    private int quantity = 20;

    private int[] orderOfMats = new int[] {0,1,2,3,4,5,30,31,32,33,34,35,50,51,52,57,6,7,8,9,10,11,12,13,14,16,17,18,19,20,21,22,23,24,25,26,27,28,43,44,45,46,47,37,42,38,39,40,41,55,54,56,58,15,36,48,53,60,59,49,29};


    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("shuffle", 0) == 1){
            shuffle();
        }
        quantity = mat.Length;

        for(int i = 0; i < quantity; i++){
            GameObject newItem = Instantiate(item, new Vector3(0, 0, 0), Quaternion.identity);
            newItem.GetComponent<ShopObject>().num = orderOfMats[i];
        }
    }

    public void Back(){
        Sound();
        SaveSystem.SavePlayer();
        SceneManager.LoadScene("Menu");
    }

    public void shuffle(){
        Sound();
        // norm is 1/255, turning the 0–255 channel values into Unity's 0–1 colour range.
        float norm = 3.921569F * 0.001F;
        PlayerPrefs.SetInt("shuffle", 1);
        shuffBut.color = new Color(107F * norm, 156F * norm, 214F * norm);
        GameObject.Find("Quad").transform.position = new Vector3(-500, -500, 0);

    }

    public void unshuffle(){
        Sound();
        float norm = 3.921569F * 0.001F;
        PlayerPrefs.SetInt("shuffle", 0);
        shuffBut.color = new Color(137F * norm, 137F * norm, 137F * norm);
    }

    private void Sound(){
        if(PlayerPrefs.GetInt("Sound",0) == 0){
            GetComponent<AudioSource>().Play();
        }
    }
}
