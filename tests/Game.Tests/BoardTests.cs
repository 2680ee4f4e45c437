using System;
using System.Collections.Generic;
using System.IO;
using DorteRia.Data.Model;
using DorteRia.Global.GlobalVariable;
using DorteRia.Networks;
using UnityEngine;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// Every cell is given without a colour, so the board comes from the drop weights and differs
	/// each run; the tests search for a swap with FindSwap instead of naming one.
	/// </summary>
	const string RandomMap = "N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N/N^N^N^N^N^N^N^N";
	/// <summary>
	/// Four colours at equal weight, 25 each; StartLevel copies a drop without "/" to all eight
	/// columns.
	/// </summary>
	const string FourColourDrop = "B01:25^B02:25^B03:25^B04:25";

	// Colours 1-4 with no line; row 7 holds 5 5 _ 5 with a 5 above the gap (a line of four by one
	// swap), and a spare move of colour 6 on the right.
	static string FourLineMap()
	{
		// Each row and column of this 4x4 pattern holds four different colours, so repeating it
		// puts no two equal colours side by side and the board starts with no line.
		int[][] pat = { new[] { 1, 2, 3, 4 }, new[] { 3, 4, 1, 2 }, new[] { 2, 1, 4, 3 }, new[] { 4, 3, 2, 1 } };
		// Keys are (x, y) with y = 7 the bottom row; swiping (2,6)-(2,7) drops the 5 into the gap
		// of row 7 and makes 5 5 5 5.
		var set = new Dictionary<(int, int), int> { [(0, 7)] = 5, [(1, 7)] = 5, [(3, 7)] = 5, [(2, 6)] = 5, [(5, 3)] = 6, [(6, 4)] = 6, [(7, 4)] = 6 };
		var rows = new List<string>();
		for (int y = 0; y < 8; y++)
		{
			var cells = new List<string>();
			for (int x = 0; x < 8; x++)
				cells.Add("N:B0" + (set.TryGetValue((x, y), out int c) ? c : pat[y % 4][x % 4]));
			rows.Add(string.Join("^", cells));
		}
		return string.Join("/", rows);
	}

	// Colours 1/3 in even columns and 2/4 in odd ones: the refills after the line of four make no line.
	static string ColumnDrop()
	{
		var cols = new List<string>();
		// One entry per column: even columns refill with 1 or 3, odd ones with 2 or 4, so no two
		// neighbours in a row can share a colour.
		for (int x = 0; x < 8; x++) cols.Add(x % 2 == 0 ? "B01:50^B03:50" : "B02:50^B04:50");
		return string.Join("/", cols);
	}

	static GameManager StartLevel(string map, string drop, int moves, int star1)
	{
		// A fresh data folder per test keeps saved prefs from one test out of the next.
		EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "board-" + Guid.NewGuid().ToString("N")));
		c_gv.bEff_on = false;
		c_gv.bBg_on = false;
		c_gv.isOfflineLogin = true;
		c_gv.itemModel = new c_item[0];
		// Built without running c_user's constructor; game_level is the only field the test sets.
		c_gv.myInfo = (c_user)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(c_user));
		c_gv.myInfo.game_level = 50;
		c_gv.isClear = c_gv.isGameClear = false;
		GameDefine.isTouch = false;
		GameDefine.INGAME_STATE = 0;
		GAME_DEFINE.SELECT_LEVEL = 1;
		// Level 0 is the only level SELECT_LEVEL = 1 can load; star points 2 and 3 are twice and
		// three times star1.
		c_xml.gameInfoObj = new Dictionary<int, Dictionary<string, string>>
		{
			[0] = new Dictionary<string, string>
			{
				["gid"] = "1", ["game_level"] = "1", ["map_data"] = map, ["star_point_1"] = star1.ToString(),
				["star_point_2"] = (star1 * 2).ToString(), ["star_point_3"] = (star1 * 3).ToString(), ["star_reward_1"] = "1",
				["star_reward_2"] = "2", ["star_reward_3"] = "3", ["moves"] = moves.ToString(), ["mission"] = "1",
				["mission_count"] = "0", ["collect_data"] = "", ["bottom_board"] = "0^0^0^0^0^0^0^0",
				["drop_data"] = string.Join("/", drop.Contains("/") ? new[] { drop } : new[] { drop, drop, drop, drop, drop, drop, drop, drop }),
			}
		};
		PathologicalGames.SpawnPool.PrefabProvider = Prefabs.ForPool;
		Scenes.MakeObject("DontDestroy", "=c_dontdestroy Loading=Loading", false).SetActive(true);
		Scenes.Load("GamePlay");
		// The end popup's panels start hidden in the scene.
		GameEndPopup end = UnityEngine.Object.FindObjectOfType<GameEndPopup>();
		end.Switch_Continue.SetActive(false);
		end.Switch_Clear.SetActive(false);
		end.NoShuffleSwitch.SetActive(false);
		// On failure the message lists the errors the engine logged while the level loaded.
		Assert.True(EngineLoop.RunUntil(() => GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && GameDefine.isTouch), string.Join("\n", Debug.Errors));
		return UnityEngine.Object.FindObjectOfType<GameManager>();
	}

	static Vector2 Screen(int x, int y)
	{
		// Cells are 80 pixels wide with the touch at the centre (+40), and y is flipped because
		// screen y grows upward; cell (2,7) is x = 200, y = SCREEN_HEIGHT - (START_Y + 600).
		return new Vector2(x * 80 + 40, GAME_DEFINE.SCREEN_HEIGHT - (GAME_DEFINE.START_Y + y * 80 + 40));
	}

	// A finger drag from one cell to its neighbour, then the wait until the board gives touch back
	// or stops in a popup.
	static void Swipe(int x1, int y1, int x2, int y2)
	{
		Input.PushTouch(TouchPhase.Began, Screen(x1, y1));
		Input.PushTouch(TouchPhase.Moved, Screen(x2, y2));
		Input.PushTouch(TouchPhase.Ended, Screen(x2, y2));
		// Three frames let the queued touches be read before the wait starts.
		EngineLoop.RunFrames(3);
		// The last move may end in a popup instead of giving touch back, so either ends the wait.
		Assert.True(EngineLoop.RunUntil(() => GameDefine.isTouch || GameDefine.INGAME_STATE == GameDefine.INGAME_POPUP || POPUP_DEFINE.POPUP_MANAGER.Count > 0));
	}

	// A swap of neighbours that makes (want true) or doesn't make (false) a line.
	static (int, int, int, int) FindSwap(GameManager gm, bool makesLine)
	{
		var list = gm._blockList;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				foreach (var (dx, dy) in new[] { (1, 0), (0, 1) })
				{
					int x2 = x + dx, y2 = y + dy;
					if (x2 > 7 || y2 > 7 || !gm._blockUtil.crossAbleCheck(x, y, x2, y2)) continue;
					(list[x][y], list[x2][y2]) = (list[x2][y2], list[x][y]);
					bool line = gm._blockUtil.isStreak(x, y) || gm._blockUtil.isStreak(x2, y2);
					(list[x][y], list[x2][y2]) = (list[x2][y2], list[x][y]);
					if (line == makesLine) return (x, y, x2, y2);
				}
		// Thrown when the board has no swap of the wanted kind.
		throw new Exception("no such swap");
	}

	[Fact]
	public void ScoreLevelPlayedByTouchReachesTheClearPopup()
	{
		// Five moves and a first star at 60, which one line reaches.
		GameManager gm = StartLevel(RandomMap, FourColourDrop, 5, 60);
		var (x1, y1, x2, y2) = FindSwap(gm, true);

		Swipe(x1, y1, x2, y2);

		Assert.True(EngineLoop.RunUntil(() => c_gv.isGameClear));
		Assert.True(gm.ws_score >= 60);
		Assert.Equal(GameDefine.INGAME_POPUP, GameDefine.INGAME_STATE);
		Assert.Equal(0, c_gv._moveCount);
		// The move counter ends at 0 while remainMove keeps the four moves left after the one
		// swap.
		Assert.Equal(4, int.Parse(c_gv.remainMove));
	}

	[Fact]
	public void LastMoveWithoutTheScoreOpensTheContinuePopup()
	{
		// A first star at 1,000,000 can't be reached with one move, so the game fails on moves.
		GameManager gm = StartLevel(RandomMap, FourColourDrop, 1, 1000000);
		var (x1, y1, x2, y2) = FindSwap(gm, true);

		Swipe(x1, y1, x2, y2);

		Assert.True(EngineLoop.RunUntil(() => POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMECONTINUE));
		Assert.Equal(GameDefine.MISSION_FAIL_MOVE, gm.failedType);
		Assert.Equal(0, c_gv._moveCount);
		Assert.False(c_gv.isGameClear);
	}

	[Fact]
	public void SwapWithoutLineGoesBackAndCostsNoMove()
	{
		// FourLineMap is used for its swaps that make no line; on the random map one may not
		// exist.
		GameManager gm = StartLevel(FourLineMap(), ColumnDrop(), 10, 1000000);
		var (x1, y1, x2, y2) = FindSwap(gm, false);
		BlockData a = gm._blockUtil.getBlock(x1, y1), b = gm._blockUtil.getBlock(x2, y2);

		Swipe(x1, y1, x2, y2);

		Assert.Equal(10, c_gv._moveCount);
		Assert.Same(a, gm._blockUtil.getBlock(x1, y1));
		Assert.Same(b, gm._blockUtil.getBlock(x2, y2));
		Assert.Equal(BlockData.getWorldPos(x1, y1), a._MainObj.transform.position);
		Assert.Equal(0, gm.ws_score);
	}

	[Fact]
	public void LineOfFourLeavesAHorizontalMagicBlockAndCostsOneMove()
	{
		GameManager gm = StartLevel(FourLineMap(), ColumnDrop(), 10, 1000000);

		// Fills the gap in row 7 for the line of four.
		Swipe(2, 6, 2, 7);

		Assert.Equal(9, c_gv._moveCount);
		BlockData magic = gm._blockUtil.getBlock(2, 7);
		Assert.Equal(BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL, magic.getMagicBlock());
		Assert.Equal("B05", magic._colorType);
		Assert.Equal("block_B05_h", magic._MainObj.GetComponent<tk2dSprite>().spriteName);
		// Four blocks plus the bonus of the horizontal block they leave.
		Assert.Equal(4 * GameDefine.SCORE_BLOCK + GameDefine.SCORE_HORIZONTAL, gm.ws_score);
		// The column refills make no new line, so the score is only the swipe's.
		Assert.Equal(0, gm._blockUtil.findLines().Count);
		for (int x = 0; x < 8; x++) Assert.NotNull(gm._blockUtil.getBlock(x, 0));
	}

	[Fact]
	public void DartOnAHorizontalMagicBlockClearsItsWholeRow()
	{
		GameManager gm = StartLevel(FourLineMap(), ColumnDrop(), 10, 1000000);
		Swipe(2, 6, 2, 7);
		var rowBefore = new List<BlockData>();
		for (int x = 0; x < 8; x++) rowBefore.Add(gm._blockUtil.getBlock(x, 7));

		// The dart is chosen by setting the item state directly; a single Began touch then aims
		// it.
		GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_DART;
		Input.PushTouch(TouchPhase.Began, Screen(2, 7));
		EngineLoop.RunFrames(2);
		Assert.True(EngineLoop.RunUntil(() => GameDefine.isTouch));

		Assert.All(rowBefore, b => Assert.True(b._isremoved));
		// The cleared row has been refilled.
		for (int x = 0; x < 8; x++) Assert.NotNull(gm._blockUtil.getBlock(x, 7));
		// The dart costs no move: the 9 left after the swipe stands.
		Assert.Equal(9, c_gv._moveCount);
	}
}
