/*
 * Bombarding data rows keyed by difficult, kept in a static dictionary. Get throws
 * KeyNotFoundException for a difficulty with no row. GetDictionary returns the live dictionary, so
 * any row added through it becomes visible to Get.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BombardingLevelInfoSheet
{
	public int difficult;
	public int pilotRankRequired;
	public int enemyInfoChapter;
	public int goldToCollect;
	/// <summary>
	/// This is an array, unlike the other counts in the row.
	/// </summary>
	public int[] numberOfBase;
	public int money;
	public int moduleAircraft;
	public int moduleWingman;
	public int moduleDevice;
	public int booster;
	public int gem;
	
	/// <summary>
	/// Keyed by difficult, one row per difficulty from 0.
	/// </summary>
	static Dictionary<int, BombardingLevelInfoSheet> dictionary = new Dictionary <int, BombardingLevelInfoSheet>();
	
	public BombardingLevelInfoSheet() {}
	
	public static BombardingLevelInfoSheet Get(int difficult)
	{
		return dictionary[difficult];
	}
	
	public static System.Collections.Generic.Dictionary<int, BombardingLevelInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
