using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DeviceUpgradeInfoSheet
{
	public string ID;
	public int[] damage;
	public int[] health;
	public float[] duration;
	public float[] coolDown;
	
	/// <summary>
	/// Keyed by ID, the DeviceKind name; each array holds one value per device level.
	/// </summary>
	static Dictionary<string, DeviceUpgradeInfoSheet> dictionary = new Dictionary <string, DeviceUpgradeInfoSheet>();
	
	public DeviceUpgradeInfoSheet() {}
	
	public static DeviceUpgradeInfoSheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, DeviceUpgradeInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
