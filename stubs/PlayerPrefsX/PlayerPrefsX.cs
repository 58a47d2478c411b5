// Stand-in for the PlayerPrefsX helper (not the helper itself): an int array kept in PlayerPrefs
// as one comma-separated string.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
	}

	public static int[] GetIntArray(string key)
	{
		string s = PlayerPrefs.GetString(key);
		return s == "" ? new int[0] : s.Split(',').Select(int.Parse).ToArray();
	}
}
