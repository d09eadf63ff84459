/*
 * Holds one item's rolled values as a serializable plain object, which SaveLoad writes with
 * BinaryFormatter. Upgrade raises the non-zero stats and advances the upgrade cost, and WriteStats
 * logs only the non-zero stats.
 */
using System;
using UnityEngine;
[System.Serializable]
public class ItemStats 
{
    public string Name="?";
    public int DamagePerClick;
    public int Armour;
    public int MaxHealth;
    public int CriticalChance;
    public int CriticalMultiplier;
    public int DropChance;
    public int Cost;
    public int UpgradeCost;
    public int PreviousUpgradeCost;
    public int LevelRequired;
    public string Description;
    public ItemSlotType ItemSlot;
    public bool Equiped;

    public void WriteStats()
    {
        if (DamagePerClick != 0)
        {
            Debug.Log("Damage:"+DamagePerClick.ToString());
        }
        if (Armour != 0)
        {
            Debug.Log("Armour:" + Armour.ToString());
        }
        if (MaxHealth != 0)
        {
            Debug.Log("Health:" + MaxHealth.ToString());
        }
        if (CriticalChance != 0)
        {
            Debug.Log("CriticalChance:" + CriticalChance.ToString());
        }
        if (CriticalMultiplier != 0)
        {
            Debug.Log("CriticalMultiplier:" + CriticalMultiplier.ToString());
        }
        if (DropChance != 0)
        {
            Debug.Log("DropChance:" + DropChance.ToString());
        }
    }
   
    /// <summary>
    /// Upgrade cost grows like a Fibonacci sequence. Starting at 50 with no previous cost, the
    /// successive costs charged are 50, 50, 100, 150, 250.
    /// </summary>
    public void Upgrade() 
    {
        int UpgradeCostT = UpgradeCost + PreviousUpgradeCost;
        PreviousUpgradeCost = UpgradeCost;
        UpgradeCost = UpgradeCostT;

        // The stat step is a tenth of Cost, with a minimum of 1. For example, a Cost of 50 adds 5
        // to damage or armour and 15 to health.
        int UpgFactor = Cost / 10;
        if (UpgFactor <= 0)
        {
            UpgFactor = 1;
        }


        // Only stats that are already non-zero grow, so an item keeps the stat set its slot gave
        // it. Critical chance rises by 1 regardless of Cost.
        if (DamagePerClick != 0)
        {
            DamagePerClick += UpgFactor;
        }

        if (Armour != 0)
        {
            Armour += UpgFactor;
        }

        if (MaxHealth != 0)
        {
            MaxHealth += UpgFactor*3;
        }

        if (CriticalChance != 0)
        {
            CriticalChance += 1;
        }

        if (CriticalMultiplier != 0)
        {
            CriticalMultiplier += UpgFactor;
        }
     }
}
