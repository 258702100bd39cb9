/*
 * Keys 1 and 2 swap the child weapon. Switch destroys the current weapon and instantiates the
 * sword or bow prefab under this transform.
 */
using UnityEngine;

public class SwitchWeapon : MonoBehaviour
{
    public GameObject swordPrefab;
    public GameObject bowPrefab;
    private GameObject currentWeapon;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Switch("Sword");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Switch("Bow");
        }
    }

    void Switch(string weaponType)
    {
        Debug.Log("Switching weapon to: " + weaponType);

        if (currentWeapon != null)
        {
            Debug.Log("Destroying current weapon");
            Destroy(currentWeapon);
        }

        // There is no check against the current type, so pressing the same key again destroys that
        // weapon and creates a fresh copy.
        if (weaponType == "Sword")
        {
            Debug.Log("Instantiating sword");
            currentWeapon = Instantiate(swordPrefab, transform);
        }
        else if (weaponType == "Bow")
        {
            Debug.Log("Instantiating bow");
            currentWeapon = Instantiate(bowPrefab, transform);
        }
    }
}
