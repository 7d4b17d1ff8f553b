/*
 * Gold and gems one supply ad pays in a chapter. SupplyAdsController picks the row by the current
 * chapter and grants both once the ad is watched.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SupplyAdsMechanimSheet
{
	public int chapter;
	public int gold;
	public int gem;
	
	/// <summary>
	/// Keyed by chapter.
	/// </summary>
	static Dictionary<int, SupplyAdsMechanimSheet> dictionary = new Dictionary <int, SupplyAdsMechanimSheet>();
	
	public SupplyAdsMechanimSheet() {}
	
	public static SupplyAdsMechanimSheet Get(int chapter)
	{
		return dictionary[chapter];
	}
	
	public static System.Collections.Generic.Dictionary<int, SupplyAdsMechanimSheet> GetDictionary()
	{
		return dictionary;
	}
}
