/*
 * One module shop row whose per-rank values are int arrays, kept in a static dictionary keyed by
 * numberOrder that Deserialize fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopModuleSheet
{
	public int numberOrder;
	public string kind;
	public int numberOfModuleKindEachDay;
	public int[] numberOfEachModulePerRank;
	public int[] goldToBuyPerRank;
	
	static Dictionary<int, ShopModuleSheet> dictionary = new Dictionary <int, ShopModuleSheet>();
	
	public ShopModuleSheet() {}
	
	public static ShopModuleSheet Get(int numberOrder)
	{
		// Throws KeyNotFoundException for an unloaded numberOrder.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, ShopModuleSheet> GetDictionary()
	{
		return dictionary;
	}
}
