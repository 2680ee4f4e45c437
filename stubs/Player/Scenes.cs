// Stand-in for the Unity player host's scene data: the scene table and the loader that builds each scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	// Scene -> (object path, component type names). Roots are built in this order and activated in this
	// order; "DontDestroy" lives on across scenes, so a reload of MainScene keeps the one that exists.
	public static readonly Dictionary<string, (string path, string types)[]> Table = new Dictionary<string, (string, string)[]>
	{
		["MainScene"] = new[]
		{
			("DontDestroy", "c_dontdestroy c_network CohortManager LocalPushManager"),
			("DontDestroy/Loading", "Loading"),
			("DontDestroy/SyncManager", "c_synchronize"),
			("DontDestroy/UnibillInappManager", "UnibillManager"),
			("DontDestroy/CallBannerInfo", "CM_main"),
			("Main Camera", "Camera tk2dCamera"),
			("NetCheck", "c_chk_net"),
			("Title", "MainTitle"),
		},
		["LobbyScene"] = new[]
		{
			("Main Camera", "Camera tk2dCamera"),
			("NetCheck", "c_chk_net"),
			("LobbyUI", "LobbyTopUI"),
			("HeartManager", "HeartManager"),
			("StarGauge", "WS_UIStarGauge"),
			("GameStartPopup", "WS_GameStartPopUp"),
			("BadgeBookPopUp", "WS_BadgeBookPopUp"),
			("UnlockNextPopUp", "WS_UnlockPopUp"),
			("Popup_StageUnlock", "WS_OpenNewStageUnlock"),
			("Depth_3", ""),
			("Target_Coin", ""),
			("Target_Jewel", ""),
			("Target_Heart", ""),
			("StageManager", "LB_StageManager"),
			("WorldMap", "WSLobby"),
		},
		["GamePlay"] = new[]
		{
			("Main Camera", "Camera tk2dCamera"),
			("NetCheck", "c_chk_net"),
			("GameBackGround", "GameBackGround SpriteRenderer"),
			("JEWEL_UI", "Jewel_UI"),
			("UI_Bottom", "BottomUI"),
			("PopUp_End", "GameEndPopup"),
			("LevelInfoPopup", "InGameLevelInfoPopup"),
			("GameQuitPopup", "GameQuitPopup"),
			("ItemPopUp", "InGameItemPopUp"),
			("GameStartPopup", "GameStartPopup"),
			("GameManager", "GameManager"),
			("MainGame", "Game"),
		},
	};

	// Fixed slot counts of serialized arrays and lists that the code indexes (Class.field -> size).
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		["WS_BadgeBookPopUp.TabList"] = 2,
		["WS_BadgeBookPopUp.TabContentsList"] = 2,
		["WS_MetaBingoGameNextPopUp.MissionGrid"] = 25,
	};

	// Parts that sit on another part of the same object ("holder>held"; "*" keeps the rest of the name, "_kr"
	// ignored): the in-game tutorial's texts are on their step's panel, and the panels start off.
	static readonly Dictionary<string, string> Nests = new Dictionary<string, string>
	{
		["GameTutorialManage"] = "tuto*>tdes* _skipButton>tSkip tuto1_3>tContinue1 tuto2_2>tContinue2 tuto4_3>tContinue3 tuto5_2>tContinue4 "
			+ "tuto6_2>tContinue5 tuto9_1>tContinue6 tuto11_2>tContinue7 tuto14_2>tContinue8 tuto14_3>tContinue9 tutoBoss_1>tContinue10 tutoBoss_3>tContinue11",
		// The end popup's continue, clear, result and no-moves panels, each with the parts named for it.
		["GameEndPopup"] = "Switch_Continue>Align* Switch_Continue>Co_Object* Switch_Continue>_Continue* Switch_Continue>tContinue Switch_Continue>tBuy "
			+ "Switch_Continue>LuckySpinContainer Switch_Clear>tGameSuccess Switch_Clear>tscore Switch_Clear>tpoint Switch_Clear>_clearPoint "
			+ "Switch_Clear>_ClearScore Switch_Result>Re_* Switch_Result>_levelTxt Switch_Result>tLevel Switch_Result>tShare Switch_Result>tNext "
			+ "Switch_Result>tRetry Switch_Result>tScore_c Switch_Result>tReward_c Switch_Result>_rewardNumT Switch_Result>star* "
			+ "NoShuffleSwitch>tShuffleFail* NoShuffleSwitch>noShufflePopup",
	};

	static Dictionary<string, Type> types;
	static HashSet<Type> tableTypes;
	static Dictionary<Type, Component> made;
	static Queue<Component> toFill;

	public static Type FindType(string name)
	{
		if (types == null)
		{
			types = new Dictionary<string, Type>();
			foreach (var t in typeof(Scenes).Assembly.GetTypes())
				if (typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name)) types[t.Name] = t;
			tableTypes = new HashSet<Type>();
			foreach (var scene in Table.Values)
				foreach (var e in scene)
					foreach (var n in Split(e.types)) if (types.TryGetValue(n, out var tt)) tableTypes.Add(tt);
		}
		types.TryGetValue(name, out var r);
		return r;
	}

	static string[] Split(string s) { return s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); }

	// EngineLoop.SceneLoader: builds every object inactive, fills the serialized fields, then activates
	// the roots in table order (Awake/OnEnable now, Start on the next frame).
	public static void Load(string scene)
	{
		FindType("");
		made = new Dictionary<Type, Component>();
		toFill = new Queue<Component>();
		var roots = new List<GameObject>();
		if (!Table.TryGetValue(scene, out var entries)) { Console.Error.WriteLine("[player] no scene " + scene); return; }
		foreach (var (path, names) in entries)
		{
			var parts = path.Split('/');
			if (parts[0] == "DontDestroy" && roots.All(r => r.name != "DontDestroy") && GameObject.Find("DontDestroy") != null) continue;
			GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
			if (root == null)
			{
				root = new GameObject(parts[0]);
				root.SetActive(false);
				if (parts[0] == "Main Camera") root.tag = "MainCamera";
				roots.Add(root);
			}
			GameObject go = root;
			for (int i = 1; i < parts.Length; i++) go = Child(go, parts[i]);
			foreach (var n in Split(names))
			{
				var t = FindType(n);
				if (t == null) { Console.Error.WriteLine("[player] no component type " + n); continue; }
				var c = go.AddComponent(t);
				if (!made.ContainsKey(t)) made[t] = c;
				toFill.Enqueue(c);
			}
		}
		FillQueued();
		foreach (var r in roots) r.SetActive(true);
		Prefabs.FillPools(scene);
	}

	// Builds a prefab-like object tree (kept out of the scene until Instantiate/Spawn) and fills it.
	public static GameObject MakeObject(string name, string spec, bool prefab)
	{
		FindType("");
		var saveMade = made; var saveFill = toFill;
		made = new Dictionary<Type, Component>();
		toFill = new Queue<Component>();
		var go = new GameObject(name);
		if (prefab) EngineLoop.MakePrefab(go); else go.SetActive(false);
		foreach (var e in Split(spec)) AddPart(go, e);
		foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true)) if (IsProject(c.GetType())) toFill.Enqueue(c);
		FillQueued();
		made = saveMade; toFill = saveFill;
		return go;
	}

	static void FillQueued()
	{
		while (toFill.Count > 0) Fill(toFill.Dequeue());
	}

	static GameObject Child(GameObject parent, string name)
	{
		var t = parent.transform.Find(name);
		if (t != null) return t.gameObject;
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// One entry of a parts list: "path[=T1+T2]" under go; a leading "-" makes the last object start inactive.
	static void AddPart(GameObject go, string entry)
	{
		bool off = entry.StartsWith("-");
		if (off) entry = entry.Substring(1);
		var kv = entry.Split('=');
		GameObject target = go;
		if (kv[0].Length > 0) foreach (var p in kv[0].Split('/')) target = Child(target, p);
		if (kv.Length > 1)
			foreach (var n in kv[1].Split('+'))
			{
				var t = FindType(n);
				if (t != null && target.GetComponent(t) == null) target.AddComponent(t);
			}
		if (off) target.SetActive(false);
	}

	// Library and engine components (tk2d, EasyFont, UnityEngine...) versus the project's own behaviours.
	static bool IsProject(Type t)
	{
		string ns = t.Namespace ?? "";
		return typeof(MonoBehaviour).IsAssignableFrom(t) && !ns.StartsWith("UnityEngine") && !ns.StartsWith("PathologicalGames")
			&& !t.Name.StartsWith("tk2d") && t.Name != "EasyFontTextMesh";
	}

	// Fills c's serialized fields as the scene data would.
	static void Fill(Component c)
	{
		FieldParts.Table.TryGetValue(c.GetType().Name, out string partSpec);
		FieldParts.Extra.TryGetValue(c.GetType().Name, out string extra);
		var parts = Split(partSpec + " " + extra);
		// A popup keeps its plain parts under its "Switch" object, which stays off until the popup opens.
		var sw = c.GetType().GetField("Switch");
		Transform under = c.transform;
		if (sw != null && sw.FieldType == typeof(GameObject))
		{
			if (sw.GetValue(c) as GameObject == null) sw.SetValue(c, Make(c, c.transform, "Switch", "", typeof(GameObject), parts));
			under = ((GameObject)sw.GetValue(c)).transform;
		}
		for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
				var ft = f.FieldType;
				object v = f.GetValue(c);
				if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); continue; }
				if (ft.IsArray && v is Array a0 && a0.Length == 0 && Sizes.TryGetValue(t.Name + "." + f.Name, out int n0)) v = null;
				if (ft.IsArray && IsObjectType(ft.GetElementType()))
				{
					var arr = (Array)v ?? Array.CreateInstance(ft.GetElementType(), Sizes.TryGetValue(t.Name + "." + f.Name, out int n) ? n : 0);
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) as UnityEngine.Object == null) arr.SetValue(Make(c, under, f.Name, i.ToString(), ft.GetElementType(), parts), i);
					f.SetValue(c, arr);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (v != null) continue;
					var list = (System.Collections.IList)Activator.CreateInstance(ft);
					if (Sizes.TryGetValue(t.Name + "." + f.Name, out int n))
						for (int i = 0; i < n; i++) list.Add(Make(c, under, f.Name, i.ToString(), ft.GetGenericArguments()[0], parts));
					f.SetValue(c, list);
				}
				else if (IsObjectType(ft) && v as UnityEngine.Object == null)
				{
					var o = Make(c, under, f.Name, "", ft, parts);
					if (o != null) f.SetValue(c, o);
				}
			}
	}

	static bool IsObjectType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

	// The object a field points at: a child named after the field (with the parts the code reads from it),
	// or for a project behaviour the scene's one instance of that type.
	static object Make(Component owner, Transform under, string field, string index, Type ft, string[] parts)
	{
		if (IsProject(ft))
		{
			if (made.TryGetValue(ft, out var same)) return same;
			var live = Live(ft);
			if (live != null) return live;
			if (tableTypes.Contains(ft) || ft.IsAbstract) return null;
		}
		else if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject)) return null;
		var go = new GameObject(field + index);
		var holder = Holder(owner, field);
		if (holder != null && holder.GetValue(owner) as GameObject == null) holder.SetValue(owner, Make(owner, under, holder.Name, "", typeof(GameObject), parts));
		go.transform.SetParent(IsProject(ft) ? owner.transform : holder != null ? ((GameObject)holder.GetValue(owner)).transform : under, false);
		if (Nested(owner, field)) go.SetActive(false);
		foreach (var p in parts)
		{
			string body = p.TrimStart('-');
			string head = body.Split('=')[0].Split('/')[0];
			if (head != field) continue;
			string rest = body.Substring(head.Length);
			AddPart(go, (p.StartsWith("-") ? "-" : "") + (rest.StartsWith("/") ? rest.Substring(1) : rest));
		}
		if (field == "Switch") go.SetActive(false);
		if (ft == typeof(GameObject)) return go;
		if (ft == typeof(Transform)) return go.transform;
		var c = go.GetComponent(ft) ?? go.AddComponent(ft);
		if (IsProject(ft)) { made[ft] = c; toFill.Enqueue(c); }
		return c;
	}

	static (string holder, string held)[] NestPairs(Component owner)
	{
		if (!Nests.TryGetValue(owner.GetType().Name, out string spec)) return new (string, string)[0];
		return Split(spec).Select(p => p.Split('>')).Select(p => (p[0], p[1])).ToArray();
	}

	static System.Reflection.FieldInfo Holder(Component owner, string field)
	{
		string f = field.EndsWith("_kr") ? field.Substring(0, field.Length - 3) : field;
		foreach (var (holder, held) in NestPairs(owner))
		{
			string name = held.EndsWith("*") ? (f.StartsWith(held.TrimEnd('*')) ? (holder.EndsWith("*") ? holder.TrimEnd('*') + f.Substring(held.Length - 1) : holder) : null)
				: held == f ? holder : null;
			var hf = name == null ? null : owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase);
			if (hf != null && hf.FieldType == typeof(GameObject)) return hf;
		}
		return null;
	}

	static bool Nested(Component owner, string field)
	{
		return NestPairs(owner).Any(p => p.holder.EndsWith("*") ? field.StartsWith(p.holder.TrimEnd('*')) : p.holder == field);
	}

	// A live (possibly inactive) instance of t outside prefabs, e.g. the persistent managers.
	public static Component Live(Type t)
	{
		foreach (var go in EngineLoop.objects)
		{
			if (go.destroyed || IsPrefab(go)) continue;
			var c = go.GetComponent(t);
			if (c != null) return c;
		}
		return null;
	}

	static bool IsPrefab(GameObject go)
	{
		var t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject.prefab;
	}
}
