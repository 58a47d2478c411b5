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
		// The generator is seeded from --seed, which is 1 when not given, so runs with the same
		// seed and commands repeat exactly; the Unity player seeds it from an arbitrary value at
		// each launch.
		UnityEngine.Random.InitState(seed);
		if (data != null) Application.persistentDataPath = Path.GetFullPath(data);
		// Reachability is set to the local network at every start, whatever the machine's real
		// connection, unlike Unity, which reports the device's own state; after this only the
		// network command changes it.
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
			case "swap":
				{
					if (Board.Instance == null) return "no board\n";
					Vector2 from = CellOnScreen(int.Parse(a[1]), int.Parse(a[2])), to = CellOnScreen(int.Parse(a[3]), int.Parse(a[4]));
					Finger(from, TouchPhase.Began);
					Finger(to, TouchPhase.Moved);
					Finger(to, TouchPhase.Ended);
					Input.Touches.Clear();
					Engine.Frame();
					break;
				}
			case "tap":
				{
					if (Board.Instance == null) return "no board\n";
					Finger(CellOnScreen(int.Parse(a[1]), int.Parse(a[2])), TouchPhase.Began);
					Input.Touches.Clear();
					Engine.Frame();
					break;
				}
			case "board":
				if (Board.Instance == null) return "no board\n";
				return BoardText();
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

	static Vector2 CellOnScreen(int c, int r)
	{
		Vector2 w = GridPositions.GetVector(c, r);
		return Camera.main.WorldToScreenPoint(new Vector3(w.x, w.y, 0));
	}

	/// One frame with a finger at POS.
	static void Finger(Vector2 pos, TouchPhase phase)
	{
		Input.Touches.Clear();
		// tapCount is always 1 here, while in Unity it counts quick successive taps at one spot.
		Input.Touches.Add(new Touch { position = pos, phase = phase, tapCount = 1 });
		Engine.Frame();
	}

	/// Each cell as three characters: the piece (colour letter B G O P R Y, * colour ball, V vines,
	/// S shale, C chomper, H hexapod, Q cream, M marmalade, K popcorn, blank when empty), its mark
	/// (- | striped, @ wrapped, b bomb, c cage, t time, ! hint) and the tile (. plain, s strong,
	/// 1 2 ice, 3 stone); a hole is blank.
	public static string BoardText()
	{
		var sb = new StringBuilder();
		sb.Append("level " + myglobal.loadBoardNum + " " + Board.levelStyle + " score " + ScoresManager.CurrentPoints + " moves " + Board.MoveNum);
		GameObject time = GameObject.Find("TimeLabel");
		if (time != null) sb.Append(" time " + time.GetComponent<UILabel>().text);
		sb.Append(" target " + string.Join("/", Board.targetScore) + "\n");
		for (int r = 0; r < Board.rows; r++)
		{
			for (int c = 0; c < Board.columns; c++)
			{
				int g = Board.gdesc[c, r];
				if (g == -1) { sb.Append("    "); continue; }
				PlayingPiece p = Board.PlayingPieces[c, r];
				char piece = ' ', mark = ' ';
				if (p != null)
				{
					PieceScript s = p.pieceScript;
					piece = (int)p.Type < 6 ? "BGOPRY"[(int)p.Type] : p.Type == PieceColour.Special ? '*' : p.Type == PieceColour.Marmalade ? 'M'
						: p.Type == PieceColour.Popcorn ? 'K' : p.Type.ToString().StartsWith("Cream") ? 'Q' : char.ToUpper(p.Type.ToString()[0]);
					mark = s.spcl_type == spclSta.spStaXstriped ? '-' : s.spcl_type == spclSta.spStaYstriped ? '|' : s.spcl_type == spclSta.spStawrapped ? '@'
						: s.isCage ? 'c' : s.isBombPiece ? 'b' : s.isAddTime ? 't' : s.Hinted ? '!' : ' ';
				}
				char tile = g == 6 ? '1' : g == 7 ? '2' : g == 8 ? '3' : g > 1 ? 's' : '.';
				sb.Append(piece).Append(mark).Append(tile).Append(' ');
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}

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
