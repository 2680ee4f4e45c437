/// <summary>
/// Global game settings: the chosen level, the level and stage counts the server sends, and the
/// 640 x 960 screen the board is laid out on (80 px cells, the grid starting 160 px from the top).
/// </summary>
public static class GAME_DEFINE
{
	public static int SELECT_LEVEL = 1;
	public static int MaxLevel;
	public static int MaxStage;
	public static bool isNextLevel = false;

	public static float DEFAULT_WIDTH = 640f;
	public static float SCREEN_HEIGHT = 960f;
	public static float START_Y = 160f;
	public static float SCALE_X = 1f;
	public static float SCALE_Y2 = 1f;
}
