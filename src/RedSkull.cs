using UnityEngine;

/// <summary>
/// Turns toward the player and shoots within shootingDistance, at most fireRate shots per second.
/// </summary>
public class RedSkull : MonoBehaviour
{
    public GameObject skull;
    public Animator animator;

    public float fireRate = 2f;
    public int maxHealth = 150;
    public float dropChance = 0.5f;

    private int currentHealth;
    public GameObject itemPrefab;
    public PlayerManager playerManager;

    private Transform player;
    public float shootingDistance = 5f;
    public GameObject projectilePrefab;
    private float nextFireTime;
    public Transform projectileSpawnPoint;
    private bool facingRight = true; // Track which direction the enemy is facing

    public event System.Action OnDeath;

    /// <summary>
    /// Without playerManager, player stays null and ShootAtPlayer never fires.
    /// </summary>
    void Start()
    {
        if (playerManager != null)
        {
            player = playerManager.GetPlayerInstance().transform;
            Debug.Log("Player assigned: " + player.name);
        }
        currentHealth = maxHealth;
    }

    void Update()
    {
        ShootAtPlayer();
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;

        animator.SetTrigger("Hurt");

        if (currentHealth <= 0)
        {
            // Overkill counts the same as exact damage, and currentHealth may go negative.
            Die();
        }
    }

    void DropItem()
    {
        float randomValue = Random.value; // Generate a random value between 0 and 1
        // With dropChance 0.5 about half of deaths drop an item.
        if (randomValue <= dropChance)
        {
            Instantiate(itemPrefab, transform.position, Quaternion.identity);
        }
    }

    void ShootAtPlayer()
    {
        // nextFireTime starts at 0, so the first shot can come as soon as the player is in range.
        if (player != null && Time.time >= nextFireTime)
        {
            // Check if the player is within shooting distance
            float distanceToPlayer = Vector2.Distance(transform.position, player.position);
            if (distanceToPlayer <= shootingDistance)
            {
                // Instantiate the projectile
                GameObject projectile = Instantiate(projectilePrefab, projectileSpawnPoint.position, Quaternion.identity);

                // Calculate the direction to the player
                Vector3 direction = (player.position - transform.position).normalized;

                // Rotate and flip the projectile spawn point based on the direction
                if (direction.x < 0 && facingRight)
                {
                    // Only the x sign of the offset to the player matters.
                    Flip();
                }
                else if (direction.x > 0 && !facingRight)
                {
                    Flip();
                }

                // Set the projectile direction from the facing after the turn, toward the player
                Vector3 projectileDirection = facingRight ? Vector3.right : Vector3.left;

                // Set the projectile's rotation
                projectile.transform.right = projectileDirection;

                // A fireRate of 2 gives 0.5 s between shots. A fireRate of 0 makes this infinite,
                // so no second shot is fired.
                nextFireTime = Time.time + 1f / fireRate;
            }
        }
    }

    // Set the direction the enemy is facing
    public void SetDirection(Vector2 direction)
    {
        // Set the facing direction of the enemy based on the provided direction
        transform.right = direction;
    }

    /// <summary>
    /// Body scale, spawn-point scale and facingRight are toggled together and must stay in step.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight; // Toggle the facing direction

        // Flip the enemy's scale
        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;

        // Flip the projectile spawn point scale
        Vector3 projectileSpawnScale = projectileSpawnPoint.localScale;
        projectileSpawnScale.x *= -1;
        projectileSpawnPoint.localScale = projectileSpawnScale;
    }

    void Die()
    {
        Debug.Log("Enemy Died");
        animator.SetBool("isDead", true);
        GetComponent<Collider2D>().enabled = false;
        OnDeath?.Invoke(); 
        DropItem();
        // Disabling the component stops Update, so a dead skull stops shooting.
        this.enabled = false;
    }
}
