// Stand-in for the Unity player host: starts the first scene and turns typed commands into taps, keys and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using DorteRia.Global.GlobalVariable;

public static class Player
{
	public static bool Quit;
	static int urlsShown;

	// Fresh engine on dataFolder, the host's hooks, then the first scene (MainScene) with its first frames.
	public static void Start(string dataFolder)
	{
		EngineLoop.Reset(dataFolder);
		EngineLoop.SceneLoader = Scenes.Load;
		Resources.Provider = Prefabs.Resource;
		PathologicalGames.SpawnPool.PrefabProvider = Prefabs.ForPool;
		Prefabs.Reset();
		Quit = false;
		urlsShown = 0;
		// The device's native side reports its id at launch (UnitySendMessage to the bridge object).
		iOSNativeManager.Instance.Native_GetDeviceUUID(SystemInfo.deviceUniqueIdentifier);
		Application.LoadLevel("MainScene");
		EngineLoop.Step();
		EngineLoop.SendApplicationFocus(true);   // as Unity does when the app comes up
		Settle();
	}

	// One typed command; returns what it prints. Commands:
	//   call <Component>[@object/path[#n]] <method> [args]   invoke a handler on the live component (inactive ones too),
	//                                      or on the one on that object where several are live; trailing default
	//                                      arguments may be left out
	//   tap <col> <row>, swipe <col1> <row1> <col2> <row2>   touches on the board cell (col, row), row 0 at the top
	//   key <KeyCode>, wait <seconds>, show, offline, online, quit
	public static string Run(string command)
	{
		var a = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		string result = "";
		try
		{
			switch (a[0])
			{
				case "call": result = Call(a); break;
				case "tap":
					Input.PushTouch(TouchPhase.Began, Cell(a, 1));
					Input.PushTouch(TouchPhase.Ended, Cell(a, 1));
					break;
				case "swipe":
					Input.PushTouch(TouchPhase.Began, Cell(a, 1));
					Input.PushTouch(TouchPhase.Moved, Cell(a, 3));
					Input.PushTouch(TouchPhase.Ended, Cell(a, 3));
					break;
				case "key": Input.PushKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
				case "wait": EngineLoop.RunSeconds(float.Parse(a[1], CultureInfo.InvariantCulture)); return "";
				case "show": return Show();
				case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "quit": Quit = true; EngineLoop.SendApplicationQuit(); return "";   // as Unity does on exit
				default: return "unknown command: " + a[0];
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { return "bad command: " + command; }
		Settle();
		// What the device does outside the game: a browser opening an address, the app closing.
		for (; urlsShown < Application.OpenedUrls.Count; urlsShown++) result += (result.Length > 0 ? "\n" : "") + "browser opens " + Application.OpenedUrls[urlsShown];
		if (Application.QuitRequested) { Quit = true; EngineLoop.SendApplicationQuit(); result += (result.Length > 0 ? "\n" : "") + "application quits"; }
		return result;
	}

	// About a second of frames (longer while a request is out), stopping one frame after a scene switch so
	// that each new screen can be looked at before the next command.
	static void Settle()
	{
		string scene = EngineLoop.LoadedScene;
		for (int i = 0; i < 30 || (c_gv.isNetworking && i < 900); i++)
		{
			EngineLoop.Step();
			if (EngineLoop.LoadedScene != scene) { EngineLoop.Step(); return; }
		}
	}

	// Screen point of the centre of board cell (col, row), as Game.getBlockPoint reads a touch back.
	static Vector2 Cell(string[] a, int i)
	{
		float col = float.Parse(a[i], CultureInfo.InvariantCulture), row = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
		float size = 80 * GAME_DEFINE.SCALE_X;
		return new Vector2((col + 0.5f) * size, GAME_DEFINE.SCREEN_HEIGHT - (GAME_DEFINE.START_Y + (row + 0.5f) * size));
	}

	static string Call(string[] a)
	{
		if (a.Length < 3) return "usage: call <Component>[@object/path] <method> [args]";
		var c = a[1].Split('@');
		var t = Scenes.FindType(c[0]);
		if (t == null) return "no component type " + c[0];
		var target = c.Length > 1 ? Convert(c[1], t) as Component : Scenes.Live(t);
		if (target == null) return "no live " + a[1];
		var args = a.Skip(3).ToArray();
		MethodInfo m = null;
		for (var bt = t; bt != null && m == null; bt = bt.BaseType)
			m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(x => x.Name == a[2] && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional))
				.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null) return "no method " + a[1] + "." + a[2] + " with " + args.Length + " args";
		var ps = m.GetParameters();
		var values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;   // left out: the default
		try
		{
			object r = m.Invoke(target, values);
			if (r is System.Collections.IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
			else if (r != null) return r.ToString();
		}
		catch (TargetInvocationException ex) { return "error: " + ex.InnerException; }
		return "";
	}

	// Text to a parameter: numbers, bools, enums, strings; a component or object by the name of its object.
	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
		{
			var p = s.Split(new[] { '/' }, 2);
			var go = EngineLoop.objects.FirstOrDefault(o => o.name == p[0] && !o.destroyed);
			// "name#n" picks the n-th of children that share a name (copies of one prefab).
			if (p.Length > 1)
				foreach (var seg in p[1].Split('/'))
				{
					var q = seg.Split('#');
					go = go?.transform.Cast<Transform>().Where(ch => ch.name == q[0]).Skip(q.Length > 1 ? int.Parse(q[1]) - 1 : 0).FirstOrDefault()?.gameObject;
				}
			if (go == null) return null;
			return t == typeof(GameObject) ? go : go.GetComponent(t);
		}
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// The screen as text: scene, open popup, then every active object's texts and sprite names by path.
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.Append("scene: ").Append(EngineLoop.LoadedScene);
		int state = POPUP_DEFINE.POPUP_STATE;
		string popup = state == 0 ? "none" : typeof(POPUP_DEFINE).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.Name != "POPUP_STATE" && f.FieldType == typeof(int) && (int)f.GetValue(null) == state).Select(f => f.Name).FirstOrDefault() ?? state.ToString();
		sb.Append("  popup: ").Append(popup).AppendLine();
		var board = new HashSet<GameObject>();
		var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (gm != null && gm._blockList != null) ShowBoard(gm._blockList, board, sb);
		foreach (var go in EngineLoop.objects.ToArray())
			if (go.transform.parent == null && go.activeInHierarchy) ShowTree(go, "", sb, board);
		return sb.ToString().TrimEnd();
	}

	// The board as a grid of block sprite names, row 0 at the top, in the cells that tap and swipe take.
	static void ShowBoard(List<List<BlockData>> cols, HashSet<GameObject> board, StringBuilder sb)
	{
		var names = cols.Select(col => col.Select(b =>
		{
			if (b == null || b._MainObj == null) return ".";
			board.Add(b._MainObj);
			var sp = b._MainObj.GetComponent<tk2dBaseSprite>();
			return sp == null || sp.spriteName == "" ? "?" : sp.spriteName.Replace("block_", "");
		}).ToList()).ToList();
		int w = names.SelectMany(c => c).Select(n => n.Length).DefaultIfEmpty(1).Max(), rows = names.Select(c => c.Count).DefaultIfEmpty(0).Max();
		if (rows > 0) sb.AppendLine("board (col across, row down):");
		for (int y = 0; y < rows; y++)
			sb.AppendLine("  " + string.Join(" ", names.Select(c => (y < c.Count ? c[y] : "").PadRight(w))).TrimEnd());
	}

	static void ShowTree(GameObject go, string path, StringBuilder sb, HashSet<GameObject> board)
	{
		if (!go.activeInHierarchy || board.Contains(go)) return;
		if (Scenes.OffScreen.TryGetValue(go, out float restX) && go.transform.localPosition.x == restX) return;
		path = path.Length == 0 ? go.name : path + "/" + go.name;
		var bits = new List<string>();
		foreach (var c in go.components)
		{
			if (c is tk2dTextMesh tm && tm.text != "") bits.Add("\"" + tm.text + "\"");
			else if (c is EasyFontTextMesh ef && ef.Text != "") bits.Add("\"" + ef.Text + "\"");
			else if (c is UnityEngine.UI.Text ut && ut.text != "") bits.Add("\"" + ut.text + "\"");
			else if (c is tk2dBaseSprite sp && sp.spriteName != "") bits.Add("[" + sp.spriteName + "]");
			else if (c is SpriteRenderer sr && sr.sprite != null) bits.Add("[" + (sr.sprite.name != "" ? sr.sprite.name : "photo") + "]");   // a downloaded picture has no name
		}
		if (bits.Count > 0) sb.Append(path).Append(": ").AppendLine(string.Join(" ", bits));
		foreach (Transform ch in go.transform) ShowTree(ch.gameObject, path, sb, board);
	}
}
