using System.Collections.Generic;

/// <summary>
/// Obstacle turns: ducks (three in a line fly off), bombs (count down per move) and colour-changing
/// blocks.
/// </summary>
public class ObstacleUtil
{
	private GameManager _gameManager;
	private List<BlockData> _duckList = new List<BlockData>();

	public ObstacleUtil(GameManager __gameManager)
	{
		_gameManager = __gameManager;
	}

	public void duckInit()
	{
		_duckList.Clear();
	}

	/// <summary>
	/// Three ducks in a row or column are removed together. True when that happened (the drop
	/// that follows comes back to the drop check).
	/// </summary>
	public bool duckObstacleCheck()
	{
		_duckList.Clear();
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			{
				if (isDuck(x, y) && isDuck(x + 1, y) && isDuck(x + 2, y))
					addDucks(x, y, 1, 0);
				if (isDuck(x, y) && isDuck(x, y + 1) && isDuck(x, y + 2))
					addDucks(x, y, 0, 1);
			}
		if (_duckList.Count == 0)
			return false;
		_gameManager._blockUtil.blockremove(_duckList, BlockDefine.BLOCK_REMOVE_TYPE_NONE, true);
		return true;
	}

	private bool isDuck(int __x, int __y)
	{
		return _gameManager._blockUtil.getBlock(__x, __y) is Obstacle_Duck;
	}

	private void addDucks(int __x, int __y, int __dx, int __dy)
	{
		for (int i = 0; i < 3; i++)
		{
			BlockData duck = _gameManager._blockUtil.getBlock(__x + __dx * i, __y + __dy * i);
			if (!_duckList.Contains(duck))
				_duckList.Add(duck);
		}
	}

	/// <summary>
	/// One move was made: bombs count down, colour-changing blocks change.
	/// </summary>
	public void moveTurn()
	{
		foreach (BlockData block in getBlocks())
		{
			if (block is Obstacle_C_Bomb)
				((Obstacle_C_Bomb)block).countDown(-1);
			if (block is Obstacle_C_Random)
				((Obstacle_C_Random)block).changeColor();
		}
	}

	public bool isBombExploded()
	{
		foreach (BlockData block in getBlocks())
			if (block is Obstacle_C_Bomb && ((Obstacle_C_Bomb)block)._count <= 0)
				return true;
		return false;
	}

	public void addBombCount(int __add)
	{
		foreach (BlockData block in getBlocks())
			if (block is Obstacle_C_Bomb)
				((Obstacle_C_Bomb)block).countDown(__add);
	}

	private List<BlockData> getBlocks()
	{
		List<BlockData> list = new List<BlockData>();
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
				if (_gameManager._blockUtil.getBlock(x, y) != null)
					list.Add(_gameManager._blockUtil.getBlock(x, y));
		return list;
	}
}
