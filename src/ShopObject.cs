/*
 * One tile of the material shop: it joins the grid, prices itself, shows its material or a locked
 * placeholder each frame, and buys or selects that material when clicked. Ownership is the StoreN
 * key, with material 0 always owned; selection is the Material key and coins are the Coins key,
 * all in PlayerPrefs. SaveSystem.SavePlayer writes them out after each change. The price exists
 * only as the text of child 0, which setPrice fills and the click handlers parse back. Some owned
 * materials also animate their UV rectangle or colour every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopObject : MonoBehaviour
{
    public int num;
    Renderer rend;
    Vector3 place;
    float width;
    public int numberPerRow;
    public int column;
    public int row;

    /// <summary>
    /// Tier from 0 to 3 set by setPrice. It indexes ShopManager.locked for the unowned look and is
    /// passed to the glow; 0 means no glow.
    /// </summary>
    int locked;

    float containerHeight;

    bool isBought = true;
    bool glowStopper = true;
    GameObject parent;

    bool buy;
    bool select;

    

    RawImage thisMat;

    /// <summary>
    /// amount starts at 1, outside ±1/6, so material 15's first frame takes the step branch: it
    /// shifts increment one step and picks a random direction.
    /// </summary>
    float amount = 1;
    Vector2 increment = new Vector2 (0, 0);
    int directon;
    int posNeg = -1;

    public int Type;

    int colStage;
    float t;

    // Start is called before the first frame update
    void Start()
    {
        parent = GameObject.FindGameObjectWithTag("CheckpointManager");
        // ShopManager spawns tiles at the origin with no parent; each tile attaches itself here to
        // the object tagged CheckpointManager.
        transform.SetParent(parent.transform);
        thisMat = GetComponent<RawImage>();

        setPrice();
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame, so any scale or depth applied under the parent is undone.
        transform.localScale = new Vector3(1,1,1);
        transform.position = transform.position - new Vector3(0, 0, transform.position.z);

        // Keeps the highlight Quad behind the selected tile at z 100; while shuffling is on, the
        // Quad stays where shuffle moved it.
        if(PlayerPrefs.GetInt("Material", 0) == num && PlayerPrefs.GetInt("shuffle",0) == 0){
            GameObject.Find("Quad").transform.position = new Vector3(transform.position.x, transform.position.y, 100);
        }


        // Child 0 is the price label; owned tiles hide it and show the real material.
        if(PlayerPrefs.GetInt("Store" + num, 0) == 1 || num == 0){
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<RawImage>().material = GameObject.Find("Shop Manager").GetComponent<ShopManager>().mat[num];
            isBought = true;
        }
        else{
            GetComponent<RawImage>().material = GameObject.Find("Shop Manager").GetComponent<ShopManager>().locked[locked];
            isBought = false;
        }

        // glowStopper limits the glow to once per tile. It also fires on the first frame for a
        // tiered material that was already owned.
        if(isBought && locked != 0 && glowStopper == true){
            Glow();
            glowStopper = false;
        }

        if(isBought){
            Type = num;
            // Material 15 moves its UV rectangle in random steps of 1/6. amount moves at 0.4 per
            // second along one axis (directon 1 is x, 0 is y) with sign posNeg; once it leaves
            // ±1/6, the full step is added to increment, so each step takes about 0.42 s.
            if(Type == 15)
            {
                if(amount < 1 / 6f && amount > -1 / 6f){
                    amount += Time.deltaTime * posNeg * 0.4F;
                    thisMat.uvRect = new Rect(increment.x + directon * amount, increment.y + amount * (-1 * (directon - 1)), 1, 1);
                }
                else{
                    increment += new Vector2(1 / 6f, 1 / 6f) * new Vector2(directon, -1 * (directon - 1)) * posNeg;
                    amount = 0;
                    directon = Random.Range(0,2);
                    posNeg = Random.Range(0,2) * 2 - 1;
                }
            
                 
            }
            else if(Type == 20 || Type == 40 || Type == 42)
            {
                // Drifts the UVs along a sine-driven path scaled by 0.1.
                thisMat.uvRect = new Rect(thisMat.uvRect.position + new Vector2(Mathf.Sin(Time.time),Mathf.Sin(Time.time)+Mathf.PI)*Time.deltaTime*0.1F, new Vector2(1, 1));
            }
            else if(Type == 41 || Type == 39 || (Type > 47 && Type <= 47))
            {
                // Scrolls the texture along y at 0.3 UV units per second.
                thisMat.uvRect = new Rect(thisMat.uvRect.position + new Vector2(0,1)*Time.deltaTime*0.3F, new Vector2(1, 1));
            }
            else if(Type == 38 || Type == 49)
            {
                // Scrolls the texture along x at 0.3 UV units per second.
                thisMat.uvRect = new Rect(thisMat.uvRect.position + new Vector2(1,0)*Time.deltaTime*0.3F, new Vector2(1, 1));
            }
            else if(Type == 29)
            {
                // The half-size rectangle shows the texture zoomed in by two while it scrolls
                // diagonally.
                thisMat.uvRect = new Rect(thisMat.uvRect.position + new Vector2(0.8f,1)*Time.deltaTime*0.3F, new Vector2(0.5F, 0.5F));
            }
            else if(Type == 59) {
                // Cycles red, magenta, blue, cyan, green, yellow and back to red, one second per
                // leg, six seconds per loop.
                if(colStage == 0){
                    thisMat.color = Color.Lerp(Color.red, Color.magenta, t);
                }
                else if(colStage == 1){
                    thisMat.color = Color.Lerp(Color.magenta, Color.blue, t);
                }
                else if(colStage == 2){
                    thisMat.color = Color.Lerp(Color.blue, Color.cyan, t);
                }
                else if(colStage == 3){
                    thisMat.color = Color.Lerp(Color.cyan, Color.green, t);
                }
                else if(colStage == 4){
                    thisMat.color = Color.Lerp(Color.green, Color.yellow, t);
                }
                else if(colStage == 5){
                    thisMat.color = Color.Lerp(Color.yellow, Color.red, t);
                }
                t += Time.deltaTime * 1f;
                if(t >= 1){
                    t = 0;
                    colStage++;
                    if(colStage > 5){
                        colStage = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only records intent; Click checks again and performs the purchase or selection.
    /// </summary>
    public void OnMouseDown(){
        if(PlayerPrefs.GetInt("Store" + num, 0) == 1 || num == 0){
            select = true;
        }
        else if(int.Parse(transform.GetChild(0).gameObject.GetComponent<Text>().text) <= PlayerPrefs.GetInt("Coins", 0)){
            buy = true;
        }
    }

    public void Click(){
        if(PlayerPrefs.GetInt("Store" + num, 0) == 1 || num == 0){
            select = true;
        }
        else if(int.Parse(transform.GetChild(0).gameObject.GetComponent<Text>().text) <= PlayerPrefs.GetInt("Coins", 0)){
            buy = true;
        }

        GameObject shopMan = GameObject.Find("Shop Manager");
        // Nothing happens while the grid Panel is being dragged, and the flag stays set until a
        // later Click runs without a drag. Buying deducts the label's price, marks the material
        // owned, selects it and saves.
        if(buy && !(GameObject.Find("Panel").GetComponent<GridDrag>().isDragged)){
            shopMan.GetComponent<ShopManager>().unshuffle();
            if(PlayerPrefs.GetInt("Sound",0) == 0){
                shopMan.GetComponent<AudioSource>().Play();
            }
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - int.Parse(transform.GetChild(0).gameObject.GetComponent<Text>().text));
            PlayerPrefs.SetInt("Store" + num, 1);
            PlayerPrefs.SetInt("Material", num);
            SaveSystem.SavePlayer();
            GameObject.Find("Quad").transform.position = new Vector3(transform.position.x, transform.position.y, 100);
            buy = false;
        }

        if(select && !(GameObject.Find("Panel").GetComponent<GridDrag>().isDragged)){
            shopMan.GetComponent<ShopManager>().unshuffle();
            if(PlayerPrefs.GetInt("Sound",0) == 0){
                shopMan.GetComponent<AudioSource>().Play();
            }
            PlayerPrefs.SetInt("Material", num);
            SaveSystem.SavePlayer();
            GameObject.Find("Quad").transform.position = new Vector3(transform.position.x, transform.position.y, 100);
            select = false;
        }
    }

    /// <summary>
    /// Price and tier come from the index range, and branch order matters: later tests such as num
    /// &lt;= 56 are reached only for 54 to 56. Example: 37 costs 100 with tier 0 and 38 costs 100
    /// with tier 3; indexes matching no branch keep price 50 and tier 0.
    /// </summary>
    void setPrice(){
        int price = 50;
        if(num <= 5){
            price = 50;
        }
        else if(num <= 14){
            price = 80;
        }
        else if(num == 15){
            price = 150;
            locked = 2;
        }
        else if(num <= 19){
            price = 90;
        }
        else if(num == 20){
            price = 130;
            locked = 3;
        }
        else if(num <= 23){
            price = 70;
        }
        else if(num < 29){
            price = 75;
        }
        else if(num == 29){
            price = 350;
            locked = 2;
        }
        else if(num <= 35){
            price = 60;
            locked = 1;
        }
        else if(num == 36){
            price = 250;
            locked = 2;
        }
        else if(num <= 42){
            price = 100;
            if(num != 37){
                locked = 3;
            }
        }
        else if(num <= 47){
            price = 80;
            locked = 1;
        }
        else if(num == 48 || num == 60){
            price = 250;
            locked = 2;
        }
        else if(num == 49){
            price = 300;
            locked = 2;
        }
        else if(num > 49 && num <= 52 || num == 57){
            price = 70;
        }
        else if(num == 53 || num == 59){
            price = 250;
            locked = 2;
        }
        else if(num <= 56)
        {
            price = 150;
            locked = 3;
        }
        else if(num == 58){
            price = 200;
            locked = 2;
        }

        transform.GetChild(0).gameObject.GetComponent<Text>().text = price + "";

    }

    /// <summary>
    /// Spawns the glow prefab as a child of the tile, keeping the prefab's local transform, and
    /// passes it the tile's tier.
    /// </summary>
    void Glow(){
        GameObject temp = Instantiate(GameObject.Find("Shop Manager").GetComponent<ShopManager>().glow, gameObject.transform, false);
        temp.GetComponent<GlowEffect>().locked = locked;
    }
}
