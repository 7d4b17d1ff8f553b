using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LevelRewardSheet
{
	public int level;
	public int[] money;
	public int[] gem;
	public int[] energy;
	public int[] honorPoint;
	public string moduleAircraftKind;
	public int[] moduleAircraft;
	public string moduleWingmanKind;
	public int[] moduleWingman;
	public string moduleDeviceKind;
	public int[] moduleDevice;
	public string boostKind;
	public int[] boost;
	
	/// <summary>
	/// Keyed by level, which starts at 1; each array holds one value per DifficultKind, and each
	/// kind field names the AircraftKind, WingmanKind, DeviceKind or BoosterKind its array pays.
	/// </summary>
	static Dictionary<int, LevelRewardSheet> dictionary = new Dictionary <int, LevelRewardSheet>();
	
	public LevelRewardSheet() {}
	
	public static LevelRewardSheet Get(int level)
	{
		return dictionary[level];
	}
	
	public static System.Collections.Generic.Dictionary<int, LevelRewardSheet> GetDictionary()
	{
		return dictionary;
	}
}
