/*
 * Lets the player change scenes at a door. While a Player-tagged collider is inside the trigger,
 * pressing E loads the scene named by targetScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenDoor : MonoBehaviour
{
    public string targetScene;

    private bool playerInRange;

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.E))
        {
            ChangeLevel();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
        }
    }

    void ChangeLevel()
    {
        // The scene is loaded by name, so targetScene must match a scene in the build settings.
        SceneManager.LoadScene(targetScene);
    }
}
