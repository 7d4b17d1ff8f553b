/*
 * One level's stats for this aircraft. A single static map by level, shared across the class,
 * backs Get and GetDictionary alike.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GrummanF3FSheet
{
	public int level;
	/// <summary>
	/// HP and hitDamage store several values per level; the other stats store one.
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
	static Dictionary<int, GrummanF3FSheet> dictionary = new Dictionary <int, GrummanF3FSheet>();
	
	public GrummanF3FSheet() {}
	
	/// <summary>
	/// Asking for a level with no row throws KeyNotFoundException.
	/// </summary>
	public static GrummanF3FSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, GrummanF3FSheet> GetDictionary()
	{
		return dictionary;
	}
}
