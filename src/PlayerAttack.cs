/*
 * Polls the attack key each frame and, when a press passes the checks, spawns a copy of the prefab
 * at the player's position, initialised with the animator's facing direction, the set speed and
 * damage taken from PlayerStats.
 */
using UnityEngine;

/// <summary>
/// Launches the player's ProjectileSplash in the facing direction on the attack key, at most once per
/// 1 / AttackSpeed seconds and only while the player has HP left.
/// </summary>
[RequireComponent(typeof(PlayerStats))]
[RequireComponent(typeof(PlayerAnimatorController))]
public class PlayerAttack : MonoBehaviour
{
    [Header("Shooting")]
    [SerializeField] private ProjectileSplash projectilePrefab;
    [SerializeField] private KeyCode attackKey = KeyCode.Space;
    [SerializeField] private float projectileSpeed = 10f;
    [SerializeField, Tooltip("Share of Attack dealt again as splash damage")] private float splashShare = 0.5f;

    private PlayerStats playerStats;
    private PlayerAnimatorController animatorController;
    /// <summary>
    /// Earliest Time.time at which the next shot is allowed; starts at zero, so the first press can
    /// fire at once.
    /// </summary>
    private float nextShootTime;

    private void Awake()
    {
        playerStats = GetComponent<PlayerStats>();
        animatorController = GetComponent<PlayerAnimatorController>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(attackKey))
            TryShoot();
    }

    private void TryShoot()
    {
        // All the checks come before the cooldown is set, so a refused press does not delay the
        // next shot.
        if (projectilePrefab == null) return;
        if (playerStats.CurrentHP <= 0f) return;
        if (Time.time < nextShootTime) return;

        // With AttackSpeed 2 at Time.time 3, the next shot is allowed from 3.5.
        nextShootTime = Time.time + 1f / playerStats.AttackSpeed;

        ProjectileSplash proj = Instantiate(projectilePrefab, transform.position, Quaternion.identity);
        // With Attack 10 and splashShare 0.5, Init receives 10 and 5.
        proj.Init(animatorController.GetFacingDirection(), projectileSpeed, playerStats.Attack, playerStats.Attack * splashShare);
    }
}
