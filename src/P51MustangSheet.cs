/*
 * Holds one level's values, kept with every loaded row in a static dictionary keyed by level that
 * Deserialize fills before Get is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class P51MustangSheet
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
	
	static Dictionary<int, P51MustangSheet> dictionary = new Dictionary <int, P51MustangSheet>();
	
	public P51MustangSheet() {}
	
	public static P51MustangSheet Get(int level)
	{
		// Throws KeyNotFoundException for a level with no loaded row.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, P51MustangSheet> GetDictionary()
	{
		return dictionary;
	}
}
