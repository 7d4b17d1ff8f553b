/*
 * Row type of the wingman damage sheet, one row per upgrade level in a static dictionary.
 * WingmanUpgradeInfoWrapper checks ContainsKey before calling Get, which throws for a missing
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WingmanUpgradeInfoSheet
{
	public int level;
	/// <summary>
	/// Indexed by (int)WingmanKind; for example, XF5FSkyrocket reads damagePerHit[4].
	/// </summary>
	public float[] damagePerHit;
	
	/// <summary>
	/// Keyed by level; damagePerHit holds one value per WingmanKind.
	/// </summary>
	static Dictionary<int, WingmanUpgradeInfoSheet> dictionary = new Dictionary <int, WingmanUpgradeInfoSheet>();
	
	public WingmanUpgradeInfoSheet() {}
	
	public static WingmanUpgradeInfoSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, WingmanUpgradeInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
