/*
 * Loads the scene named by sceneName when GoToLobby is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToLobby : MonoBehaviour
{
    public string sceneName;  

    public void GoToLobby()
    {
        SceneManager.LoadScene(sceneName);
    }
}
