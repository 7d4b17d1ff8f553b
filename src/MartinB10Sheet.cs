/*
 * Holds one level's stats as a serializable row. Rows sit in one static dictionary shared by Get
 * and GetDictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MartinB10Sheet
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
	static Dictionary<int, MartinB10Sheet> dictionary = new Dictionary <int, MartinB10Sheet>();
	
	public MartinB10Sheet() {}
	
	public static MartinB10Sheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, MartinB10Sheet> GetDictionary()
	{
		// Returns the live dictionary, not a copy, so a caller's change shows in Get.
		return dictionary;
	}
}
