/*
 * Holds an entity's current stats, copied from an EntityStatsData asset. Hurt applies shield
 * blocking and then armor. Update regenerates health and energy up to their bonus-adjusted caps.
 * Speed and melee damage are derived from agility, strength and carried weight. Once isDead is
 * set, both Hurt and Update do nothing.
 */
using UnityEngine;

public class EntityStats
{
    /// <summary>
    /// Leaves every field at its default, and data stays null.
    /// </summary>
    public EntityStats() { }
    
    public EntityStats (EntityStatsData data)
    {
        this.data = data;
        maxHealth = data.maxHealth;
        health = maxHealth;
        healthRegen = data.healthRegen;
        maxEnergy = data.maxEnergy;
        energy = maxEnergy;
        energyRegen = data.energyRegen;
        armor = data.armor;
        agility = data.agility;
        strength = data.strength;
        intelligence = data.intelligence;
        endurance = data.endurance;
        meeleArts = data.meeleArts;
        throwArts = data.throwArts;
        shotArts = data.shotArts;
        blockArts = data.blockArts;
    }

    public EntityStatsData data;

    public bool isDead = false;
    
    public bool useShield = false;

    public float maxHealth = 1;
    public float health = 1;
    public float healthRegen = 1;

    public float maxEnergy = 1;
    public float energy = 1;
    public float energyRegen = 1;

    public float armor = 1;

    public int agility = 1;
    public int strength = 1;
    public int intelligence = 1;
    public int endurance = 1;

    public int meeleArts = 1;
    public int throwArts = 1;
    public int shotArts = 1;
    public int blockArts = 1;

    public float weight = 0;

    public int healthBonus = 0;
    public int healthRegenBonus = 0;

    public int energyBonus = 0;
    public int armorBonus = 0;
    public int energyRegenBonus = 0;

    public int agilityBonus = 0;
    public int strengthBonus = 0;
    public int intelligenceBonus = 0;
    public int enduranceBonus = 0;

    public int meeleArtsBonus = 0;
    public int throwArtsBonus = 0;
    public int shotArtsBonus = 0;
    public int blockArtsBonus = 0;

    public float speedBonus = 0;
    public float jumpPowerBonus = 0;

    public float shieldArmor = 0;
    public float shieldEnergy = 0;

    readonly float weightPerStrength = 30;
    readonly float speedPerAgility = 0.2f;

    readonly float baseSpeed = 2;
    readonly float baseWeight = 100;

    readonly float damagePerStrength = 0.2f;

    public float BlockDamage(float amount)
    {
        // Blocking costs shieldEnergy per point of damage. With amount 10, shieldEnergy 0.5 and
        // shieldArmor 4, energy 8 pays 5 and the result is 6. With only 3 energy, energy drops to
        // 0 and the result is 10 − 1.2 = 8.8.
        if (energy >= shieldEnergy * amount)
        {
            energy -= shieldEnergy * amount;
            return amount - shieldArmor;
        }
        else
        {
            energy = 0;
            return amount - shieldArmor * 0.3f;
        }
    }

    public void Hurt(float amount)
    {
        if (isDead) return;

        if (useShield) amount = BlockDamage(amount);

        // Armor is a flat reduction: 3 damage against armor 1 leaves 2. A result below 0 deals
        // nothing and does not heal.
        amount -= armor + armorBonus;

        if (amount < 0) return;

        health -= amount;
        // Health is clamped at 0 and the death flag latches, stopping later hurts and
        // regeneration.
        if (health <= 0)
        {
            health = 0;
            isDead = true;
        }
    }

    public void Update(float time)
    {
        if (isDead) return;

        // Bonuses raise both the regeneration rate and the cap, and the cap is applied after
        // adding.
        health += (healthRegen + healthRegenBonus) * time;
        energy += (energyRegen + energyRegenBonus) * time;

        if (health >= maxHealth + healthBonus)
        {
            health = maxHealth + healthBonus;
        }
        if (energy >= maxEnergy + energyBonus)
        {
            energy = maxEnergy + energyBonus;
        }
    }

    static float speedBuf;
    public float GetSpeed()
    {
        // Agility 5 gives 2 + 1 = 3. Strength 2 gives capacity 160, so carrying weight 240 divides
        // speed by 1.5, giving 2. Weight at or below capacity has no effect.
        speedBuf = baseSpeed + speedPerAgility * agility;
        weightBuf = baseWeight + weightPerStrength * strength;
        if (weight > weightBuf)
        {
            speedBuf /= weight / weightBuf;
        }

        return speedBuf;
    }

    public float GetMeeleDamage(float baseDmg)
    {
        // Each strength point adds 20% of the base: base 10 with strength 3 gives 16.
        return baseDmg + baseDmg * (strength * damagePerStrength);
    }

    static float weightBuf;
}
