/*
 * One Christmas purchase row, found by its XmasIAPKind name, with the store productID it sells.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopXmasEventSheet
{
	public string ID;
	public string productID;
	public int number;
	
	/// <summary>
	/// Keyed by ID, the XmasIAPKind name.
	/// </summary>
	static Dictionary<string, ShopXmasEventSheet> dictionary = new Dictionary <string, ShopXmasEventSheet>();
	
	public ShopXmasEventSheet() {}
	
	public static ShopXmasEventSheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	/// <summary>
	/// Returns the dictionary itself, not a copy, so changes made through it show in Get.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, ShopXmasEventSheet> GetDictionary()
	{
		return dictionary;
	}
}
