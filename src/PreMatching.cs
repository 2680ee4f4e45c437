using System.Collections.Generic;

/// <summary>
/// Deals new colours to the plain blocks so that the board has no line and at least one move: used
/// for the level's random start and as the shuffle when no move is left.
/// </summary>
public class PreMatching
{
	private const int TRY_COUNT = 50;
	private GameManager _gameManager;

	public PreMatching(GameManager __gameManager)
	{
		_gameManager = __gameManager;
	}

	public void run()
	{
		List<BlockData> plain = _gameManager._blockUtil._magicblockUtil.getPlainBlocks();
		for (int t = 0; t < TRY_COUNT; t++)
		{
			foreach (BlockData block in plain)
				block._colorType = BlockData.getRandomColor();
			foreach (BlockData block in plain)
				for (int k = 0; k < 10 && _gameManager._blockUtil.isStreak(block._posX, block._posY); k++)
					block._colorType = BlockData.getRandomColor();
			if (_gameManager._blockUtil.findLines().Count == 0 && _gameManager._shuffleAndHintUtil.removeAbleCheck(_gameManager._blockList))
				break;
		}
		foreach (BlockData block in plain)
			block.colorSetting();
	}
}
