/*
 * Moves a 2D projectile in a straight line at a constant speed. On its first trigger contact with
 * an enemy it deals direct damage to that enemy, then splash damage and impulse knockback to each
 * enemy collider within a radius, and then destroys itself. Contact with the environment destroys
 * it without damage, and so does travelling maxDistance from its launch point. One of the two Init
 * methods must run after Awake to set direction, speed and damage; until then the speed is zero,
 * so FixedUpdate keeps it still.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ProjectileSplash : MonoBehaviour
{
    [Header("Hit Filters")]
    [SerializeField] LayerMask enemyLayer;
    [SerializeField] LayerMask environmentLayer;

    Rigidbody2D rb;
    /// <summary>
    /// Set by Init; the travel limit is measured from here.
    /// </summary>
    Vector2 startPos;

    [Header("Travel")]
    [SerializeField] float maxDistance = 8f;

    [Header("Splash")]
    [SerializeField] float splashRadius = 1.2f;

    [Header("Knockback")]
    [SerializeField] float knockbackForce = 6f;
    /// <summary>
    /// When on, knockback shrinks linearly from full strength at the centre to zero at
    /// splashRadius.
    /// </summary>
    [SerializeField] bool useKnockbackFalloff = true;

    [Header("Debug")]
    [SerializeField] bool debugSplashRadius = true;
    [SerializeField] float debugDuration = 0.35f;
    /// <summary>
    /// DrawDebugCircle divides the circle into at least 6 steps, whatever this value is.
    /// </summary>
    [SerializeField] int debugSegments = 24;

    private Vector2 launchDirection;
    private float directDamage, splashDamage, projectileSpeed;
    /// <summary>
    /// Set on the first contact that counts, so later contacts in the same frame do nothing.
    /// </summary>
    private bool spent;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // No gravity keeps the path straight, and frozen rotation means only RotateToFaceDirection
        // turns the projectile.
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
    }

    public void Init(Vector2 dir, float speed, float directDamage, float splashDamage)
    {
        // Negative damage becomes 0, e.g. -3 gives 0; the speed is stored as given.
        this.directDamage = Mathf.Max(0f, directDamage);
        this.splashDamage = Mathf.Max(0f, splashDamage);
        this.projectileSpeed = speed;
        
        startPos = transform.position;
        // Normalizing makes the speed the only factor in velocity magnitude; a zero dir stays zero
        // and the projectile does not move.
        launchDirection = dir.normalized;

        rb.linearVelocity = launchDirection * projectileSpeed;
        RotateToFaceDirection(launchDirection);
    }

    // Metodă nouă pentru a lansa proiectilul în direcția înainte a transform-ului
    public void InitWithTransformForward(float speed, float directDamage, float splashDamage)
    {
        this.directDamage = Mathf.Max(0f, directDamage);
        this.splashDamage = Mathf.Max(0f, splashDamage);
        this.projectileSpeed = speed;
        
        startPos = transform.position;
        // Folosim transform.right pentru direcția înainte (în 2D în Unity "înainte" este în axa X)
        launchDirection = new Vector2(transform.right.x, transform.right.y).normalized;

        rb.linearVelocity = launchDirection * projectileSpeed;
        Debug.Log($"Projectile launched with transform.right direction: {launchDirection}");
    }

    private void RotateToFaceDirection(Vector2 direction)
    {
        // A zero direction leaves the current rotation as it is.
        if (direction != Vector2.zero)
        {
            // În 2D, folosim unghiul în spațiul 2D pentru rotație
            // Atan2 returnează unghiul în radianți, convertim în grade
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            
            // Rotim proiectilul în direcția dată
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            
            // For example, direction (0,1) gives 90°, which turns the sprite's +X axis to point
            // up.
            Debug.Log($"Projectile rotated to angle: {angle}°, direction: {direction}");
        }
    }

    void Update()
    {
        // With maxDistance 8 the projectile is removed once it is 8 units from startPos.
        if (Vector2.Distance(startPos, transform.position) >= maxDistance)
            Destroy(gameObject);

        // If the speed drops below 90% of the set value, e.g. below 9 when speed is 10, the full
        // velocity is restored.
        if (rb.linearVelocity.magnitude < projectileSpeed * 0.9f)
        {
            rb.linearVelocity = launchDirection * projectileSpeed;
        }
    }

    void FixedUpdate()
    {
        // Setting velocity every physics step means collisions and drag cannot bend or slow the
        // path.
        rb.linearVelocity = launchDirection * projectileSpeed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy waits for the end of the frame, so contacts after the first one that spends the
        // projectile are ignored.
        if (spent)
            return;

        // Turns the layer index into a bit, e.g. layer 8 becomes 256, so it can be tested against
        // both masks.
        int otherLayerMask = 1 << other.gameObject.layer;
        bool hitEnemy = (enemyLayer & otherLayerMask) != 0;
        bool hitEnvironment = (environmentLayer & otherLayerMask) != 0;

        // Environment is checked first, so a collider in both masks acts as a wall and deals no
        // damage.
        if (hitEnvironment)
        {
            spent = true;
            Destroy(gameObject);
            return;
        }
        if (!hitEnemy)
            return;
        spent = true;

        // The splash centre is the projectile's own position at contact, not the enemy's.
        Vector2 explosionPos = transform.position;

        // The enemy hit directly can also take splash damage below if it is within the circle.
        EnemyStats directStats = other.GetComponent<EnemyStats>();
        if (directStats != null)
            directStats.TakeDamage(directDamage);

        if (debugSplashRadius)
            DrawDebugCircle(explosionPos, splashRadius, debugDuration, debugSegments);

        // Each enemy-layer collider in range is handled once, so an enemy with several colliders
        // here is hit once per collider.
        Collider2D[] hits = Physics2D.OverlapCircleAll(explosionPos, splashRadius, enemyLayer);
        foreach (var hit in hits)
        {
            EnemyStats stats = hit.GetComponent<EnemyStats>();
            if (stats != null)
                stats.TakeDamage(splashDamage);

            // Colliders without a Rigidbody2D still take splash damage but get no knockback.
            Rigidbody2D enemyRb = hit.attachedRigidbody;
            if (enemyRb != null)
            {
                Vector2 dir = ((Vector2)hit.transform.position - explosionPos);
                float dist = dir.magnitude;

                // An enemy almost at the centre has no usable direction, so it is pushed along the
                // flight direction.
                if (dist < 0.001f)
                    dir = launchDirection;
                else
                    dir /= dist;

                float force = knockbackForce;
                if (useKnockbackFalloff)
                {
                    // With radius 1.2 and distance 0.6, t is 0.5, so a force of 6 becomes 3. Any
                    // distance of 1.2 or more gives 0.
                    float t = Mathf.Clamp01(1f - (dist / splashRadius));
                    force *= t;
                }

                enemyRb.AddForce(dir * force, ForceMode2D.Impulse);
            }
        }

        Destroy(gameObject);
    }

    void DrawDebugCircle(Vector2 center, float radius, float duration, int segments)
    {
        // With 24 segments each step is 15°.
        float step = 360f / Mathf.Max(6, segments);
        // The loop starts at angle 0, and its last step reaches 360°, which closes the circle.
        Vector3 prev = center + new Vector2(radius, 0f);
        for (int i = 1; i <= segments; i++)
        {
            float a = step * i * Mathf.Deg2Rad;
            Vector3 next = center + new Vector2(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius);
            Debug.DrawLine(prev, next, Color.cyan, duration);
            prev = next;
        }
    }

    void OnDrawGizmos()
    {
        // Draws a 1.5-unit green line along the launch direction, only in play mode and after a
        // direction is set.
        if (Application.isPlaying && launchDirection != Vector2.zero)
        {
            Gizmos.color = Color.green;
            Vector3 start = transform.position;
            Vector3 end = start + (Vector3)launchDirection * 1.5f;
            Gizmos.DrawLine(start, end);
            Gizmos.DrawWireSphere(end, 0.1f);
        }
    }

    public Vector2 GetLaunchDirection() => launchDirection;
    /// <summary>
    /// Read from physics, so it can differ for a moment from the set speed.
    /// </summary>
    public float GetCurrentSpeed() => rb.linearVelocity.magnitude;
}
