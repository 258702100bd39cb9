using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps weapon instances as children with one active at a time, and persists them as prefab
/// indices in GameManager.weaponIndices.
/// </summary>
public class WeaponHolder : MonoBehaviour
{
    private GameObject[] weapons;
    private GameObject currentWeapon;
    private int currentWeaponIndex = 0; // Track the current weapon index

    void Start()
    {
        // Find and assign the GameManager instance
        GameManager.Instance.weaponHolder = this;

        // LoadWeapons already equips weapons[0].
        LoadWeapons(); // Load weapons at the start

        // Initialize the current weapon index to the loaded weapon index
        if (GameManager.Instance.weaponIndices.Length > 0)
        {
            // After LoadWeapons the first saved weapon sits at array position 0.
            currentWeaponIndex = 0;
            SwitchWeapon(currentWeaponIndex);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Keys pick array positions 0 and 1, not prefab indices.
            SwitchWeapon(0); // Switch to the first weapon
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SwitchWeapon(1); // Switch to the second weapon
        }
    }

    void SwitchWeapon(int index)
    {
        Debug.Log("Switching to weapon index: " + index);
        Debug.Log("Weapons array length: " + weapons.Length);

        // Out-of-range or destroyed entries are ignored, and the current weapon stays active.
        if (index >= 0 && index < weapons.Length && weapons[index] != null)
        {
            // Deactivate the currently active weapon
            if (currentWeapon != null)
            {
                currentWeapon.SetActive(false);
            }

            // Activate the selected weapon
            currentWeapon = weapons[index];
            currentWeapon.SetActive(true);

            // Update the current weapon index
            for (int i = 0; i < weapons.Length; i++)
            {
                // The search lands on index unless the same object sits earlier in the array.
                if (weapons[i] == currentWeapon)
                {
                    currentWeaponIndex = i;
                    break;
                }
            }
        }
        else
        {
            Debug.Log("Trying to switch to weapon index: " + index);
            Debug.Log("Current length of weapons array: " + weapons.Length);
        }
    }

    public void AddWeapon(GameObject weaponPrefab)
    {
        // A weapon whose tag matches one already held replaces it in place; otherwise the array
        // grows by one. Either way it is equipped and saved.
        GameObject newWeapon = Instantiate(weaponPrefab, transform);
        // This is the same local offset as in LoadWeapons; change both together.
        newWeapon.transform.localPosition = new Vector3(0.0617f, 0.0459f, 0f);
        // Find the index of the existing weapon with the same tag
        int existingWeaponIndex = -1;
        for (int i = 0; i < weapons.Length; i++)
        {
            // Matching is by tag, so each weapon type needs its own tag; untagged prefabs all
            // match each other.
            if (weapons[i].CompareTag(newWeapon.tag))
            {
                existingWeaponIndex = i;
                break;
            }
        }

        // If an existing weapon with the same tag is found, replace it with the new weapon
        if (existingWeaponIndex >= 0)
        {
            // Destroy is deferred to the end of the frame, so the old object is still valid during
            // this call.
            Destroy(weapons[existingWeaponIndex]); // Destroy the existing weapon
            weapons[existingWeaponIndex] = newWeapon; // Set the new weapon in place
        }
        else
        {
            // Otherwise, add the new weapon to the end of the array
            System.Array.Resize(ref weapons, weapons.Length + 1);
            weapons[weapons.Length - 1] = newWeapon;
        }

        // Switch to the newly added weapon
        SwitchWeapon(System.Array.IndexOf(weapons, newWeapon));
        SaveWeapons(); // Save weapons when adding a new one
    }

    // Method to get the current weapon
    public GameObject GetCurrentWeapon()
    {
        return currentWeapon;
    }

    /// <summary>
    /// currentWeapon must be non-null. The weapons array and currentWeaponIndex are left unchanged.
    /// </summary>
    public void SetCurrentWeapon(GameObject newWeapon)
    {
        currentWeapon.SetActive(false);
        currentWeapon = newWeapon;
        currentWeapon.SetActive(true);
    }

    // Method to save the current weapons
    public void SaveWeapons()
    {
        int[] weaponIndices = new int[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            // Every held weapon needs a Weapon component. Order is kept, since Start equips from
            // weaponIndices[0].
            weaponIndices[i] = weapons[i].GetComponent<Weapon>().weaponIndex;
        }
        GameManager.Instance.weaponIndices = weaponIndices;
    }

    // Method to load the saved weapons
    public void LoadWeapons()
    {
        // Create a list to store the instantiated weapons
        List<GameObject> weaponList = new List<GameObject>();

        if (GameManager.Instance.weaponIndices != null && GameManager.Instance.weaponIndices.Length > 0)
        {
            foreach (int index in GameManager.Instance.weaponIndices)
            {
                Debug.Log("Weapon index loaded: " + index);
                GameObject weaponPrefab = GameManager.Instance.GetWeaponPrefabByIndex(index);
                // Indices with no prefab are skipped, so weapons can end up shorter than
                // weaponIndices.
                if (weaponPrefab != null)
                {
                    GameObject newWeapon = Instantiate(weaponPrefab, transform);
                    newWeapon.transform.localPosition = new Vector3(0.0617f, 0.0459f, 0f);
                    // All instances start inactive; SwitchWeapon activates one.
                    newWeapon.SetActive(false);
                    weaponList.Add(newWeapon);
                }
            }
        }

        // Convert the list to an array and assign it to the weapons array
        weapons = weaponList.ToArray();

        // Debug logs to check the loaded weapons and their indices
        Debug.Log("Loaded weapons count: " + weapons.Length);
        Debug.Log("Weapon indices count: " + GameManager.Instance.weaponIndices.Length);

        // If there is at least one weapon loaded, equip it by default
        if (weapons.Length > 0)
        {
            currentWeaponIndex = 0;
            SwitchWeapon(currentWeaponIndex);
        }
    }

    /// <summary>
    /// Clears only this holder; GameManager.weaponIndices keeps the old set until SaveWeapons runs.
    /// </summary>
    public void RemoveAllWeapons()
    {
        // Destroy all currently equipped weapons
        if (weapons != null && weapons.Length > 0)
        {
            foreach (GameObject weapon in weapons)
            {
                Destroy(weapon);
            }
        }

        // Clear the weapon arrays
        weapons = new GameObject[0];
    }
}
