using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LeaderboardFakeSystemSheet
{
	public int increaseType;
	public float[] typeHigher;
	public float[] typeEqual;
	public float bonusScore;
	
	/// <summary>
	/// Keyed by increaseType from 0; the weight arrays hold one value per day of the week.
	/// </summary>
	static Dictionary<int, LeaderboardFakeSystemSheet> dictionary = new Dictionary <int, LeaderboardFakeSystemSheet>();
	
	public LeaderboardFakeSystemSheet() {}
	
	public static LeaderboardFakeSystemSheet Get(int increaseType)
	{
		return dictionary[increaseType];
	}
	
	public static System.Collections.Generic.Dictionary<int, LeaderboardFakeSystemSheet> GetDictionary()
	{
		return dictionary;
	}
}
