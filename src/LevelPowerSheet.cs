/*
 * Holds only a level number. Its rows sit in a static level-keyed map that is shared by Get and
 * GetDictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LevelPowerSheet
{
	public int level;
	
	/// <summary>
	/// Keyed by level.
	/// </summary>
	static Dictionary<int, LevelPowerSheet> dictionary = new Dictionary <int, LevelPowerSheet>();
	
	public LevelPowerSheet() {}
	
	/// <summary>
	/// A level without a row throws KeyNotFoundException.
	/// </summary>
	public static LevelPowerSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, LevelPowerSheet> GetDictionary()
	{
		return dictionary;
	}
}
