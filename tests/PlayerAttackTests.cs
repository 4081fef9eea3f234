/*
 * Both tests load Battle and run hold 40 D then hold 60 before firing with Space. They then poll
 * one hold at a time until no PlayerProjectile(Clone) root is left, and only then read enemy HP.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PlayerAttackTests
{
    private static int Projectiles() => Engine.Roots.Count(o => o.name == "PlayerProjectile(Clone)");

    [Fact]
    public void SpaceLaunchesOneSplashProjectilePerCooldownAndItsHitsKillForEXP()
    {
        Load("Battle");
        // Past the wall, facing the melee enemy, which comes up to fight.
        Run("hold 40 D");
        Run("hold 60");
        EnemyStats enemy = Get<EnemyStats>("MeleeEnemy");

        Run("hold 1 Space");
        // A second press straight after the first must not fire, so the count stays at 1 while the
        // first projectile is still out.
        Run("hold 1 Space");
        Assert.Equal(1, Projectiles());
        while (Projectiles() > 0)
        {
            Run("hold 1");
        }
        // Direct 10 and splash 5, each less defence 2.
        Assert.Equal(39f, enemy.CurrentHP);
        // A positive x velocity means the hit pushed the enemy along +x.
        Assert.True(Get<Rigidbody2D>("MeleeEnemy").linearVelocity.x > 0f);

        for (int i = 0; i < 10 && enemy != null; i++)
        {
            Run("hold 55 Space");
        }
        Assert.True(enemy == null, "the enemy survived");
        Assert.Equal(25f, Get<PlayerStats>("Player").CurrentEXP);
    }

    [Fact]
    public void AProjectileEnteringTwoEnemiesAtOnceHitsOnlyOnce()
    {
        Load("Battle");
        Run("hold 40 D");
        Run("hold 60");
        EnemyStats first = Get<EnemyStats>("MeleeEnemy");
        // The copy stands at the same position, so one projectile reaches both colliders in the
        // same step.
        EnemyStats second = Object.Instantiate(first, first.transform.position, Quaternion.identity);

        Run("hold 1 Space");
        while (Projectiles() > 0)
        {
            Run("hold 1");
        }
        // One direct 8 and two splashes of 3.
        Assert.Equal(86f, first.CurrentHP + second.CurrentHP);
    }
}
