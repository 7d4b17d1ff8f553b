/*
 * Stats for one level of this aircraft, one row per level, shared by every caller through a static
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Su34FullbackSheet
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
	static Dictionary<int, Su34FullbackSheet> dictionary = new Dictionary <int, Su34FullbackSheet>();
	
	public Su34FullbackSheet() {}
	
	public static Su34FullbackSheet Get(int level)
	{
		// Throws KeyNotFoundException for a level with no row, so callers must stay within the
		// rows present.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, Su34FullbackSheet> GetDictionary()
	{
		return dictionary;
	}
}
