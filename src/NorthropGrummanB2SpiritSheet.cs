/*
 * One row of per-level values, stored with its siblings in a static dictionary keyed by level,
 * which Get reads and GetDictionary exposes for filling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class NorthropGrummanB2SpiritSheet
{
	public int level;
	public int[] HP;
	public int skillDamage;
	public int skillCooldown;
	public int crashingDamage;
	public int[] hitDamage;
	
	static Dictionary<int, NorthropGrummanB2SpiritSheet> dictionary = new Dictionary <int, NorthropGrummanB2SpiritSheet>();
	
	public NorthropGrummanB2SpiritSheet() {}
	
	public static NorthropGrummanB2SpiritSheet Get(int level)
	{
		// A level with no row throws KeyNotFoundException.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, NorthropGrummanB2SpiritSheet> GetDictionary()
	{
		return dictionary;
	}
}
