
/// <summary>
/// Board size, block codes and magic block kinds. The level codes are the ones map_data and
/// drop_data use (see the level format note).
/// </summary>
public static class BlockDefine
{
	// ROW is the column count (x), COL the row count (y).
	public const int BLOCK_ROW_TOTAL_COUNT = 8;
	public const int BLOCK_COL_TOTAL_COUNT = 8;

	public const int MAGICBLOCK_TYPE_NONE = 0;
	public const int MAGICBLOCK_TYPE_HORIZONTAL = 1;
	public const int MAGICBLOCK_TYPE_VERTICAL = 2;
	public const int MAGICBLOCK_TYPE_CROSS = 3;
	public const int MAGICBLOCK_TYPE_WILD = 4;

	public const int BLOCK_REMOVE_TYPE_NONE = 0;
	public const int BLOCK_REMOVE_TYPE_ITEM = 1;
	public const int BLOCK_REMOVE_TYPE_COMBINE = 2;

	public const string DB_BLOCK_COLOR_EMPTY = "-";
	public const string DB_BLOCK_COLOR_RANDOM = "R";
	public const string DB_BLOCK_COLOR_WILD = "B00";
	public const string DB_BLOCK_BRINGDOWN = "B08";

	public const string DB_OBSTACLE_FIRST_NAME = "O";
	public const string DB_BLOCK_OBSTACLE_TYPE_NONE = "00";
	public const string DB_BLOCK_OBSTACLE_TYPE_STONE = "OS";
	public const string DB_BLOCK_OBSTACLE_TYPE_C_ROPE = "OR";
	public const string DB_BLOCK_OBSTACLE_TYPE_C_BALLOON = "OB";
	public const string DB_BLOCK_OBSTACLE_TYPE_SPONGE = "OP";
	public const string DB_BLOCK_OBSTACLE_TYPE_C_RANDOM = "OX";
	public const string DB_BLOCK_OBSTACLE_TYPE_C_BOMB = "OM";
	public const string DB_BLOCK_OBSTACLE_TYPE_DUCK = "OD";

	public static bool IsBringDownBlock(string __type)
	{
		return __type == DB_BLOCK_BRINGDOWN;
	}
}
