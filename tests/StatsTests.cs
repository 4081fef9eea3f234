/*
 * Xunit tests that load the "Battle" scene through the statically imported Game helpers, then
 * check PlayerStats damage, EXP and levels, point-gated upgrades and enemy kill rewards. Each test
 * first calls Player(), which reloads the scene before fetching the component.
 */
using UnityEngine;
using Xunit;
using static Game;

public class StatsTests
{
    private static PlayerStats Player()
    {
        Load("Battle");
        Run("hold 1");
        return Get<PlayerStats>("Player");
    }

    [Fact]
    public void DefenceIsTakenOffFlatAndZeroHPKillsThePlayer()
    {
        PlayerStats stats = Player();

        // 11 damage leaves 90 of 100 HP, so Defence (1) is subtracted flatly; 0.5 damage is below
        // Defence and removes nothing.
        stats.TakeDamage(11f);
        Assert.Equal(90f, stats.CurrentHP);
        stats.TakeDamage(0.5f);
        Assert.Equal(90f, stats.CurrentHP);
        Assert.Equal(false, Get<Animator>("Player").Parameters["IsDead"]);

        // Overkill stops at 0 HP rather than going negative, and flips IsDead.
        stats.TakeDamage(500f);
        Assert.Equal(0f, stats.CurrentHP);
        Assert.Equal(true, Get<Animator>("Player").Parameters["IsDead"]);
    }

    [Fact]
    public void OneAddEXPCanCoverSeveralLevels()
    {
        PlayerStats stats = Player();

        // 250 EXP yields two points with 50 left over, so the excess past each level is kept.
        stats.AddEXP(250f);

        Assert.Equal(50f, stats.CurrentEXP);
        Assert.Equal(2, stats.UnspentPoints);
    }

    [Fact]
    public void CombatEXPRaisesOnlyTheWornClassAndElement()
    {
        PlayerStats stats = Player();
        stats.currentClassMask = PlayerStats.ClassMaskType.RangedMage;
        stats.currentMask = PlayerStats.MaskType.Water;

        // 100 combat EXP takes RangedLevel and WaterLevel from 1 to 3; the other three levels stay
        // at 1.
        stats.AddCombatEXP(100f);

        Assert.Equal(new[] { 1, 3, 1, 3, 1 },
            new[] { stats.MeleeLevel, stats.RangedLevel, stats.FireLevel, stats.WaterLevel, stats.DeathLevel });
    }

    [Fact]
    public void AnUpgradeWithNoPointChangesNothing()
    {
        PlayerStats stats = Player();

        // A fresh player has no unspent points, so every stat keeps its starting value.
        stats.UpgradeMaxHP(5f);
        stats.UpgradeDefence(1f);
        stats.UpgradeAttack(1f);
        stats.UpgradeAttackSpeed(0.1f);

        Assert.Equal(new[] { 100f, 100f, 1f, 10f, 1f },
            new[] { stats.MaxHP, stats.CurrentHP, stats.Defence, stats.Attack, stats.AttackSpeed });
    }

    [Fact]
    public void AKillPaysItsEXPAndSeventyPercentAsCombatEXPAndTheBossUnlocksFire()
    {
        PlayerStats stats = Player();

        Get<EnemyStats>("MeleeEnemy").TakeDamage(1000f);
        Get<EnemyStats>("RangedEnemy").TakeDamage(1000f);
        Assert.Equal(50f, stats.CurrentEXP);
        Assert.Equal(1, stats.MeleeLevel);
        Assert.False(stats.fireUnlocked);

        // The boss adds 25 EXP, a melee level and the fire unlock; after the extra "hold 1" its
        // object is gone.
        Get<EnemyStats>("Boss").TakeDamage(1000f);
        Run("hold 1");

        Assert.Equal(75f, stats.CurrentEXP);
        Assert.Equal(2, stats.MeleeLevel);
        Assert.True(stats.fireUnlocked);
        Assert.Null(GameObject.Find("Boss"));
    }
}
