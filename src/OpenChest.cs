/*
 * Opens a chest once. The first Player-tagged trigger entry sets isOpen, switches the animator to
 * its open state and starts a coroutine that spawns numHealthPotions potion prefabs at the chest,
 * spaced spawnDelay seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenChest : MonoBehaviour
{
    
    public GameObject healthPotionPrefab;
    public int numHealthPotions = 3;
    public float spawnDelay = 0.5f;
    private bool isOpen;
    private Animator animator;

    private void Start()
    {
        isOpen = false;
        animator = GetComponent<Animator>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !isOpen)
        {
            isOpen = true;
            animator.SetBool("isOpen", true);
            StartCoroutine(SpawnHealthPotions());
        }
    }

    private IEnumerator SpawnHealthPotions()
    {
        for (int i = 0; i < numHealthPotions; i++)
        {
            Instantiate(healthPotionPrefab, transform.position, Quaternion.identity);
            // It waits after every spawn including the last, so 3 potions at 0.5s finish after
            // 1.5s.
            yield return new WaitForSeconds(spawnDelay);
        }
    }
}
