/*
 * Holds one enemy's combat numbers, applies incoming damage after defence, and on death rewards
 * the player and removes the enemy. The public setters clamp their values. Reaching zero HP
 * through CurrentHP runs Die, which pays EXP to the first PlayerStats found and, for a boss,
 * unlocks the fire mask.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    [SerializeField]
    private float maxHP = 50f;

    [SerializeField]
    private float attack = 8f;

    [SerializeField]
    private float defence = 2f;

    [SerializeField, Tooltip("Attacks per second")]
    private float attackSpeed = 0.8f;

    [SerializeField]
    private float expReward = 25f;

    [SerializeField]
    private float currentHP;

    /// <summary>
    /// When this is true, Die sets the player's fireUnlocked.
    /// </summary>
    [SerializeField]
    private bool Boss;

    public float MaxHP
    {
        get => maxHP;
        set
        {
            // Maximum HP never drops below 1, and current HP is pulled down to fit. For example,
            // lowering 50 to 30 with 42 left leaves 30.
            maxHP = Mathf.Max(1f, value);
            currentHP = Mathf.Clamp(currentHP, 0f, maxHP);
        }
    }

    public float CurrentHP
    {
        get => currentHP;
        set
        {
            // Every write is clamped, so any drop to zero calls Die, even a direct assignment.
            // A write while already at zero does not die again, so a kill pays its reward once.
            float previousHP = currentHP;
            currentHP = Mathf.Clamp(value, 0f, maxHP);
            if (currentHP <= 0f && previousHP > 0f)
            {
                Die();
            }
        }
    }

    public float Attack
    {
        get => attack;
        set => attack = Mathf.Max(0f, value);
    }

    public float Defence
    {
        get => defence;
        set => defence = Mathf.Max(0f, value);
    }

    public float AttackSpeed
    {
        get => attackSpeed;
        // The floor of 0.1 keeps GetAttackCooldown finite, at most 10 seconds.
        set => attackSpeed = Mathf.Max(0.1f, value);
    }

    public float ExpReward
    {
        get => expReward;
        set => expReward = Mathf.Max(0f, value);
    }

    private void Awake()
    {
        // Every enemy starts at full health, whatever currentHP was serialized as.
        currentHP = maxHP;
    }

    public void TakeDamage(float damage)
    {
        // Defence is subtracted flatly and never heals. 10 damage against 2 defence removes 8, and
        // 1 damage removes nothing.
        float finalDamage = Mathf.Max(damage - Defence, 0f);
        CurrentHP -= finalDamage;
    }

    public float GetAttackCooldown()
    {
        // Seconds between attacks. For example, 0.8 attacks per second gives 1.25.
        return 1f / AttackSpeed;
    }

    private void Die()
    {
        PlayerStats player = Object.FindFirstObjectByType<PlayerStats>();
        if (player != null)
        {
            player.AddEXP(ExpReward);
            // Combat EXP is 70 percent of the reward, so 25 gives 17.5.
            player.AddCombatEXP(ExpReward * 0.7f);

            if (Boss == true)
            {
                Debug.Log("Boss defeated");
                player.fireUnlocked = true;
            }
        }

        Debug.Log($"{gameObject.name} died");
        // Destroy takes effect at the end of the frame, so this object can still be used for the
        // rest of the current call.
        Destroy(gameObject);
    }
}
