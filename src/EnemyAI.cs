/*
 * Runs a melee enemy that each physics step checks, in order, distance to the player, a
 * line-of-sight raycast against the environment, and attack range, stopping at the first check
 * that sets its velocity. Out of range or behind a wall it stands still; in sight it walks toward
 * the player, and once close enough it stops and deals EnemyStats.Attack to PlayerStats on a
 * cooldown taken from EnemyStats.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyAI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private EnemyStats enemyStats;
    [SerializeField] private Transform player;
    [SerializeField] private PlayerStats playerStats;

    [Header("Ranges")]
    [SerializeField] private float chaseRange = 6f;
    [SerializeField] private float attackRange = 1.2f;

    [Header("Movement")]
    [SerializeField] private float moveSpeed = 3f;

    [Header("Line of Sight")]
    [SerializeField] private LayerMask environmentLayer;
    [SerializeField] private bool debugLOS = true;

    private Rigidbody2D rb;
    private float nextAttackTime;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;

        // Stats may be assigned in the Inspector; otherwise they are taken from the same object.
        if (enemyStats == null)
            enemyStats = GetComponent<EnemyStats>();
    }

    private void Start()
    {
        // Resolves both the target Transform and its PlayerStats; FixedUpdate does nothing while
        // either is missing.
        if (player == null)
        {
            PlayerStats p = FindFirstObjectByType<PlayerStats>();
            if (p != null)
            {
                playerStats = p;
                player = p.transform;
            }
        }
        else if (playerStats == null)
        {
            playerStats = player.GetComponent<PlayerStats>();
        }
    }

    private void FixedUpdate()
    {
        // Returning here leaves the body's current velocity unchanged.
        if (player == null || playerStats == null || enemyStats == null) return;

        Vector2 myPos = transform.position;
        Vector2 targetPos = player.position;

        float dist = Vector2.Distance(myPos, targetPos);

        // 1. Too far → idle
        if (dist > chaseRange)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        // 2. No line of sight → idle
        if (!HasLineOfSight(myPos, targetPos))
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        // 3. Chase if not in attack range
        if (dist > attackRange)
        {
            // Example with defaults: at 4 units with a clear view the enemy moves at 3 units/s; at
            // 1 unit it stops and attacks.
            Vector2 dir = (targetPos - myPos).normalized;
            rb.linearVelocity = dir * moveSpeed;
            return;
        }

        // 4. In attack range → stop & attack
        rb.linearVelocity = Vector2.zero;
        TryAttack();
    }

    private void TryAttack()
    {
        if (Time.time < nextAttackTime) return;

        // The next allowed time is set before damage is dealt, so every attack starts its own
        // cooldown.
        float cooldown = enemyStats.GetAttackCooldown();
        nextAttackTime = Time.time + cooldown;

        playerStats.TakeDamage(enemyStats.Attack);
    }

    private bool HasLineOfSight(Vector2 from, Vector2 to)
    {
        Vector2 dir = to - from;
        float distance = dir.magnitude;

        // Any collider on environmentLayer between the two points blocks sight; the ray stops at
        // the exact distance, so walls behind the player do not count.
        RaycastHit2D hit = Physics2D.Raycast(from, dir.normalized, distance, environmentLayer);
        bool hasLOS = hit.collider == null;

        if (debugLOS)
            Debug.DrawLine(from, to, hasLOS ? Color.green : Color.red);

        return hasLOS;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, chaseRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
