/*
 * Row type of the wingman start sheet. Each row gives a wingman's starting rank and subrank, the
 * rank that unlocks it, and its buy and craft prices. Get reads the static dictionary directly, so
 * an id with no row throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WingmanInfoInitSheet
{
	public int idByInteger;
	public string name;
	public string description;
	public int startRank;
	public int startSubrank;
	public string missionID;
	public int stateByInteger;
	public int moduleNumber;
	public int rankToUnlock;
	public bool canBuy;
	public int moneyToBuy;
	public int gemToBuy;
	public int craftsToCombine;
	public string buildState;
	
	/// <summary>
	/// Keyed by idByInteger, the WingmanKind value.
	/// </summary>
	static Dictionary<int, WingmanInfoInitSheet> dictionary = new Dictionary <int, WingmanInfoInitSheet>();
	
	public WingmanInfoInitSheet() {}
	
	public static WingmanInfoInitSheet Get(int idByInteger)
	{
		// Throws KeyNotFoundException for an id with no row.
		return dictionary[idByInteger];
	}
	
	public static System.Collections.Generic.Dictionary<int, WingmanInfoInitSheet> GetDictionary()
	{
		return dictionary;
	}
}
