/*
 * Runs the shape selection screen: it loads the save into PlayerPrefs, labels prices, repairs the
 * selection and saves it back. ShapeObject tiles call Refresh after each click, which plays the
 * click sound and removes the price label of every shape no longer locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShapeManager : MonoBehaviour
{

    public int numberOfShapes = 3;
    public int price = 500;

    public AudioSource sound;

    public Material[] materials;

    public Text[] prices;
    public int[] priceValues;

    void Start()
    {
        SaveSystem.LoadPlayer();

        for(int i = 0; i < prices.Length; i++){
            prices[i].text = "x" + priceValues[i];
        }
        int count = 0;
        int total = SaveSystem.returnShapes().Count;
        for(int i = 0; i < total; i++){
            if(PlayerPrefs.GetInt("Shape" + i, 2) == 1){
                count += 1;
            }
        }
        // Handles more than one selected shape, or shape 0 still locked as on a fresh save. Every
        // selected shape above 0 is demoted to owned, and shape 0 becomes selected.
        if(count > 1 || PlayerPrefs.GetInt("Shape0", 0) == 2){
            for(int i = 1; i < total; i++){
                if(PlayerPrefs.GetInt("Shape" + i, 2) == 1){
                    PlayerPrefs.SetInt("Shape" + i, 0);
                }
            }
            PlayerPrefs.SetInt("Shape0", 1);
        }
        
        Refresh();
        SaveSystem.SavePlayer();
    }

    public void Refresh(){
        if(PlayerPrefs.GetInt("Sound",0) == 0){
            sound.Play();
        }
        // prices[i] labels shape i + 1, since shape 0 has no price; ShapeObject uses the same
        // offset in priceValues[id - 1].
        for(int i = 0; i < prices.Length; i++){
            if(PlayerPrefs.GetInt("Shape" + (i + 1), 2) != 2){
                Destroy(prices[i]);
            }
        }
    }

    public void Back(){
        if(PlayerPrefs.GetInt("Sound",0) == 0){
            sound.Play();
        }
        SceneManager.LoadScene("Menu");
    }
}
