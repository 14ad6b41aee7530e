/*
 * Checks single rules of damage, attack, enemy scaling and item text through the same Host and
 * singletons, setting items or stages before start wherever a rule needs them.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    private readonly Host host = new Host();

    [Fact]
    public void DamageGoesThroughTheShieldFirstAndHealthStopsAtZero()
    {
        host.Command("start");
        PlayerController player = PlayerManager.Instance.Player;
        player.GrantShield(1000);
        // Shield is capped at 100.
        Assert.Equal(100, player.Shield);

        player.TakeDamage(100);
        Assert.Equal(0, player.Shield);
        Assert.Equal(100, player.Health);
        // Fully absorbed damage takes no health and leaves IsDamaged false.
        Assert.False(player.GetComponent<Animator>().GetBool("IsDamaged"));

        player.GrantShield(5);
        player.TakeDamage(8);
        Assert.Equal(0, player.Shield);
        // 8 − 5 = 3 goes through to health.
        Assert.Equal(97, player.Health);

        player.TakeDamage(500);
        // Health stops at 0 instead of falling to −403.
        Assert.Equal(0, player.Health);
    }

    [Fact]
    public void AttackIsBasePlusFlatPlusMultipliedBaseRoundedUp()
    {
        PlayerManager.Instance.AddItem(Host.Item("Whetstone", string.Empty, (StatType.FlatAttack, 2f), (StatType.MultAttack, 0.25f)));
        host.Command("start");

        // 10 base + 2 flat + ceil(10 × 0.25 = 2.5) = 3, giving 15.
        Assert.Equal(15, PlayerManager.Instance.Player.Attack);
    }

    [Fact]
    public void EnemyGrowsWithTheStage()
    {
        GameManager.Instance.IncreaseBattleStage();
        GameManager.Instance.IncreaseBattleStage();
        host.Command("start");

        Assert.Equal(3, GameManager.Instance.CurrentStage);
        // Stage 3 gives 50 + 2 × 20 = 90 health and 8 + 2 × 2 = 12 attack.
        Assert.Equal(90, BattleManager.Instance.Enemy.MaxHealth);
        Assert.Equal(12, BattleManager.Instance.Enemy.Attack);
    }

    [Fact]
    public void DescriptionIsItsOwnTextElseALinePerModifier()
    {
        Assert.Equal("Own text", Host.Item("A", "Own text", (StatType.Health, 5f)).GetDescription());
        // Zero counts as a gain (green, "+0"), multipliers print as percentages, and losses are
        // red.
        Assert.Equal("<color=#2cc94e>+0 Attack\n<color=#2cc94e>+25% Multiplier Attack\n<color=#e82337>-5 Health\n<color=#e82337>-50% Multiplier Attack\n",
            Host.Item("B", string.Empty, (StatType.FlatAttack, 0f), (StatType.MultAttack, 0.25f), (StatType.Health, -5f), (StatType.MultAttack, -0.5f)).GetDescription());
    }
}
