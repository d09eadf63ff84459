/*
 * Represents one inventory item as a UI component. It rolls a random slot, name and stat set
 * scaled from a level, builds the text shown in the shared stats panel, and toggles that panel
 * when clicked. The rolled values live in a serializable ItemStats object, which InventoryManager
 * and SaveLoad read and write. The name pools are static lists that each Item's Awake refills, so
 * generateName needs at least one Item to have awoken. OnClick sets
 * InventoryManager.DisplayedItem, which the inventory's equip, sell and upgrade buttons then use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class Item : MonoBehaviour {
    /// <summary>
    /// One name pool per slot; Legs items draw from the gem names.
    /// </summary>
    public static List<string> HeadNames;
    public static List<string> ChestNames;
    public static List<string> LegNames;
    public static List<string> AmuletNames;
    public static List<string> ShieldNames;
    public static List<string> WeapoNames;
    /// <summary>
    /// Shared by reference with GameManager's saved lists, so changes made here appear in the next
    /// save.
    /// </summary>
    public ItemStats ThisItemStats;
    /// <summary>
    /// True only on the Item whose stats are currently shown; OnClick clears it on all other active
    /// Items.
    /// </summary>
    public bool StatsOpened;
    /// <summary>
    /// Each Item's Awake builds new lists with the same contents, so the last Item to wake simply
    /// replaces the lists with identical ones.
    /// </summary>
    void Awake()
    {
        HeadNames = new List<string>();
        HeadNames.Add("Helmet of Fury");
        HeadNames.Add("Steel Helmet");
        HeadNames.Add("Iron Helmet");
        HeadNames.Add("Helmet of Justice");
        HeadNames.Add("Healmet of Power");
        HeadNames.Add("Magic Helmet");
        HeadNames.Add("Helmet of Strenght");
        HeadNames.Add("Golden Crown");

        ChestNames = new List<string>();
        ChestNames.Add("Iron Plate");
        ChestNames.Add("Chain Vest");
        ChestNames.Add("Leather Tunic");
        ChestNames.Add("Enchanted Plate");

        LegNames = new List<string>();
        LegNames.Add("Gem of Infinite Power");
        LegNames.Add("Precious Gem");
        LegNames.Add("Magic Gem");
        LegNames.Add("Dragon Slayer Gem");

        AmuletNames= new List<string>();
        AmuletNames.Add("Amulet of Luck");
        AmuletNames.Add("Ring of Power");
        AmuletNames.Add("Steel Ring");
        AmuletNames.Add("Golden Necklace");
        AmuletNames.Add("Saphire Amulet");
        AmuletNames.Add("Emerald Amulet");

        ShieldNames = new List<string>();
        ShieldNames.Add("Wooden Shield");
        ShieldNames.Add("Thorny Shield");
        ShieldNames.Add("Shield of Endurance");
        ShieldNames.Add("Iron Shield");


        WeapoNames = new List<string>();
        WeapoNames.Add("Magic Sword");
        WeapoNames.Add("Steel Sword");
        WeapoNames.Add("Sword of Justice");
        WeapoNames.Add("Enchanted Sword");

        

    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every index from 0 to Count-1 can be
    /// picked. For example, the four chest names give indices 0 to 3.
    /// </summary>
    private string generateName(ItemSlotType slotType) 
    {
        switch (slotType) 
        {
            case ItemSlotType.Head:
                return HeadNames[UnityEngine.Random.Range(0,HeadNames.Count)];
                 
                case ItemSlotType.Chest:
               return  ChestNames[UnityEngine.Random.Range(0, ChestNames.Count)];
                case ItemSlotType.Legs:
                return LegNames[UnityEngine.Random.Range(0, LegNames.Count)];
                case ItemSlotType.Amulet:
                return AmuletNames[UnityEngine.Random.Range(0, AmuletNames.Count)];
            case ItemSlotType.Weapon:
                return WeapoNames[UnityEngine.Random.Range(0, WeapoNames.Count)];
            case ItemSlotType.Shield:
                return ShieldNames[UnityEngine.Random.Range(0, ShieldNames.Count)];
        }
        // Reached only for a slot value outside the cases above.
        return "?";
    }
   
     /// <summary>
     /// Builds the panel text: the name first, then the two stats relevant to the slot, then cost,
     /// upgrade cost and description. Chest and Shield show armour and health, Head shows health
     /// and drop chance, Legs shows damage and drop chance, and Weapon shows damage only. Returns
     /// "?" if the slot matches no case.
     /// </summary>
     public string statsText() 
    {
      
             string statTxt="?";
        switch (ThisItemStats.ItemSlot)
        {
            case ItemSlotType.Amulet:
         
         statTxt= ThisItemStats.Name+ "\r\n\t\t"+
                    "\r\nCritical %: +" +ThisItemStats.CriticalChance.ToString() +
                    "\r\nCrit mult: +" +ThisItemStats.CriticalMultiplier.ToString() +
                    "\r\nCost:"+ ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:"+ ThisItemStats.UpgradeCost.ToString() +
                      "\r\nDescription:"+ ThisItemStats.Description
                      ;
                break;
            case ItemSlotType.Chest:
                statTxt= ThisItemStats.Name + "\r\n\t\t" +
                    "\r\nArmour: +" +ThisItemStats.Armour.ToString() +
                    "\r\nHealth: +" +ThisItemStats.MaxHealth.ToString() +
                    "\r\nCost:" + ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:" + ThisItemStats.UpgradeCost.ToString() +
                    "\r\nDescription:" + ThisItemStats.Description
                    ;
                break;
            case ItemSlotType.Head:
                statTxt= ThisItemStats.Name+ "\r\n\t\t" +
                    "\r\nHealth: +" +ThisItemStats.MaxHealth.ToString() +
                    "\r\nDropChance: +" +ThisItemStats.DropChance.ToString() +
                    "\r\nCost:" + ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:" + ThisItemStats.UpgradeCost.ToString() +
                    "\r\nDescription:" + ThisItemStats.Description
                    ;

                break;
            case ItemSlotType.Legs:
                statTxt= ThisItemStats.Name + "\r\n\t\t" +
                    "\r\nDamage: +" +ThisItemStats.DamagePerClick.ToString()+
                    "\r\nDropChance: +" +ThisItemStats.DropChance.ToString() +
                    "\r\nCost:" + ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:" + ThisItemStats.UpgradeCost.ToString() +
                    "\r\nDescription:" + ThisItemStats.Description
                    ;
                break;
            case ItemSlotType.Shield:
                statTxt= ThisItemStats.Name + "\r\n\t\t" +
                    "\r\nArmour: +"+ThisItemStats.Armour.ToString()+
                    "\r\nHealth: +" +ThisItemStats.MaxHealth.ToString() +
                    "\r\nCost:" + ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:" + ThisItemStats.UpgradeCost.ToString() +
                    "\r\nDescription:" + ThisItemStats.Description
                    ;
                break;
            case ItemSlotType.Weapon:
                statTxt= ThisItemStats.Name + "\r\n\t\t" +

                    "\r\nDamage: +" +ThisItemStats.DamagePerClick.ToString() +
                    "\r\nCost:" + ThisItemStats.Cost.ToString() +
                    "\r\nUpg. Cost:" + ThisItemStats.UpgradeCost.ToString() +
                    "\r\nDescription:" + ThisItemStats.Description
                    ;
                break;
        }

               
        return statTxt;

    }
    
    /// <summary>
    /// Toggles the stats panel. A second click on the same item closes it. A click on any other
    /// item, or a click while the panel is hidden, fills the panel with this item and makes it the
    /// DisplayedItem.
    /// </summary>
    public void OnClick()
    {
        // Both checks are needed. The equip and sell buttons can close the panel while StatsOpened
        // is still true, and in that case this click reopens the panel instead of only clearing
        // the flag.
        if (InventoryManager.StatsPanel.activeSelf==true&&StatsOpened==true) 
        {
            InventoryManager.StatsPanel.SetActive(false);
            StatsOpened = false;
        }
        
            else

        {
            InventoryManager.DisplayedItem = this;
            Text itmetxt = InventoryManager.StatsPanel.GetComponentInChildren<Text>();
            itmetxt.text = statsText();

            // Clearing the flag on every active Item leaves only this one in the open state.
            Item[] itemy = FindObjectsOfType<Item>();

            for (int i = 0; i < itemy.Length; i++)
            {
                itemy[i].StatsOpened = false;
            }
            StatsOpened = true;
            InventoryManager.StatsPanel.SetActive(true); 

        }
        
         

    }
   
	/// <summary>
	/// Rolls a fresh ItemStats: the level is halved, a random slot is picked, and the slot's stats,
	/// cost and upgrade cost are derived from the halved level.
	/// </summary>
	public void GenerateItemStats (int ItemLevel)
	{
        this.ThisItemStats = new ItemStats();

        // Integer halving: 7 becomes 3, and 0 or 1 become 0.
        ItemLevel /= 2;

        // Picks 0 to 5 inclusive, one value per slot, mapped in the order below rather than in the
        // enum's order.
        int WhatItem = UnityEngine.Random.Range(0,6);
        switch (WhatItem)
        {
            case 0:
                this.ThisItemStats.ItemSlot = ItemSlotType.Amulet;
                break;
            case 1:
                this.ThisItemStats.ItemSlot = ItemSlotType.Chest;
                break;
            case 2:
                this.ThisItemStats.ItemSlot = ItemSlotType.Head;
                break;
            case 3:
                this.ThisItemStats.ItemSlot = ItemSlotType.Legs;
                break;
            case 4:
                this.ThisItemStats.ItemSlot = ItemSlotType.Shield;
                break;
            case 5:
                this.ThisItemStats.ItemSlot = ItemSlotType.Weapon;
                break;
           
        }

        this.ThisItemStats.Name = this.generateName(this.ThisItemStats.ItemSlot);


        // Base stat example: ItemLevel 10 halves to 5, Random.Range(1, 5) gives 1 to 4, so
        // FinalStatValue is 6 to 9.
        int FinalStatValue = ItemLevel + UnityEngine.Random.Range(1, ItemLevel);


        switch (this.ThisItemStats.ItemSlot)
        {
            case ItemSlotType.Amulet:
                // Integer division: a value of 25 gives a multiplier of 2, and anything under 10
                // gives 0. Upgrade never raises a stat that is 0.
                this.ThisItemStats.CriticalMultiplier = FinalStatValue/10;
                // Critical chance is rolled independently of the level and falls between 1 and 9.
                FinalStatValue = UnityEngine.Random.Range(1,10);
                if (FinalStatValue > 100)
                {
                    FinalStatValue = 100;
                }
                this.ThisItemStats.CriticalChance = FinalStatValue;
                break;
            case ItemSlotType.Chest:
                this.ThisItemStats.Armour = FinalStatValue;
                // Health gets its own roll from the same range as armour.
                FinalStatValue = ItemLevel + UnityEngine.Random.Range(1, ItemLevel);
                this.ThisItemStats.MaxHealth = FinalStatValue;
                break;
            case ItemSlotType.Head:
                // Head health is tripled, so 6 to 9 becomes 18 to 27. Drop chance is 0, 1 or 2.
                this.ThisItemStats.MaxHealth = FinalStatValue*3;
                this.ThisItemStats.DropChance = UnityEngine.Random.Range(0,3);
                break;
            case ItemSlotType.Legs:
                this.ThisItemStats.DamagePerClick = FinalStatValue;
                break;
            case ItemSlotType.Shield:
                this.ThisItemStats.Armour = FinalStatValue;
                FinalStatValue = ItemLevel + UnityEngine.Random.Range(1, ItemLevel);
                this.ThisItemStats.MaxHealth = FinalStatValue*3;
                break;
            case ItemSlotType.Weapon:
                this.ThisItemStats.DamagePerClick = FinalStatValue;
                break;
        }

        // Cost is ten gold per halved level: level 10 gives 5 * 10 = 50.
        ThisItemStats.Cost = ItemLevel*10 ;

        // Adds a random 0 to Cost-1, so a cost of 50 gives an upgrade cost of 50 to 99.
        ThisItemStats.UpgradeCost = ThisItemStats.Cost +  UnityEngine.Random.Range(0, ThisItemStats.Cost);

        // With a halved level of 0, Cost is 0 and Random.Range(0, 0) returns 0. This sets the
        // upgrade cost to a floor of 10 in that case.
        if (ThisItemStats.UpgradeCost == 0)
        {
            ThisItemStats.UpgradeCost = 10;
        }
    }
}
