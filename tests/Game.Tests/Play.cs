using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game through the player as a fresh run would: every static of the game back to
/// its first value, a new data folder, then the player's commands.
public static class Play
{
	static Dictionary<FieldInfo, object> firstValues;
	public static readonly List<string> Log = new List<string>();

	public static void Start(int scene, int level = 1, string data = null)
	{
		ResetStatics();
		Log.Clear();
		Engine.Output = Log.Add;
		data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Player.Start(scene, level, 1, data);
	}

	/// Runs the player's commands; a tap that does not land fails the test.
	public static string Run(params string[] commands)
	{
		string output = string.Concat(commands.Select(Player.Run));
		Assert.DoesNotMatch("does not respond|no active object|unknown command", output);
		return output;
	}

	public static bool Logged(string text) { return Log.Any(l => l.Contains(text)); }

	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Find<UILabel>(name).text; }

	static void ResetStatics()
	{
		var types = typeof(myglobal).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in types)
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
			}
		}
		foreach (var p in firstValues) p.Key.SetValue(null, Copy(p.Value));
	}

	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if (v is IList || v is IDictionary)
		{
			Type t = v.GetType();
			if (t.IsGenericType) return Activator.CreateInstance(t, v);
		}
		return v;
	}
}
