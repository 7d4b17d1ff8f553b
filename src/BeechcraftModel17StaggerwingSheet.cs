/*
 * Per-level stat rows for the BeechcraftModel17Staggerwing, kept in a static dictionary.
 * AircraftUpgradeInfoWrapper reads it by level, and Get throws KeyNotFoundException when that
 * level has no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BeechcraftModel17StaggerwingSheet
{
	public int level;
	/// <summary>
	/// Only HP[0] reaches AircraftUpgradeInfo.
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
	static Dictionary<int, BeechcraftModel17StaggerwingSheet> dictionary = new Dictionary <int, BeechcraftModel17StaggerwingSheet>();
	
	public BeechcraftModel17StaggerwingSheet() {}
	
	public static BeechcraftModel17StaggerwingSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, BeechcraftModel17StaggerwingSheet> GetDictionary()
	{
		return dictionary;
	}
}
