using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameUnitToUpgradeWingmanSheet
{
	public int level;
	public int moneyToUpgrade;
	public int moduleToPromote;
	
	/// <summary>
	/// Keyed by level; the row count sets the wingman max level.
	/// </summary>
	static Dictionary<int, GameUnitToUpgradeWingmanSheet> dictionary = new Dictionary <int, GameUnitToUpgradeWingmanSheet>();
	
	public GameUnitToUpgradeWingmanSheet() {}
	
	public static GameUnitToUpgradeWingmanSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, GameUnitToUpgradeWingmanSheet> GetDictionary()
	{
		return dictionary;
	}
}
