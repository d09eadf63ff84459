/*
 * Drives the in-game inventory screen. Every frame it writes the inventory and equipped items to
 * disk through SaveLoad, tints the inventory button while dropped items are unseen, and refreshes
 * each inventory item's icon and visibility. Awake copies inspector-assigned objects into static
 * fields so that static save methods and Item.OnClick can reach the stats panel, the inventory
 * transform and the icons. An item clicked in the inventory becomes DisplayedItem, and the equip,
 * sell and upgrade buttons then act on it. Equipping moves the item's GameObject under a matching
 * ItemSlot and moves any displaced item back under the inventory transform.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;


 /// <summary>
 /// ItemSlot.ItemSlotType is matched against ItemStats.ItemSlot to decide where an item can be
 /// equipped. SaveEquipedItems treats six or more equipped items as fully equipped, which is one
 /// per value here.
 /// </summary>
 [System.Serializable]
public enum ItemSlotType {Head=0,Chest,Weapon,Legs,Amulet,Shield}

public class InventoryManager : MonoBehaviour {

    public AudioSource aus;
    public AudioClip CoinsSound;


    /// <summary>
    /// Number of Item components under the inventory transform, refreshed on each Update.
    /// </summary>
    public static int ItemsInInvntory;

    public Button InvButton;
    public ItemSlot[] Sloty;
    /// <summary>
    /// Filled by EquipButtonClick with every active ItemSlot in the scene; SaveEquipedItems
    /// iterates it.
    /// </summary>
    public static ItemSlot[] Slots;

    public static GameObject StatsPanel;
    public GameObject StatsPanelSet;

    /// <summary>
    /// The Item whose stats were last shown by Item.OnClick; the equip, sell and upgrade handlers
    /// all act on it.
    /// </summary>
    public static Item DisplayedItem;

    public static Transform InventoryTrasform;
    public Transform InventorySet;

    public static Sprite ChestIcon;
    public Sprite ChestIconSet;
    public static Sprite WeaponIcon;
    public Sprite WeaponIconSet;
    public static Sprite HelmetIcon;
    public Sprite HelmetIconSet;
    public static Sprite ShieldIcon;
    public Sprite ShieldIconSet;
    public static Sprite AmuletIcon;
    public Sprite AmuletIconSet;
    public static Sprite GemIcon;
    public Sprite GemIconSet;
    
    /// <summary>
    /// While this is at least 1, Update paints the inventory button red; at 0 the button is white.
    /// </summary>
    public static int NotSeenDroppedItems=0;


    /// <summary>
    /// Copies the inspector references into the statics in Awake, which runs before any Start in
    /// the scene, so other components' Start methods and the static methods see them set.
    /// </summary>
    void Awake()
        {
        
        InventoryTrasform = InventorySet;
        StatsPanel = StatsPanelSet;
        ChestIcon = ChestIconSet;
        WeaponIcon = WeaponIconSet;
        AmuletIcon = AmuletIconSet;
        ShieldIcon = ShieldIconSet;
        HelmetIcon = HelmetIconSet;
        GemIcon = GemIconSet;
    }
    void Start () {
        StatsPanel = StatsPanelSet;
        InventoryTrasform = InventorySet;
    }

	
	/// <summary>
	/// Runs each frame: persists both item lists first, then updates the button colour and the item
	/// icons.
	/// </summary>
	void Update () {

        // Both calls rewrite their save files on every frame. Save also rebuilds
        // GameManager.ItemsInInventory from the scene before writing.
        SaveLoad.Save();
        SaveLoad.SaveEquipedItems();
        

        if (NotSeenDroppedItems >= 1)
        {
            InvButton.GetComponent<Image>().color = Color.red;
        }
        else
        {
            InvButton.GetComponent<Image>().color = Color.white;
        }


        Item[] ItemsInInvnt = InventoryTrasform.GetComponentsInChildren<Item>();

        ItemsInInvntory = ItemsInInvnt.Length;

        for (int i = 0; i < ItemsInInvnt.Length; i++)
        {

            ItemSlotType ActulSlotType = ItemsInInvnt[i].ThisItemStats.ItemSlot;

            GameObject InventorySlot = ItemsInInvnt[i].gameObject;

            // Only the first 20 items are clickable and drawn. With 23 items, indices 20 to 22
            // stay in the hierarchy and in the saved list but are hidden.
            if (i < 20)
            {
                InventorySlot.GetComponent<Button>().interactable = true;
                InventorySlot.GetComponent<Image>().enabled = true;
            }
            else
            {
                InventorySlot.GetComponent<Button>().interactable = false;
                InventorySlot.GetComponent<Image>().enabled = false;
            }

            // The icon depends only on the slot type; Legs items show the gem icon.
            switch (ActulSlotType)
            {
                case ItemSlotType.Head:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = HelmetIcon;
                    break;
                case ItemSlotType.Chest:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = ChestIcon;
                    break;
                case ItemSlotType.Legs:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = GemIcon;
                    break;
                case ItemSlotType.Amulet:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = AmuletIcon;
                    break;
                case ItemSlotType.Weapon:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = WeaponIcon;
                    break;
                case ItemSlotType.Shield:
                    ItemsInInvnt[i].GetComponent<Image>().sprite = ShieldIcon;
                    break;
            }




        }

    }

    /// <summary>
    /// Replaces GameManager.ItemsInInventory with the ItemStats of every Item under the inventory
    /// transform, so the list matches the scene at call time. ItemStats is a class, so the list
    /// holds the same objects the Items use, not copies.
    /// </summary>
    public static void SaveIventory()
    {
        GameManager.ItemsInInventory = new List<ItemStats>();

        Item[] ItemsInInvnt = InventoryTrasform.GetComponentsInChildren<Item>();

        for (int i = 0; i < ItemsInInvnt.Length; i++)
        {
            GameManager.ItemsInInventory.Add(ItemsInInvnt[i].ThisItemStats);
        }
    }

    /// <summary>
    /// Equips DisplayedItem into the slot whose type matches its ItemSlot, then rebuilds
    /// GameManager.EquipedItems from each slot's Occupied flag.
    /// </summary>
    public void EquipButtonClick()
    {
    
        GameManager.EquipedItems = new List<ItemStats>();

        // Refreshes the static slot array that SaveEquipedItems iterates.
        Slots = FindObjectsOfType<ItemSlot>();

        for (int i = 0; i < Slots.Length; i++)
        {
            if (Slots[i].ItemSlotType == DisplayedItem.ThisItemStats.ItemSlot) 
            {
                // A previous occupant is moved back under the inventory and marked unequipped
                // before the new item takes its place, so the slot ends up holding only the new
                // item.
                if (Slots[i].OccupiedBy != null) 
                {
                    Item ZapasowyPrzedmiot = Slots[i].OccupiedBy;

                    ZapasowyPrzedmiot.transform.SetParent(InventoryTrasform);
                    ZapasowyPrzedmiot.ThisItemStats.Equiped = false;

                    Slots[i].OccupiedBy = DisplayedItem;

                    DisplayedItem.transform.SetParent(Slots[i].ThisTransform);
                    Slots[i].Occupied = true;

                    DisplayedItem.ThisItemStats.Equiped = true;
                                 
                }
                else
                {

                    Slots[i].OccupiedBy = DisplayedItem;

                    DisplayedItem.transform.SetParent(Slots[i].ThisTransform);
                    Slots[i].Occupied = true;

                    DisplayedItem.ThisItemStats.Equiped = true;
                }
            }

            // Checked after the swap above, so the slot just equipped contributes its new item.
            if (Slots[i].Occupied)
            {
                GameManager.EquipedItems.Add(Slots[i].OccupiedBy.ThisItemStats);
            }

        }


        // Closes the stats panel; DisplayedItem still points at the item that was just equipped.
        StatsPanel.SetActive(false);
       
    }

    /// <summary>
    /// Rebuilds GameManager.EquipedItems from the Item found under each slot rather than from
    /// Occupied/OccupiedBy, so the list follows the actual hierarchy.
    /// </summary>
    public static void SaveEquipedItems() 
    {
        GameManager.EquipedItems = new List<ItemStats>();

        for (int i = 0; i < Slots.Length; i++)
        {

            Item OccupiedWith = Slots[i].GetComponentInChildren<Item>();

            if (OccupiedWith != null)
            {
                GameManager.EquipedItems.Add(OccupiedWith.ThisItemStats);

            }
        }
        // Since SaveLoad calls this every frame, the achievement is reported on each frame while
        // six or more items are equipped.
        if (GameManager.EquipedItems.Count >= 6)
        {
                Social.ReportProgress(ClickerAdventuresResources.achievement_fully_equiped, 100.0f, (bool success) => {
                });
        }
    }

    /// <summary>
    /// Credits the item's Cost to Player.Gold. Destroy removes the object at the end of the frame,
    /// after which the per-frame save no longer includes it.
    /// </summary>
    public void SellButtonClick() 
    {
        Player.Gold += DisplayedItem.ThisItemStats.Cost;
        Destroy(DisplayedItem.gameObject);
        aus.PlayOneShot(CoinsSound);
        StatsPanel.SetActive(false);
    }

    /// <summary>
    /// Example: with 120 gold and an upgrade cost of 100, the check passes and 20 gold is left;
    /// with 99 gold nothing happens. The old cost is charged before Upgrade raises it.
    /// </summary>
    public void UpgradeButtonClick() 
    {
        if (Player.Gold - DisplayedItem.ThisItemStats.UpgradeCost >= 0 )
        {
                
                Debug.Log("Works"+ DisplayedItem.ThisItemStats.UpgradeCost.ToString() +"upgr cost");
            Player.Gold -= DisplayedItem.ThisItemStats.UpgradeCost;

            DisplayedItem.ThisItemStats.Upgrade();
            // Reported on every successful upgrade, not only the first.
            Social.ReportProgress(ClickerAdventuresResources.achievement_first_item_upgraded, 100, (bool success) => {
            });
            // Refreshes the open panel so it shows the new stats and the next upgrade cost.
            Text itmetxt = StatsPanel.GetComponentInChildren<Text>();
            itmetxt.text = DisplayedItem.statsText(); 




        }
    }
    /// <summary>
    /// Sells every unequipped item under the inventory transform, including the hidden ones past
    /// the first 20. Each sale plays the coin sound again, and because Destroy is deferred, the
    /// array stays valid through the loop.
    /// </summary>
    public void SellAllButtonClick() 
    {
        Item[] ItemsInInvnt = InventoryTrasform.GetComponentsInChildren<Item>();

        for (int i = 0; i < ItemsInInvnt.Length; i++)
        {

            if (ItemsInInvnt[i].ThisItemStats.Equiped==false)
            {
                Player.Gold += ItemsInInvnt[i].ThisItemStats.Cost;
                Destroy(ItemsInInvnt[i].gameObject);
                aus.PlayOneShot(CoinsSound);
                StatsPanel.SetActive(false);
            }
        }
    }

}
