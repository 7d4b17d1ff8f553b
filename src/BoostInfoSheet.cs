/*
 * Booster rows keyed by numberOrder, kept in a static dictionary. Get throws KeyNotFoundException
 * for an order with no row. gemToBuy and amount are arrays, while value is a single number.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BoostInfoSheet
{
	public int numberOrder;
	public string name;
	public string description;
	public int[] gemToBuy;
	public int[] amount;
	public int value;
	
	/// <summary>
	/// Keyed by numberOrder, the BoosterKind value.
	/// </summary>
	static Dictionary<int, BoostInfoSheet> dictionary = new Dictionary <int, BoostInfoSheet>();
	
	public BoostInfoSheet() {}
	
	public static BoostInfoSheet Get(int numberOrder)
	{
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, BoostInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
