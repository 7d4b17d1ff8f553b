/*
 * One container row whose contents are described by groups of fields, held with the other loaded
 * rows in a static dictionary keyed by numberOrder, which Deserialize fills and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopContainerSheet
{
	public int numberOrder;
	public string name;
	public int gemsToBuy;
	/// <summary>
	/// Each content group is a float ratio, for some groups followed by a numberOf...Kind count,
	/// then a _Min and _Max int. The Money, Gem and Golden module groups have no Kind count.
	/// </summary>
	public float ratioModuleAircraft;
	public int numberOfModuleAircraftKind;
	public int ModuleAircraft_Min;
	public int ModuleAircraft_Max;
	public float ratioModuleWingman;
	public int numberOfModuleWingmanKind;
	public int ModuleWingman_Min;
	public int ModuleWingman_Max;
	public float ratioModuleDevice;
	public int numberOfModuleDeviceKind;
	public int ModuleDevice_Min;
	public int ModuleDevice_max;
	public float ratioBoost;
	public int numberOfBoostKind;
	public int Boost_Min;
	public int Boost_Max;
	public float ratioMoney;
	public int Money_Min;
	public int Money_Max;
	public float ratioGem;
	public int Gem_Min;
	public int Gem_Max;
	public float ratioGoldenAircraftModule;
	public int GoldenAircraftModule_Min;
	public int GoldenAircraftModule_Max;
	public float ratioGoldenWingmanModule;
	public int GoldenWingmanModule_Min;
	public int GoldenWingmanModule_Max;
	public float ratioGoldenDeviceModule;
	public int GoldenDeviceModule_Min;
	public int GoldenDeviceModule_Max;
	public float ratioCraftAircraft;
	public int numberOfCraftAircraftKind;
	public int CraftAircraft_Min;
	public int CraftAircraft_Max;
	public float ratioCraftWingman;
	public int numberOfCraftWingmanKind;
	public int CraftWingman_Min;
	public int CraftWingman_Max;
	public float ratioCraftDevice;
	public int numberOfCraftDeviceKind;
	public int CraftDevice_Min;
	public int CraftDevice_Max;
	
	/// <summary>
	/// Static, so one dictionary is shared by all instances and all callers.
	/// </summary>
	static Dictionary<int, ShopContainerSheet> dictionary = new Dictionary <int, ShopContainerSheet>();
	
	public ShopContainerSheet() {}
	
	public static ShopContainerSheet Get(int numberOrder)
	{
		// Throws KeyNotFoundException for a numberOrder that was not loaded.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, ShopContainerSheet> GetDictionary()
	{
		return dictionary;
	}
}
