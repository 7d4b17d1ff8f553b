using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DeviceUpgradeFakeinfoSheet
{
	public string ID;
	public int[] power;
	public int[] damage;
	public int[] shield;
	public float[] duration;
	public float[] dps;
	
	/// <summary>
	/// Keyed by ID, the DeviceKind name; each array holds one value per device level.
	/// </summary>
	static Dictionary<string, DeviceUpgradeFakeinfoSheet> dictionary = new Dictionary <string, DeviceUpgradeFakeinfoSheet>();
	
	public DeviceUpgradeFakeinfoSheet() {}
	
	public static DeviceUpgradeFakeinfoSheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, DeviceUpgradeFakeinfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
