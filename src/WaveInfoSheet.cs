using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WaveInfoSheet
{
	public string ID;
	public string name;
	public float power;
	public float playTime;
	
	/// <summary>
	/// Keyed by ID, the wave id and chapter joined as "W1_C2".
	/// </summary>
	static Dictionary<string, WaveInfoSheet> dictionary = new Dictionary <string, WaveInfoSheet>();
	
	public WaveInfoSheet() {}
	
	public static WaveInfoSheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, WaveInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
