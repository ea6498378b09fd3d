/*
 * Fragment of a broken player. Start gives it the player's material, unless id is -2 or the saved
 * Material is 58, and for numbered pieces crops the texture so each shows its own part. It then
 * pushes the rigidbody with a random force of up to f on each axis. In the Menu scene f becomes
 * 10, and that value also enables the click nudge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class deathExplosion : MonoBehaviour
{
    public int id;
    GameObject player;
    public float f = 1000;

    void Start()
    {
        if(id != -2 && PlayerPrefs.GetInt("Material", 0) != 58)
        {
            Renderer rend = GetComponent<Renderer>();
            player = GameObject.FindGameObjectWithTag("Player");
            // Reading rend.material after this assignment gives the renderer its own instance, so
            // the scale and offset changes below affect only this fragment.
            rend.material = player.GetComponent<Renderer>().sharedMaterial;

            if(id != -1 && id !=-3)
            {
                if(player.GetComponent<PlayerMaterial>().Type == 36)
                {
                    
                    // Type 36 splits the texture into six bands of height 1/6; fragment id shows
                    // band (id + 1) / 6, so id 2 starts at 0.5.
                    rend.material.mainTextureScale = new Vector2(1f, 1 / 6f);
                    rend.material.mainTextureOffset = new Vector2(0, (id + 1) / 6f);
                }
                else if(player.GetComponent<PlayerMaterial>().Type == 60)
                {
                    ;
                }
                else
                {
                    // Other types halve the scale on both axes and take this id's offset from the
                    // parent PlayerBroken, so each piece shows a quarter of the texture.
                    rend.material.mainTextureScale = new Vector2(rend.material.mainTextureScale.x / 2, rend.material.mainTextureScale.y / 2);
                    rend.material.mainTextureOffset = GetComponentInParent<PlayerBroken>().positions[id];
                }
                
            }
            else if(PlayerPrefs.GetInt("Shape7", 2) == 1 && PlayerPrefs.GetInt("Material", 0) == 36)
            {
                // With these settings, ids -1 and -3 take a random one of mat[0] to mat[35].
                rend.material = player.GetComponent<PlayerMaterial>().mat[Random.Range(0, 36)];
            }
            
            // Either shape setting resets the scale to 1, which undoes any cropping above.
            if (PlayerPrefs.GetInt("Shape7", 2) == 1 || PlayerPrefs.GetInt("Shape4", 2) == 1)
            {
                rend.material.mainTextureScale = Vector2.one;
            }
        }
        
        
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            f = 10;
            GetComponent<Rigidbody>().AddForce(Random.Range(-f, f), Random.Range(-f, f), Random.Range(-f, f));
        }
        else if(id != -3)
        {
            GetComponent<Rigidbody>().AddForce(Random.Range(-f, f), Random.Range(-f, f), Random.Range(-f, f));
        }
    }

    private void OnMouseDown() //Menu Only
    {
        // f is 10 only when Start took the Menu branch, so clicks do nothing elsewhere.
        if (f == 10)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(1, 5), 0) * 5);
            GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)) * 0.1f);
        }
    }
}
