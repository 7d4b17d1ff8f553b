/*
 * Stats for one aircraft level. The static map from level to row is shared by the class and is
 * reached by both Get and GetDictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class F86F25SabreSheet
{
	public int level;
	/// <summary>
	/// Only HP and hitDamage are arrays, so each level carries several of those values.
	/// </summary>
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
	static Dictionary<int, F86F25SabreSheet> dictionary = new Dictionary <int, F86F25SabreSheet>();
	
	public F86F25SabreSheet() {}
	
	/// <summary>
	/// A missing level throws KeyNotFoundException and never yields null.
	/// </summary>
	public static F86F25SabreSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, F86F25SabreSheet> GetDictionary()
	{
		return dictionary;
	}
}
