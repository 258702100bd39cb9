using UnityEngine;

/// <summary>
/// E toggles weaponShopUI while the player is inside the trigger, and leaving closes it.
/// </summary>
public class WeaponShopInteraction : MonoBehaviour
{
    public GameObject weaponShopUI; // Reference to the UI GameObject
    private bool playerInRange = false;

    void Start()
    {
        if (weaponShopUI != null)
        {
            weaponShopUI.SetActive(false); // Ensure the UI is initially inactive
        }
    }

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.E))
        {
            if (weaponShopUI != null)
            {
                // The toggle reads activeInHierarchy, so a panel under an inactive parent reads as
                // closed and E sets it active again.
                bool isActive = weaponShopUI.activeInHierarchy;
                weaponShopUI.SetActive(!isActive);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
            weaponShopUI.SetActive(false); // Ensure the UI is closed when the player moves away
        }
    }
}
