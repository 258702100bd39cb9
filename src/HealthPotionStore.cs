/*
 * Runs a potion shop zone. A 2D trigger tracks whether a Player-tagged collider is inside, and
 * while it is, pressing E toggles the shop panel open or closed. Start closes the panel so it
 * never begins visible, and leaving the zone closes it again. BuyPotion adds a potion and
 * refreshes the potion label only when GameManager's SpendCoins returns true.
 */
using UnityEngine;

public class HealthPotionStore : MonoBehaviour
{
    public GameObject potionShopUI;
    public int potionCost = 10; // Cost of each potion, adjust as necessary
    /// <summary>
    /// Set by the trigger callbacks and read by Update every frame to gate the E key.
    /// </summary>
    private bool playerInRange = false;

    void Start()
    {
        ClosePotionShopUI();  // Ensure the shop UI is closed at start
    }

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.E))
        {
            if (potionShopUI.activeInHierarchy)
            {
                ClosePotionShopUI();
            }
            else
            {
                OpenPotionShopUI();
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
            ClosePotionShopUI();
        }
    }

    public void OpenPotionShopUI()
    {
        potionShopUI.SetActive(true);
    }

    public void ClosePotionShopUI()
    {
        potionShopUI.SetActive(false);
    }

    public void BuyPotion()
    {
        if (GameManager.Instance.SpendCoins(potionCost))
        {
            GameManager.Instance.AddHealthPotion();
            UIManager.Instance.UpdatePotionText(); // Update the UI to show the number of potions
        }
    }
}
