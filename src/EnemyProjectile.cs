/*
 * Moves a 2D projectile in a straight line and removes it after maxDistance or on its first
 * trigger contact with a player or environment layer. Init must be called after spawning to set
 * the direction, speed, damage and start point for the distance check.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyProjectile : MonoBehaviour
{
    [Header("Travel")]
    [SerializeField] private float maxDistance = 10f;

    [Header("Hit Filters")]
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private LayerMask environmentLayer;

    private Rigidbody2D rb;
    private Vector2 startPos;
    private float damage;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
    }

    public void Init(Vector2 dir, float speed, float damage)
    {
        // Negative damage is clamped to zero.
        this.damage = Mathf.Max(0f, damage);
        startPos = transform.position;
        rb.linearVelocity = dir.normalized * speed;
    }

    private void Update()
    {
        if (Vector2.Distance(startPos, transform.position) >= maxDistance)
            Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Example: layer 8 gives mask 256, which is tested against each LayerMask with a bitwise
        // AND.
        int otherLayerMask = 1 << other.gameObject.layer;

        bool hitsPlayer = (playerLayer.value & otherLayerMask) != 0;
        bool hitsEnv = (environmentLayer.value & otherLayerMask) != 0;

        // Environment is checked first, so a layer in both masks destroys the projectile without
        // damage; layers in neither mask are passed through.
        if (hitsEnv)
        {
            Destroy(gameObject);
            return;
        }

        if (hitsPlayer)
        {
            PlayerStats ps = other.GetComponent<PlayerStats>();
            if (ps != null)
                ps.TakeDamage(damage);

            Destroy(gameObject);
            return;
        }
    }
}
