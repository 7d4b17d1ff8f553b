/*
 * Start data for each device, one row per idByInteger, with the same columns as
 * AircraftInfoInitSheet. Rows live in a static dictionary. Get throws KeyNotFoundException for an
 * id with no row, and GetDictionary hands out the live dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DeviceInfoInitSheet
{
	public int idByInteger;
	public string name;
	public string description;
	public int startRank;
	public int startSubrank;
	public string missionID;
	public int stateByInteger;
	public int moduleNumber;
	public int rankToUnlock;
	public bool canBuy;
	public int moneyToBuy;
	public int gemToBuy;
	public int craftsToCombine;
	public string buildState;
	
	/// <summary>
	/// Keyed by idByInteger, the DeviceKind value.
	/// </summary>
	static Dictionary<int, DeviceInfoInitSheet> dictionary = new Dictionary <int, DeviceInfoInitSheet>();
	
	public DeviceInfoInitSheet() {}
	
	public static DeviceInfoInitSheet Get(int idByInteger)
	{
		return dictionary[idByInteger];
	}
	
	public static System.Collections.Generic.Dictionary<int, DeviceInfoInitSheet> GetDictionary()
	{
		return dictionary;
	}
}
