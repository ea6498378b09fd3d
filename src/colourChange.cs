/*
 * Loads the next scene in build order 5.2 seconds after start. Meanwhile the camera background
 * blends from the first colour to dark grey while Time.time goes from 3.4 to 3.6, since Lerp
 * clamps its weight to 0–1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class colourChange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.Invoke("next", 5.2f);
    }

    public void next()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void Update()
    {
        Camera.main.backgroundColor = Color.Lerp(new Color(57f / 255, 39f / 255, 63f / 255), new Color(36f / 255, 36f / 255, 36f / 255), (Time.time - 3.4f) / 0.2f);
    }
}
