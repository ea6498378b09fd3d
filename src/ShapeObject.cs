/*
 * Spinning tile for one shape on the selection screen. Each frame it sets its material from the
 * shape's state, with materials indexed by state (2 locked, 0 owned, 1 selected). A click buys or
 * selects the shape using ShapeManager's prices, then saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShapeObject : MonoBehaviour
{
    private ShapeManager manager;
    public int id;
    public bool hasChildren;
    public float speed = 70;

    void Start(){
        manager = GameObject.Find("ShapeManager").GetComponent<ShapeManager>();
        transform.localEulerAngles = new Vector3(-45, 0, -45);
        // Shape 7 stays hidden unless the Dice key is non-zero.
        if(id == 7 && PlayerPrefs.GetInt("Dice",0) == 0){
            gameObject.SetActive(false);
        }
        else if(id == 7){
            PlayerPrefs.GetInt("Dice",0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Eases a click's speed of 300 back to the resting 70 at a rate proportional to the
        // excess. Example: at 300 with a 0.1 s frame, 300 - 0.1 × 2 × 230 = 254.
        speed = Mathf.Max(speed - Time.deltaTime * 2 * (speed - 70), 70);
        transform.Rotate(new Vector3(1, 1, 1) * speed * Time.deltaTime);
        
        setMat(PlayerPrefs.GetInt("Shape" + id, 2));
    }

    void OnMouseDown()
    {
        if(GameObject.Find("Get Coins") == null && Input.GetMouseButtonDown(0)){
            speed = 300;
            int res = PlayerPrefs.GetInt("Shape" + id, 2);
            // Buying leaves the shape owned (0), so the branch below selects it at once. With too
            // few coins res stays 2, and only the save runs.
            if(res == 2){
                int coins = PlayerPrefs.GetInt("Coins", 0);
                if(coins >= manager.priceValues[id - 1]){
                    PlayerPrefs.SetInt("Coins", coins - manager.priceValues[id - 1]);
                    PlayerPrefs.SetInt("Shape" + id, 0);
                    res = 0;
                }
            }
            if(res == 0){
                // Demotes every unlocked shape among the first numberOfShapes indices before
                // selecting this one, so only one shape holds 1.
                for(int i = 0; i < manager.numberOfShapes; i++){
                    if(PlayerPrefs.GetInt("Shape" + i, 2) != 2){
                        PlayerPrefs.SetInt("Shape" + i, 0);
                    }
                }
                PlayerPrefs.SetInt("Shape" + id, 1);
            }
            SaveSystem.SavePlayer();
            manager.Refresh();
        }
    }

    private void setMat(int num){
        if(hasChildren)
        {
            for(int i = 0; i < transform.childCount; i++){
                gameObject.transform.GetChild(i).gameObject.GetComponent<Renderer>().material = manager.materials[num];
            }
        }
        else{
            GetComponent<Renderer>().material = manager.materials[num];
        }
    }
}
