/*
 * Stores one deHavillandVampire stat row per level in a static dictionary. The class adds no rows
 * itself; they come through the shared dictionary that GetDictionary returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class deHavillandVampireSheet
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
	static Dictionary<int, deHavillandVampireSheet> dictionary = new Dictionary <int, deHavillandVampireSheet>();
	
	public deHavillandVampireSheet() {}
	
	public static deHavillandVampireSheet Get(int level)
	{
		// A level with no row throws KeyNotFoundException rather than returning null.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, deHavillandVampireSheet> GetDictionary()
	{
		// Returns the live dictionary rather than a copy, so every later Get sees the changes made
		// through it.
		return dictionary;
	}
}
