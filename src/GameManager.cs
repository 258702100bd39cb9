using UnityEngine;

/// <summary>
/// The run's persistent singleton: coins, stored potions and the saved weapons. Kept as UIManager keeps itself.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int coins;
    public int healthPotions;
    public int[] weaponIndices = new int[0]; // Prefab indices saved by WeaponHolder
    public WeaponHolder weaponHolder;
    public GameObject[] weaponPrefabs = new GameObject[0]; // Positions are the Weapon.weaponIndex values

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Takes the coins only when there are enough; otherwise nothing changes.
    /// </summary>
    public bool SpendCoins(int amount)
    {
        if (coins < amount)
        {
            return false;
        }
        coins -= amount;
        return true;
    }

    public void AddHealthPotion()
    {
        healthPotions++;
    }

    public GameObject GetWeaponPrefabByIndex(int index)
    {
        if (index >= 0 && index < weaponPrefabs.Length)
        {
            return weaponPrefabs[index];
        }
        return null;
    }
}
