/*
 * Drives a boss enemy on a gravity-free Rigidbody2D. Each physics step it first picks an attack by
 * its distance to the player, then holds still, chases, or wanders near its spawn point. Melee and
 * projectile attacks run as coroutines that raise isMeleeing or isChargingProjectile for their
 * wind-up, and FixedUpdate reads those flags to freeze movement. Each attack checks range again
 * after its wait and then sets its own next-allowed time, so cooldowns count from the end of an
 * attack. Both attacks deal EnemyStats.Attack, either directly to PlayerStats.TakeDamage or
 * through an EnemyProjectile.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(EnemyStats))]
public class BossAI2D : MonoBehaviour
{
    [Header("Target")]
    [SerializeField] private Transform player;

    [Header("Movement")]
    [SerializeField] private float moveSpeed = 2.5f;
    [SerializeField] private float chaseRange = 8f;

    [Header("Idle Roam (miscare cate putin)")]
    [SerializeField] private float roamRadius = 2.5f;  // cat de mult se poate departa de spawn
    [SerializeField] private float roamMoveTime = 0.6f; // in cate secunde se misca
    [SerializeField] private float roamPauseTime = 0.7f; // in cate secunde sta pe loc
    [SerializeField] private float roamJitter = 0.25f; // randomizare mica

    [Header("Projectile Attack")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private Transform projectileSpawn;
    [SerializeField] private float projectileRange = 6f;
    [SerializeField] private float projectileSpeed = 7f;
    [SerializeField] private float projectileChargeTime = 1.0f; // pregatire
    [SerializeField] private float projectileCooldownMin = 5f;  // random intre 5-10
    [SerializeField] private float projectileCooldownMax = 10f;

    [Header("Melee Attack")]
    [SerializeField] private float meleeRange = 1.2f;
    [SerializeField] private float meleeHitDelay = 1.5f; // pregatire 1.5s

    [Header("Optional: stop movement while attacking")]
    [SerializeField] private bool stopWhileChargingProjectile = true;
    [SerializeField] private bool stopWhileMelee = true;

    private Rigidbody2D rb;
    private EnemyStats stats;

    /// <summary>
    /// Spawn position recorded in Awake; IdleRoam keeps the boss within roamRadius of this point.
    /// </summary>
    private Vector2 spawnPos;
    private Vector2 roamDir;
    /// <summary>
    /// roamTimer counts down the current move and roamPauseTimer the current pause; IdleRoam runs
    /// the pause first whenever it is positive.
    /// </summary>
    private float roamTimer;
    private float roamPauseTimer;
    private bool isChargingProjectile;
    private bool isMeleeing;
    /// <summary>
    /// Time.time stamps before which a new projectile or melee may start; set in Awake and again at
    /// the end of each attack coroutine.
    /// </summary>
    private float nextProjectileTime;
    private float nextMeleeTime;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        stats = GetComponent<EnemyStats>();

        rb.gravityScale = 0f;
        rb.freezeRotation = true;

        spawnPos = transform.position;

        PickNewRoamDir();
        // With the defaults, move time falls between 0.35 and 0.85 s and pause time between 0.45
        // and 0.95 s.
        roamTimer = roamMoveTime + Random.Range(-roamJitter, roamJitter);
        roamPauseTimer = roamPauseTime + Random.Range(-roamJitter, roamJitter);

        // prima dată când poate proiectil, e random
        nextProjectileTime = Time.time + Random.Range(projectileCooldownMin, projectileCooldownMax);
        // Melee is allowed from the first frame; only the projectile gets a random initial delay.
        nextMeleeTime = Time.time;
    }

    private void Start()
    {
        // Falls back to the first PlayerStats in the scene; if none exists, player stays null and
        // FixedUpdate just holds the boss still.
        if (player == null)
        {
            PlayerStats p = FindFirstObjectByType<PlayerStats>();
            if (p != null) player = p.transform;
        }

        if (projectileSpawn == null)
            projectileSpawn = transform;
    }

    private void FixedUpdate()
    {
        if (player == null)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        float dist = Vector2.Distance(transform.position, player.position);

        // 1) Atacuri (melee are prioritate)
        if (dist <= meleeRange)
        {
            // Because this branch is checked first, no new projectile charge starts while the
            // player is within meleeRange; a charge already running still finishes.
            TryMelee();
        }
        else if (dist <= projectileRange)
        {
            TryProjectile();
        }

        // 2) Miscare
        if ((stopWhileChargingProjectile && isChargingProjectile) || (stopWhileMelee && isMeleeing))
        {
            // Returning here skips chase and roam during a wind-up when the matching stop option
            // is on; with it off the boss keeps moving while charging.
            rb.linearVelocity = Vector2.zero;
            return;
        }

        // Chasing ignores roamRadius, so a nearby player can pull the boss any distance from
        // spawn; beyond chaseRange it goes back to roaming.
        if (dist <= chaseRange)
        {
            ChasePlayer();
        }
        else
        {
            IdleRoam();
        }
    }

    private void ChasePlayer()
    {
        Vector2 dir = ((Vector2)player.position - (Vector2)transform.position).normalized;
        rb.linearVelocity = dir * moveSpeed;
    }

    private void IdleRoam()
    {
        // scos de pe pozitia de la spawn => revine usor spre centru
        Vector2 toCenter = spawnPos - (Vector2)transform.position;
        // Past roamRadius the boss heads straight back at 80% speed (2 units/s with moveSpeed 2.5)
        // until inside the circle, ignoring the roam timers.
        if (toCenter.magnitude > roamRadius)
        {
            Vector2 back = toCenter.normalized;
            rb.linearVelocity = back * (moveSpeed * 0.8f);
            return;
        }

        // miscare intr-o directie random, apoi pauza
        if (roamPauseTimer > 0f)
        {
            // Both timers start positive in Awake, so roaming opens with a pause; when the pause
            // ends a fresh direction and move time are rolled.
            roamPauseTimer -= Time.fixedDeltaTime;
            rb.linearVelocity = Vector2.zero;

            if (roamPauseTimer <= 0f)
            {
                PickNewRoamDir();
                roamTimer = roamMoveTime + Random.Range(-roamJitter, roamJitter);
            }
            return;
        }

        if (roamTimer > 0f)
        {
            roamTimer -= Time.fixedDeltaTime;
            // Roaming moves at 60% speed: with defaults 1.5 units/s for 0.35 to 0.85 s, roughly
            // 0.5 to 1.3 units per step.
            rb.linearVelocity = roamDir * (moveSpeed * 0.6f);

            if (roamTimer <= 0f)
            {
                rb.linearVelocity = Vector2.zero;
                roamPauseTimer = roamPauseTime + Random.Range(-roamJitter, roamJitter);
            }
        }
        else
        {
            // Reached only when both timers are zero or below; restarts a pause of exactly
            // roamPauseTime so the move and pause cycle continues.
            roamPauseTimer = roamPauseTime;
        }
    }

    private void PickNewRoamDir()
    {
        // insideUnitCircle can return the zero vector, which stays zero after normalization; the
        // next line replaces it with right so roaming always has a direction.
        roamDir = Random.insideUnitCircle.normalized;
        if (roamDir == Vector2.zero) roamDir = Vector2.right;
    }

    private void TryMelee()
    {
        if (Time.time < nextMeleeTime) return;
        // This flag stops a second coroutine from starting during a wind-up, while nextMeleeTime
        // spaces finished attacks.
        if (isMeleeing) return;
        StartCoroutine(MeleeRoutine());
    }

    private System.Collections.IEnumerator MeleeRoutine()
    {
        isMeleeing = true;

        // pregătire / charge
        yield return new WaitForSeconds(meleeHitDelay);

        // după delay, verifică dacă încă e aproape
        if (player != null && Vector2.Distance(transform.position, player.position) <= meleeRange)
        {
            // The hit lands only if the player is still within meleeRange after the wait, so
            // stepping away during the wind-up avoids it.
            PlayerStats ps = player.GetComponent<PlayerStats>();
            if (ps != null)
                ps.TakeDamage(stats.Attack);
        }

        // With meleeHitDelay 1.5, a wind-up begun at t=8.5 hits at t=10 and the next may begin at
        // t=11.5.
        nextMeleeTime = Time.time + meleeHitDelay;
        isMeleeing = false;
    }

    private void TryProjectile()
    {
        // Without a prefab the ranged attack never starts, leaving only melee.
        if (projectilePrefab == null) return;

        // cooldown random 5-10s
        if (Time.time < nextProjectileTime) return;
        if (isChargingProjectile) return;
        StartCoroutine(ProjectileRoutine());
    }

    private System.Collections.IEnumerator ProjectileRoutine()
    {
        isChargingProjectile = true;

        // pregatire
        yield return new WaitForSeconds(projectileChargeTime);

        // dupa delay, mai verificam daca playerul e in range
        if (player != null && Vector2.Distance(transform.position, player.position) <= projectileRange)
        {
            // Aim runs from projectileSpawn to the player, while the range test above measures
            // from the boss's own position.
            Vector2 dir = ((Vector2)player.position - (Vector2)projectileSpawn.position).normalized;

            GameObject go = Instantiate(projectilePrefab, projectileSpawn.position, Quaternion.identity);
            // Speed and damage are applied only if the spawned object carries an EnemyProjectile.
            EnemyProjectile proj = go.GetComponent<EnemyProjectile>();
            if (proj != null)
                proj.Init(dir, projectileSpeed, stats.Attack);
        }

        // cooldown random 5-10
        float nextCd = Random.Range(projectileCooldownMin, projectileCooldownMax);
        // Example: a charge started at t=20 fires at t=21; a roll of 7 allows the next charge from
        // t=28. The cooldown is rolled even when nothing was fired.
        nextProjectileTime = Time.time + nextCd;

        isChargingProjectile = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, chaseRange);

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, projectileRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, meleeRange);

        Gizmos.color = Color.white;
        // spawnPos is set only once Awake has run, so outside play mode the roam circle is drawn
        // around the current position.
        Gizmos.DrawWireSphere(Application.isPlaying ? (Vector3)spawnPos : transform.position, roamRadius);
    }
}
