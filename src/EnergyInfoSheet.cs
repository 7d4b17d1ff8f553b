/*
 * The energy a level costs at each difficulty, kept in a static map by level that every instance
 * shares.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnergyInfoSheet
{
	public int level;
	/// <summary>
	/// The callers pick the field that matches the DifficultKind played; no array is indexed by the
	/// kind's int value.
	/// </summary>
	public int numberUse_Easy;
	public int numberUse_Medium;
	public int numberUse_Hard;
	
	/// <summary>
	/// Keyed by level, which starts at 1.
	/// </summary>
	static Dictionary<int, EnergyInfoSheet> dictionary = new Dictionary <int, EnergyInfoSheet>();
	
	public EnergyInfoSheet() {}
	
	/// <summary>
	/// A level with no row throws KeyNotFoundException.
	/// </summary>
	public static EnergyInfoSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, EnergyInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
