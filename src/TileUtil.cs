using System.Collections.Generic;

/// <summary>
/// The tile grid: lookup, tile layers of the TILE mission, splash cells of the SPLASH mission, and
/// the score of the layers cleared since the last drop.
/// </summary>
public class TileUtil
{
	private GameManager _gameManager;
	public List<List<TileData>> _tileList;
	private int _concreteScore;

	public TileUtil(GameManager __gameManager, List<List<TileData>> __tileList)
	{
		_gameManager = __gameManager;
		_tileList = __tileList;
	}

	public TileData getTile(int __x, int __y)
	{
		if (__x < 0 || __y < 0 || __x >= BlockDefine.BLOCK_ROW_TOTAL_COUNT || __y >= BlockDefine.BLOCK_COL_TOTAL_COUNT)
			return null;
		return _tileList[__x][__y];
	}

	/// <summary>
	/// True for a cell where a block can rest.
	/// </summary>
	public bool isBlockTile(TileData __tile)
	{
		return __tile != null && !(__tile is EmptyTile) && !(__tile is NormalDropAbleTile) && !(__tile is Tile_Faucet);
	}

	/// <summary>
	/// A block was cleared on the cell: one tile layer goes, a splash cell is painted.
	/// </summary>
	public void blockRemoved(int __x, int __y)
	{
		TileData tile = getTile(__x, __y);
		if (tile == null)
			return;
		if (tile._tileCount > 0)
		{
			tile._tileCount--;
			_concreteScore += GameDefine.SCORE_TILE;
			if (tile._tileCount > 0)
				tile.setSprite("tile_layer" + tile._tileCount);
			else
				tile._MainObj.SetActive(false);
		}
		if (tile._isSplash)
		{
			tile._isSplash = false;
			_concreteScore += GameDefine.SCORE_TILE;
			tile.setSprite("tile_splash_done");
		}
	}

	public void AddConcreteScore()
	{
		if (_concreteScore > 0)
			_gameManager.addScore(_concreteScore, false);
		_concreteScore = 0;
	}

	public int getRemainTileCount()
	{
		int count = 0;
		foreach (List<TileData> col in _tileList)
			foreach (TileData tile in col)
				count += tile._tileCount;
		return count;
	}

	public int getRemainSplashCount()
	{
		int count = 0;
		foreach (List<TileData> col in _tileList)
			foreach (TileData tile in col)
				if (tile._isSplash)
					count++;
		return count;
	}
}
