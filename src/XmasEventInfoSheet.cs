/*
 * Stores XmasEventInfo rows by id in a static dictionary. It is filled through the shared instance
 * that GetDictionary returns, and read back by Get.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class XmasEventInfoSheet
{
	public int id;
	public int point;
	public string reward;
	public string kindOfModule;
	public int number;
	public int numberOfKind;
	
	/// <summary>
	/// Keyed by id, the tier from 0.
	/// </summary>
	static Dictionary<int, XmasEventInfoSheet> dictionary = new Dictionary <int, XmasEventInfoSheet>();
	
	public XmasEventInfoSheet() {}
	
	public static XmasEventInfoSheet Get(int id)
	{
		// An id with no row throws KeyNotFoundException.
		return dictionary[id];
	}
	
	public static System.Collections.Generic.Dictionary<int, XmasEventInfoSheet> GetDictionary()
	{
		return dictionary;
	}
}
