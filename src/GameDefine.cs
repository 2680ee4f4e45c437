using System.Collections.Generic;

/// <summary>
/// In-game runtime flags and constants: play state, touch lock, boosters, missions, fail types and
/// score values.
/// </summary>
public static class GameDefine
{
	public const int INGAME_PLAY = 1;
	public const int INGAME_POPUP = 2;
	public static int INGAME_STATE = 0;

	public static bool isTouch = false;
	public static bool isOnlyTouch = false;
	public static bool isSwap = false;
	public static bool isOptionButton = false;

	// Boosters armed from the bottom bar (0 = none).
	public const int INGAME_ITEM_DART = 1;
	public const int INGAME_ITEM_SAP = 2;
	public const int INGAME_ITEM_WILD = 3;
	public const int INGAME_ITEM_DUCKHAMMER = 4;
	public static int INGAME_ITEM_USE = 0;
	public static bool INGAME_ITEM_FLAG = false;
	public static bool INGAME_ITEM_CLOSE_FLAG = false;

	public const int POPUP_CONTINUE_CLOSE = 1;
	public const int POPUP_CONTINUE_BUY_MOVE = 2;
	public static int POPUP_INGAME_BUTTON = 0;
	public static int TEST_GAME_FAIL = 0;

	// Pre-game boosters, used once when the start popup closes.
	public static bool _isAddCrossItem = false;
	public static bool _isAddWildItem = false;
	public static bool _isAdd5Moves = false;
	public static bool _isAddSocial3MoveItem = false;

	public static bool isNewLevelOpen = false;

	// Colour numbers in play, collected from the level's drop rates.
	public static List<int> _colorAbleList = new List<int>();

	// GameModel.mission values.
	public const int MISSION_TYPE_SCORE = 1;
	public const int MISSION_TYPE_TILE = 2;
	public const int MISSION_TYPE_BRINGDOWN = 3;
	public const int MISSION_TYPE_SPLASH = 4;
	public const int MISSION_TYPE_BOSS = 5;
	public const int MISSION_TYPE_COLLECT = 6;

	// GameManager.failedType values.
	public const int MISSION_FAIL_MOVE = 1;
	public const int MISSION_FAIL_BOMB = 2;
	public const int MISSION_FAIL_NO_REMOVEABLE_BLOCK = 3;

	public const int SCORE_BLOCK = 20;
	public const int SCORE_TILE = 100;
	public const int SCORE_HORIZONTAL = 120;
	public const int SCORE_VERTICAL = 120;
	public const int SCORE_CROSS = 200;
	public const int SCORE_WILD = 300;
	public const int SCORE_BRINGDOWN = 1000;
}
