// Stand-in for the Unity project's prefab assets: the objects that Resources.Load and the PoolManager pools hand out.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	// "pool/prefab" -> parts (as FieldParts: "path[=Component+...]", "-" starts inactive; "" is the object itself).
	static readonly Dictionary<string, string> Specs = new Dictionary<string, string>
	{
		["StageComponent/Stage"] = "Background=SpriteRenderer BgFadeOut/Glow BackgroundExtend=SpriteRenderer BgFadeOutExtend Level",
		["StageComponent/LevelBall"] = "Ball=tk2dSprite+tk2dUIItem+BoxCollider StageNumber=tk2dTextMesh Star -LevelBall_Crown",
		["StageComponent/Unlock_NextStage"] = "=tk2dUIItem+BoxCollider Flag/Unlock Flag/Open Photo/Slot1/Img=SpriteRenderer Photo/Slot2/Img=SpriteRenderer Photo/Slot3/Img=SpriteRenderer",
		["ProfileFramePool/UserPhoto"] = "=UserPhoto Frame=tk2dSprite",
		["ProfileFramePool/"] = "Amount=EasyFontTextMesh",
		["PoolManager/tile_arrow"] = "=tk2dSprite",
	};

	static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

	public static void Reset() { cache.Clear(); }

	// SpawnPool.PrefabProvider: the prefab of that name for the pool (user photos by prefix, other frames alike).
	public static Transform ForPool(string pool, string name)
	{
		string key = pool + "/" + name;
		if (!cache.TryGetValue(key, out var go) || go == null)
		{
			string spec;
			if (!Specs.TryGetValue(key, out spec))
				spec = pool == "ProfileFramePool" ? Specs[name.StartsWith("UserPhoto") ? "ProfileFramePool/UserPhoto" : "ProfileFramePool/"] : "";
			cache[key] = go = Scenes.MakeObject(name, spec, true);
			// Each frame prefab draws its own frame image around the photo.
			if (name.StartsWith("UserPhoto")) go.transform.Find("Frame").GetComponent<tk2dSprite>().SetSprite(name);
			// The bringdown exit arrow draws its own image.
			if (name == "tile_arrow") go.GetComponent<tk2dSprite>().SetSprite(name);
		}
		return go.transform;
	}

	// Resources.Provider: the lobby stage prefabs "Lobby/Stage_n"; anything else falls back to the engine's default.
	public static Object Resource(string path, System.Type type)
	{
		if (!path.StartsWith("Lobby/Stage_")) return null;
		if (!cache.TryGetValue(path, out var go) || go == null) cache[path] = go = Scenes.MakeObject(path.Substring(6), "", true);
		return go;
	}

	// The pools a scene's code reads before spawning anything (LB_StageManager.Start reads the LevelBall prefab).
	public static void FillPools(string scene)
	{
		if (scene == "LobbyScene") PathologicalGames.PoolManager.Pools["StageComponent"].AddPrefab(ForPool("StageComponent", "LevelBall"));
	}
}
