/*
 * Per-level stat rows for the B25Mitchell, in a static dictionary read by
 * AircraftUpgradeInfoWrapper. Get throws KeyNotFoundException for a missing level; the wrapper
 * avoids that by using TryGetValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class B25MitchellSheet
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
	static Dictionary<int, B25MitchellSheet> dictionary = new Dictionary <int, B25MitchellSheet>();
	
	public B25MitchellSheet() {}
	
	public static B25MitchellSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, B25MitchellSheet> GetDictionary()
	{
		return dictionary;
	}
}
