/*
 * One gate block of a slalom pair. Once the player reaches the block's z position, it checks that
 * the player went round the correct side: a pass adds to SlalomManager's count, and a miss forces
 * a fail by setting passed to -5. Blocks take the spawner's current ID at Start, and the block
 * whose ID equals the manager's ColourID is tinted as the next gate.
 */
using UnityEngine;

public class SlalomBehaviour : MonoBehaviour
{
    private Transform player;
    SlalomManager manager;

    private string leftOrRight;
    private int ID;

    private bool isReady;
    private bool hasPassed;

    private bool collided;

    private Color color;

    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.Find("SlalomManager").GetComponent<SlalomManager>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

        if(gameObject.tag == "SlalomRight"){
            leftOrRight = "R";
        }
        else{
            leftOrRight = "L";
        }
        ID = GameObject.Find("BlockSpawner").GetComponent<SlalomSpawner>().ID;

        // Theme colour used to recolour the block once it has been passed.
        color = GetComponent<SetTheme>().Colours[PlayerPrefs.GetInt("Theme", 0)];
    }

    void Update(){
        

        // A left block needs the player right of x - 0.75, a right block left of x + 0.75.
        // Example: a left block at x 2 counts a player at 1.5 as passed, since 1.25 < 1.5. A miss
        // leaves hasPassed false, so -5 is written again every frame.
        if(gameObject.transform.position.z <= player.position.z && hasPassed == false){
            if(leftOrRight == "L" && gameObject.transform.position.x - .75f < player.position.x){
                hasPassed = true;
                manager.passed += 1;
                gameObject.GetComponent<Renderer>().material.color = color;
            }
            else if(leftOrRight == "R" && gameObject.transform.position.x + .75f > player.position.x){
                hasPassed = true;
                manager.passed += 1;
                gameObject.GetComponent<Renderer>().material.color = color;
            }
            else{
                manager.passed = -5;
            }
        }

        if(isReady == false && manager.ColourID == ID){
            Ready();
        }
    }

    public void Ready(){
        gameObject.GetComponent<Renderer>().material.color = new Color(141F/255, 49F/255, 0, 200F/255); 
        isReady = true;
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.collider.tag == "Player" && collided == false)
        {
            collided = true;
        }
    }
}
