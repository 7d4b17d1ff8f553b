/*
 * One quest row whose amounts are int arrays, held in a static dictionary keyed by numberOrder;
 * Deserialize fills it, and Get must run only afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class QuestSheet
{
	public int numberOrder;
	public string name;
	public string description;
	public int ratio;
	public int[] amountMission;
	public int[] gold;
	public int[] gem;
	public int[] honor;
	public int[] energy;
	public int[] moduleAircraftNumber;
	public int[] moduleWingmanNumber;
	public int[] moduleDeviceNumber;
	public int[] boostNumber;
	
	static Dictionary<int, QuestSheet> dictionary = new Dictionary <int, QuestSheet>();
	
	public QuestSheet() {}
	
	public static QuestSheet Get(int numberOrder)
	{
		// Throws KeyNotFoundException for a numberOrder that was not loaded.
		return dictionary[numberOrder];
	}
	
	public static System.Collections.Generic.Dictionary<int, QuestSheet> GetDictionary()
	{
		return dictionary;
	}
}
