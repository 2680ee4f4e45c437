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
			("ConnetLostPopup", "ConnetLostPopup"),   // shown by c_network when a title request fails
			("GDPR", "PopupDorteriaGDPR"),
		},
		["LobbyScene"] = new[]
		{
			("Main Camera", "Camera tk2dCamera"),
			("NetCheck", "c_chk_net"),
			("LobbyUI", "LobbyTopUI"),
			("LobbyUI/EventIconMetaBingo", "EventIconMetaBingo"),
			("LobbyUI/EventIconHoliday", "EventIconHoliday"),
			("LobbyUI/DailySpinButton", "WS_DailySpinButton"),
			("LobbyUI/FacebookInvite", "FacebookInvite"),
			("HeartManager", "HeartManager"),
			("StarGauge", "WS_UIStarGauge"),
			("GameStartPopup", "WS_GameStartPopUp"),
			("BadgeBookPopUp", "WS_BadgeBookPopUp"),
			// The book's two tabs: the badge list (a row per stage, three rows reused as it scrolls) and the frames.
			("BadgeBookPopUp/Main/TabContentsList0", "WS_BadgeScroll"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge1", "WS_BadgeSlot tk2dUILayout"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge1/Bt_Share", "tk2dSprite tk2dUIItem"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge2", "WS_BadgeSlot tk2dUILayout"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge2/Bt_Share", "tk2dSprite tk2dUIItem"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge3", "WS_BadgeSlot tk2dUILayout"),
			("BadgeBookPopUp/Main/TabContentsList0/Content/Badge3/Bt_Share", "tk2dSprite tk2dUIItem"),
			("BadgeBookPopUp/Main/TabContentsList1", "WS_ProfileFrameScroll"),
			("UnlockNextPopUp", "WS_UnlockPopUp"),
			("Popup_StageUnlock", "WS_OpenNewStageUnlock"),
			("Depth_3", ""),
			("Target_Coin", ""),
			("Target_Jewel", ""),
			("Target_Heart", ""),
			("StageManager", "LB_StageManager"),
			("RewardManager", "RewardManager"),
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
			+ "tuto6_2>tContinue5 tuto9_1>tContinue6 tuto11_2>tContinue7 tuto14_2>tContinue8 tuto14_3>tContinue9 tutoBoss_1>tContinue10 tutoBoss_3>tContinue11 tuto9_1>tdes18_1",
		// The bottom bar's booster counts sit on their count objects; the booster overlays carry their labels (the shovel's per step).
		["BottomUI"] = "DartCntObj>DartCnt SapCntObj>SapCnt WildCntObj>WildCnt DuckCntObj>DuckCnt",
		["Game"] = "InGameDartObj>tDart InGameSapObj>SapStep1 InGameSapObj>SapStep2 SapStep1>tshover SapStep2>tshover1 InGameWildObj>tcolor",
		// The title's sign-in buttons carry their labels, so the screen shows which buttons are up.
		["MainTitle"] = "g_LoginBtn>tPlay_1 g_PlayBtn>tPlay_2 g_GuestBtn>tGuest g_LogouyBtn>tLogout",
		// The GDPR dialog's texts, accept toggle and two OK buttons sit in its view.
		["PopupDorteriaGDPR"] = "ObjView>TextDesc1 ObjView>TextDesc2 ObjView>TextOutLinkPP ObjView>ToggleAccept ObjView>ObjButtonOKEnabled ObjView>ObjButtonOKDisabled",
		// A notice row shows its title image; its text and link open below it when tapped.
		["WS_NoticeItem"] = "DescriptionContainer>DescriptionText DescriptionContainer>DescriptionText_kr DescriptionContainer>DescriptionScrollableArea "
			+ "DescriptionContainer>DescriptionContents DescriptionContainer>OutLinkButton",
		// The star gauge's three tooltips, each with its stars and coin reward.
		["WS_UIStarGauge"] = "tooltip1>tStar1 tooltip1>tRewardCoin1 tooltip2>tStar2 tooltip2>tRewardCoin2 tooltip3>tStar3 tooltip3>tRewardCoin3",
		// The end popup's continue, clear, result and no-moves panels, each with the parts named for it.
		["GameEndPopup"] = "Switch_Continue>Align* Switch_Continue>Co_Object* Switch_Continue>_Continue* Switch_Continue>tContinue Switch_Continue>tBuy "
			+ "Switch_Continue>LuckySpinContainer Switch_Clear>tGameSuccess Switch_Clear>tscore Switch_Clear>tpoint Switch_Clear>_clearPoint "
			+ "Switch_Clear>_ClearScore Switch_Result>Re_* Switch_Result>_levelTxt Switch_Result>tLevel Switch_Result>tShare Switch_Result>tNext "
			+ "Switch_Result>tRetry Switch_Result>tScore_c Switch_Result>tReward_c Switch_Result>_rewardNumT Switch_Result>star* "
			+ "NoShuffleSwitch>tShuffleFail* NoShuffleSwitch>noShufflePopup",
	};

	// Panels that slide: the object of Class.field rests off the screen at local x (its closed spot in the scene
	// data), holding the listed parts; show leaves it out while it sits there.
	static readonly Dictionary<string, (float x, string parts)> Slides = new Dictionary<string, (float, string)>
	{
		["WS_BadgeBookPopUp.Main"] = (-335f, "tTitle tTitle_kr TabContentsList"),
	};
	public static readonly Dictionary<GameObject, float> OffScreen = new Dictionary<GameObject, float>();

	// Parts that sit deeper in their popup (Class.field -> path of the objects above it): the in-game heart
	// shop's life labels, two levels under their shop row.
	static readonly Dictionary<string, string> Places = new Dictionary<string, string>
	{
		["InGameHeartShopPopup.tLive0"] = "FreeLife/Label", ["InGameHeartShopPopup.tLive1"] = "Life1/Label",
		["InGameHeartShopPopup.tLive2"] = "Life2/Label", ["InGameHeartShopPopup.tLive3"] = "Life3/Label",
	};

	// Object fields that point at another root object of the scene: Class.field -> root name.
	static readonly Dictionary<string, string> Roots = new Dictionary<string, string> { ["Game.JewelUI"] = "JEWEL_UI" };

	// Fields that point at a prefab asset (Instantiate gives the live copies): Class.field -> parts as Prefabs.
	static readonly Dictionary<string, string> Assets = new Dictionary<string, string>
	{
		["WS_ProfileFrameScroll.SlotPrefab"] = "=WS_ProfileFrameSlot",
		["WS_NoticePopUp.NoticeItemObject"] = "=WS_NoticeItem+BoxCollider",
		["InGameNoticePopUp.NoticeItemObject"] = "=WS_NoticeItem+BoxCollider",
		["WS_RankingFriend.Prefab_Friend_slot"] = "=WS_Friend_slot+tk2dUILayout",
		["WS_FriendScroll.Prefab_Friend_slot"] = "=WS_InviteFriendSlot+tk2dUILayout",
		["WS_MessageScroll.Prefab_Message_slot"] = "=WS_Message_slot+tk2dTextMesh",
		["WS_MetaBingoGamePopUp.Ballons"] = "=BingoBallon",
	};

	// Library components' references within the owner ("field[/child].member=field[/child]"): a scroll area's
	// content and scroll bar.
	static readonly Dictionary<string, string> Links = new Dictionary<string, string>
	{
		["WS_BadgeScroll"] = "Panel_Scroll.contentContainer=Content Panel_Scroll.contentLayoutContainer=Content",
		["WS_ProfileFrameScroll"] = "Panel_Scroll.contentContainer=Content Panel_Scroll.contentLayoutContainer=ContentsContainer",
		["WS_RankingFriend"] = "Panel_Scroll.contentContainer=Content Panel_Scroll.contentLayoutContainer=Content",
		["WS_FriendScroll"] = "Panel_Scroll.contentContainer=Content Panel_Scroll.contentLayoutContainer=Content",
		["WS_NoticeItem"] = "DescriptionScrollableArea.scrollBar=DescriptionScrollableArea/ScrollBar DescriptionScrollableArea/ScrollBar.thumbTransform=DescriptionScrollableArea/ScrollBar/Thumb",
	};

	static Dictionary<string, Type> types;
	static HashSet<Type> tableTypes;
	static Dictionary<Type, Component> made;
	static Queue<Component> toFill;
	static int inPrefab;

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
		OffScreen.Clear();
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
		Wire(scene);
		foreach (var r in roots) r.SetActive(true);
		Prefabs.FillPools(scene);
	}

	// Inspector links that filling can't know: the lobby map's scroll area moves the stage content and
	// reports each scroll to LB_StageManager.OnMoveScroll; the badge book's list reports to WS_BadgeScroll.
	static void Wire(string scene)
	{
		// The reward templates ("Reward<id>" with its amount) that the bingo popups copy.
		if (made.TryGetValue(typeof(RewardManager), out var rm))
			((RewardManager)rm).Rewards = Enumerable.Range(1, 8).Select(i => MakeObject("Reward" + i, "Amount=EasyFontTextMesh", true).transform).ToList();
		// The badge book's list likewise reports each scroll to WS_BadgeScroll.OnScroll; its area shows two of
		// its 132-unit rows (a row is the sizer's spacing + 1, as OnScroll moves them).
		if (made.TryGetValue(typeof(WS_BadgeScroll), out var bs))
		{
			var badges = (WS_BadgeScroll)bs;
			badges.Panel_Scroll.SendMessageTarget = badges.gameObject;
			badges.Panel_Scroll.SendMessageOnScrollMethodName = "OnScroll";
			badges.Panel_Scroll.VisibleAreaLength = 264f;
			badges.Content.GetComponent<tk2dUILayoutContainerSizer>().spacing = 131f;
		}
		if (scene != "LobbyScene" || !made.TryGetValue(typeof(LB_StageManager), out var c)) return;
		var stages = (LB_StageManager)c;
		stages.scrollableArea.contentContainer = stages.contentContainer;
		stages.scrollableArea.SendMessageTarget = stages.gameObject;
		stages.scrollableArea.SendMessageOnScrollMethodName = "OnMoveScroll";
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
		inPrefab += prefab ? 1 : 0;
		foreach (var e in Split(spec)) AddPart(go, e);
		foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true)) if (IsProject(c.GetType())) toFill.Enqueue(c);
		FillQueued();
		made = saveMade; toFill = saveFill;
		inPrefab -= prefab ? 1 : 0;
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

	// One entry of a parts list: "path[=T1+T2]" under go; a leading "-" makes the last object start inactive;
	// "T:name" gives a sprite its sprite name, a label its fixed text ("_" for a space).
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
				var t = FindType(n.Split(':')[0]);
				if (t != null && target.GetComponent(t) == null) target.AddComponent(t);
				if (n.Contains(":") && target.GetComponent(t) is tk2dBaseSprite sp) sp.spriteName = n.Split(':')[1];
				if (n.Contains(":") && target.GetComponent(t) is EasyFontTextMesh ef) ef.Text = n.Split(':')[1].Replace('_', ' ');
				if (n.Contains(":") && target.GetComponent(t) is UnityEngine.UI.Text ut) ut.text = n.Split(':')[1].Replace('_', ' ');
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
				if (ft.IsArray && v is Array { Length: 0 } && Sizes.ContainsKey(t.Name + "." + f.Name)) v = null;
				if (ft.IsArray && IsObjectType(ft.GetElementType()))
				{
					var arr = (Array)v ?? Array.CreateInstance(ft.GetElementType(), Sizes.TryGetValue(t.Name + "." + f.Name, out int n) ? n : 0);
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) as UnityEngine.Object == null)
							arr.SetValue(Assets.TryGetValue(t.Name + "." + f.Name, out string asset) ? MakeObject(f.Name + i, asset, true) : Make(c, under, f.Name, i.ToString(), ft.GetElementType(), parts), i);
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
					var o = Roots.TryGetValue(t.Name + "." + f.Name, out string root) ? EngineLoop.objects.FirstOrDefault(x => x.name == root && !x.destroyed)
						: Assets.TryGetValue(t.Name + "." + f.Name, out string asset) ? MakeObject(f.Name, asset, true) : Make(c, under, f.Name, "", ft, parts);
					if (o != null) f.SetValue(c, o);
				}
			}
		if (Links.TryGetValue(c.GetType().Name, out string links))
			foreach (var l in Split(links))
			{
				var kv = l.Split('=');
				int dot = kv[0].LastIndexOf('.');
				string member = kv[0].Substring(dot + 1);
				var lib = LinkEnd(c, kv[0].Substring(0, dot)).GetComponents<Component>().First(x => x.GetType().GetField(member) != null);
				var lf = lib.GetType().GetField(member);
				var go = LinkEnd(c, kv[1]);
				lf.SetValue(lib, lf.FieldType == typeof(GameObject) ? go : lf.FieldType == typeof(Transform) ? go.transform : go.GetComponent(lf.FieldType));
			}
	}

	static GameObject LinkEnd(Component c, string path)
	{
		var p = path.Split(new[] { '/' }, 2);
		var v = c.GetType().GetField(p[0]).GetValue(c);
		var go = v as GameObject ?? ((Component)v).gameObject;
		return p.Length > 1 ? go.transform.Find(p[1]).gameObject : go;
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
			// A prefab asset holds no other scene behaviour than the live ones (the code sets the rest).
			if (tableTypes.Contains(ft) || ft.IsAbstract || inPrefab > 0) return null;
		}
		else if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject)) return null;
		var holder = Holder(owner, field);
		if (holder != null && holder.GetValue(owner) as GameObject == null) holder.SetValue(owner, Make(owner, under, holder.Name, "", typeof(GameObject), parts));
		// A project behaviour sits on the owner (inside its Switch for a popup); an object the scene table
		// already built under that name is the one the field points at.
		var parent = IsProject(ft) ? under : holder != null ? ((GameObject)holder.GetValue(owner)).transform : under;
		if (Places.TryGetValue(owner.GetType().Name + "." + field, out string place)) foreach (var p in place.Split('/')) parent = Child(parent.gameObject, p).transform;
		var go = parent.Find(field + index)?.gameObject ?? new GameObject(field + index);
		go.transform.SetParent(parent, false);
		if (Slides.TryGetValue(owner.GetType().Name + "." + field, out var slide))
		{
			go.transform.localPosition = new Vector3(slide.x, go.transform.localPosition.y, go.transform.localPosition.z);
			OffScreen[go] = slide.x;
		}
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
		foreach (var kv in Slides)
			if (kv.Key.StartsWith(owner.GetType().Name + ".") && Split(kv.Value.parts).Contains(field))
				return owner.GetType().GetField(kv.Key.Split('.')[1]);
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
