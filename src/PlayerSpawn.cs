/*
 * Records the object's start position and moves it back there whenever it falls below
 * respawnYThreshold.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
    public float respawnYThreshold = -10f;
    private Vector3 startingPosition;

    void Start()
    {
        startingPosition = transform.position;
    }

    void Update()
    {
        if (transform.position.y < respawnYThreshold)
        {
            Respawn();
        }
    }

    void Respawn()
    {
        transform.position = startingPosition;
    }
}
