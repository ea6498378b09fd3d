/*
 * Great() shows the welcome object and hides this panel.
 */
using UnityEngine;

public class UpdatePanel : MonoBehaviour
{

    public GameObject welcome;
    void Start()
    {
        
    }

    public void Great()
    {
        welcome.SetActive(true);
        gameObject.SetActive(false);
    }
}
