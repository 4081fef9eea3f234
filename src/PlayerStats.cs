/*
 * Holds the player's stats behind property setters that clamp each value. HP that falls to zero
 * calls Die on the animator controller. EXP over each threshold gives an upgrade point, and each
 * Upgrade method spends exactly one. Combat EXP goes to the current class and element, and their
 * levels are computed from it whenever they are read. Every public method that changes something
 * raises OnStatsChanged once, after the change.
 */
using UnityEngine;

/// <summary>
/// Holds the player's combat values, experience, upgrade points, class and element levels and masks,
/// and raises OnStatsChanged after each change of them.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public enum MaskType { None, Fire, Water, Death }

    public enum ClassMaskType { Melee, RangedMage }

    [Header("Masks")]
    public MaskType currentMask;
    public ClassMaskType currentClassMask;
    public bool fireUnlocked;
    public bool waterUnlocked;
    public bool deathUnlocked;

    [Header("Stats")]
    [SerializeField]
    private float maxHP = 100f;

    [SerializeField]
    private float attack = 10f;

    [SerializeField]
    private float defence = 1f;

    [SerializeField, Tooltip("Attacks per second")]
    private float attackSpeed = 1f;

    [SerializeField]
    private float currentHP;

    [Header("Experience")]
    [SerializeField]
    private float currentEXP;

    [SerializeField]
    private float expToNextLevel = 100f;

    [SerializeField]
    private int unspentPoints;

    [SerializeField, Tooltip("Combat EXP that raises a class or element by one level")]
    private float combatEXPPerLevel = 50f;

    /// <summary>
    /// Per class and per element combat EXP. Nothing here lowers it, and the level properties
    /// derive their values from it on each read.
    /// </summary>
    private float meleeEXP, rangedEXP, fireEXP, waterEXP, deathEXP;

    public event System.Action OnStatsChanged;

    public float MaxHP
    {
        get => maxHP;
        private set
        {
            // MaxHP never drops below 1, and HP is cut down to a lowered maximum. The field is set
            // directly here, so this path never calls Die.
            maxHP = Mathf.Max(1f, value);
            currentHP = Mathf.Clamp(currentHP, 0f, maxHP);
        }
    }

    public float CurrentHP
    {
        get => currentHP;
        private set
        {
            // With maxHP at 100, setting 130 gives 100. Any set that leaves HP at 0 calls Die,
            // including one made when HP was already 0.
            currentHP = Mathf.Clamp(value, 0f, maxHP);
            if (currentHP <= 0f)
            {
                Die();
            }
        }
    }

    public float Attack
    {
        get => attack;
        private set => attack = Mathf.Max(0f, value);
    }

    public float Defence
    {
        get => defence;
        private set => defence = Mathf.Max(0f, value);
    }

    public float AttackSpeed
    {
        get => attackSpeed;
        // Attack speed never drops below 0.1 attacks per second.
        private set => attackSpeed = Mathf.Max(0.1f, value);
    }

    public float CurrentEXP => currentEXP;
    public float ExpToNextLevel => expToNextLevel;
    public int UnspentPoints => unspentPoints;

    public int MeleeLevel => LevelFor(meleeEXP);
    public int RangedLevel => LevelFor(rangedEXP);
    public int FireLevel => LevelFor(fireEXP);
    public int WaterLevel => LevelFor(waterEXP);
    public int DeathLevel => LevelFor(deathEXP);

    private void Awake()
    {
        // Starts at full HP from the serialized maximum.
        currentHP = maxHP;
    }

    public void TakeDamage(float damage)
    {
        // As for enemies, defence is subtracted flat and damage never goes negative.
        float finalDamage = Mathf.Max(damage - Defence, 0f);
        // An attack of 10 against a defence of 1 takes 9 HP; an attack of 0.5 takes none.
        CurrentHP -= finalDamage;
        OnStatsChanged?.Invoke();
    }

    public void AddEXP(float amount)
    {
        currentEXP += amount;
        // Each threshold that the EXP covers becomes a level with one point to spend.
        while (currentEXP >= expToNextLevel)
        {
            // From 0 EXP, gaining 250 against a threshold of 100 gives two points and leaves 50.
            // The threshold itself doesn't grow.
            currentEXP -= expToNextLevel;
            unspentPoints++;
        }
        OnStatsChanged?.Invoke();
    }

    public void AddCombatEXP(float amount)
    {
        // Any class other than Melee counts as ranged.
        if (currentClassMask == ClassMaskType.Melee)
            meleeEXP += amount;
        else
            rangedEXP += amount;

        // With the mask at None, no element gains EXP.
        switch (currentMask)
        {
            case MaskType.Fire: fireEXP += amount; break;
            case MaskType.Water: waterEXP += amount; break;
            case MaskType.Death: deathEXP += amount; break;
        }
        OnStatsChanged?.Invoke();
    }

    public void UpgradeMaxHP(float amount)
    {
        Upgrade(() =>
        {
            // MaxHP is raised first so that the healing below is clamped to the new maximum: at
            // 80/100, an upgrade of 20 gives 100/120. In the other order, the healing would stop
            // at the old cap of 100.
            MaxHP += amount;
            CurrentHP += amount;
        });
    }

    public void UpgradeDefence(float amount) => Upgrade(() => Defence += amount);

    public void UpgradeAttack(float amount) => Upgrade(() => Attack += amount);

    public void UpgradeAttackSpeed(float amount) => Upgrade(() => AttackSpeed += amount);

    private void Upgrade(System.Action raise)
    {
        // Each upgrade spends one point; with none left nothing changes.
        if (unspentPoints <= 0) return;

        unspentPoints--;
        // The point is spent before the raise runs, and the event fires after it.
        raise();
        OnStatsChanged?.Invoke();
    }

    private int LevelFor(float combatEXP)
    {
        // Levels start at 1: 120 combat EXP at 50 per level gives 1 + 2 = 3.
        return 1 + Mathf.FloorToInt(combatEXP / combatEXPPerLevel);
    }

    private void Die()
    {
        GetComponent<PlayerAnimatorController>().Die();
    }
}
