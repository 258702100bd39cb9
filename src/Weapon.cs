/*
 * Holds the number that WeaponHolder saves for this weapon, and logs it on Start.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public int weaponIndex;

    void Start()
    {
        Debug.Log("Weapon index: " + weaponIndex);
    }
}
