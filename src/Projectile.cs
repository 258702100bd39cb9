using UnityEngine;

/// <summary>
/// Flies along its own right axis and damages the first CharacterController2D it touches.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 10;
    /// <summary>
    /// Counts down per instance; 2 s at speed 10 gives 20 units of range.
    /// </summary>
    public float lifespan = 2f;

    /// <summary>
    /// Direction is transform.right, so the spawner must set the rotation to aim it.
    /// </summary>
    void Update()
    {
        // Move the projectile forward based on its speed
        transform.position += transform.right * speed * Time.deltaTime;

        // Decrease the lifespan of the projectile
        lifespan -= Time.deltaTime;

        // Destroy the projectile if its lifespan is over
        if (lifespan <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if the projectile hit the player
        CharacterController2D playerController = collision.GetComponent<CharacterController2D>();
        // Hits on anything without CharacterController2D leave the projectile flying.
        if (playerController != null)
        {
            Debug.Log("Projectile hit player");
            // Apply damage to the player
            playerController.TakeDamage(damage);

            // Destroy the projectile
            Destroy(gameObject);
        }
    }
}
