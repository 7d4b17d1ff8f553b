/*
 * Stores one XP55Ascender stat row per level in a static dictionary. Rows enter only through the
 * shared dictionary that GetDictionary hands out, and Get reads them back by level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class XP55AscenderSheet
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
	static Dictionary<int, XP55AscenderSheet> dictionary = new Dictionary <int, XP55AscenderSheet>();
	
	public XP55AscenderSheet() {}
	
	public static XP55AscenderSheet Get(int level)
	{
		// An absent level throws KeyNotFoundException rather than returning null.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, XP55AscenderSheet> GetDictionary()
	{
		return dictionary;
	}
}
