/*
 * Runs the game's jobs end to end: each test seeds PlayerPrefs or save files, loads scene 0 or 1,
 * drives the interface through Do commands and Kill, then checks texts, buttons, player statics
 * and save files. Sword and Ring build items for SaveItems, Label reads a button's caption, and
 * Shown lists the names of the items Host reports as shown. Tests that read ad or achievement
 * output send Console to a StringWriter first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of the game, through the scripts as the example's scenes join them.</summary>
public class JobTests : GameTest
{
    static ItemStats Sword(string name, int damage) => new ItemStats { Name = name, DamagePerClick = damage, Cost = 70, ItemSlot = ItemSlotType.Weapon };
    static ItemStats Ring(string name, int cost) => new ItemStats { Name = name, CriticalChance = 3, Cost = cost, UpgradeCost = 20, PreviousUpgradeCost = 10, ItemSlot = ItemSlotType.Amulet };
    static string Label(string button) => Find<Button>(button).GetComponentInChildren<Text>().text;
    static string[] Shown() => Host.ShownItems().Select(item => item.ThisItemStats.Name).ToArray();

    [Fact]
    public void FirstStart()
    {
        Load(0);
        // With no saved name the Play button stays disabled until a name is typed.
        Assert.False(Find<Button>("Play").interactable);
        Do("type Ann");
        Assert.True(Find<Button>("Play").interactable);
        Do("click Play");
        Assert.Equal("Ann", PlayerPrefs.GetString("Name", null));
        Assert.NotNull(Find<Image>("Instructions"));
        // The ?? chain yields null only if the name field, Play and Delete are all gone after Play
        // is clicked.
        Assert.Null(Find<InputField>("Name") ?? (Component)Find<Button>("Play") ?? Find<Button>("Delete"));
        Do("click Start");
        Frame();
        Assert.Equal("Ann", Find<Text>("PlayerName").text);
    }

    [Fact]
    public void ReturningPlayer()
    {
        // A saved name skips the name field and enables Play at once, and the saved level appears
        // on the next scene.
        PlayerPrefs.SetString("Name", "Ann");
        PlayerPrefs.SetInt("Level", 3);
        Load(0);
        Assert.Null(Find<InputField>("Name"));
        Assert.True(Find<Button>("Play").interactable);
        Do("click Play");
        Frame();
        Assert.Equal("Level: 3", Find<Text>("Level").text);
    }

    static void AssertWiped()
    {
        Assert.False(PlayerPrefs.HasKey("Name") || PlayerPrefs.HasKey("Level"));
        Assert.False(File.Exists(Application.persistentDataPath + "/savedInventory.gd") || File.Exists(Application.persistentDataPath + "/savedEquipedItems.gd"));
    }

    [Fact]
    public void DeleteProgress()
    {
        PlayerPrefs.SetString("Name", "Ann");
        // SaveItems with no items still writes both files, so AssertWiped proves Delete removed
        // them.
        SaveItems("savedInventory.gd");
        SaveItems("savedEquipedItems.gd");
        Load(0);
        Do("click Delete");
        AssertWiped();

        PlayerPrefs.SetString("Name", "Ann");
        // Both were wiped above, so this shows that loading scene 1 writes the inventory file and
        // a Level key, giving the second Delete, from the game scene, something to wipe before it
        // returns to the name field.
        Load(1);
        Assert.True(File.Exists(Application.persistentDataPath + "/savedInventory.gd") && PlayerPrefs.HasKey("Level"));
        Do("click Delete");
        Frame();
        Assert.NotNull(Find<InputField>("Name"));
        AssertWiped();
    }

    [Fact]
    public void Start()
    {
        PlayerPrefs.SetString("Name", "Ann");
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("Gold", 50);
        // 30 experience at level 2 displays as 30/400, the threshold for that level.
        PlayerPrefs.SetInt("Exprience", 30);
        Load(1);
        Assert.Equal(new[] { "Grinding", "Ann", "Level: 2", "Gold: 50", "30/400" },
            new[] { "Zone", "PlayerName", "Level", "Gold", "ExperienceText" }.Select(name => Find<Text>(name).text));
        Assert.Equal("Old Castle Lvl.1", Label("Old Castle"));
        Assert.True(Social.localUser.authenticated);
        Assert.True(Game.interstitial.IsLoaded());
    }

    [Fact]
    public void Grinding()
    {
        Load(1);
        Enemy enemy = Game.CurrentDungeon.CurrentEnemy;
        int hitPoints = enemy.HitPoints;
        // CriticalChance 0 makes the first click a plain 20 damage; at 100 the second click crits
        // for 42, so the enemy ends 62 below its start.
        Player.CriticalChance = 0;
        Do("click Enemy");
        Assert.Equal(hitPoints - 20, enemy.HitPoints);
        Player.CriticalChance = 100;
        Do("click Enemy");
        Assert.Equal(hitPoints - 20 - 42, enemy.HitPoints);

        // The first kill pays 10 gold and 15 experience and brings up the next enemy at full hit
        // points.
        Kill();
        Assert.Equal((10, 15, 1), (Player.Gold, Player.Experience, Game.Grinding.EnemiesKilled));
        Assert.Equal(Game.CurrentDungeon.CurrentEnemy.MaxHitPoints, Game.CurrentDungeon.CurrentEnemy.HitPoints);
        // Kills two to eight bring the count to eight; after five more seconds the grinding level
        // and player level are both 2, with max health 400 and health refilled to it.
        for (int kill = 2; kill <= 8; kill++) Kill();
        Frame(5);
        Assert.Equal(2, Game.Grinding.Level);
        Assert.Equal((2, 15, 400, 400), (Player.Level, Player.Experience, Player.MaxHealth, Player.Health));
    }

    [Fact]
    public void DungeonRun()
    {
        Load(1);
        Do("click Plains");
        Enemy enemy = Game.CurrentDungeon.CurrentEnemy;
        // Each enemy hit costs Damage squared over Armour, e.g. damage 10 against armour 10 costs
        // 10; one hit is counted after the click's frame and a second after one more second.
        int hit = enemy.Damage * enemy.Damage / Player.Armour;
        Assert.Equal(200 - hit, Player.Health);
        Frame(1);
        Assert.Equal(200 - 2 * hit, Player.Health);

        // Clicking Plains again mid-run keeps the wounded enemy instead of restarting the run.
        enemy.HitPoints -= 5;
        Do("click Plains");
        Assert.Equal(enemy.MaxHitPoints - 5, enemy.HitPoints);

        // Three kills finish the Plains run: its level rises to 2, health returns to 200 and the
        // run stops; after re-entering and switching to Grinding, health is still 200 three
        // seconds later.
        Kill();
        Kill();
        Kill();
        Assert.Equal((2, 200, false), (GameManager.Dungeons[0].Level, Player.Health, Game.CurrentDungeon.IsRunning));
        Do("click Plains");
        Do("click Grinding");
        Frame(3);
        Assert.Equal(200, Player.Health);
    }

    [Fact]
    public void FailureAndCooldown()
    {
        Load(1);
        Do("click Plains");
        // Zero health fails the run; moving LastEnter back one second leaves 2m 59s of the
        // 180-second cooldown on the button.
        Player.Health = 0;
        Frame();
        GameManager.Dungeons[0].LastEnter -= TimeSpan.TicksPerSecond;
        Frame();
        Assert.Equal((1, false), (StatisticsManager.DungeonsFailed, Game.CurrentDungeon.IsRunning));
        Assert.False(Find<Button>("Plains").interactable);
        Assert.Equal("Plains Lvl.1\r\n00h 02m 59s", Label("Plains"));

        // The cooldown outlasts a reset and reload; only once LastEnter is a further 180 seconds
        // back does the button unlock and its label drop the timer line.
        EngineHost.Reset();
        Load(1);
        Assert.False(Find<Button>("Plains").interactable);
        GameManager.Dungeons[0].LastEnter -= 180 * TimeSpan.TicksPerSecond;
        Frame();
        Assert.True(Find<Button>("Plains").interactable);
        Assert.Equal("Plains Lvl.1", Label("Plains"));
    }

    [Fact]
    public void Ad()
    {
        Load(1);
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // An ad click while Plains is not cooling down shows no ad and leaves health at max; once
        // entering and leaving Plains has started the cooldown, the ad click shows the
        // interstitial and unlocks the button.
        Do("click Plains Ad");
        Assert.DoesNotContain("ad shown", output.ToString());
        Assert.Equal(Player.MaxHealth, Player.Health);
        Do("click Plains");
        Do("click Grinding");
        Assert.False(Find<Button>("Plains").interactable);
        Do("click Plains Ad");
        Assert.Contains("Interstitial ad shown", output.ToString());
        Assert.True(Find<Button>("Plains").interactable);
    }

    [Fact]
    public void Drops()
    {
        // With 21 saved rings and DropChance 100 on the third kill, the drop is the 22nd item,
        // priced 20 and not named ?, and it turns the inventory button red until the inventory
        // opens.
        SaveItems("savedInventory.gd", Enumerable.Range(0, 21).Select(i => Ring("Ring " + i, 10)).ToArray());
        Load(1);
        Do("click Plains");
        Kill();
        Kill();
        Player.DropChance = 100;
        Kill();
        Item[] items = InventoryManager.InventoryTrasform.GetComponentsInChildren<Item>();
        Assert.Equal(22, items.Length);
        Assert.NotEqual("?", items[21].ThisItemStats.Name);
        Assert.Equal(20, items[21].ThisItemStats.Cost);
        Image inventoryButton = Object.FindObjectOfType<InventoryManager>().InvButton.GetComponent<Image>();
        Assert.Equal(Color.red, inventoryButton.color);

        Do("click Inventory");
        Assert.Equal(Color.white, inventoryButton.color);
        // Only 20 of the 22 items are expected on show, and closing the inventory refills health
        // from 50 to 200.
        Assert.Equal(20, Host.ShownItems().Length);
        Player.Health = 50;
        Do("click Close");
        Assert.Equal(200, Player.Health);
    }

    [Fact]
    public void ItemDetails()
    {
        SaveItems("savedInventory.gd", Ring("Steel Ring", 30));
        Load(1);
        Do("click Inventory");
        // Clicking the same item twice opens and then closes its stats panel.
        Do("item 1");
        Assert.StartsWith("Steel Ring\r\n\t\t\r\nCritical %: +3", Find<Text>("StatsPanel").text);
        Do("item 1");
        Assert.Null(Find<Text>("StatsPanel"));
    }

    [Fact]
    public void Equip()
    {
        SaveItems("savedInventory.gd", Sword("Magic Sword", 5), Sword("Steel Sword", 9));
        Load(1);
        Do("click Inventory");
        Do("item 1");
        // Magic Sword (5) gives 25 damage, so the base is 20; equipping Steel Sword (9) next gives
        // 29, replacing rather than adding, and the swapped-out sword goes back to the list while
        // Steel Sword sits under Weapon Slot.
        Do("click Equip");
        Assert.Equal(25, Player.DamagePerClick);
        Do("item 1");
        Do("click Equip");
        Assert.Equal(29, Player.DamagePerClick);
        Assert.Equal(new[] { "Magic Sword", "Steel Sword" }, Shown());
        Assert.Equal("Weapon Slot", Host.ShownItems()[1].transform.parent.gameObject.name);
    }

    [Fact]
    public void SellSellAllUpgrade()
    {
        SaveItems("savedInventory.gd", Ring("A", 30), Ring("B", 40), Ring("C", 50));
        SaveItems("savedEquipedItems.gd", Sword("Magic Sword", 5));
        PlayerPrefs.SetInt("Gold", 25);
        Load(1);
        Do("click Inventory");
        Do("item 1");
        // With 25 gold the first upgrade of ring A pays its UpgradeCost 20, leaving 5, raises
        // CriticalChance from 3 to 4 and sets UpgradeCost to 20 + 10 = 30; the second click fails
        // because 5 < 30 and changes nothing.
        Do("click Upgrade");
        ItemStats ring = Host.ShownItems()[0].ThisItemStats;
        Assert.Equal((5, 30, 4), (Player.Gold, ring.UpgradeCost, ring.CriticalChance));
        Do("click Upgrade");
        Assert.Equal((5, 30, 4), (Player.Gold, ring.UpgradeCost, ring.CriticalChance));

        // Selling A pays its Cost 30 (5 to 35); Sell all pays B 40 + C 50 (35 to 125) and leaves
        // the equipped Magic Sword.
        Do("click Sell");
        Assert.Equal(35, Player.Gold);
        Assert.Equal(new[] { "B", "C", "Magic Sword" }, Shown());
        Do("click Sell all");
        Assert.Equal(125, Player.Gold);
        Assert.Equal(new[] { "Magic Sword" }, Shown());
    }

    [Fact]
    public void Statistics()
    {
        Load(1);
        // 12345 kills show as 12.3K; the statistics view replaces the game view, and Back restores
        // it.
        StatisticsManager.EnemiesKilled = 12345;
        Do("click Statistics");
        Assert.Equal("Enemies killed: 12.3K", Find<Text>("EnemiesKilled").text);
        Assert.Null(Find<Text>("Zone"));
        Do("click Back");
        Assert.NotNull(Find<Text>("Zone"));
        Assert.Null(Find<Text>("EnemiesKilled"));
    }

    [Fact]
    public void Saves()
    {
        SaveItems("savedInventory.gd", Ring("A", 30));
        SaveItems("savedEquipedItems.gd", Sword("Magic Sword", 5));
        Load(1);
        // Three Plains kills with no drop on the last give 60 gold, 90 experience and 3 kills, and
        // entering then leaving Forest puts it on cooldown; after reset and reload these values,
        // Plains level 2, the equipped sword's 25 damage and both saved items are all back.
        Do("click Plains");
        Kill();
        Kill();
        Player.DropChance = 0;
        Kill();
        Do("click Forest");
        Do("click Grinding");

        EngineHost.Reset();
        Load(1);
        Assert.Equal((60, 90, 25, 3), (Player.Gold, Player.Experience, Player.DamagePerClick, StatisticsManager.EnemiesKilled));
        Assert.Equal("Plains Lvl.2", Label("Plains"));
        Assert.False(Find<Button>("Forest").interactable);
        Do("click Inventory");
        Assert.Equal(new[] { "A", "Magic Sword" }, Shown());
    }

    [Fact]
    public void Achievements()
    {
        SaveItems("savedInventory.gd", Ring("A", 30));
        // One equipped item per ItemSlotType fills every slot, and ItemsDropped 9 plus the forced
        // drop reaches 10.
        SaveItems("savedEquipedItems.gd", Enum.GetValues<ItemSlotType>().Select(slot => new ItemStats { ItemSlot = slot, Equiped = true }).ToArray());
        Load(1);
        StatisticsManager.ItemsDropped = 9;
        Do("click Plains");
        Kill();
        Kill();
        Player.DropChance = 100;
        Kill();
        // Re-entering Plains and dropping health to 0 fails a dungeon, and upgrading the ring
        // gives the first upgrade.
        Do("click Plains");
        Player.Health = 0;
        Frame();
        Do("click Inventory");
        Do("item 1");
        Do("click Upgrade");
        Do("click Close");

        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Do("click Achievements");
        // Each achievement id must appear in the output followed by 100%.
        Assert.All(new[] { ClickerAdventuresResources.achievement_kill_your_first_enemy, ClickerAdventuresResources.achievement_complete_your_first_dungeon,
            ClickerAdventuresResources.achievement_fail_the_dungeon, ClickerAdventuresResources.achievement_loot_10_items,
            ClickerAdventuresResources.achievement_fully_equiped, ClickerAdventuresResources.achievement_first_item_upgraded },
            id => Assert.Contains(id + " 100%", output.ToString()));
    }
}
