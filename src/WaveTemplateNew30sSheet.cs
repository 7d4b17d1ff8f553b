/*
 * Row type of a sheet of wave templates keyed by ID in a static dictionary. Get reads the
 * dictionary without checking, so a missing ID throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WaveTemplateNew30sSheet
{
	public string ID;
	
	/// <summary>
	/// Keyed by ID.
	/// </summary>
	static Dictionary<string, WaveTemplateNew30sSheet> dictionary = new Dictionary <string, WaveTemplateNew30sSheet>();
	
	public WaveTemplateNew30sSheet() {}
	
	public static WaveTemplateNew30sSheet Get(string ID)
	{
		// Throws KeyNotFoundException for an ID that has no row.
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, WaveTemplateNew30sSheet> GetDictionary()
	{
		return dictionary;
	}
}
