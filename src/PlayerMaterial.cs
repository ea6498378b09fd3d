/*
 * Chooses the player cube's material, either the saved choice or, in shuffle mode, a random
 * unlocked one. Begin reports achievements for two material, shape and theme combinations, then
 * maps the material index to an animation code in Type. It may also hide the cube and spawn a
 * selected shape or a special cube in its place. Update animates the material every frame by Type:
 * stepped texture slides, drifting or scrolling offsets, or a rainbow cycle whose speed follows
 * the Score counter.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayerMaterial : MonoBehaviour
{
    /// <summary>
    /// Starting at 1, outside the ±1/6 window, makes the first shuffle frame go straight to
    /// choosing a direction and sign.
    /// </summary>
    float amount = 1;
    //1 shuffle, 2 clouds, 3 upscrollers,  
    public GameObject[] shapes;
    public GameObject[] brokenShapes;
    public GameObject transparentCube;
    public GameObject SpecialCube;
    public Material[] mat;
    Material thisMat;
    public int Type;
    /// <summary>
    /// In the shuffle animation, 0 slides the texture along y and 1 slides it along x.
    /// </summary>
    int directon;
    int shapeNumber; 
    Vector2 textureScale;
    /// <summary>
    /// Offset built up by completed shuffle steps; the step in progress is added on top of it.
    /// </summary>
    Vector2 increment = new Vector2(0, 0);
    int posNeg = -1;
    /// <summary>
    /// Multiplies the base texture scale; Begin changes it only for shapes 4, 5 and 7.
    /// </summary>
    float sizeMultiplier = 1;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Material: "+ PlayerPrefs.GetInt("Material", 0));
        Debug.Log("Shape: " + SaveSystem.returnSelectedShape());
        Debug.Log("Theme: " + PlayerPrefs.GetInt("Theme"));
        Begin();
    }
    public void Begin()
    {
        bool specialInstantiated = false;
        // Material 36 with the Shape5 key at 1 reports an achievement, unlocks Shape7 and sets
        // Shape5 to 0, so the grant happens once; the flag stops the mud branch below from
        // spawning SpecialCube on this pass.
        if(PlayerPrefs.GetInt("Material", 0) == 36 && PlayerPrefs.GetInt("Shape5",2)==1)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100.0, (bool success) => {
            });
            specialInstantiated = true;
            PlayerPrefs.SetInt("Dice",1);
            PlayerPrefs.SetInt("Shape7",1);//auto unlock teleport
            PlayerPrefs.SetInt("Shape5",0);//delete key
        }
        else if (PlayerPrefs.GetInt("Material", 0) == 29 && PlayerPrefs.GetInt("Theme")==4)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100.0, (bool success) => {
            });

        }
        shapeNumber = SaveSystem.returnSelectedShape();

        if (PlayerPrefs.GetInt("shuffle", 0) == 0)
        {
            Type = PlayerPrefs.GetInt("Material", 0);
            GetComponent<Renderer>().material = mat[Type];
        }
        else
        {
            // Rerolls until the drawn index has a non-zero Store key, so an index with no stored
            // key counts as locked, then saves the pick as the current Material.
            Type = Random.Range(0, mat.Length);

            while(PlayerPrefs.GetInt("Store" + Type.ToString(), 0)==0)
            {
                Type = Random.Range(0, mat.Length);
            }
            PlayerPrefs.SetInt("Material", Type);
            GetComponent<Renderer>().material = mat[Type];
        }

        thisMat = GetComponent<Renderer>().material;
        // Maps material indexes to the codes Update reads: 1 shuffle, 2 clouds, 3 scroll up, 4
        // scroll sideways, 5 rainbow, 0 no animation; mud and the special materials keep their own
        // index.
        if (Type == 15)
        {
            Type = 1;//shuffle
        }
        else if (Type == 20 || Type == 40 || Type == 42 || Type == 49)
        {
            Type = 2;//clouds
        }
        else if (Type == 29)
        {
            Type = 3;//upscrollers
        }
        else if (Type >= 30 && Type < 36)
        {
            if (PlayerPrefs.GetInt("Shape0",1) == 1)
            {
                Instantiate(transparentCube, transform.position, Quaternion.identity);
            }
            Type = 0;//sine terrain unlocker shapes/ unlockable shapes

        }
        else if (Type == 36 && !specialInstantiated&&shapeNumber!=7)//mud terrain
        {
           
            specialInstantiated = true;
            // Mud hides this cube, spawns SpecialCube in its place and disables this component, so
            // Update stops running for it.
            GetComponent<Renderer>().enabled = false;
            Instantiate(SpecialCube, transform.position, Quaternion.identity);
            this.enabled = false;
        }
        else if (Type == 41||Type==39)
        {
            Type = 3;//up scrolllers terrain
        }
        else if(Type==38)
        {
            Type = 4;//side scrollers terrain
        }
        else if (Type == 48 || Type == 53 || Type == 54 || Type == 56 || Type == 58 || Type == 60)//special
        {
            specialInstantiated = true;
            GetComponent<Renderer>().enabled = false;
            Instantiate(SpecialCube, transform.position, Quaternion.identity);
            this.enabled = false;

            if (Type == 58)
            {
                GetComponent<playerCollision>().stackObject = brokenShapes[7];
            }
        }
        else if (Type == 59)
        {
            scoreScript = FindObjectOfType<Score>();
            Type = 5;//rainbow
        }
        else
        {
            Type = 0;//sine terrain shapes
            specialInstantiated = false;
        }
        // Shape number n spawns shapes[n-1] and gives collisions brokenShapes[n-1], so shape 0
        // keeps the plain cube; shape 5, for example, also tiles the texture five times.
        if (Type != 36 && !specialInstantiated&&shapeNumber!=0)
        {
            GetComponent<Renderer>().enabled = false;

            GetComponent<playerCollision>().stackObject = brokenShapes[shapeNumber-1];
            Instantiate(shapes[shapeNumber-1], transform.position, Quaternion.identity);

            if (shapeNumber == 5)
            {
                sizeMultiplier = 5.0f; 
            }
            else if(shapeNumber==7)
            {
                sizeMultiplier = 4;
            }
            else if(shapeNumber==4)
            {
                sizeMultiplier = 0.3f;
            }
            
        }
        // Captured after every branch so that Update scales from this base each frame instead of
        // compounding.
        textureScale = thisMat.mainTextureScale;
    }
    // Update is called once per frame
    void Update()
    {
        thisMat.mainTextureScale = textureScale * sizeMultiplier;
        if (Type == 1)
        {
            // Amount moves 0.4 per second toward ±1/6, about 0.42 s a step; with direction 1 and
            // sign -1 the x offset slides 1/6 below increment.x, then that 1/6 is folded into
            // increment and a new axis and sign are drawn.
            if (amount < 1 / 6f&&amount>-1 / 6f)
            {
                amount += Time.deltaTime * posNeg*(0.4f);
                thisMat.mainTextureOffset = new Vector2(increment.x + directon * amount, increment.y + amount * (-1 * (directon - 1)));
            }
            else
            {
                increment += 1 / 6f * new Vector2(directon, -1 * (directon - 1))*posNeg;
                amount = 0;
                directon = Random.Range(0, 2);
                posNeg = Random.Range(0, 2) * 2 - 1;
            }
        }
        else if(Type == 2)
        {
            // The y term stays between about 2.14 and 4.14, so the texture drifts steadily along y
            // while x sways with the sine.
            thisMat.mainTextureOffset += new Vector2( Mathf.Sin(Time.time),Mathf.Sin(Time.time)+Mathf.PI) * Time.deltaTime*0.1f;
        }
        else if (Type == 3)//for upscrollers
        {
            thisMat.mainTextureOffset += new Vector2(0, 1) * Time.deltaTime * 0.3f;
        }
        else if (Type == 4)//for rightscrollers
        {
            thisMat.mainTextureOffset += new Vector2(1, 0) * Time.deltaTime * 0.3f;
        }
        else if(Type==5)//rainbow
        {
            if (colStage == 0)
            {
                thisMat.color = Color.Lerp(Color.red,Color.magenta, t);
            }
            else if (colStage == 1)
            {
                thisMat.color = Color.Lerp(Color.magenta,Color.blue, t);
            }
            else if (colStage == 2)
            {
                thisMat.color = Color.Lerp(Color.blue,Color.cyan, t);
            }
            else if (colStage == 3)
            {
                thisMat.color = Color.Lerp(Color.cyan, Color.green, t);
            }
            else if (colStage == 4)
            {
                thisMat.color = Color.Lerp(Color.green, Color.yellow, t);
            }
            else if (colStage == 5)
            {
                thisMat.color = Color.Lerp(Color.yellow, Color.red, t);
            }

            // At a Score counter of 10, t gains 1 per second, so each of the six colour legs lasts
            // one second.
            t += Time.deltaTime*0.1f*scoreScript.counter;
            if (t >= 1)
            {
                t = 0;
                colStage++;
                if (colStage > 5)
                {
                    colStage = 0;
                }
            }
        }
    }
    /// <summary>
    /// Rainbow state: colStage picks the colour pair, 0 to 5, and t is the blend within it.
    /// </summary>
    int colStage;
    float t;
    Score scoreScript;
}
