using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameUnitToUpgradeAircraftSheet
{
	public int level;
	public int moneyToUpgrade;
	public int moduleToPromote;
	
	/// <summary>
	/// Keyed by level; the row count sets the aircraft max level.
	/// </summary>
	static Dictionary<int, GameUnitToUpgradeAircraftSheet> dictionary = new Dictionary <int, GameUnitToUpgradeAircraftSheet>();
	
	public GameUnitToUpgradeAircraftSheet() {}
	
	public static GameUnitToUpgradeAircraftSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, GameUnitToUpgradeAircraftSheet> GetDictionary()
	{
		return dictionary;
	}
}
