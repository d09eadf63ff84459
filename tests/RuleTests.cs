/*
 * Checks the rules beneath the jobs directly on static state, without loading a scene: saved-item
 * round trips, dungeon run length, number formatting, level growth and upgrade costs. Each test
 * sets only the statics its subject reads, such as InventoryManager.InventoryTrasform and Slots or
 * GameManager.EnemyHP. NewItem places an Item with given stats under a parent transform.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, where a job test does not already cover them.</summary>
public class RuleTests : GameTest
{
    static Item NewItem(Transform parent, ItemStats stats)
    {
        GameObject gameObject = new GameObject("Item");
        gameObject.transform.SetParent(parent);
        Item item = gameObject.AddComponent<Item>();
        item.ThisItemStats = stats;
        return item;
    }

    [Fact]
    public void SavedItemsComeBackWithTheirFieldsAndOtherTypesAreRefused()
    {
        InventoryManager.InventoryTrasform = new GameObject("Inventory").transform;
        NewItem(InventoryManager.InventoryTrasform, new ItemStats { Name = "Steel Sword", DamagePerClick = 7, Cost = 40, UpgradeCost = 55, ItemSlot = ItemSlotType.Weapon });
        ItemSlot slot = new GameObject("Head").AddComponent<ItemSlot>();
        NewItem(slot.transform, new ItemStats { Name = "Golden Crown", MaxHealth = 12, DropChance = 2, ItemSlot = ItemSlotType.Head, Equiped = true });
        InventoryManager.Slots = new[] { slot };

        // The items under InventoryTrasform and Slots are saved, and both lists are cleared before
        // loading, so the values checked can only come from the files.
        SaveLoad.Save();
        SaveLoad.SaveEquipedItems();
        GameManager.ItemsInInventory = GameManager.EquipedItems = null;

        Assert.True(SaveLoad.LoadInventoryItems());
        Assert.True(SaveLoad.LoadEquipedItems());
        ItemStats sword = Assert.Single(GameManager.ItemsInInventory);
        Assert.Equal(("Steel Sword", 7, 40, 55, ItemSlotType.Weapon), (sword.Name, sword.DamagePerClick, sword.Cost, sword.UpgradeCost, sword.ItemSlot));
        ItemStats crown = Assert.Single(GameManager.EquipedItems);
        Assert.Equal(("Golden Crown", 12, 2, ItemSlotType.Head, true), (crown.Name, crown.MaxHealth, crown.DropChance, crown.ItemSlot, crown.Equiped));

        // A file holding a List<string> makes the load throw SerializationException instead of
        // returning.
        using (FileStream file = File.Create(Application.persistentDataPath + "/savedInventory.gd"))
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new List<string> { "not an item" });
        Assert.Throws<SerializationException>(() => SaveLoad.LoadInventoryItems());
    }

    [Fact]
    public void RunOfSizeNEndsOnTheNthKillWithEachSlotFoughtOnce()
    {
        GameManager.EnemyHP = new GameObject("EnemyHP").AddComponent<Slider>();
        // Both modes run three kills on three enemies: the first two return 0 and move on to the
        // next enemy, the third returns 1 for a dungeon and 2 for grinding, and each enemy is
        // fought once, in order; either way Level ends at 2, Difficulty at 4 and the kill count
        // back at 0.
        foreach (bool grinding in new[] { false, true })
        {
            Enemy[] enemies = Enumerable.Range(0, 3).Select(i => new Enemy("Enemy " + i, 10, 1, 1f, null)).ToArray();
            Dungeon dungeon = new Dungeon(3, 2, "Plains", enemies.ToList(), null, 180, 1f) { DungeonEnemies = enemies, CurrentEnemy = enemies[0], Grinding = grinding };
            List<Enemy> fought = new List<Enemy> { dungeon.CurrentEnemy };
            Assert.Equal(0, dungeon.EnemyKilled());
            fought.Add(dungeon.CurrentEnemy);
            Assert.Equal(0, dungeon.EnemyKilled());
            fought.Add(dungeon.CurrentEnemy);
            Assert.Equal(grinding ? 2 : 1, dungeon.EnemyKilled());
            Assert.Equal(enemies, fought);
            Assert.Equal((2, 4, 0), (dungeon.Level, dungeon.Difficulty, dungeon.EnemiesKilled));
        }
    }

    [Fact]
    public void NumberFormatterBands()
    {
        // Values under 10,000 keep group separators, thousands show with K (12345 gives 12.3K,
        // with one decimal), 1,500,000 stays 1,500K and 12,000,000 becomes 12M.
        Assert.Equal(new[] { "-5", "9,999", "12.3K", "250K", "1,500K", "12M" },
            new[] { -5, 9999, 12345, 250000, 1500000, 12000000 }.Select(GameManager.NumberFormatter));
    }

    [Fact]
    public void LevelThresholdsAndStatsGrowWithLevel()
    {
        InventoryManager.Slots = new ItemSlot[0];
        // The threshold is 400 at level 2 and 900 at level 3; LevelUp sets experience to 0 and
        // rescales stats, giving damage 60, armour 30 and max health 600 at level 3, and refills
        // health from 1 to 600.
        Player.IntializeHero("Ann", 2, 399, 0);
        Assert.Equal(400, Player.ExpToNextLvl);
        Player.Health = 1;
        Player.LevelUp();
        Assert.Equal((3, 0, 900), (Player.Level, Player.Experience, Player.ExpToNextLvl));
        Assert.Equal((60, 30, 600, 600, 3, 15, 30), (Player.DamagePerClick, Player.Armour, Player.MaxHealth, Player.Health, Player.CriticalChance, Player.CriticalMultiplier, Player.DropChance));
    }

    [Fact]
    public void UpgradeCostsFollowFibonacciAndOnlyHeldStatsGrow()
    {
        ItemStats stats = new ItemStats { UpgradeCost = 20, Cost = 45, DamagePerClick = 5, CriticalChance = 2 };
        List<int> costs = new List<int> { stats.UpgradeCost };
        for (int i = 0; i < 4; i++)
        {
            // The costs 20, 20, 40, 60, 100 each equal the sum of the two before; four upgrades
            // take damage from 5 to 21 and critical from 2 to 6, while the zero Armour and
            // MaxHealth stay 0.
            stats.Upgrade();
            costs.Add(stats.UpgradeCost);
        }
        Assert.Equal(new[] { 20, 20, 40, 60, 100 }, costs);
        Assert.Equal((21, 6, 0, 0), (stats.DamagePerClick, stats.CriticalChance, stats.Armour, stats.MaxHealth));
    }
}
