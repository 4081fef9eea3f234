/*
 * Drives the player's Animator from the keyboard: facing direction through MoveX and MoveY, timed
 * attacks through IsAttacking, and death and respawn through IsDead. Update checks the death keys
 * first and holds the parameters still while dead or attacking. Otherwise it reads WASD or the
 * arrow keys. Idle frames write the last direction scaled by 0.001, which keeps its sign while the
 * size stays near zero. Death stops the animator after deathAnimationLength seconds, until Respawn
 * restores it.
 */
using UnityEngine;

public class PlayerAnimatorController : MonoBehaviour
{
    private Animator anim;
    /// <summary>
    /// The last non-zero input direction, normalized. It starts facing down and is what
    /// GetFacingDirection returns.
    /// </summary>
    private Vector2 lastMoveDirection = Vector2.down;

    [Header("Death")]
    [SerializeField]
    private bool isDead;

    [Header("Attack Settings")]
    [SerializeField]
    private KeyCode attackKey = KeyCode.Space;

    [SerializeField]
    private float attackDuration = 0.3f;

    [SerializeField]
    private KeyCode dieKey = KeyCode.K;

    [SerializeField]
    private KeyCode respawnKey = KeyCode.R;

    /// <summary>
    /// Delay before the animator speed is set to 0, which freezes whatever frame the death clip has
    /// reached.
    /// </summary>
    [SerializeField]
    private float deathAnimationLength = 1f;

    private bool isAttacking;
    private float attackTimer;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("IsDead", false);
        anim.SetBool("IsAttacking", false);
        anim.SetFloat("MoveX", lastMoveDirection.x * 0.001f);
        anim.SetFloat("MoveY", lastMoveDirection.y * 0.001f);
    }

    void Update()
    {
        if (Input.GetKeyDown(dieKey) && !isDead)
        {
            Die();
        }

        // Checked after the die key, so pressing both keys in the same frame dies and respawns at
        // once.
        if (Input.GetKeyDown(respawnKey) && isDead)
        {
            Respawn();
        }

        if (isDead)
        {
            // While dead, the full-size facing keeps the death animation pointed the last way the
            // player moved.
            anim.SetFloat("MoveX", lastMoveDirection.x);
            anim.SetFloat("MoveY", lastMoveDirection.y);
            return;
        }

        if (!isAttacking && Input.GetKeyDown(attackKey))
        {
            // The attack branch below runs in this same frame, so the first frame's time already
            // counts toward attackDuration.
            StartAttackAnimation();
        }

        if (isAttacking)
        {
            anim.SetFloat("MoveX", lastMoveDirection.x);
            anim.SetFloat("MoveY", lastMoveDirection.y);

            // Counts down in frame time, so 0.3 seconds lasts about 18 frames at 60 fps.
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0)
            {
                EndAttackAnimation();
            }
            return;
        }

        float horizontal = 0f;
        float vertical = 0f;

        // Later checks win: holding A and D gives 1, and holding S and W gives 1.
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            horizontal = -1;
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            horizontal = 1;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            vertical = -1;
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            vertical = 1;
        }

        if (horizontal != 0 || vertical != 0)
        {
            // Diagonals are normalized, so W and D together give about (0.707, 0.707).
            lastMoveDirection = new Vector2(horizontal, vertical).normalized;
            anim.SetFloat("MoveX", lastMoveDirection.x);
            anim.SetFloat("MoveY", lastMoveDirection.y);
        }
        else
        {
            // For example, idling while facing left writes (-0.001, 0).
            anim.SetFloat("MoveX", lastMoveDirection.x * 0.001f);
            anim.SetFloat("MoveY", lastMoveDirection.y * 0.001f);
        }
    }

    void StartAttackAnimation()
    {
        isAttacking = true;
        attackTimer = attackDuration;

            anim.SetFloat("MoveX", lastMoveDirection.x);
            anim.SetFloat("MoveY", lastMoveDirection.y);

            anim.SetBool("IsAttacking", true);
    }

    void EndAttackAnimation()
    {
        isAttacking = false;
        anim.SetBool("IsAttacking", false);

        anim.SetFloat("MoveX", lastMoveDirection.x*0.001f);
        anim.SetFloat("MoveY", lastMoveDirection.y*0.001f);
    }

    /// <summary>
    /// Public so other scripts can kill the player; calls made while already dead are ignored.
    /// </summary>
    public void Die()
    {
        if (isDead)
        {
            return;
        }

        isDead = true;
        anim.SetBool("IsDead", true);

        anim.SetFloat("MoveX", lastMoveDirection.x);
        anim.SetFloat("MoveY", lastMoveDirection.y);

        isAttacking = false;
        anim.SetBool("IsAttacking", false);

        // Scheduled with Invoke, so a Respawn that comes before it fires has to cancel it.
        Invoke(nameof(FreezeDeathAnimation), deathAnimationLength);
    }

    void FreezeDeathAnimation()
    {

        anim.speed = 0f;
    }

    private void Respawn()
    {
        if (!isDead)
        {
            return;
        }

        isDead = false;
        anim.SetBool("IsDead", false);
        anim.speed = 1f;
        // Without this, a pending freeze would stop the animator again after the respawn.
        CancelInvoke(nameof(FreezeDeathAnimation));

        isAttacking = false;
        anim.SetBool("IsAttacking", false);

        anim.SetFloat("MoveX", lastMoveDirection.x * 0.001f);
        anim.SetFloat("MoveY", lastMoveDirection.y * 0.001f);
    }

    public Vector2 GetFacingDirection()
    {
        return lastMoveDirection;
    }
}
