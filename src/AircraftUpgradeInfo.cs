/*
 * Holds one aircraft upgrade step's stats: hit points, skill damage, skill cooldown, crash damage
 * and a per-hit damage array.
 */
using UnityEngine;
using DataSheet.GameData;



public class AircraftUpgradeInfo
{
    public int hp;
    public int skillDamage;
    public int skillCooldown;
    public int crashingDamage;
    public int[] hitDamage;
    public AircraftUpgradeInfo()
    {
        this.hp = 0;
        this.skillDamage = 0;
        this.skillCooldown = 0;
        this.crashingDamage = 0;
        this.hitDamage = null;
    }

    public AircraftUpgradeInfo(int hp, int skillDmg, int skillCooldown, int crashingDmg, int[] hitDmg)
    {
        this.hp = hp;
        this.skillDamage = skillDmg;
        this.skillCooldown = skillCooldown;
        this.crashingDamage = crashingDmg;
        // hitDmg is copied into a new array, so later edits to the caller's array don't reach this
        // object; a null hitDmg throws on Length.
        hitDamage = new int[hitDmg.Length];
        System.Array.Copy(hitDmg, hitDamage, hitDmg.Length);
    }
}
