using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DailyRewardSheet
{
	public int numberOfMonth;
	public string[] items;
	public int[] value;
	
	/// <summary>
	/// Keyed by numberOfMonth from 0; items and value are read at the same index.
	/// </summary>
	static Dictionary<int, DailyRewardSheet> dictionary = new Dictionary <int, DailyRewardSheet>();
	
	public DailyRewardSheet() {}
	
	public static DailyRewardSheet Get(int numberOfMonth)
	{
		return dictionary[numberOfMonth];
	}
	
	public static System.Collections.Generic.Dictionary<int, DailyRewardSheet> GetDictionary()
	{
		return dictionary;
	}
}
