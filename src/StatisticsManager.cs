/*
 * Keeps lifetime gameplay counters in static fields. Awake loads them from PlayerPrefs, and every
 * frame Update writes them into labels and back into PlayerPrefs. Because Awake overwrites the
 * statics with the stored values, the PlayerPrefs copy is what carries the counters from one load
 * of this component to the next. BackButton swaps the statistics canvas for the game canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsManager : MonoBehaviour {

    public static int EnemiesKilled;
    public static int DamageDealt;
    public static int DamageTaken;
    public static int DungeonsCleared;
    public static int DungeonsFailed;
    public static int ItemsDropped;
    public static int GoldEarned;
    public static int NumberOfClicks;
    public static int CriticalHitsDealt;

    public Text EnemiesKilledText;
    public Text DamageDealtText;
    public Text DamageTakenText;
    public Text DungeonsClearedText;
    public Text DungeonsFailedText;
    public Text ItemsDroppedText;
    public Text GoldEarnedText;
    public Text NumberOfClicksText;
    public Text CriticalHitsDealtText;
    public GameObject StatisticsCanvas;

    /// <summary>
    /// Uses the first GameManager found in the scene, showing its game canvas before hiding this
    /// one.
    /// </summary>
    public void BackButton()
    {
        FindObjectOfType<GameManager>().GameCanvas.SetActive(true);
        StatisticsCanvas.SetActive(false);


    }
    /// <summary>
    /// Writes each counter under its own key and flushes with PlayerPrefs.Save. The keys must match
    /// those read in Awake.
    /// </summary>
    public static void SaveStatistics()
    {
        PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled);
        PlayerPrefs.SetInt("DamageDealt", DamageDealt);
        PlayerPrefs.SetInt("DamageTaken", DamageTaken);
        PlayerPrefs.SetInt("DungeonsFailed", DungeonsFailed);
        PlayerPrefs.SetInt("DungeonsCleared", DungeonsCleared);
        PlayerPrefs.SetInt("ItemsDropped", ItemsDropped);
        PlayerPrefs.SetInt("GoldEarned", GoldEarned);
        PlayerPrefs.SetInt("NumberOfClicks", NumberOfClicks);
        PlayerPrefs.SetInt("CriticalHitsDealt", CriticalHitsDealt);
        PlayerPrefs.Save();
    }
    void Awake()
    {
        // Missing keys default to 0, so a fresh install or a wiped profile starts every counter at
        // zero.
        EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled", 0);
        DamageDealt = PlayerPrefs.GetInt("DamageDealt", 0);
        DamageTaken = PlayerPrefs.GetInt("DamageTaken", 0);
        DungeonsFailed = PlayerPrefs.GetInt("DungeonsFailed", 0);
        DungeonsCleared = PlayerPrefs.GetInt("DungeonsCleared", 0);
        ItemsDropped = PlayerPrefs.GetInt("ItemsDropped", 0);
        GoldEarned = PlayerPrefs.GetInt("GoldEarned", 0);
        NumberOfClicks = PlayerPrefs.GetInt("NumberOfClicks", 0);
        CriticalHitsDealt = PlayerPrefs.GetInt("CriticalHitsDealt", 0);


    }

	/// <summary>
	/// Refreshes every label and saves on every frame while this component is enabled, so the
	/// stored values trail the counters by at most one frame.
	/// </summary>
	void Update ()
    {
        EnemiesKilledText.text = "Enemies killed: "+GameManager.NumberFormatter(EnemiesKilled);
        DamageDealtText.text = "Damage dealt: " + GameManager.NumberFormatter(DamageDealt);
        DamageTakenText.text = "Damage taken: " + GameManager.NumberFormatter(DamageTaken);
        DungeonsClearedText.text = "Cleared dungeons: "+ GameManager.NumberFormatter(DungeonsCleared);
        DungeonsFailedText.text = "Failed Dungeons: " + GameManager.NumberFormatter(DungeonsFailed);
        ItemsDroppedText.text = "Items dropped: " + GameManager.NumberFormatter(ItemsDropped);
        GoldEarnedText.text = "Gold earned: " + GameManager.NumberFormatter(GoldEarned);
        NumberOfClicksText.text = "All clicks : " + GameManager.NumberFormatter(NumberOfClicks);
        CriticalHitsDealtText.text = " Critical hits: " + GameManager.NumberFormatter(CriticalHitsDealt);

        SaveStatistics();
    }
}
