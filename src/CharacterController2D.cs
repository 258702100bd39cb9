/*
 * Moves, turns and jumps the body, and keeps its health. FixedUpdate re-tests grounding every
 * physics step and fires OnLandEvent only on the step where grounding turns true. Move reads that
 * flag to allow a jump and then clears it, so one landing allows one jump. Health stays within 0
 * to maxHealth, and every change is copied to the HUD slider. Start must run first, as it fetches
 * the Rigidbody2D and fills health.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's body and health. PlayerMovement calls Move each physics step; OnLandEvent and OnCrouchEvent are
/// wired in the scene to PlayerMovement.OnLanding and PlayerMovement.OnCrouch.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
    public float speed = 10f; // Velocity per unit of move
    public float jumpVelocity = 10f;
    public float crouchSpeed = 0.36f; // Share of speed kept while crouching
    public Transform groundCheck;
    public float groundedRadius = 0.1f;
    public int maxHealth = 100;

    public UnityEvent OnLandEvent = new UnityEvent();
    public UnityEvent<bool> OnCrouchEvent = new UnityEvent<bool>();

    private Rigidbody2D rb;
    private bool grounded;
    private bool wasCrouching;
    private bool facingRight = true;
    private int currentHealth;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        currentHealth = maxHealth;
        UpdateHealthSlider();
    }

    void FixedUpdate()
    {
        // Keeping the last step's value is what makes the landing event fire once per landing, not
        // on every grounded step.
        bool wasGrounded = grounded;
        grounded = false;
        // Grounded while any collider other than our own overlaps the ground check.
        foreach (Collider2D collider in Physics2D.OverlapCircleAll(groundCheck.position, groundedRadius))
        {
            if (collider.gameObject != gameObject)
            {
                grounded = true;
            }
        }
        if (grounded && !wasGrounded)
        {
            OnLandEvent.Invoke();
        }
    }

    public void Move(float move, bool crouch, bool jump)
    {
        if (crouch != wasCrouching)
        {
            wasCrouching = crouch;
            // Raised only when crouch changes, so listeners hear each start and end of a crouch
            // once.
            OnCrouchEvent.Invoke(crouch);
        }
        if (crouch)
        {
            // Example: move 1 while crouching gives 1 × 0.36 × 10 = 3.6 units of horizontal
            // velocity.
            move *= crouchSpeed;
        }

        rb.velocity = new Vector2(move * speed, rb.velocity.y);

        // Face the way the body moves
        if ((move > 0 && !facingRight) || (move < 0 && facingRight))
        {
            // Negating localScale.x mirrors the object; a move of exactly 0 matches neither test,
            // so the last facing stays.
            facingRight = !facingRight;
            Vector3 localScale = transform.localScale;
            localScale.x *= -1;
            transform.localScale = localScale;
        }

        if (grounded && jump)
        {
            // Cleared at once so another Move before the next FixedUpdate cannot jump again.
            grounded = false;
            rb.velocity = new Vector2(rb.velocity.x, jumpVelocity);
        }
    }

    public int GetCurrentHealth()
    {
        return currentHealth;
    }

    public void TakeDamage(int damage)
    {
        // Example: 30 health taking 50 damage ends at 0, not -20.
        currentHealth = Mathf.Max(currentHealth - damage, 0);
        UpdateHealthSlider();
    }

    public void UseHealthPotion()
    {
        currentHealth = Mathf.Min(currentHealth + HealthPotion.healAmount, maxHealth);
        UpdateHealthSlider();
    }

    public void AddHealthPotion()
    {
        // Only adds to the GameManager's stock; healing happens in UseHealthPotion.
        GameManager.Instance.AddHealthPotion();
    }

    public void ResetHealth()
    {
        currentHealth = maxHealth;
        UpdateHealthSlider();
    }

    void UpdateHealthSlider()
    {
        // With no UIManager or slider, health still changes and only the display is skipped.
        if (UIManager.Instance != null && UIManager.Instance.healthSlider != null)
        {
            UIManager.Instance.healthSlider.maxValue = maxHealth;
            UIManager.Instance.healthSlider.value = currentHealth;
        }
    }
}
