using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// The scene's player, the Player-tagged GameObject.
    /// </summary>
    public GameObject GetPlayerInstance()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }
}
