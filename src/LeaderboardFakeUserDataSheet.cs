/*
 * A generated leaderboard rival's name, sex and country, stored by No in a static map that all
 * instances share and that Get and GetDictionary both read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LeaderboardFakeUserDataSheet
{
	public int No;
	public string name;
	public string sex;
	public string country;
	
	/// <summary>
	/// Keyed by No, running from 0.
	/// </summary>
	static Dictionary<int, LeaderboardFakeUserDataSheet> dictionary = new Dictionary <int, LeaderboardFakeUserDataSheet>();
	
	public LeaderboardFakeUserDataSheet() {}
	
	/// <summary>
	/// A No with no row throws KeyNotFoundException, so callers must stay within the loaded rows.
	/// </summary>
	public static LeaderboardFakeUserDataSheet Get(int No)
	{
		return dictionary[No];
	}
	
	public static System.Collections.Generic.Dictionary<int, LeaderboardFakeUserDataSheet> GetDictionary()
	{
		return dictionary;
	}
}
