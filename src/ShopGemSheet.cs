/*
 * One gem pack row with price and package name strings, kept in a static dictionary keyed by
 * numberOrder that Deserialize fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopGemSheet
{
	public int numberOrder;
	public string name;
	public int gems;
	public string moneyIAP;
	public string packageName;
	public string packageNameSaleOff;
	
	static Dictionary<int, ShopGemSheet> dictionary = new Dictionary <int, ShopGemSheet>();
	
	public ShopGemSheet() {}
	
	public static ShopGemSheet Get(int numberOrder)
	{
		// A missing numberOrder throws KeyNotFoundException.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, ShopGemSheet> GetDictionary()
	{
		return dictionary;
	}
}
