/*
 * Chapter rows keyed by chapterNumber, each giving a name and how many levels the chapter holds.
 * Get throws KeyNotFoundException for a chapter with no row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ChapterInitSheet
{
	public int chapterNumber;
	public string name;
	public int numberOfLevelInChapter;
	
	/// <summary>
	/// Keyed by chapterNumber from 0.
	/// </summary>
	static Dictionary<int, ChapterInitSheet> dictionary = new Dictionary <int, ChapterInitSheet>();
	
	public ChapterInitSheet() {}
	
	public static ChapterInitSheet Get(int chapterNumber)
	{
		return dictionary[chapterNumber];
	}
	
	public static System.Collections.Generic.Dictionary<int, ChapterInitSheet> GetDictionary()
	{
		return dictionary;
	}
}
