/*
 * Holds one level's stats as a serializable row, with HP and hitDamage as arrays. Rows are kept in
 * a static dictionary shared by the class, which Get reads by level and GetDictionary hands out
 * whole.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LockheedP38LightningSheet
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
	static Dictionary<int, LockheedP38LightningSheet> dictionary = new Dictionary <int, LockheedP38LightningSheet>();
	
	public LockheedP38LightningSheet() {}
	
	public static LockheedP38LightningSheet Get(int level)
	{
		// A level with no row throws KeyNotFoundException.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, LockheedP38LightningSheet> GetDictionary()
	{
		return dictionary;
	}
}
