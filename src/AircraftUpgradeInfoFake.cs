/*
 * Holds four display numbers for an aircraft, power, dps, damage and hp, all set once through the
 * constructor.
 */
using UnityEngine;

public class AircraftUpgradeInfoFake
{
    public int power;
    public int dps;
    public int dmg;
    public int hp;

    public AircraftUpgradeInfoFake(int power, int dps, int dmg, int hp)
    {
        this.power = power;
        this.dps = dps;
        this.dmg = dmg;
        this.hp = hp;
    }
}
