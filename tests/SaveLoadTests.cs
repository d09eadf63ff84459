using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveLoadTests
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
    public void ItemsComeBackWithTheirFieldsAndOtherTypesAreRefused()
    {
        EngineHost.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        InventoryManager.InventoryTrasform = new GameObject("Inventory").transform;
        NewItem(InventoryManager.InventoryTrasform, new ItemStats { Name = "Steel Sword", DamagePerClick = 7, Cost = 40, UpgradeCost = 55, ItemSlot = ItemSlotType.Weapon });
        ItemSlot slot = new GameObject("Head").AddComponent<ItemSlot>();
        NewItem(slot.transform, new ItemStats { Name = "Golden Crown", MaxHealth = 12, DropChance = 2, ItemSlot = ItemSlotType.Head, Equiped = true });
        InventoryManager.Slots = new[] { slot };

        SaveLoad.Save();
        SaveLoad.SaveEquipedItems();
        GameManager.ItemsInInventory = GameManager.EquipedItems = null;

        Assert.True(SaveLoad.LoadInventoryItems());
        Assert.True(SaveLoad.LoadEquipedItems());
        ItemStats sword = Assert.Single(GameManager.ItemsInInventory);
        Assert.Equal(("Steel Sword", 7, 40, 55, ItemSlotType.Weapon), (sword.Name, sword.DamagePerClick, sword.Cost, sword.UpgradeCost, sword.ItemSlot));
        ItemStats crown = Assert.Single(GameManager.EquipedItems);
        Assert.Equal(("Golden Crown", 12, 2, ItemSlotType.Head, true), (crown.Name, crown.MaxHealth, crown.DropChance, crown.ItemSlot, crown.Equiped));

        using (FileStream file = File.Create(Application.persistentDataPath + "/savedInventory.gd"))
            new BinaryFormatter().Serialize(file, new List<string> { "not an item" });
        Assert.Throws<SerializationException>(() => SaveLoad.LoadInventoryItems());
    }
}
