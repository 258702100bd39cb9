using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviour
{
    void Start()
    {
        // Ensure the player is reset when entering the lobby
        if (FindObjectOfType<CharacterController2D>() != null)
        {
            // Resets health on a player carried into the lobby; a scene with no player is skipped.
            FindObjectOfType<CharacterController2D>().ResetHealth();
        }
    }
}
