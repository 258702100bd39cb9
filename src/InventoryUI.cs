/*
 * Holds parallel arrays, where isFull[i] records whether slots[i] already holds an item.
 */
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    public bool[] isFull;
    public GameObject[] slots;
}
