using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class WeaponSpawner : MonoBehaviourPunCallbacks
{
    public GameObject weaponPrefab;       // Prefab for the weapon
    public float spawnInterval = 10f;      // Time between weapon spawns
    public float spawnRadius = 5f;       // Radius around the spawner
    public float spawnDuration = 30f;    // Time to remain spawned before despawning

    private float spawnTimer;

    /// <summary>
    /// Only the master client spawns; a client that becomes master later starts in OnMasterClientSwitched.
    /// </summary>
    void Start()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            InvokeRepeating("SpawnWeapon", 0f, spawnInterval);
        }
    }

    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            InvokeRepeating("SpawnWeapon", 0f, spawnInterval);
        }
    }

    void Update()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            spawnTimer += Time.deltaTime;

            // Clears every tagged weapon at once, whatever its age. With the defaults, weapons
            // spawned at 0, 10 and 20 s are all cleared at 30 s.
            if (spawnTimer >= spawnDuration)
            {
                DespawnWeapons();
                spawnTimer = 0f;
            }
        }
    }

    void SpawnWeapon()
    {
        // Generate random position within the spawn radius
        float angle = Random.Range(0f, 360f);
        float distance = Random.Range(0f, spawnRadius);
        // Rotating forward about Y keeps the offset horizontal, so the height stays the spawner's.
        Vector3 spawnPos = transform.position + Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;

        // Instantiate the weapon
        PhotonNetwork.Instantiate(weaponPrefab.name, spawnPos, Quaternion.identity);
    }

    void DespawnWeapons()
    {
        // Find all weapons in the scene
        GameObject[] weapons = GameObject.FindGameObjectsWithTag("Weapon");

        // Destroy them
        foreach (GameObject weapon in weapons)
        {
            PhotonNetwork.Destroy(weapon);
        }
    }
}
