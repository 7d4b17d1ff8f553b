/*
 * A row of gems and gold amounts, stored with its siblings in a static dictionary keyed by
 * numberOrder and filled by Deserialize.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopGoldSheet
{
	public int numberOrder;
	public string name;
	public int gems;
	public int gold;
	
	static Dictionary<int, ShopGoldSheet> dictionary = new Dictionary <int, ShopGoldSheet>();
	
	public ShopGoldSheet() {}
	
	public static ShopGoldSheet Get(int numberOrder)
	{
		// Throws KeyNotFoundException if not loaded.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, ShopGoldSheet> GetDictionary()
	{
		return dictionary;
	}
}
