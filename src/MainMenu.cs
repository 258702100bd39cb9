/*
 * Menu button handlers: Play loads the next scene in build order, Multiplayer loads the scene
 * named Login, and Quit exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void Multiplayer()
    {
        SceneManager.LoadScene("Login");
    }
    public void Quit()
    {
        Application.Quit();
    }
}
