// Stand-in for the Unity player (not the player): starts the game at a scene and reads commands,
// one a line, from standard input, printing what the game logs and each scene change.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
	public static int Main(string[] args)
	{
		int scene = 0, level = 1, seed = 1;
		string data = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = int.Parse(args[i + 1]); break;
				case "--level": level = int.Parse(args[i + 1]); break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Start(scene, level, seed, data);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.Write(Run(line));
		}
		return 0;
	}

	/// Starts the game afresh at SCENE (LEVEL is the board for scene 2).
	public static void Start(int scene, int level, int seed, string data)
	{
		Engine.Reset();
		UnityEngine.Random.InitState(seed);
		if (data != null) Application.persistentDataPath = Path.GetFullPath(data);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Register();
		myglobal.loadBoardNum = level;
		Engine.BuildScene(scene);
	}

	/// Runs one command and gives back what it prints.
	public static string Run(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		var sb = new StringBuilder();
		switch (a[0])
		{
			case "frames": Engine.Frames(int.Parse(a[1])); break;
			case "wait": Engine.Wait(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
			case "click":
				{
					GameObject g = GameObject.Find(a[1]);
					if (g == null) return "no active object " + a[1] + "\n";
					string method = a.Length > 2 ? a[2] : "OnClick";
					if (method == "OnClick" && g.GetComponents<Collider>().Any(c => !c.enabled)) return a[1] + " does not respond: its collider is off\n";
					if (a.Length > 3) g.SendMessage(method, string.Join(" ", a.Skip(3)), SendMessageOptions.RequireReceiver);
					else g.SendMessage(method, SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				}
			case "drag":
				{
					GameObject g = GameObject.Find(a[1]);
					if (g == null) return "no active object " + a[1] + "\n";
					g.SendMessage("OnDrag", new Vector2(Num(a[2]), Num(a[3])), SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				}
			case "type":
				{
					GameObject g = GameObject.Find(a[1]);
					if (g == null) return "no active object " + a[1] + "\n";
					g.GetComponent<UIInput>().text = string.Join(" ", a.Skip(2));
					break;
				}
			case "network":
				Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "show":
				{
					if (a.Length > 1)
					{
						GameObject g = GameObject.Find(a[1]);
						if (g == null) return "no active object " + a[1] + "\n";
						Show(g, 0, sb);
					}
					else foreach (GameObject g in Engine.Roots()) Show(g, 0, sb);
					return sb.ToString();
				}
			case "prefs":
				foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal)) sb.Append(p.Key + " = " + p.Value + "\n");
				return sb.ToString();
			default:
				return "unknown command " + a[0] + "\n";
		}
		return "";
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Show(GameObject g, int depth, StringBuilder sb)
	{
		if (!g.activeSelf) return;
		sb.Append(new string(' ', depth * 2)).Append(g.name);
		foreach (UILabel l in g.GetComponents<UILabel>()) if (l.enabled) sb.Append(" \"" + l.text + "\"");
		foreach (UISprite s in g.GetComponents<UISprite>()) if (s.enabled && s.spriteName != "") sb.Append(" [" + s.spriteName + "]");
		foreach (UISlider s in g.GetComponents<UISlider>()) sb.Append(" <" + s.sliderValue.ToString("0.00", CultureInfo.InvariantCulture) + ">");
		foreach (UIInput i in g.GetComponents<UIInput>()) sb.Append(" {" + i.text + "}");
		sb.Append('\n');
		foreach (Transform t in g.transform) Show(t.gameObject, depth + 1, sb);
	}
}
