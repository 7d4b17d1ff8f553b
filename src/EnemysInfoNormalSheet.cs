using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnemysInfoNormalSheet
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
	static Dictionary<string, EnemysInfoNormalSheet> dictionary = new Dictionary <string, EnemysInfoNormalSheet>();
	
	public EnemysInfoNormalSheet() {}
	
	public static EnemysInfoNormalSheet Get(string ID)
	{
		return dictionary[ID];
	}
	
	public static System.Collections.Generic.Dictionary<string, EnemysInfoNormalSheet> GetDictionary()
	{
		return dictionary;
	}
}
