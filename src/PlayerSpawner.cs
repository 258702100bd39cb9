using Photon.Pun;
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    public GameObject[] playerPrefabs; // Array to hold different player prefabs
    public Transform[] spawnPoints;    // Array to hold spawn points

    /// <summary>
    /// Spawns only the local player. The "playerAvatar" custom property must already hold an int
    /// index into playerPrefabs.
    /// </summary>
    private void Start()
    {
        // Instantiate a player from a random spawn point
        int spawnIndex = Random.Range(0, spawnPoints.Length);
        // Random.Range with int bounds excludes the max, so the index stays within the array. An
        // empty spawnPoints array throws.
        Transform spawnPoint = spawnPoints[spawnIndex];

        // Get the custom property
        int playerAvatarIndex = (int)PhotonNetwork.LocalPlayer.CustomProperties["playerAvatar"];

        // Use the custom property to instantiate the correct player prefab
        PhotonNetwork.Instantiate(playerPrefabs[playerAvatarIndex].name, spawnPoint.position, Quaternion.identity);
    }
}
