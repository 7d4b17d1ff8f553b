/*
 * One shop offer row, found by its OfferKind name. SubscriptionOfferWrapper reads productID for
 * the normal store price and productIDSale for the sale price.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShopOfferInitInfoSheet
{
	public string id;
	public string productID;
	public string productIDSale;
	
	/// <summary>
	/// Keyed by id, the OfferKind name.
	/// </summary>
	static Dictionary<string, ShopOfferInitInfoSheet> dictionary = new Dictionary <string, ShopOfferInitInfoSheet>();
	
	public ShopOfferInitInfoSheet() {}
	
	public static ShopOfferInitInfoSheet Get(string id)
	{
		// Throws KeyNotFoundException for an id with no row.
		return dictionary[id];
	}
	
	public static System.Collections.Generic.Dictionary<string, ShopOfferInitInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
