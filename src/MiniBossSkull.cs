/*
 * Tracks the boss's health. TakeDamage subtracts damage and fires the Hurt trigger, and at 0 or
 * below Die stops the movement script, collider and velocity, raises OnDeath, may drop an item,
 * and disables this component.
 */
using UnityEngine;

public class MiniBossSkull : MonoBehaviour
{
    public GameObject skull;
    public Animator animator;

    public MiniBossMovement minibossMovement;
    public int maxHealth = 100;
    private int currentHealth;
    public float dropChance = 0.5f;
    public GameObject itemPrefab;

    public event System.Action OnDeath;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        animator.SetTrigger("Hurt");

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void DropItem()
    {
        float randomValue = Random.value; // Generate a random value between 0 and 1
        // With dropChance 0.5, a roll of 0.3 drops the item and 0.7 does not; a dropChance of 1
        // always drops.
        if (randomValue <= dropChance)
        {
            Instantiate(itemPrefab, transform.position, Quaternion.identity);
        }
    }

    void Die()
    {
        Debug.Log("Enemy Died");
        animator.SetBool("isDead", true);
        minibossMovement.enabled = false;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        OnDeath?.Invoke(); 
        DropItem();
        this.enabled = false;
    }
}
