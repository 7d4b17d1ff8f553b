/*
 * One rank row, held with all loaded ranks in a static dictionary keyed by numberOrder, which
 * Deserialize fills and Get reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PilotRankSheet
{
	public int numberOrder;
	public string name;
	public int requiredHonor;
	public int numberOfSlotCanUnlock;
	public float bonusDamageRatio;
	public float bonusHpRatio;
	
	static Dictionary<int, PilotRankSheet> dictionary = new Dictionary <int, PilotRankSheet>();
	
	public PilotRankSheet() {}
	
	public static PilotRankSheet Get(int numberOrder)
	{
		// Throws KeyNotFoundException for an unloaded numberOrder.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, PilotRankSheet> GetDictionary()
	{
		return dictionary;
	}
}
