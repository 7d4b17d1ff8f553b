/*
 * One row of per-level values, held in a static dictionary keyed by level, which Deserialize fills
 * and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class P61BlackWidowSheet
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
	
	static Dictionary<int, P61BlackWidowSheet> dictionary = new Dictionary <int, P61BlackWidowSheet>();
	
	public P61BlackWidowSheet() {}
	
	public static P61BlackWidowSheet Get(int level)
	{
		// Throws KeyNotFoundException when no row with this level was added.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, P61BlackWidowSheet> GetDictionary()
	{
		return dictionary;
	}
}
