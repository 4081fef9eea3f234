using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class SceneTests
{
    private static string Text(string name) => Get<TMP_Text>(name).text;

    private static float Param(string name) => Get<Animator>("Player").GetFloat(name);

    [Fact]
    public void PlayLoadsTheBattleAndQuitAsksToStop()
    {
        Load("MainMenu");
        Run("click Play");
        // The click alone leaves Engine.Scene at MainMenu, and Battle shows only after the next
        // hold, so the load takes effect on a later step.
        Assert.Equal("MainMenu", Engine.Scene);
        Run("hold 1");
        Assert.Equal("Battle", Engine.Scene);

        // MainMenu is loaded again because the first half ended in Battle.
        Load("MainMenu");
        Run("click Quit");
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void EscapeGoesBackToTheMainMenu()
    {
        Load("Battle");
        Run("hold 1 Escape");
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void MovingDrivesMoveXAndMoveYAndIdleKeepsTheFacing()
    {
        Load("Battle");
        Run("hold 20 W");
        Assert.Equal((0f, 1f), (Param("MoveX"), Param("MoveY")));
        // Holding D after W gives (1, 0), not a blend, so the parameters follow the key held last.
        Run("hold 20 D");
        Assert.Equal((1f, 0f), (Param("MoveX"), Param("MoveY")));
        Assert.True(At("Player").x > 1f && At("Player").y > 1f);

        // After hold 30 with no key the velocity is exactly zero, while MoveX stays above zero but
        // at most 0.2 and MoveY is 0, so the last facing survives at a reduced value.
        Run("hold 30");
        Assert.InRange(Param("MoveX"), 0.0001f, 0.2f);
        Assert.Equal(0f, Param("MoveY"));
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Player").linearVelocity);

        // SetMovement stands in for the axes, and running does not compound.
        Player2DController controller = Get<Player2DController>("Player");
        for (int i = 0; i < 20; i++)
        {
            controller.SetMovement(Vector2.down, true);
            Run("hold 1");
        }
        // -7.5 is 1.5 times the moveSpeed of 5, and moveSpeed must still read 5 after 20 running
        // steps, so the boost is applied per step and never stored. Precision 3 compares to three
        // decimals.
        Assert.Equal(-7.5f, Get<Rigidbody2D>("Player").linearVelocity.y, 3);
        Assert.Equal(5f, controller.moveSpeed);
    }

    [Fact]
    public void AttackDieAndRespawnSetTheAnimatorStates()
    {
        Load("Battle");
        Animator animator = Get<Animator>("Player");
        Run("hold 1 Space");
        Assert.Equal(true, animator.Parameters["IsAttacking"]);
        Run("hold 20");
        Assert.Equal(false, animator.Parameters["IsAttacking"]);

        Run("hold 1 K");
        Assert.Equal(true, animator.Parameters["IsDead"]);
        // After hold 60 the dead player's animator is frozen at speed 0, and R both clears IsDead
        // and restores speed 1.
        Run("hold 60");
        Assert.Equal(0f, animator.speed);
        Run("hold 1 R");
        Assert.Equal(false, animator.Parameters["IsDead"]);
        Assert.Equal(1f, animator.speed);
    }

    [Fact]
    public void TheMeleeEnemyHitsOnlyWithALineOfSight()
    {
        Load("Battle");
        Run("hold 25 D");
        Run("hold 150");
        // After hold 25 D and hold 150 the enemy is within 6 and at (8, 0), yet the player keeps
        // 100 HP: being near is not enough without a line of sight.
        Assert.True(Vector2.Distance(At("Player"), At("MeleeEnemy")) < 6f);
        Assert.Equal(new Vector2(8f, 0f), At("MeleeEnemy"));
        Assert.Equal(100f, Get<PlayerStats>("Player").CurrentHP);

        Run("hold 15 D");
        Run("hold 100");
        float hp = Get<PlayerStats>("Player").CurrentHP;
        // The loss must be a non-zero multiple of 7. For example, HP 86 passes, since it leaves 14
        // and 14 % 7 is 0.
        Assert.True(hp < 100f && (100f - hp) % 7f == 0f, $"HP {hp}");
    }

    [Fact]
    public void TheRangedEnemysProjectileHurtsThePlayer()
    {
        Load("Battle");
        Run("hold 40 A");
        // Polls at most 100 single holds for an enemy projectile clone. HP is still 100 when it
        // appears, and hold 40 later it is 93, one hit of 7.
        for (int i = 0; i < 100 && GameObject.Find("EnemyProjectile(Clone)") == null; i++)
        {
            Run("hold 1");
        }
        Assert.Equal(100f, Get<PlayerStats>("Player").CurrentHP);
        Assert.NotNull(GameObject.Find("EnemyProjectile(Clone)"));

        Run("hold 40");
        Assert.Equal(93f, Get<PlayerStats>("Player").CurrentHP);
    }

    [Fact]
    public void TheBossChargesAProjectileAndHitsUpCloseAfterADelay()
    {
        Load("Battle");
        PlayerStats stats = Get<PlayerStats>("Player");
        // Past the longest first projectile cooldown, then into projectile range.
        Run("hold 500");
        while (Vector2.Distance(At("Player"), At("Boss")) > 6f)
        {
            Run("hold 1 S");
        }
        // Gives the charged shot up to 60 holds to appear, and it must cost 7 within hold 40.
        for (int i = 0; i < 60 && GameObject.Find("EnemyProjectile(Clone)") == null; i++)
        {
            Run("hold 1");
        }
        Assert.True(GameObject.Find("EnemyProjectile(Clone)") != null, "no charged projectile");
        Assert.Equal(100f, stats.CurrentHP);
        Run("hold 40");
        Assert.Equal(93f, stats.CurrentHP);

        // No key is held here, so the wait ends once the boss has come within 1.2.
        while (Vector2.Distance(At("Player"), At("Boss")) > 1.2f)
        {
            Run("hold 1");
        }
        // The close hit is delayed: HP is still 93 after hold 70 and 86 after 10 more, so the hit
        // lands between those two points.
        Run("hold 70");
        Assert.Equal(93f, stats.CurrentHP);
        Run("hold 10");
        Assert.Equal(86f, stats.CurrentHP);
    }

    [Fact]
    public void TheBarsShowHPAndEXP()
    {
        Load("Battle");
        // 21 damage must read 80 / 100 with fill 0.8, one point fewer lost than passed in. Killing
        // the melee enemy gives 25 of 100 EXP, fill 0.25.
        Get<PlayerStats>("Player").TakeDamage(21f);
        Get<EnemyStats>("MeleeEnemy").TakeDamage(1000f);
        Run("hold 1");

        Assert.Equal(0.8f, Get<Image>("HealthFill").fillAmount);
        Assert.Equal("80 / 100", Text("HealthText"));
        Assert.Equal(0.25f, Get<Image>("ExpFill").fillAmount);
        Assert.Equal("25 / 100", Text("ExpText"));
    }

    [Fact]
    public void TheStatusWindowOpensWithCAndAnUpgradeSpendsAPoint()
    {
        Load("Battle");
        Run("hold 1");
        Assert.Null(GameObject.Find("StatusPanel"));
        Run("hold 1 C");
        Assert.Equal("Points: 0", Text("Points"));
        Assert.Null(GameObject.Find("PlusHP"));

        // Points changes straight after AddEXP(100), with no hold in between.
        Get<PlayerStats>("Player").AddEXP(100f);
        Assert.Equal("Points: 1", Text("Points"));
        // PlusHP raises the maximum by 5 with current HP matching it, spends the point, and the
        // button is gone at 0 points.
        Run("click PlusHP");
        Assert.Equal("105 / 105", Text("HP"));
        Assert.Equal("Points: 0", Text("Points"));
        Assert.Null(GameObject.Find("PlusHP"));

        Run("hold 1 C");
        Assert.Null(GameObject.Find("StatusPanel"));
    }

    [Fact]
    public void TheLevelsPanelShowsClassLevelsAndUnlockedElementsOnly()
    {
        Load("Battle");
        Run("hold 1");
        Assert.Equal(("Lv 1", "Lv 1", ""), (Text("MeleeLevel"), Text("RangedLevel"), Text("FireLevel")));

        foreach (string enemy in new[] { "Boss", "MeleeEnemy", "RangedEnemy" })
        {
            Get<EnemyStats>(enemy).TakeDamage(1000f);
        }
        // Killing all three enemies raises melee to Lv 2 and shows Fire at Lv 1, while Water stays
        // empty.
        Assert.Equal(("Lv 2", "Lv 1", "Lv 1", ""), (Text("MeleeLevel"), Text("RangedLevel"), Text("FireLevel"), Text("WaterLevel")));
    }

    [Fact]
    public void TheMaskWindowWearsAnUnlockedMaskAndRollsBackALockedOne()
    {
        Load("Battle");
        Get<EnemyStats>("Boss").TakeDamage(1000f);
        Run("hold 1");
        Assert.Null(GameObject.Find("MaskWindow"));
        Run("hold 1 V");
        Assert.Equal(Color.black, Get<Image>("Water").color);

        Run("click Fire");
        Run("hold 1");
        Assert.Null(GameObject.Find("MaskWindow"));
        Assert.Null(GameObject.Find("SlimeClassic"));
        Assert.NotNull(GameObject.Find("SlimeFire"));
        Assert.Equal("FireIcon", Get<Image>("ElementSlot").sprite.name);
        Assert.True(Get<Image>("ElementSlot").enabled);

        Run("hold 1 V");
        // Clicking the locked Water, which is drawn black, closes the window but keeps the Fire
        // mask and its SlimeFire object.
        Run("click Water");
        Run("hold 1");
        Assert.Null(GameObject.Find("MaskWindow"));
        Assert.Equal(PlayerStats.MaskType.Fire, Get<PlayerStats>("Player").currentMask);
        Assert.NotNull(GameObject.Find("SlimeFire"));
    }

    [Fact]
    public void TheClassButtonsTintTheChoiceAndSetTheClassIcon()
    {
        Load("Battle");
        Run("hold 1");
        Color grey = new Color(0.45f, 0.45f, 0.45f, 1f);
        // These tuples compare colours exactly, so grey must be 0.45 in each channel.
        Assert.Equal((Color.white, grey), (Get<Image>("Melee").color, Get<Image>("Ranged").color));
        Assert.Equal("MeleeIcon", Get<Image>("ClassSlot").sprite.name);

        Run("click Ranged");
        Run("hold 1");
        Assert.Equal((grey, Color.white), (Get<Image>("Melee").color, Get<Image>("Ranged").color));
        Assert.Equal(PlayerStats.ClassMaskType.RangedMage, Get<PlayerStats>("Player").currentClassMask);
        Assert.Equal(("RangedIcon", Color.cyan), (Get<Image>("ClassSlot").sprite.name, Get<Image>("ClassSlot").color));
    }

    [Fact]
    public void TheDebugPanelTogglesWithF3AndResetsTheAnimation()
    {
        Load("Battle");
        Run("hold 10 D");
        Assert.Contains("DEBUG PANEL - Player Animation", Engine.GuiText);
        // The value is the string drawn right after its label, printed with four decimals.
        Assert.Equal("1.0000", Engine.GuiText[Engine.GuiText.IndexOf("MoveX:") + 1]);
        Run("hold 1 F3");
        // One F3 leaves no IMGUI text at all, and the second F3 turns the panel back on before
        // Reset Anim is clicked.
        Assert.Empty(Engine.GuiText);
        Run("hold 1 F3");

        Run("click Reset Anim");
        Assert.Equal((0f, 0f), (Param("MoveX"), Param("MoveY")));
    }

    [Fact]
    public void TheCursorTakesTheCustomTexture()
    {
        // Cursor is set to no texture and hidden before loading, so the assertions show what the
        // scene itself set.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        Cursor.visible = false;
        Load("Battle");
        Run("hold 1");

        Assert.Equal("CursorTexture", Cursor.texture.name);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void TheDropdownSampleAsksForASelectionThenShowsBothValues()
    {
        Load("DropdownSample");
        Run("click Submit");
        // Submit before any pick gives the error, and after picks 1 and 2 the text lists both
        // values in that order.
        Assert.Equal("Error: Please make a selection", Text("Text"));

        Run("pick WithoutPlaceholder 1");
        Run("pick WithPlaceholder 2");
        Run("click Submit");
        Assert.Equal("Selected values:\n1 - 2", Text("Text"));
    }
}
