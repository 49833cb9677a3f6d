/*
 * Checks EntityStats through its public fields and its Update, Hurt, GetSpeed and GetMeeleDamage
 * methods, with each test building fresh stats from Stats() and asserting exact numbers. Tests in
 * the assembly run one at a time, because the stubs keep static state such as the Physics pairs
 * and the Random generator.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EntityStatsTests
{
    /// <summary>
    /// Max health 5 with full health, no energy and armour bonus 1, built new for each test so no
    /// test sees another's changes.
    /// </summary>
    static EntityStats Stats()
    {
        var data = ScriptableObject.CreateInstance<EntityStatsData>();
        data.maxHealth = 5;
        return new EntityStats(data) { health = 5, energy = 0, armorBonus = 1 };
    }

    [Fact]
    public void RegenerationIsCappedAtMaxPlusBonus()
    {
        var stats = Stats();
        stats.health = 1;
        stats.Update(2);
        Assert.Equal(3, stats.health);
        Assert.Equal(1, stats.energy);

        // With bonus 1 the cap becomes 5 + 1 = 6, so 10 seconds stop health at 6, and energy is
        // expected to stay at 1.
        stats.healthBonus = 1;
        stats.Update(10);
        Assert.Equal(6, stats.health);
        Assert.Equal(1, stats.energy);
    }

    [Fact]
    public void ArmourIsFlatAndDeathStopsHurtAndRegeneration()
    {
        var stats = Stats();
        stats.Hurt(4);
        Assert.Equal(3, stats.health);

        // Reduced below zero by armour 1 plus bonus 1: nothing happens.
        stats.Hurt(1.5f);
        Assert.Equal(3, stats.health);

        stats.Hurt(10);
        Assert.True(stats.isDead);
        Assert.Equal(0, stats.health);

        // Once dead, neither Update nor Hurt moves health off 0.
        stats.Update(5);
        stats.Hurt(10);
        Assert.Equal(0, stats.health);
    }

    [Fact]
    public void ShieldBlocksFullyOnlyWithEnoughEnergy()
    {
        var stats = Stats();
        stats.useShield = true;
        stats.shieldArmor = 2;
        stats.shieldEnergy = 0.5f;
        stats.energy = 3;

        // 6 costs 3 energy and loses 2 to the shield, then 2 to armour.
        stats.Hurt(6);
        Assert.Equal(0, stats.energy);
        Assert.Equal(3, stats.health);

        // Without energy the shield takes only 30%: 4 - 0.6 - 2.
        stats.Hurt(4);
        Assert.Equal(1.6f, stats.health, 3);
    }

    [Fact]
    public void SpeedFallsUnderTooMuchWeightAndDamageGrowsWithStrength()
    {
        var stats = Stats();
        stats.agility = 5;
        stats.strength = 2;
        Assert.Equal(3, stats.GetSpeed(), 3);

        // Only weight changes here, so the drop from 3 to 1.5 comes from weight 320 alone, and the
        // damage check below still runs at that weight.
        stats.weight = 320;
        Assert.Equal(1.5f, stats.GetSpeed(), 3);

        stats.strength = 3;
        Assert.Equal(1.6f, stats.GetMeeleDamage(1), 3);
    }
}
