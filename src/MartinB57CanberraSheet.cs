/*
 * One row of per-level values, kept with every loaded row in a static dictionary keyed by level,
 * which Deserialize fills and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MartinB57CanberraSheet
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
	
	static Dictionary<int, MartinB57CanberraSheet> dictionary = new Dictionary <int, MartinB57CanberraSheet>();
	
	public MartinB57CanberraSheet() {}
	
	public static MartinB57CanberraSheet Get(int level)
	{
		// Throws KeyNotFoundException when no row with this level was added.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, MartinB57CanberraSheet> GetDictionary()
	{
		return dictionary;
	}
}
