using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LeaderboardFakeDataSheet
{
	public int type;
	public int rankPilotMin;
	public int rankPilotMax;
	
	/// <summary>
	/// Keyed by type, the band index from 0; each band spans a pilot rank range.
	/// </summary>
	static Dictionary<int, LeaderboardFakeDataSheet> dictionary = new Dictionary <int, LeaderboardFakeDataSheet>();
	
	public LeaderboardFakeDataSheet() {}
	
	public static LeaderboardFakeDataSheet Get(int type)
	{
		return dictionary[type];
	}
	
	public static System.Collections.Generic.Dictionary<int, LeaderboardFakeDataSheet> GetDictionary()
	{
		return dictionary;
	}
}
