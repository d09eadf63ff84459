/*
 * Runs one dungeon as a line-up of Size enemies drawn at random from a pool and fought in order
 * through CurrentEnemy. Each kill reported to EnemyKilled pays gold and experience into Player and
 * StatisticsManager. It then either moves to the next slot or ends the run and raises Level, which
 * scales Difficulty. SetUpForNewRun resets the count and rerolls the enemies at the current
 * difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Dungeon
{
    public int Level;
    public int Size;
    public int EnemiesKilled;
    public string Name;
    public int Difficulty;
    public int BaseDifficulty;
    public float RewardMultiplier;
    public Enemy CurrentEnemy;
    public Enemy[] DungeonEnemies;
    public bool Grinding;
    public Button Button;
    public ulong LastEnter;
    public int EnteryCooldown;
    public bool IsRunning = true;

    public Dungeon(int size,int difficulty,string name, List<Enemy> AvaiableEnemies, Button button,int enteryCooldown,float rewardMultiplier)
    {
        Size = size;
        Name = name;
        EnemiesKilled = 0;
        Button = button;
        EnteryCooldown = enteryCooldown;
        RewardMultiplier = rewardMultiplier;
        Level = 1;
        BaseDifficulty = difficulty;
        // Difficulty grows linearly with Level: base 2 at level 3 gives 6.
        Difficulty = BaseDifficulty * Level;
        DungeonEnemies = new Enemy[Size];
        for (int i = 0; i < Size; i++)
        {
            // The upper bound of Range with integer arguments is excluded, so index always falls
            // inside the list; the same Enemy can be picked for several slots.
            int index = UnityEngine.Random.Range(0, AvaiableEnemies.Count);
            DungeonEnemies[i] = AvaiableEnemies[index];
        }

        CurrentEnemy = DungeonEnemies[0];
    }

    /// <summary>
    /// Returns 0 while enemies remain, 1 when a normal run is cleared and stops, and 2 when a
    /// grinding run is cleared and keeps going.
    /// </summary>
    public int EnemyKilled()
    {
        EnemiesKilled += 1;
        StatisticsManager.EnemiesKilled += 1;
        // The reward is paid before the level check, so the final kill still earns at the old
        // Difficulty.
        RevardForEnemy();

        // EnemiesKilled counts the kills so far, so slot EnemiesKilled is next; the dungeon ends
        // on the Size-th kill.
        if (EnemiesKilled < Size)
        {
            CurrentEnemy = DungeonEnemies[EnemiesKilled];
            CurrentEnemy.Restart();
            return 0;
        }
        else
        {
            if(!Grinding)
            {
                StatisticsManager.DungeonsCleared += 1;
                Debug.Log(Name+ " cleaned!" + "Difficulty was:" + Difficulty);
                Level += 1;
                Difficulty = BaseDifficulty * Level;
                IsRunning = false;
                EnemiesKilled = 0;
                return 1;
            }
            else
            {
                Level += 1;
                Difficulty = BaseDifficulty * Level;
                Debug.Log(Name + " cleaned!" + "Difficulty was:" + Difficulty);
                EnemiesKilled = 0;
                return 2;
            }
        }
    }

    /// <summary>
    /// At Difficulty 3 each kill pays 30 gold and 45 experience.
    /// </summary>
    void RevardForEnemy()
    {
        StatisticsManager.GoldEarned += 10 * Difficulty;
        Player.Gold += 10 * Difficulty;
        Player.Experience += 15 * Difficulty;
    }

    public void SetUpForNewRun(List<Enemy> AvaiableEnemies)
    {
        EnemiesKilled = 0;
        Difficulty = BaseDifficulty*Level;
        DungeonEnemies = new Enemy[Size];
        for (int i = 0; i < Size; i++)
        {
            int index = UnityEngine.Random.Range(0, AvaiableEnemies.Count);
            DungeonEnemies[i] = AvaiableEnemies[index];
            // Stats are rescaled in each slot, so the enemies face the Difficulty just recomputed
            // from Level.
            DungeonEnemies[i].SetCurrentStats(Difficulty);
        }
        CurrentEnemy = DungeonEnemies[0];
    }
}
