/*
 * Stores the base stat values as an editor-created asset. EntityStats copies these numbers in its
 * constructor, so editing the asset later does not change stats that already exist.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ESD", menuName = "Entity Stats Data", order = 1)]
public class EntityStatsData : ScriptableObject
{
    public float maxHealth = 1;
    public float healthRegen = 1;

    public float maxEnergy = 1;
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
}
