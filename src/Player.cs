/*
 * Keeps the hero's stats as global static state. Each stat is Level times a private base value
 * plus the bonuses of every item in an occupied InventoryManager slot. IntializeHero sets
 * everything from the given values, LevelUp advances one level and rebuilds the stats, and
 * CountStats redoes the derivation. InventoryManager.Slots must be filled before any of them runs.
 */
using UnityEngine;



public static class Player
{
    public static string Name;
    public static int Level;
    public static int Experience;
    public static int Gold;
    public static int ExpToNextLvl;
    public static int DamagePerClick;
    public static int Armour;
    public static int MaxHealth;
    public static int Health;
    public static int CriticalChance;
    public static int CriticalMultiplier;
    public static int DropChance;


    /// <summary>
    /// Per-level bases: at level 3, DamagePerClick starts at 60 and MaxHealth at 600 before items.
    /// </summary>
    private static int damagePerClick=20;
    private static int armour=10;
    private static int maxHealth=200;
    private static int criticalChance=1;
    private static int criticalMultiplier=5;
    private static int dropChance=30;


    public static void LevelUp()
    {
        Level += 1;
        // Leftover experience is dropped rather than carried into the next level.
        Experience = 0;
        // The curve is quadratic: level 3 needs 900 experience.
        ExpToNextLvl = 100 * Level * Level;
        DamagePerClick = Level * damagePerClick;
        Armour = Level * armour;
        MaxHealth = Level * maxHealth;
        CriticalChance = Level * criticalChance; 
        CriticalMultiplier = Level * criticalMultiplier;
        CountStats();
        // Health is refilled after CountStats so it matches the item-inclusive MaxHealth.
        Health = MaxHealth;
    }

    public static void IntializeHero(string name, int level, int exprience, int gold)
    {
        Name = name;
        Level = level;
        Experience = exprience;
        Gold = gold;
        DamagePerClick = Level * damagePerClick;
        Armour = Level * armour;
        MaxHealth = Level * maxHealth;
        CriticalChance = Level * criticalChance;
        CriticalMultiplier = Level * criticalMultiplier;
        // DropChance is the only stat not multiplied by Level.
        DropChance = dropChance;
        for (int i = 0; i < InventoryManager.Slots.Length; i++)
        {
            // Empty slots are skipped; occupied ones add their item bonuses on top of the level
            // values.
            if(InventoryManager.Slots[i].OccupiedBy!=null)
            {
                DamagePerClick += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.DamagePerClick;
                Armour += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.Armour;
                MaxHealth += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.MaxHealth;
                CriticalChance += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.CriticalChance;
                CriticalMultiplier += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.CriticalMultiplier;
                DropChance += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.DropChance;
            }
        }

        ExpToNextLvl = 100 * Level * Level;
        // Health always starts full, since no health value is passed in.
        Health = MaxHealth;
    }

    /// <summary>
    /// Recomputes every stat from Level and the equipped items, overwriting earlier values, so
    /// repeated calls don't stack bonuses; Health is left unchanged.
    /// </summary>
    public static void CountStats()
    {
        DamagePerClick = Level * damagePerClick;
        Armour = Level * armour;
        MaxHealth = Level * maxHealth;
        CriticalChance = Level * criticalChance;
        CriticalMultiplier = Level * criticalMultiplier;
        DropChance = dropChance;

        for (int i = 0; i < InventoryManager.Slots.Length; i++)
        {
            if (InventoryManager.Slots[i].OccupiedBy != null)
            {
                DamagePerClick += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.DamagePerClick;
                Armour += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.Armour;
                MaxHealth += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.MaxHealth;
                CriticalChance += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.CriticalChance;
                CriticalMultiplier += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.CriticalMultiplier;
                DropChance += InventoryManager.Slots[i].OccupiedBy.ThisItemStats.DropChance;
            }
        }
    }
}
