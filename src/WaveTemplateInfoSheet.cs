/*
 * Row type of the wave template sheet, held in a static dictionary by WaveID. Get indexes the
 * dictionary directly, so an unknown WaveID throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WaveTemplateInfoSheet
{
	public string WaveID;
	
	/// <summary>
	/// Keyed by WaveID.
	/// </summary>
	static Dictionary<string, WaveTemplateInfoSheet> dictionary = new Dictionary <string, WaveTemplateInfoSheet>();
	
	public WaveTemplateInfoSheet() {}
	
	public static WaveTemplateInfoSheet Get(string WaveID)
	{
		// Throws KeyNotFoundException when no row has this WaveID.
		return dictionary[WaveID];
	}
	
	public static System.Collections.Generic.Dictionary<string, WaveTemplateInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
