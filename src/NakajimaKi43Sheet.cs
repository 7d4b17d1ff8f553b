/*
 * Holds one level's values, stored alongside all loaded rows in a static dictionary keyed by level
 * that Deserialize fills and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class NakajimaKi43Sheet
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
	
	static Dictionary<int, NakajimaKi43Sheet> dictionary = new Dictionary <int, NakajimaKi43Sheet>();
	
	public NakajimaKi43Sheet() {}
	
	public static NakajimaKi43Sheet Get(int level)
	{
		// Throws KeyNotFoundException when no row with this level was added.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, NakajimaKi43Sheet> GetDictionary()
	{
		return dictionary;
	}
}
