using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnemysInfoEasySheet
{
	public string ID;
	public string name;
	public int[] HP;
	public int[] damageHits;
	public int[] damageCrash;
	public string crashingType;
	
	/// <summary>
	/// Keyed by ID, the enemy id and chapter joined as "E3_C2".
	/// </summary>
	static Dictionary<string, EnemysInfoEasySheet> dictionary = new Dictionary <string, EnemysInfoEasySheet>();
	
	public EnemysInfoEasySheet() {}
	
	public static EnemysInfoEasySheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, EnemysInfoEasySheet> GetDictionary()
	{
		return dictionary;
	}
}
