/*
 * Per-level stat rows for the AradoAr195, kept in a static dictionary that
 * AircraftUpgradeInfoWrapper reads through GetDictionary. Get throws KeyNotFoundException for a
 * level with no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class AradoAr195Sheet
{
	public int level;
	/// <summary>
	/// Only HP[0] is used for stats.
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
	static Dictionary<int, AradoAr195Sheet> dictionary = new Dictionary <int, AradoAr195Sheet>();
	
	public AradoAr195Sheet() {}
	
	public static AradoAr195Sheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, AradoAr195Sheet> GetDictionary()
	{
		return dictionary;
	}
}
