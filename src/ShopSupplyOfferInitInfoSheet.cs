/*
 * One supply pack's contents, found by its OfferKind name. SupplyOfferImp reads gem and gold, and
 * turns chests and advanceTechs into counts by ChestKind and BoosterKind.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopSupplyOfferInitInfoSheet
{
	public string id;
	public int gem;
	public int gold;
	/// <summary>
	/// Entry i counts ChestKind i, so {0, 2} means two of kind 1.
	/// </summary>
	public int[] chests;
	public int[] advanceTechs;
	
	/// <summary>
	/// Keyed by id, the OfferKind name of a supply pack.
	/// </summary>
	static Dictionary<string, ShopSupplyOfferInitInfoSheet> dictionary = new Dictionary <string, ShopSupplyOfferInitInfoSheet>();
	
	public ShopSupplyOfferInitInfoSheet() {}
	
	public static ShopSupplyOfferInitInfoSheet Get(string id)
	{
		return dictionary[id];
	}
	
	public static System.Collections.Generic.Dictionary<string, ShopSupplyOfferInitInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
