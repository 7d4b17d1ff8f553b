/*
 * Holds one level's values, kept with all loaded rows in a static dictionary keyed by level that
 * Deserialize fills and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class P82TwinMustangSheet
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
	
	static Dictionary<int, P82TwinMustangSheet> dictionary = new Dictionary <int, P82TwinMustangSheet>();
	
	public P82TwinMustangSheet() {}
	
	public static P82TwinMustangSheet Get(int level)
	{
		// Throws KeyNotFoundException when no row with this level was added.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, P82TwinMustangSheet> GetDictionary()
	{
		return dictionary;
	}
}
