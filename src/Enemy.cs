/*
 * Holds one enemy's combat stats. The constructor values are kept as a base, so SetCurrentStats
 * can rescale them for a dungeon difficulty and Restart can refill health.
 */
using UnityEngine;
using UnityEngine.UI;


public class Enemy
{
    public int HitPoints;
    public int MaxHitPoints;
    private int baseHitPoints;
    public string Name;
    public int Damage;
    private int baseDamage;
    public float DelayBetweenAttacks;
    public Sprite sprite;


    public Enemy(string N,int HP,int DMG, float AS,Sprite Sprite)
    {
        HitPoints = HP;
        MaxHitPoints = HP;
        Name = N;
        Damage = DMG;
        DelayBetweenAttacks = AS;
        sprite = Sprite;
        baseDamage = DMG;
        baseHitPoints = HP;
    }

    public void Restart()
    {
        HitPoints = MaxHitPoints;
        GameManager.EnemyHP.maxValue = MaxHitPoints;
    }

    public void SetCurrentStats(int difficulty)
    {
        // Clamping keeps a zero or negative difficulty from zeroing or flipping the stats.
        if (difficulty < 1)
            difficulty = 1;

        MaxHitPoints = baseHitPoints * difficulty;
        // Integer division: base damage 10 at difficulty 3 gives 15.
        Damage = baseDamage * difficulty / 2;
        Debug.Log(difficulty + "!!!!");
        HitPoints = MaxHitPoints;
    }
}
