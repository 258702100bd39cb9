/*
 * Sells the sword and bow. When GameManager.SpendCoins succeeds, the matching prefab goes to the
 * WeaponHolder found in Start, which replaces any owned weapon with the same tag and saves the
 * list; a failed purchase only logs.
 */
using UnityEngine;

public class WeaponShop : MonoBehaviour
{
    public WeaponHolder weaponHolder;
    public GameObject swordPrefab, bowPrefab;
    public int swordPrice;
    public int bowPrice;
    
    public int playerCurrency;

    void Start()
    {
        // Find the WeaponHolder script in the scene
        GameObject weaponHolderObj = GameObject.Find("WeaponHolder");
        // Needs a GameObject named WeaponHolder with a WeaponHolder component on it or a child; if
        // Find returns null, this line throws.
        weaponHolder = weaponHolderObj.GetComponentInChildren<WeaponHolder>();

        // Initialize player currency (or retrieve from a centralized manager)
        playerCurrency = 100; // Example initial value
    }

    public void BuySword()
    {
        if (GameManager.Instance.SpendCoins(swordPrice))
        {
            weaponHolder.AddWeapon(swordPrefab);
            Debug.Log("Sword bought successfully.");
        }
        else
        {
            Debug.Log("Not enough coins to buy the sword.");
        }
    }

    public void BuyBow()
    {
        if (GameManager.Instance.SpendCoins(bowPrice))
        {
            weaponHolder.AddWeapon(bowPrefab);
            Debug.Log("Bow bought successfully.");
        }
        else
        {
            Debug.Log("Not enough coins to buy the bow.");
        }
    }
}
