using UnityEngine;

/// <summary>
/// Touching the player heals at once if health is below max, otherwise the potion is stored; either
/// way the pickup is used up.
/// </summary>
public class HealthPotion : MonoBehaviour
{
        public static int healAmount = 10;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Player entered HealthPotion trigger.");

            CharacterController2D playerHealth = other.GetComponent<CharacterController2D>();
            if (playerHealth != null)
            {
                // Check if the player's health is not full before using a potion
                if (playerHealth.GetCurrentHealth() < playerHealth.maxHealth)
                {
                    playerHealth.UseHealthPotion();
                }
                else
                {
                    playerHealth.AddHealthPotion();  // Store the potion if health is full
                }
                // This is reached only when a CharacterController2D was found, so a Player-tagged
                // object without one leaves the potion in place.
                Destroy(gameObject); // Destroy the potion after use/storage
            }
            else
            {
                Debug.LogWarning("Player object is missing CharacterController2D component.");
            }
        }
        
    }
}
