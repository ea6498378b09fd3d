/*
 * Quit logs "QUIT" and then calls Application.Quit.
 */
using UnityEngine;


// Buttons for credits

public class Credits : MonoBehaviour
{
    public void Quit() {
        Debug.Log("QUIT");
        Application.Quit();
    }
}
