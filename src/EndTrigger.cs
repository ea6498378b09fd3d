using UnityEngine;

// Class to complete the level

public class EndTrigger : MonoBehaviour {

    public gameManager GameManager;

    /// <summary>
    /// Any collider entering the trigger completes the level; there is no tag check.
    /// </summary>
    void OnTriggerEnter() {
        GameManager.CompleteLevel1();
    }

}
