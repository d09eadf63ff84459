/*
 * Runs the main loop of a clicker dungeon game. Start builds the enemy list, the five timed
 * dungeons and the untimed Grinding dungeon, then restores saved state and ads. Each frame, Update
 * settles player death and enemy kills, refreshes the stats panel, writes player and dungeon state
 * to PlayerPrefs, and redraws the dungeon buttons with any cooldown still left. A click on the
 * enemy lowers its hit points. While a non-grinding dungeon is selected, the EnemyAttack coroutine
 * lowers player health. Much of the state is static and read by other managers: the Dungeons list,
 * the inventory lists, the enemy HP slider and the ad dungeon index.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

/// <summary>
/// Interstitial ad. RequestInterstitial replaces it, and ShowInterstitial destroys it after showing
/// and loads a new one.
/// </summary>
public GoogleMobileAds.Api.InterstitialAd interstitial;

    public GUISkin FantasySkin;

    /// <summary>
    /// Set only in the Authenticate callback, so it stays false until sign-in has finished.
    /// </summary>
    public static bool IsConnectedToGoogleServices = false;

    public AudioSource aus;

    public AudioClip DropItemSound;
    public AudioClip HitSound;
    public AudioClip EnemyDeadSound;
    public AudioClip DungeonComplted;


    public Sprite SkeletonSprite;
    public Sprite SlimeSprite;
    public Sprite MageSprite;
    public Sprite OrcSprite;
    public Sprite SpiderSprite;
    public Sprite LizardSprite;

    // ads
    public static int AdsDungeonIndex;


    public List<Enemy> Enemies;
    /// <summary>
    /// Built in Start in a fixed order: Plains, Forest, Cave, Old Castle, Catacombs. The save keys
    /// and both index switches depend on this order.
    /// </summary>
    public static List<Dungeon> Dungeons;

    public static List<ItemStats> ItemsInInventory;

    public static List<ItemStats> EquipedItems;

    public Dungeon Grinding;

    public GameObject GameCanvas;
    public GameObject InventoryCanvas;
    public GameObject ItemPrefab;

    public GameObject StatsPanelSet;
    public GameObject EnemyGroup;

    public Button EnemyButton;

    public Button GrindingButton;
    public Button PlainsButton;
    public Button ForestButton;
    public Button CaveButton;
    public Button OldCastleButton;
    public Button CatacombsButton;

    public Text ZoneText;

    public Text EnemyName;
    /// <summary>
    /// Static copy of SetEnemyHP, assigned in Awake so UpdateStats can reach it through the class.
    /// </summary>
    public static Slider EnemyHP;
    public Slider SetEnemyHP;
    public Text EnemyHpText;

    public bool DungeonRunning = false;
    /// <summary>
    /// Keeps Update to one EnemyAttack coroutine at a time. The coroutine sets it on entry and
    /// clears it on exit.
    /// </summary>
    public bool MonsterAttackActive = false;
    public bool GameStarted = false;

    /// <summary>
    /// Dungeon that clicks, kills and attacks apply to. It is Grinding from Start until
    /// OpenNewDungeon switches it.
    /// </summary>
    public Dungeon CurrentDungeon;

    public Text PlayerNameText;
    public Text PlayerLevelText;
    public Text PlayerGoldText;
    public Text PlayerExperienceSliderText;
    public Text PlayerHealthSliderText;
    public Text PlayerArmourText;
    public Text PlayerDamagePerClikcText;
    public Text PlayerCriticalChanceText;
    public Text PlayerCriticalMultiplier;

    public Slider PlayerExprienceSlider;
    public Slider PlayerHealthSlider;


    #region save/load



    public void LoadPlayer()
    {
        // Reads the saved player values, with defaults for a first run. Level starts at 1,
        // experience and gold at 0.
        string Name = PlayerPrefs.GetString("Name", "?Name?");
        int Level = PlayerPrefs.GetInt("Level", 1);
        int Exprience = PlayerPrefs.GetInt("Exprience", 0);
        int Gold = PlayerPrefs.GetInt("Gold", 0);

        Player.IntializeHero(Name, Level, Exprience, Gold);
    }

    /// <summary>
    /// Name is not written here; LoadPlayer only reads it.
    /// </summary>
    public void SavePlayer()
    {
        PlayerPrefs.SetInt("Level", Player.Level);
        PlayerPrefs.SetInt("Exprience", Player.Experience);
        PlayerPrefs.SetInt("Gold", Player.Gold);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keys are fixed to list positions 0 to 4, so reordering Dungeons in Start would swap saved
    /// progress. LastEnter is stored as a tick-count string because PlayerPrefs has no 64-bit
    /// integer type.
    /// </summary>
    public void SaveDungeon()
    {
        PlayerPrefs.SetInt("PlainsLevel", Dungeons[0].Level);
        PlayerPrefs.SetInt("ForestLevel", Dungeons[1].Level);
        PlayerPrefs.SetInt("CaveLevel", Dungeons[2].Level);
        PlayerPrefs.SetInt("Old CastleLevel", Dungeons[3].Level);
        PlayerPrefs.SetInt("CatacombsLevel", Dungeons[4].Level);
        PlayerPrefs.SetInt("GrindingLevel", Grinding.Level);

        PlayerPrefs.SetString("PlainsLastEnter", Dungeons[0].LastEnter.ToString());
        PlayerPrefs.SetString("ForestLastEnter", Dungeons[1].LastEnter.ToString());
        PlayerPrefs.SetString("CaveLastEnter", Dungeons[2].LastEnter.ToString());
        PlayerPrefs.SetString("Old CastleLastEnter", Dungeons[3].LastEnter.ToString());
        PlayerPrefs.SetString("CatacombsLastEnter", Dungeons[4].LastEnter.ToString());

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each level falls back to the value set in Start when no save exists. It must run after Start
    /// has built Dungeons and Grinding.
    /// </summary>
    public void LoadDungeon() {
        Dungeons[0].Level = PlayerPrefs.GetInt("PlainsLevel", Dungeons[0].Level);
        Dungeons[1].Level = PlayerPrefs.GetInt("ForestLevel", Dungeons[1].Level);
        Dungeons[2].Level = PlayerPrefs.GetInt("CaveLevel", Dungeons[2].Level);
        Dungeons[3].Level = PlayerPrefs.GetInt("Old CastleLevel", Dungeons[3].Level);
        Dungeons[4].Level = PlayerPrefs.GetInt("CatacombsLevel", Dungeons[4].Level);
        Grinding.Level = PlayerPrefs.GetInt("GrindingLevel", Grinding.Level);

        // A missing key gives "0", which parses to a LastEnter of zero.
        Dungeons[0].LastEnter = UInt64.Parse(PlayerPrefs.GetString("PlainsLastEnter", "0"));
        Dungeons[1].LastEnter = UInt64.Parse(PlayerPrefs.GetString("ForestLastEnter", "0"));
        Dungeons[2].LastEnter = UInt64.Parse(PlayerPrefs.GetString("CaveLastEnter", "0"));
        Dungeons[3].LastEnter = UInt64.Parse(PlayerPrefs.GetString("Old CastleLastEnter", "0"));
        Dungeons[4].LastEnter = UInt64.Parse(PlayerPrefs.GetString("CatacombsLastEnter", "0"));



        // Disables the button of each dungeon whose cooldown is still running since it was last
        // left.
        for ( int i = 0; i < Dungeons.Count; i++)
        {
            try
            {
                // When LastEnter is zero, this division throws, and the catch skips that dungeon,
                // so its button keeps its default state.
                int seconds = (int)(5UL / Dungeons[i].LastEnter);
                // Seconds since the dungeon was last left. For example, Plains (cooldown 180) left
                // 100 seconds ago gives secondsPassed = 100, so its button stays disabled.
                var diff = (ulong)DateTime.Now.Ticks - Dungeons[i].LastEnter;
                int secondsPassed = (int)(diff / TimeSpan.TicksPerSecond);
                Debug.Log(secondsPassed.ToString());
                if (secondsPassed <= Dungeons[i].EnteryCooldown)
                {
                    Dungeons[i].Button.interactable = false;
                }
            }
            catch
            {
                Debug.Log("catch");
            }
        }
    }
    #endregion


    /// <summary>
    /// DungeonIndex 0 is Grinding, and 1 to 5 map to Dungeons[0] to Dungeons[4], so temp is the
    /// list index. Picking the dungeon that is already running returns early, so it is not
    /// restarted or put on cooldown.
    /// </summary>
    public void OpenNewDungeon(int DungeonIndex)
    {
        int temp = DungeonIndex - 1;

        if(temp >= 0 && CurrentDungeon.IsRunning && CurrentDungeon == Dungeons[temp])
        {          
            return;
        }


        EnemyGroup.SetActive(true);

        // Restart is called on the enemy of the dungeon being left, before CurrentDungeon changes.
        CurrentDungeon.CurrentEnemy.Restart();

        Player.Health = Player.MaxHealth;

        // Leaving a running timed dungeon starts its cooldown. The tick stamp and the disabled
        // button are what LoadDungeon and ActualizeDungeonButtons later measure from.
        if ( CurrentDungeon.IsRunning && !CurrentDungeon.Grinding)
        {
            CurrentDungeon.LastEnter = (ulong)DateTime.Now.Ticks;
            CurrentDungeon.Button.interactable = false;
            Debug.Log("Ticks : " + CurrentDungeon.LastEnter.ToString());
        }


        switch ( DungeonIndex)
        {


            // Grinding
            case 0:
                CurrentDungeon = Grinding;
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = true ;
                MonsterAttackActive = false;
                // Grinding has no enemy attacks. Stopping coroutines ends any EnemyAttack loop,
                // and clearing the flag keeps Update from starting another while Grinding is set.
                StopAllCoroutines();
                break;


            // Plains
            case 1:
                CurrentDungeon = Dungeons[0];
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = false;
                break;

            // Forest
            case 2:
                CurrentDungeon = Dungeons[1];
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = false;
                break;

            // Cave
            case 3:
                CurrentDungeon = Dungeons[2];
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = false;
                break;

            //Old castle
            case 4:
                CurrentDungeon = Dungeons[3];
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = false;
                break;

            // Catacombs
            case 5:
                CurrentDungeon = Dungeons[4];
                CurrentDungeon.IsRunning = true;
                CurrentDungeon.Grinding = false;
                break;
        }

        // The chosen dungeon sets up its run from the shared Enemies list. An index outside 0 to 5
        // keeps the old CurrentDungeon and sets it up again.
        CurrentDungeon.SetUpForNewRun(Enemies);
    }

    public void OpenInventory()
    {
        GameCanvas.SetActive(false);
        InventoryCanvas.SetActive(true);
        InventoryManager.NotSeenDroppedItems = 0;
    }

    public void CloseInventory()
    {
        GameCanvas.SetActive(true);
        InventoryCanvas.SetActive(false);

        // Closing the inventory also restores full health.
        Player.Health = Player.MaxHealth;

    }

    /// <summary>
    /// Relies on a StatisticsManager being present in the scene.
    /// </summary>
    public void OpenStatistics()
    {
        FindObjectOfType<StatisticsManager>().StatisticsCanvas.SetActive(true);
        GameCanvas.SetActive(false);

    }

    #region PlayerOperations

    /// <summary>
    /// Rolls for an item drop after a completed dungeon. roll is 0 to 99, and a drop happens when
    /// the scaled chance is greater. For example, DropChance 20 with multiplier 1.25 gives 25, so
    /// rolls 0 to 24 drop, which is a 25% chance.
    /// </summary>
    public void GenerateRevard ()
    {
        int roll = UnityEngine.Random.Range(0, 100);

        int adjustedDropChance = (int)(Player.DropChance * CurrentDungeon.RewardMultiplier);

        Debug.Log("Drop Chance" + adjustedDropChance.ToString());

        if ( adjustedDropChance > roll)
        {
            InventoryManager.NotSeenDroppedItems++;
            aus.clip = DropItemSound;
            // The drop sound is delayed 2.5 seconds, so it comes after the sounds of the kill and
            // the completed dungeon.
            aus.PlayDelayed(2.5f) ;
            StatisticsManager.ItemsDropped++;
            GameObject newItem = Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            newItem.transform.SetParent(InventoryManager.InventoryTrasform);
            Item tempScript = newItem.GetComponent<Item>();
            // The item is given the dungeon's Difficulty times its RewardMultiplier, truncated to
            // an int.
            tempScript.GenerateItemStats((int)(CurrentDungeon.Difficulty * CurrentDungeon.RewardMultiplier));

            Debug.Log("Item dropped");

            //Achievment
            if ( StatisticsManager.ItemsDropped >= 10)
            {
              Social.ReportProgress(ClickerAdventuresResources.achievement_loot_10_items, 100.0f, (bool success) =>
              {
              });
            }
        }


    }

    /// <summary>
    /// Builds one inventory object for each saved ItemStats. It relies on
    /// SaveLoad.LoadInventoryItems having filled ItemsInInventory when it returns true. A false
    /// result leaves an empty list instead of null.
    /// </summary>
    public void LoadInventory()
    {
        if (SaveLoad.LoadInventoryItems() == false)
        {
            Debug.Log("No Items in inventory Loaded");
            ItemsInInventory = new List<ItemStats>();
        } else
        {
            Debug.Log("Trying to laod items");

            for (int i = 0; i < ItemsInInventory.Count; i++)
            {
                Debug.Log("Creating an item from save");
                GameObject newItem = Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

                Item tempScript = newItem.GetComponent<Item>();

                tempScript.ThisItemStats = ItemsInInventory[i];
                
                // Passing false keeps the prefab's local layout instead of its world position
                // under the inventory parent.
                newItem.transform.SetParent(InventoryManager.InventoryTrasform,false);

            }
        }
    }

    /// <summary>
    /// Restores equipped items into their slots. It needs InventoryManager.Slots, which Start fills
    /// before calling this. On a failed load, EquipedItems becomes an empty list.
    /// </summary>
    public void LoadEquipedItems()
    {
        if (SaveLoad.LoadEquipedItems() == false)
        {
            
            EquipedItems = new List<ItemStats>();
        } else
        {

            for (int i = 0; i < EquipedItems.Count; i++)
            {
                Debug.Log("Equiped Item Loaded");

                GameObject newItem = Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

                Item tempItemScript = newItem.GetComponent<Item>();



                tempItemScript.ThisItemStats = EquipedItems[i];

                ItemSlotType slot = tempItemScript.ThisItemStats.ItemSlot;



                // The icon is chosen by slot type. A slot type not listed here keeps the prefab's
                // sprite.
                switch ( slot)
                {
                    case ItemSlotType.Head:
                        newItem.GetComponent<Image>().sprite = InventoryManager.HelmetIcon;
                        break;
                    
                    case ItemSlotType.Chest:
                        newItem.GetComponent<Image>().sprite = InventoryManager.ChestIcon;
                        break;
                    case ItemSlotType.Legs:
                        newItem.GetComponent<Image>().sprite = InventoryManager.GemIcon;
                        break;
                    case ItemSlotType.Amulet:
                        newItem.GetComponent<Image>().sprite = InventoryManager.AmuletIcon;
                        break;
                    case ItemSlotType.Weapon:
                        newItem.GetComponent<Image>().sprite = InventoryManager.WeaponIcon;
                        break;
                    case ItemSlotType.Shield:
                        newItem.GetComponent<Image>().sprite = InventoryManager.ShieldIcon;
                        break;
                }

                // Each slot whose type matches takes the item. If several slots share a type, each
                // is marked occupied, and the item ends up parented under the last one.
                for ( int j = 0; j < InventoryManager.Slots.Length; j++)
                {
                    if (InventoryManager.Slots[j].ItemSlotType == tempItemScript.ThisItemStats.ItemSlot)
                    {
                        InventoryManager.Slots[j].OccupiedBy = tempItemScript;

                        tempItemScript.transform.SetParent(InventoryManager.Slots[j].ThisTransform, false);
                        InventoryManager.Slots[j].Occupied = true;
                        tempItemScript.ThisItemStats.Equiped = true;
                    }

                }

            }
        }
    }

    /// <summary>
    /// Applies one click of damage to the current enemy. Death is handled in Update, not here.
    /// CriticalChance is read as a percent against a roll of 0 to 99, so 100 or more always crits.
    /// </summary>
    public void EnemyClick()
    {

        StatisticsManager.NumberOfClicks++;

        int damageToDeal = Player.DamagePerClick;


        int roll = UnityEngine.Random.Range(0, 100);

        if ( roll < Player.CriticalChance)
        {

            aus.PlayOneShot(HitSound);
            StatisticsManager.CriticalHitsDealt++;

            // A crit doubles the damage and then adds CriticalMultiplier percent of the doubled
            // value. For example, 10 damage with multiplier 50 gives 20, then 20 + 10 = 30.
            damageToDeal =  damageToDeal * 2;

            int critDmg = (int)(damageToDeal * (Player.CriticalMultiplier/100f));
            damageToDeal = damageToDeal + critDmg;


            Debug.Log("Critical strike for:" + damageToDeal.ToString());


        }

        StatisticsManager.DamageDealt = StatisticsManager.DamageDealt + damageToDeal;
        CurrentDungeon.CurrentEnemy.HitPoints = (CurrentDungeon.CurrentEnemy.HitPoints - damageToDeal);




    }

    /// <summary>
    /// Deals enemy damage on a timer until the enemy dies or the run stops. Each pass reads
    /// CurrentDungeon again, so after a switch the loop keeps going against the new dungeon's
    /// enemy.
    /// </summary>
    IEnumerator EnemyAttack()
    {
        MonsterAttackActive = true;
        while (CurrentDungeon.CurrentEnemy.HitPoints > 0 && CurrentDungeon.IsRunning )
        {

            // Damage is the square of the enemy's damage divided by Armour, using integer
            // division. For example, 10 * 10 / 20 gives 5. Armour must be nonzero.
            int monsterDamage = CurrentDungeon.CurrentEnemy.Damage * CurrentDungeon.CurrentEnemy.Damage / Player.Armour;
            StatisticsManager.DamageTaken = StatisticsManager.DamageTaken + monsterDamage;
            Player.Health = Player.Health - monsterDamage;
            yield return new WaitForSeconds(CurrentDungeon.CurrentEnemy.DelayBetweenAttacks);
        }

        MonsterAttackActive = false;
    }

    /// <summary>
    /// Rewrites each dungeon button label as name plus level. Only disabled buttons get the
    /// remaining-cooldown line. When the cooldown runs out, the button is re-enabled and the font
    /// goes back to the larger size.
    /// </summary>
    public void ActualizeDungeonButtons()
    {
        for (int i = 0; i < Dungeons.Count; i++)
        {

            string name;

            name = Dungeons[i].Name + " Lvl." + Dungeons[i].Level.ToString();

            
            if (Dungeons[i].Button.interactable == false)
            {
                DateTime now = DateTime.Now;

                var diff = (ulong)now.Ticks - Dungeons[i].LastEnter;

                // Elapsed whole seconds are taken from the stored tick count. A tick is 100 ns, so
                // TicksPerSecond is 10,000,000.
                int secondsPassed = (int)(diff / TimeSpan.TicksPerSecond);

                float timeLeft = Dungeons[i].EnteryCooldown - secondsPassed;

                if (timeLeft <= 0)
                {
                    Dungeons[i].Button.interactable = true;
                    Dungeons[i].Button.GetComponentInChildren<Text>().fontSize = 35;
                }
                else
                {
                    Dungeons[i].Button.GetComponentInChildren<Text>().fontSize = 18;

                    // Splits the remaining seconds into h/m/s. For example, a cooldown of 900 with
                    // 100 seconds passed leaves 800, which shows as 00h 13m 20s.
                    int hour = (int)timeLeft / 3600;
                    timeLeft = timeLeft - (hour * 3600);

                    int minute = (int)timeLeft / 60;
                    timeLeft = timeLeft - (minute * 60);

                    int second = (int)timeLeft;

                    name = name + "\r\n" + hour.ToString("00") + "h " + minute.ToString("00") + "m " + second.ToString("00") + "s";
                }

            }

            Dungeons[i].Button.GetComponentInChildren<Text>().text = name;

        }

        // Grinding is not in Dungeons, so its label is set separately and never shows a cooldown.
        Grinding.Button.GetComponentInChildren<Text>().text = Grinding.Name + " Lvl." + Grinding.Level.ToString();




    }






    #endregion


    #region Google

    /// <summary>
    /// Starts sign-in only when not already connected. The result arrives later through the
    /// callback.
    /// </summary>
    public void ConnectToGoogleServices()
    {
        
            if (!IsConnectedToGoogleServices)
            {
                Social.localUser.Authenticate((bool success) =>
                {

                    IsConnectedToGoogleServices = success;

                 });

            }
  
    }

    #endregion


    #region Unity Functions
    private void Awake()
    {
 

        // Runs in Awake, so the static slider is set before any Start or Update uses it.
        EnemyHP = SetEnemyHP;

    }
    // Use this for initialization
    void Start () {

       // Enemies are built once and shared by reference with every dungeon.
       Enemies = new List<Enemy>();

        Enemies.Add(new Enemy("Slime", 150, 10, 1f, SlimeSprite));
        Enemies.Add(new Enemy("Skeleton", 200, 15, 1f, SkeletonSprite));
        Enemies.Add(new Enemy("Orc", 100, 15, 1f, OrcSprite));
        Enemies.Add(new Enemy("Mage", 250, 10, 1f, MageSprite));
        Enemies.Add(new Enemy("Lizard", 100, 20, 1f, LizardSprite));
        Enemies.Add(new Enemy("Spider", 300, 10, 1f, SpiderSprite));



        // Set up dungeons 
        Dungeons = new List<Dungeon>();

        // List order here fixes the indexes used by the save keys, OpenNewDungeon (offset by one)
        // and DungeonAdClick.
        Dungeons.Add(new Dungeon(3, 2, "Plains", Enemies, PlainsButton, 180, 1f));
        Dungeons.Add(new Dungeon(4, 4, "Forest", Enemies, ForestButton, 360, 1.25f));
        Dungeons.Add(new Dungeon(5, 6, "Cave", Enemies, CaveButton, 900, 1.5f));
        Dungeons.Add(new Dungeon(6, 10, "Old Castle", Enemies, OldCastleButton, 1800, 1.75f));
        Dungeons.Add(new Dungeon(7, 16, "Catacombs", Enemies, CatacombsButton,2700, 2f));

        // Grinding is kept outside Dungeons and has a cooldown of 0.
        Grinding = new Dungeon(8, 1, "Grinding", Enemies, GrindingButton, 0, 1f);

        GameStarted = false;


        // START
        if ( !GameStarted)
        {
            // The inventory canvas is turned on briefly because FindObjectsOfType returns only
            // active objects. Without this, the slots inside it would not be found.
            InventoryCanvas.SetActive(true);
            InventoryManager.Slots = FindObjectsOfType<ItemSlot>();
            InventoryCanvas.SetActive(false);
            GameStarted = true;
        }

        // Loading order matters. Dungeons must exist before LoadDungeon, and Slots must be filled
        // before LoadEquipedItems places items.
        LoadDungeon();
        LoadEquipedItems();
        // Load items from save
        LoadInventory();

        ActualizeDungeonButtons();



        // The game opens in Grinding, which has no enemy attacks.
        CurrentDungeon = Grinding;
        CurrentDungeon.Grinding = true;
        CurrentDungeon.SetUpForNewRun(Enemies);
        DungeonRunning = false;


        LoadPlayer();



        // Activating Play Games before Authenticate makes Social calls go through Google Play
        // Games.
        GooglePlayGames.PlayGamesPlatform.Activate();

        ConnectToGoogleServices();

        RequestInterstitial();


    }
    
    
    
    // Update is called once per frame
    void Update () {



        // Player death fails the run. The dungeon goes on cooldown from now, its kill count is
        // reset, and health is restored.
        if ( Player.Health <= 0)
        {
            CurrentDungeon.LastEnter = (ulong)DateTime.Now.Ticks;
            CurrentDungeon.Button.interactable = false;
            StatisticsManager.DungeonsFailed++;
            CurrentDungeon.IsRunning = false;
            CurrentDungeon.EnemiesKilled = 0;
            Player.Health = Player.MaxHealth;
            EnemyGroup.SetActive(false);

            //Achievment
            {
              Social.ReportProgress(ClickerAdventuresResources.achievement_fail_the_dungeon, 100.0f, (bool success) =>
              {
              });
            }
        }

        // Starts the enemy attack loop whenever none is running outside Grinding. This also covers
        // a newly opened dungeon.
        if ( !MonsterAttackActive && !CurrentDungeon.Grinding)
        {
            StartCoroutine(EnemyAttack());
        }

        if ( CurrentDungeon.CurrentEnemy.HitPoints <= 0 && CurrentDungeon.IsRunning)
        {

            aus.PlayOneShot(EnemyDeadSound);

            //Achievment
            {
              Social.ReportProgress(ClickerAdventuresResources.achievement_kill_your_first_enemy, 100.0f, (bool success) =>
              {
              });
            }


            // Only the return values 1 and 2 are acted on here. 1 restores health, plays the
            // completion sound and rolls a reward. 2 sets up a fresh run from the enemy list.
            int enemyReturnIndicator = CurrentDungeon.EnemyKilled();

            if ( enemyReturnIndicator == 1)
            {
                Player.Health = Player.MaxHealth;
                aus.PlayOneShot(DungeonComplted);
                GenerateRevard();

              //Achievment
              {
                Social.ReportProgress(ClickerAdventuresResources.achievement_complete_your_first_dungeon, 100.0f, (bool success) =>
                {
                });
              }



            }
            else if ( enemyReturnIndicator == 2)
            {

                CurrentDungeon.SetUpForNewRun(Enemies);

            }


            // Checked only on the frame an enemy dies, so experience gained elsewhere levels up at
            // the next kill.
            if ( Player.ExpToNextLvl <= Player.Experience)
            {
                Player.LevelUp();
            }

        }
        else if (! CurrentDungeon.IsRunning)
        {
            EnemyGroup.SetActive(false);
        }

        EnemyButton.GetComponent<Image>().sprite = CurrentDungeon.CurrentEnemy.sprite;

        UpdateStats();
        // PlayerPrefs are written and saved on every frame.
        SavePlayer();
        SaveDungeon();

        ActualizeDungeonButtons();
    }

    #endregion





    public void DeletePrefabs()
    {
        // The static flag is set before scene 0 loads, so it is already in place when that scene
        // starts.
        MenuManager.DeletePlayer = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    /// <summary>
    /// CountStats runs first, so every label and slider below shows the recomputed values. Each
    /// slider's value is set before its maxValue.
    /// </summary>
    public void UpdateStats()
    {

        Player.CountStats();


        PlayerNameText.text = Player.Name;
        PlayerLevelText.text = "Level: " + NumberFormatter(Player.Level);
        PlayerGoldText.text = "Gold: " + NumberFormatter(Player.Gold);
        PlayerArmourText.text = "Armour: " + NumberFormatter(Player.Armour);
        PlayerDamagePerClikcText.text = "Damage/click: " + NumberFormatter(Player.DamagePerClick);
        PlayerCriticalChanceText.text = "CritChance: " + NumberFormatter(Player.CriticalChance);
        PlayerCriticalMultiplier.text = "CritMultiplier: " + NumberFormatter(Player.CriticalMultiplier) + "%";


        PlayerExprienceSlider.value = Player.Experience;
        PlayerExperienceSliderText.text = NumberFormatter(Player.Experience)     + "/" + NumberFormatter(Player.ExpToNextLvl);
        PlayerExprienceSlider.maxValue = Player.ExpToNextLvl;


        
        PlayerHealthSlider.value = Player.Health;
        PlayerHealthSliderText.text = NumberFormatter(Player.Health) + "/" + NumberFormatter(Player.MaxHealth); 
        PlayerHealthSlider.maxValue = Player.MaxHealth;

        EnemyHP.maxValue = CurrentDungeon.CurrentEnemy.MaxHitPoints;

        EnemyHP.value = CurrentDungeon.CurrentEnemy.HitPoints;
        EnemyHpText.text = NumberFormatter(CurrentDungeon.CurrentEnemy.HitPoints) + "/" + NumberFormatter(CurrentDungeon.CurrentEnemy.MaxHitPoints);
        EnemyName.text = CurrentDungeon.CurrentEnemy.Name;

        ZoneText.text = CurrentDungeon.Name;

    }


     /// <summary>
     /// Shows achievements only for a signed-in user. Otherwise the click does nothing.
     /// </summary>
     public void AchievementsButtonClick()
    {
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();
    }


    /// <summary>
    /// DungeonIndex maps straight to Dungeons (0 is Plains), unlike OpenNewDungeon, where 0 is
    /// Grinding. An ad is offered only while that dungeon's button is disabled. An index outside 0
    /// to 4 leaves Value true, so no ad is shown.
    /// </summary>
    public void DungeonAdClick(int DungeonIndex)
    {
        AdsDungeonIndex = DungeonIndex;
        bool Value = true;

            switch (AdsDungeonIndex)
            {
                // Plains
                case 0:
                    Value = PlainsButton.IsInteractable();
                    break;

                // Forest
                case 1:
                    Value = ForestButton.IsInteractable();
                    break;

                // Cave
                case 2:
                    Value = CaveButton.IsInteractable();
                    break;

                //Old castle
                case 3:
                    Value = OldCastleButton.IsInteractable();
                    break;

                // Catacombs
                case 4:
                    Value = CatacombsButton.IsInteractable();
                    break;
        }
        // if button is disabled, show add
        if ( Value == false)
        {
            ShowInterstitial();
        }
    }


   /// <summary>
   /// Shortens large numbers. Values up to 9999 use digit grouping, so 9999 gives "9,999". From
   /// 10000 up to 99999, one decimal of thousands is shown, so 12345 gives "12.3K". From 100000 up
   /// to 9,999,999, whole thousands are formatted recursively, so 123456 gives "123K" and 5,000,000
   /// gives "5,000K". From 10,000,000 up, whole millions are shown, so 12,345,678 gives "12M".
   /// </summary>
   public static string NumberFormatter(int num)
 {
     if(num >= 10000000)
         return NumberFormatter(num/1000000)+"M";
     if(num >= 100000)
         return NumberFormatter(num/1000)+"K";
     if(num >= 10000)
         return (num/1000D).ToString("0.#")+"K";

     return num.ToString("#,0");
 }

     private void RequestRewardBasedVideo()
    {
        string adUnitId1 = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        var rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

        var request1 = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(request1, adUnitId1);


        showAdd(rewardBasedVideo);
    }

    /// <summary>
    /// Shows the video only if it has loaded. The reward handler is subscribed on each successful
    /// call.
    /// </summary>
    private void showAdd(GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo)
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            rewardBasedVideo.Show();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        Debug.Log("The ad was successfully shown.");
        // A rewarded view re-enables the button for the dungeon stored in AdsDungeonIndex.
        Dungeons[AdsDungeonIndex].Button.interactable = true;
        Dungeons[AdsDungeonIndex].Button.GetComponentInChildren<Text>().fontSize = 27;
    }


     /// <summary>
     /// Builds and loads a new interstitial. ShowInterstitial calls this after each show, so a
     /// fresh ad is loading for the next click.
     /// </summary>
     private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Create an interstitial.
        interstitial = new GoogleMobileAds.Api.InterstitialAd( adUnitId);

        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);

    }

    private void ShowInterstitial()
    {


        // If no ad has loaded, nothing happens and the button stays disabled.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitial.Destroy();

            RequestInterstitial();

            // Re-enabling the button ends the cooldown early. ActualizeDungeonButtons checks time
            // only on disabled buttons, so the remaining time is no longer shown or enforced.
            Dungeons[AdsDungeonIndex].Button.interactable = true;
            Dungeons[AdsDungeonIndex].Button.GetComponentInChildren<Text>().fontSize = 35;
        }
    }


}
