/*
 * Maps each mission kind to its row and bell count in a static dictionary, filled through the
 * instance GetDictionary returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class XmasEventRewardSheet
{
	public string missionKind;
	public int numberOfBells;
	
	/// <summary>
	/// Keyed by missionKind.
	/// </summary>
	static Dictionary<string, XmasEventRewardSheet> dictionary = new Dictionary <string, XmasEventRewardSheet>();
	
	public XmasEventRewardSheet() {}
	
	public static XmasEventRewardSheet Get(string missionKind)
	{
		// A null missionKind throws ArgumentNullException; an unknown one throws
		// KeyNotFoundException.
		return dictionary[missionKind];
	}
	
	public static System.Collections.Generic.Dictionary<string, XmasEventRewardSheet> GetDictionary()
	{
		return dictionary;
	}
}
