/*
 * Puts an item into the player's first free inventory slot on contact. It marks that slot full,
 * spawns itemButton as the slot's child and destroys the pickup; if every slot is full, the pickup
 * stays in the world.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    private InventoryUI inventory;
    public GameObject itemButton;

    private void Start()
    {
        inventory = GameObject.FindGameObjectWithTag("Player").GetComponent<InventoryUI>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            for(int i=0; i<inventory.slots.Length; i++)
            {
                if(inventory.isFull[i] == false)
                {
                    // item can be added
                    inventory.isFull[i] = true;
                    Instantiate(itemButton, inventory.slots[i].transform, false);
                    Destroy(gameObject);
                    break;
                }
            }
        }
    }
}
