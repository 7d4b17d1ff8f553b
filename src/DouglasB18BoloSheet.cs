/*
 * One aircraft's stats at a single level, plus a static level-to-row map that the whole class
 * shares. Get and GetDictionary reach the same map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DouglasB18BoloSheet
{
	public int level;
	public int[] HP;
	public int skillDamage;
	public int skillCooldown;
	public int crashingDamage;
	/// <summary>
	/// HP and hitDamage hold several values for one level, unlike the single skill and crash
	/// numbers.
	/// </summary>
	public int[] hitDamage;
	public int fakePower;
	public int fakeDPS;
	public int fakeDmg;
	public int fakehealth;
	
	/// <summary>
	/// Keyed by level, one row per level from 0.
	/// </summary>
	static Dictionary<int, DouglasB18BoloSheet> dictionary = new Dictionary <int, DouglasB18BoloSheet>();
	
	public DouglasB18BoloSheet() {}
	
	/// <summary>
	/// A level with no row throws KeyNotFoundException; Get never returns null.
	/// </summary>
	public static DouglasB18BoloSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, DouglasB18BoloSheet> GetDictionary()
	{
		return dictionary;
	}
}
