/*
 * One slot's unlock terms. SlotHandler makes one slot per row and opens it once the pilot rank
 * reaches rankToUnlock, or for gemToBuy gems.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SlotInfoSheet
{
	public int slotID;
	public int rankToUnlock;
	public int gemToBuy;
	
	/// <summary>
	/// Keyed by slotID from 0.
	/// </summary>
	static Dictionary<int, SlotInfoSheet> dictionary = new Dictionary <int, SlotInfoSheet>();
	
	public SlotInfoSheet() {}
	
	public static SlotInfoSheet Get(int slotID)
	{
		return dictionary[slotID];
	}
	
	public static System.Collections.Generic.Dictionary<int, SlotInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
