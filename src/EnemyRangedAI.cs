/*
 * Controls a ranged enemy that approaches until within attackRange and then fires EnemyProjectiles
 * while it can see the player. Each physics step it tests distance and a line-of-sight raycast,
 * recording the time and position of the last sighting. For memoryTime seconds after losing sight
 * it keeps walking to that last seen position without shooting; after that it stands still. Fire
 * rate and damage come from EnemyStats.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyRangedAI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private EnemyStats enemyStats;
    [SerializeField] private Transform player;
    [SerializeField] private PlayerStats playerStats;

    [Header("Ranges")]
    [SerializeField] private float chaseRange = 7f;
    [SerializeField] private float attackRange = 4f;

    [Header("Movement")]
    [SerializeField] private float moveSpeed = 2.5f;

    [Header("Shooting")]
    [SerializeField] private EnemyProjectile projectilePrefab;
    [SerializeField] private Transform shootPoint;
    [SerializeField] private float projectileSpeed = 9f;

    [Header("Line of Sight")]
    [SerializeField] private LayerMask environmentLayer;
    [SerializeField] private bool debugLOS = true;

    [Header("Memory")]
    [SerializeField] private float memoryTime = 2f;
    /// <summary>
    /// Starts far in the past so the enemy does not begin with a remembered sighting.
    /// </summary>
    private float lastSeenTime = -999f;

    private Rigidbody2D rb;
    private float nextShootTime;
    /// <summary>
    /// Where the player was last seen; used as the move target only while memory lasts.
    /// </summary>
    private Vector2 lastSeenPosition;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;

        if (enemyStats == null)
            enemyStats = GetComponent<EnemyStats>();

        // Without a shoot point, projectiles spawn at the enemy's own position.
        if (shootPoint == null)
            shootPoint = transform;
    }

    private void Start()
    {
        // fallback if not assigned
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
        // Nothing runs, and velocity is left unchanged, while any reference is missing.
        if (player == null || playerStats == null || enemyStats == null) return;

        Vector2 myPos = transform.position;
        Vector2 targetPos = player.position;

        bool canSeePlayerNow =
            Vector2.Distance(myPos, targetPos) <= chaseRange &&
            HasLineOfSight(myPos, targetPos);

        if (canSeePlayerNow)
        {
            lastSeenTime = Time.time;
            lastSeenPosition = targetPos;
        }

        // Example with memoryTime 2: last seen at t=10, the enemy still heads to lastSeenPosition
        // at t=11.5 and idles from just after t=12.
        bool canRememberPlayer =
            (Time.time - lastSeenTime) <= memoryTime;

        // If we don't see the player and not remembering them → idle
        if (!canSeePlayerNow && !canRememberPlayer)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        // Move to target (or last seen position)
        Vector2 moveTarget = canSeePlayerNow ? targetPos : lastSeenPosition;

        // If not in attack range, approach
        if (Vector2.Distance(myPos, moveTarget) > attackRange)
        {
            // While remembering, the distance is measured to the last seen point, so the enemy
            // halts within attackRange of where the player was, not where it is.
            Vector2 dir = (moveTarget - myPos).normalized;
            rb.linearVelocity = dir * moveSpeed;
            return;
        }

        // In attack range → stop
        rb.linearVelocity = Vector2.zero;

        // Only shoot if we SEE the player right now
        if (canSeePlayerNow)
            TryShoot(targetPos);
    }

    private void TryShoot(Vector2 playerPos)
    {
        if (projectilePrefab == null) return;
        if (Time.time < nextShootTime) return;

        // The cooldown is set before spawning, so each shot spaces the next by GetAttackCooldown.
        nextShootTime = Time.time + enemyStats.GetAttackCooldown();

        Vector2 dir = (playerPos - (Vector2)shootPoint.position).normalized;
        // Guards against a zero direction when the shoot point sits on the player's position.
        if (dir.sqrMagnitude < 0.001f)
            dir = Vector2.right;

        // Instantiating by component type returns the EnemyProjectile on the new copy, which Init
        // then launches.
        EnemyProjectile proj = Instantiate(projectilePrefab, shootPoint.position, Quaternion.identity);
        proj.Init(dir, projectileSpeed, enemyStats.Attack);
    }

    private bool HasLineOfSight(Vector2 from, Vector2 to)
    {
        Vector2 dir = to - from;
        float distance = dir.magnitude;

        // Sight is blocked by any environmentLayer collider between the two points, up to the
        // player's distance.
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
