// The part of Unity's scene files: builds the menu scene (build index 0) and "Main" (1) from what the
// scripts look up, fills every inspector field and wires each button's On Click. Art and sounds are
// blank named placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clicks is what lets Host.Command reach a button by name, so a button built without Click has no
/// entry and is refused.
/// </summary>
public static class Scenes
{
    /// <summary>Each button's On Click in the loaded scene.</summary>
    public static readonly Dictionary<Button, Action> Clicks = new Dictionary<Button, Action>();

    public static void Register()
    {
        // Cleared first so a second Register doesn't add the scenes again. List position is the
        // build index that SceneManager.LoadScene(int) uses, so Menu must stay first.
        EngineHost.Scenes.Clear();
        EngineHost.Scenes.Add(("Menu", BuildMenu));
        EngineHost.Scenes.Add(("Main", BuildMain));
    }

    static GameObject Node(string name, GameObject parent)
    {
        GameObject gameObject = new GameObject(name);
        // The GameObject constructor has already made it a scene root. SetParent takes it out of
        // the roots and into the parent's children, and a null parent leaves it a root.
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    /// <summary>
    /// Each call makes a new named node holding only T beside its RectTransform.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

    static Text Label(string name, GameObject parent) => Add<Text>(name, parent);

    static Button Click(string name, GameObject parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        // Uses the indexer rather than Add, so giving the same button again replaces its handler
        // instead of throwing.
        Clicks[button] = onClick;
        return button;
    }

    /// <summary>
    /// These are not GameObjects, so they never join the scene's roots. Only their name is set,
    /// which Host.Screen prints for sprites.
    /// </summary>
    static T Blank<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static void BuildMenu()
    {
        // Runs after EngineHost has destroyed the old scene's roots, so this drops the handlers of
        // buttons that no longer exist.
        Clicks.Clear();
        GameObject canvas = Node("MenuCanvas", null);
        // Sits on its own root with no children and nothing to show, so Host.Screen does not print
        // it.
        MenuManager menu = Node("MenuManager", null).AddComponent<MenuManager>();
        menu.NameInput = Add<InputField>("Name", canvas);
        menu.PlayButton = Click("Play", canvas, menu.PlayButtonClick);
        menu.Delete = Click("Delete", canvas, menu.DeleteStats);
        menu.Instructions = Add<Image>("Instructions", canvas);
        menu.Instructions.sprite = Blank<Sprite>("Instructions");
        // Made inactive during the build, when Wake returns early. FindObjectsOfType and
        // Host.Screen skip it until it is activated.
        menu.Instructions.gameObject.SetActive(false);
        menu.StarGame = Click("Start", canvas, menu.StartGame);
        // Start begins hidden as well, so "click Start" is refused until it is shown.
        menu.StarGame.gameObject.SetActive(false);
    }

    static void BuildMain()
    {
        Clicks.Clear();
        GameManager game = Node("GameManager", null).AddComponent<GameManager>();
        game.aus = game.gameObject.AddComponent<AudioSource>();
        InventoryManager inventory = Node("InventoryManager", null).AddComponent<InventoryManager>();
        inventory.aus = inventory.gameObject.AddComponent<AudioSource>();
        StatisticsManager statistics = Node("StatisticsManager", null).AddComponent<StatisticsManager>();

        game.FantasySkin = Blank<GUISkin>("FantasySkin");
        (game.DropItemSound, game.HitSound, game.EnemyDeadSound, game.DungeonComplted, inventory.CoinsSound) =
            (Blank<AudioClip>("DropItem"), Blank<AudioClip>("Hit"), Blank<AudioClip>("EnemyDead"), Blank<AudioClip>("DungeonCompleted"), Blank<AudioClip>("Coins"));
        (game.SkeletonSprite, game.SlimeSprite, game.MageSprite, game.OrcSprite, game.SpiderSprite, game.LizardSprite) =
            (Blank<Sprite>("Skeleton"), Blank<Sprite>("Slime"), Blank<Sprite>("Mage"), Blank<Sprite>("Orc"), Blank<Sprite>("Spider"), Blank<Sprite>("Lizard"));
        (inventory.ChestIconSet, inventory.WeaponIconSet, inventory.HelmetIconSet, inventory.ShieldIconSet, inventory.AmuletIconSet, inventory.GemIconSet) =
            (Blank<Sprite>("ChestIcon"), Blank<Sprite>("WeaponIcon"), Blank<Sprite>("HelmetIcon"), Blank<Sprite>("ShieldIcon"), Blank<Sprite>("AmuletIcon"), Blank<Sprite>("GemIcon"));

        // One object under two names: the local canvas and game.GameCanvas.
        GameObject canvas = game.GameCanvas = Node("GameCanvas", null);
        game.PlayerNameText = Label("PlayerName", canvas);
        game.PlayerLevelText = Label("Level", canvas);
        game.PlayerGoldText = Label("Gold", canvas);
        game.PlayerExprienceSlider = Add<Slider>("Experience", canvas);
        // A child of the slider, so Screen prints the value text indented under the slider's
        // value/max line.
        game.PlayerExperienceSliderText = Label("ExperienceText", game.PlayerExprienceSlider.gameObject);
        game.PlayerHealthSlider = Add<Slider>("Health", canvas);
        game.PlayerHealthSliderText = Label("HealthText", game.PlayerHealthSlider.gameObject);
        game.PlayerArmourText = Label("Armour", canvas);
        game.PlayerDamagePerClikcText = Label("DamagePerClick", canvas);
        game.PlayerCriticalChanceText = Label("CriticalChance", canvas);
        game.PlayerCriticalMultiplier = Label("CriticalMultiplier", canvas);
        game.ZoneText = Label("Zone", canvas);
        game.EnemyGroup = Node("EnemyGroup", canvas);
        game.EnemyButton = Click("Enemy", game.EnemyGroup, game.EnemyClick);
        // The Image sits on the button's own object, so the enemy's sprite and any red tint appear
        // on the Enemy line.
        game.EnemyButton.gameObject.AddComponent<Image>();
        game.EnemyName = Label("EnemyName", game.EnemyGroup);
        game.SetEnemyHP = Add<Slider>("EnemyHP", game.EnemyGroup);
        game.EnemyHpText = Label("EnemyHPText", game.SetEnemyHP.gameObject);

        // Grinding opens dungeon 0 and the named dungeons open 1 to 5, while the ad buttons pass
        // the 0-based index: Plains opens 1, but "Plains Ad" calls DungeonAdClick(0).
        game.GrindingButton = Click("Grinding", canvas, () => game.OpenNewDungeon(0));
        Label("Label", game.GrindingButton.gameObject);
        string[] names = { "Plains", "Forest", "Cave", "Old Castle", "Catacombs" };
        Button[] dungeons = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // A copy made for each iteration. Lambdas capturing i itself would all see 5 once the
            // loop ends.
            int index = i;
            dungeons[i] = Click(names[i], canvas, () => game.OpenNewDungeon(index + 1));
            Label("Label", dungeons[i].gameObject);
            Click(names[i] + " Ad", canvas, () => game.DungeonAdClick(index));
        }
        (game.PlainsButton, game.ForestButton, game.CaveButton, game.OldCastleButton, game.CatacombsButton) = (dungeons[0], dungeons[1], dungeons[2], dungeons[3], dungeons[4]);
        inventory.InvButton = Click("Inventory", canvas, game.OpenInventory);
        inventory.InvButton.gameObject.AddComponent<Image>();
        Click("Statistics", canvas, game.OpenStatistics);
        Click("Achievements", canvas, game.AchievementsButtonClick);
        Click("Delete", canvas, game.DeletePrefabs);

        // The slots stand beside the items container, not inside it, so equipped items are saved once.
        game.InventoryCanvas = Node("InventoryCanvas", null);
        inventory.InventorySet = Node("Items", game.InventoryCanvas).transform;
        // One slot per ItemSlotType value, in declaration order, named after the value.
        foreach (ItemSlotType type in Enum.GetValues<ItemSlotType>())
            Add<ItemSlot>(type + " Slot", game.InventoryCanvas).ItemSlotType = type;
        // The panel's own Text comes first: Item and InventoryManager write the item's stats into it.
        GameObject statsPanel = game.StatsPanelSet = inventory.StatsPanelSet = Node("StatsPanel", game.InventoryCanvas);
        // Added to the panel itself before any button, so GetComponent and GetComponentInChildren
        // on the panel find this Text first.
        statsPanel.AddComponent<Text>();
        Click("Equip", statsPanel, inventory.EquipButtonClick);
        Click("Sell", statsPanel, inventory.SellButtonClick);
        Click("Upgrade", statsPanel, inventory.UpgradeButtonClick);
        // Hidden at start, so its Equip, Sell and Upgrade buttons are inactive in the hierarchy
        // and "click" refuses them until the panel is shown.
        statsPanel.SetActive(false);
        Click("Sell all", game.InventoryCanvas, inventory.SellAllButtonClick);
        Click("Close", game.InventoryCanvas, game.CloseInventory);
        // The whole inventory starts inactive, so its slots, panel and any items are invisible to
        // FindObjectsOfType, ShownItems and Screen until the canvas is activated.
        game.InventoryCanvas.SetActive(false);

        GameObject statisticsCanvas = statistics.StatisticsCanvas = Node("StatisticsCanvas", null);
        statistics.EnemiesKilledText = Label("EnemiesKilled", statisticsCanvas);
        statistics.DamageDealtText = Label("DamageDealt", statisticsCanvas);
        statistics.DamageTakenText = Label("DamageTaken", statisticsCanvas);
        statistics.DungeonsClearedText = Label("DungeonsCleared", statisticsCanvas);
        statistics.DungeonsFailedText = Label("DungeonsFailed", statisticsCanvas);
        statistics.ItemsDroppedText = Label("ItemsDropped", statisticsCanvas);
        statistics.GoldEarnedText = Label("GoldEarned", statisticsCanvas);
        statistics.NumberOfClicksText = Label("NumberOfClicks", statisticsCanvas);
        statistics.CriticalHitsDealtText = Label("CriticalHits", statisticsCanvas);
        Click("Back", statisticsCanvas, statistics.BackButton);
        // Starts hidden like the inventory, so Back is clickable only once the canvas is shown.
        statisticsCanvas.SetActive(false);

        // The item prefab is an asset, outside the scene; Item.OnClick is its button's On Click.
        game.ItemPrefab = EngineHost.Asset(new GameObject("Item"));
        // These go on the detached prefab. Instantiate copies them with the object, in this order,
        // so every item has its own Item, Image and Button.
        game.ItemPrefab.AddComponent<Item>();
        game.ItemPrefab.AddComponent<Image>();
        game.ItemPrefab.AddComponent<Button>();
    }
}
