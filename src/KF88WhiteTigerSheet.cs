/*
 * One level of this aircraft's stats. Every row is kept in a static map keyed by level, and Get
 * and GetDictionary share that map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class KF88WhiteTigerSheet
{
	public int level;
	/// <summary>
	/// HP and hitDamage hold multiple values per level; the skill, crash and fake stats hold one
	/// each.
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
	static Dictionary<int, KF88WhiteTigerSheet> dictionary = new Dictionary <int, KF88WhiteTigerSheet>();
	
	public KF88WhiteTigerSheet() {}
	
	/// <summary>
	/// A missing level throws KeyNotFoundException rather than returning null.
	/// </summary>
	public static KF88WhiteTigerSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, KF88WhiteTigerSheet> GetDictionary()
	{
		return dictionary;
	}
}
