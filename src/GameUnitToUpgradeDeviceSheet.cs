using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameUnitToUpgradeDeviceSheet
{
	public int level;
	public int moneyToUpgrade;
	public int moduleToPromote;
	
	/// <summary>
	/// Keyed by level; the row count sets the device max level.
	/// </summary>
	static Dictionary<int, GameUnitToUpgradeDeviceSheet> dictionary = new Dictionary <int, GameUnitToUpgradeDeviceSheet>();
	
	public GameUnitToUpgradeDeviceSheet() {}
	
	public static GameUnitToUpgradeDeviceSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, GameUnitToUpgradeDeviceSheet> GetDictionary()
	{
		return dictionary;
	}
}
