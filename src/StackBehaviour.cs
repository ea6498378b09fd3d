/*
 * Acts as a stack pickup. When the Player hits it, it hides and disables itself, spawns
 * stackObject in its place and reports a coin to gameManager, passing whether it is red. In the
 * Checkpoint scene it also passes 1, or 3 for a red stack, to CheckpointManager.Checkpoint, then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StackBehaviour : MonoBehaviour
{
    bool isCheck = false;
    public GameObject stackObject;
    bool isRed;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Checkpoint")
        {
            isCheck = true; 
        }
        // Spawners set SetTheme.isRed right after Instantiate returns, and Start only runs later,
        // so the flag is already in place here.
        isRed = GetComponent<SetTheme>().isRed;
    }

    private void OnCollisionEnter(Collision collisionInfo)
    {
        if(collisionInfo.collider.tag == "Player")
        {
            gameObject.GetComponent<Collider>().enabled = false;
            gameObject.GetComponent<Renderer>().enabled = false;
            // The offset is multiplied by 0, so the stack appears exactly at this position.
            GameObject Stack = Instantiate(stackObject, transform.position + 0 * new Vector3(-0.25f, -0.25f, -0.25f), Quaternion.identity);
            float additive = 1;
            if (isRed)
            {
                additive = 3;
                Stack.GetComponent<SetTheme>().isRed = true;
            }
            if (isCheck)
            {
                GameObject.Find("Checkpoint Manager").GetComponent<CheckpointManager>().Checkpoint(additive);
            }
            GameObject.Find("GameManager").GetComponent<gameManager>().coin(isRed);

            Destroy(gameObject);
        }
    }

    private void tiempo()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime *= 5;
        Destroy(gameObject);
    }
}
