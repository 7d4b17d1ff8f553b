/*
 * One row per difficult value, kept in a static dictionary keyed by difficult. Deserialize adds
 * each row under that same field, so Get(difficult) returns exactly the row loaded for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ProtectionLevelInfoSheet
{
	public int difficult;
	public int pilotRankRequired;
	public int enemyInfoChapter;
	public int money;
	public int goldenModuleAircraft;
	public int goldenModuleWingman;
	public int goldenModuleDevice;
	public int booster;
	public int gem;
	public int[] ratioHpRemain;
	public int goldToCollect;
	public int hostStartHp;

	static Dictionary<int, ProtectionLevelInfoSheet> dictionary = new Dictionary <int, ProtectionLevelInfoSheet>();
	
	public ProtectionLevelInfoSheet() {}
	
	public static ProtectionLevelInfoSheet Get(int difficult)
	{
		// Throws KeyNotFoundException when no row has that difficult.
		return dictionary[difficult];
	}
	
	public static System.Collections.Generic.Dictionary<int, ProtectionLevelInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
