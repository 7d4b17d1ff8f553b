/*
 * Per-level stat rows for the BristolBeaufighter, held in a static dictionary.
 * AircraftUpgradeInfoWrapper reads a level with TryGetValue, while Get throws KeyNotFoundException
 * when that level is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BristolBeaufighterSheet
{
	public int level;
	/// <summary>
	/// Only the first entry is used for stats.
	/// </summary>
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
	static Dictionary<int, BristolBeaufighterSheet> dictionary = new Dictionary <int, BristolBeaufighterSheet>();
	
	public BristolBeaufighterSheet() {}
	
	public static BristolBeaufighterSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, BristolBeaufighterSheet> GetDictionary()
	{
		return dictionary;
	}
}
