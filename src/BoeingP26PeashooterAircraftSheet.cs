/*
 * Per-level stat rows for the BoeingP26Peashooter. Unlike the other aircraft sheets, its class
 * name ends in AircraftSheet, and AircraftUpgradeInfoWrapper uses it under that name. Get throws
 * KeyNotFoundException for a level with no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BoeingP26PeashooterAircraftSheet
{
	public int level;
	public int[] HP;
	public int skillDamage;
	public int skillCooldown;
	public int crashingDamage;
	public int[] hitDamage;
	public int fakePower;
	public int fakeDPS;
	public int fakeDmg;
	public int fakehealth;
	
	/// <summary>
	/// Keyed by level, one row per level from 0.
	/// </summary>
	static Dictionary<int, BoeingP26PeashooterAircraftSheet> dictionary = new Dictionary <int, BoeingP26PeashooterAircraftSheet>();
	
	public BoeingP26PeashooterAircraftSheet() {}
	
	public static BoeingP26PeashooterAircraftSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, BoeingP26PeashooterAircraftSheet> GetDictionary()
	{
		return dictionary;
	}
}
