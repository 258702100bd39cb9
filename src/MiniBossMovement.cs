/*
 * Patrols a boss between two points and fires projectiles at the Player-tagged object when it is
 * within detectionRange. Each Update sets a horizontal velocity toward the current target point
 * and flips the sprite and swaps targets on arrival. It then handles shooting, where
 * timeSinceLastProjectile acts as a cooldown timer and projectileCounter counts shots per burst;
 * two Invoke callbacks clear them later.
 */
using UnityEngine;

public class MiniBossMovement : MonoBehaviour
{
    public GameObject pointA, pointB;
    private Rigidbody2D rb;
    private Animator anim;
    private Transform currentPoint;
    public float speed;

    public GameObject projectilePrefab;
    public float projectileSpeed;
    public float projectileCooldown;
    public int projectileCount = 3;
    public float projectileDelay = 0.5f;

    public float detectionRange;
    private int projectileCounter = 0;
    private float timeSinceLastProjectile = 0f;

    private Transform player;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Starting toward pointB means the first velocity Update sets is +speed.
        currentPoint = pointB.transform;
        anim.SetBool("isRunning", true);
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (currentPoint == pointB.transform)
        {
            rb.velocity = new Vector2(speed, 0);
        }
        else
        {
            rb.velocity = new Vector2(-speed, 0);
        }

        // Check if the boss has reached pointB
        if (Vector2.Distance(transform.position, currentPoint.position) < 0.5f && currentPoint == pointB.transform)
        {
            // Arrival means being within 0.5 units of the target; negating scale.x mirrors the
            // sprite to face back the other way.
            Flip();
            currentPoint = pointA.transform;
        }

        // Check if the boss has reached pointA
        if (Vector2.Distance(transform.position, currentPoint.position) < 0.5f && currentPoint == pointA.transform)
        {
            Flip();
            currentPoint = pointB.transform;
        }

        // The timer is zeroed after every shot, so shots inside a burst are also spaced at least
        // projectileCooldown apart.
        if (Vector2.Distance(transform.position, player.position) < detectionRange && timeSinceLastProjectile >= projectileCooldown)
        {
            if (projectileCounter < projectileCount)
            {
                GameObject projectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity);
                // Aimed at where the player is when firing; normalizing makes launch speed equal
                // projectileSpeed at any distance.
                Vector2 direction = (player.position - transform.position).normalized;
                projectile.GetComponent<Rigidbody2D>().velocity = direction * projectileSpeed;
                projectileCounter++;
                timeSinceLastProjectile = 0f;
                // Clears the count projectileDelay seconds later, so if that delay is shorter than
                // projectileCooldown the count is back to 0 before the next shot is allowed.
                Invoke("ResetProjectileCounter", projectileDelay);
            }
            else
            {
                // The burst is used up, so this resets the count and timer, and the next shot
                // waits another full cooldown.
                timeSinceLastProjectile = 0f;
                projectileCounter = 0;
                // Zeroes the timer once more projectileCooldown seconds from now, which can push
                // the next shot further out.
                Invoke("ResetProjectileCooldown", projectileCooldown);
            }
        }

        timeSinceLastProjectile += Time.deltaTime;
    }

    void ResetProjectileCounter()
    {
        projectileCounter = 0;
    }

    void ResetProjectileCooldown()
    {
        timeSinceLastProjectile = 0f;
    }

    void Flip()
    {
        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;
    }

    void OnDrawGizmos()
    {
        // Editor view: patrol endpoints and their path, then the detection radius drawn in red.
        Gizmos.DrawWireSphere(pointA.transform.position, 0.5f);
        Gizmos.DrawWireSphere(pointB.transform.position, 0.5f);
        Gizmos.DrawLine(pointA.transform.position, pointB.transform.position);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detectionRange);
    }
}
