/*
 * Stores one wingman upgrade row per level in a static dictionary shared by every caller. The
 * class never adds rows itself, so they arrive through the dictionary that GetDictionary returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WingmanUpgradeinfofakeSheet
{
	public int level;
	public int[] power;
	public int[] dps;
	public int[] dmg;
	
	/// <summary>
	/// Keyed by level; each array holds one value per WingmanKind.
	/// </summary>
	static Dictionary<int, WingmanUpgradeinfofakeSheet> dictionary = new Dictionary <int, WingmanUpgradeinfofakeSheet>();
	
	public WingmanUpgradeinfofakeSheet() {}
	
	public static WingmanUpgradeinfofakeSheet Get(int level)
	{
		// A level with no row throws KeyNotFoundException rather than returning null.
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, WingmanUpgradeinfofakeSheet> GetDictionary()
	{
		// Returns the live shared dictionary, so rows added through it are what later Get calls
		// find.
		return dictionary;
	}
}
