/*
 * A per-level stats row for this aircraft. All rows live in one static map keyed by level, and Get
 * and GetDictionary read that same map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GrummanF4FWildcatSheet
{
	public int level;
	/// <summary>
	/// Unlike the scalar stats, HP and hitDamage hold more than one value for the level.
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
	static Dictionary<int, GrummanF4FWildcatSheet> dictionary = new Dictionary <int, GrummanF4FWildcatSheet>();
	
	public GrummanF4FWildcatSheet() {}
	
	/// <summary>
	/// A level absent from the map throws KeyNotFoundException rather than returning null.
	/// </summary>
	public static GrummanF4FWildcatSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, GrummanF4FWildcatSheet> GetDictionary()
	{
		return dictionary;
	}
}
