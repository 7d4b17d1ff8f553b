/*
 * Per-level stat rows for the CurtissP36Hawk. GetDictionary returns the shared static dictionary
 * itself, and Get throws KeyNotFoundException for a level with no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CurtissP36HawkSheet
{
	public int level;
	/// <summary>
	/// The wrapper reads only HP[0].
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
	static Dictionary<int, CurtissP36HawkSheet> dictionary = new Dictionary <int, CurtissP36HawkSheet>();
	
	public CurtissP36HawkSheet() {}
	
	public static CurtissP36HawkSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, CurtissP36HawkSheet> GetDictionary()
	{
		return dictionary;
	}
}
