using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// The block grid and its rules: lookup, swap checks and the swap itself, line search, removal
/// (with the magic blocks' blasts), boosters and the selection cursor.
/// </summary>
public class BlockUtil
{
	private const float SWAP_TIME = 0.2f;
	private const float REMOVE_DELAY = 0.2f;

	private GameManager _gameManager;
	public MagicBlockUtil _magicblockUtil;
	private GameObject _cursor;
	private bool _isNeedDrop;
	private int _swapX1 = -1, _swapY1 = -1, _swapX2 = -1, _swapY2 = -1;

	public BlockUtil(GameManager __gameManager)
	{
		_gameManager = __gameManager;
		_magicblockUtil = new MagicBlockUtil(__gameManager);
	}

	private List<List<BlockData>> blockList { get { return _gameManager._blockList; } }

	public BlockData getBlock(int __x, int __y)
	{
		if (__x < 0 || __y < 0 || __x >= BlockDefine.BLOCK_ROW_TOTAL_COUNT || __y >= BlockDefine.BLOCK_COL_TOTAL_COUNT)
			return null;
		return blockList[__x][__y];
	}

	public static bool isNormalColor(int __color)
	{
		return (__color > 0 && __color < 8) || __color == 9;
	}

	/// <summary>
	/// True when the cell holds a block of that colour that can be part of a line.
	/// </summary>
	public bool checkBlock(int __color, int __x, int __y)
	{
		BlockData block = getBlock(__x, __y);
		return block != null && block._isMatchAble && isNormalColor(__color) && block.getColor() == __color;
	}

	private int runLength(int __color, int __x, int __y, int __dx, int __dy)
	{
		int count = 0;
		for (int i = 1; checkBlock(__color, __x + __dx * i, __y + __dy * i); i++)
			count++;
		return count;
	}

	/// <summary>
	/// True when the block in the cell stands in a line of three or more.
	/// </summary>
	public bool isStreak(int __x, int __y)
	{
		BlockData block = getBlock(__x, __y);
		if (block == null)
			return false;
		int color = block.getColor();
		if (!checkBlock(color, __x, __y))
			return false;
		return runLength(color, __x, __y, -1, 0) + runLength(color, __x, __y, 1, 0) >= 2
			|| runLength(color, __x, __y, 0, -1) + runLength(color, __x, __y, 0, 1) >= 2;
	}

	public void swapBlockData(int __x1, int __y1, int __x2, int __y2)
	{
		BlockData temp = blockList[__x1][__y1];
		blockList[__x1][__y1] = blockList[__x2][__y2];
		blockList[__x2][__y2] = temp;
	}

	/// <summary>
	/// The top row where new blocks are made: the first row with a cell a block can rest on.
	/// </summary>
	public int getNewblockAbleTopPosY()
	{
		for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
				if (_gameManager._tileUtil.isBlockTile(_gameManager._tileUtil.getTile(x, y)))
					return y;
		return 0;
	}

	public int getMapBringDownBlockCount()
	{
		int count = 0;
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
				if (blockList[x][y] is BringDownBlock)
					count++;
		return count;
	}

	public bool moveAbleBlockCheck(int __x, int __y)
	{
		BlockData block = getBlock(__x, __y);
		return block != null && block._isSwapAble;
	}

	public bool itemAbleBlockCheck(int __x, int __y)
	{
		return getBlock(__x, __y) != null;
	}

	/// <summary>
	/// Two different swappable blocks side by side (not diagonal).
	/// </summary>
	public bool crossAbleCheck(int __x1, int __y1, int __x2, int __y2)
	{
		return System.Math.Abs(__x1 - __x2) + System.Math.Abs(__y1 - __y2) == 1 && moveAbleBlockCheck(__x1, __y1) && moveAbleBlockCheck(__x2, __y2);
	}

	public void SetCursor(int __x, int __y, bool __isShow)
	{
		if (_cursor == null)
		{
			_cursor = new GameObject("Cursor");
			_cursor.AddComponent<tk2dSprite>().SetSprite("block_cursor");
			_cursor.transform.SetParent(_gameManager.transform);
		}
		_cursor.SetActive(__isShow);
		if (__isShow)
			_cursor.transform.position = BlockData.getWorldPos(__x, __y) + new Vector3(0, 0, -1f);
	}

	private void moveView(BlockData __block, int __x, int __y, TweenDelegate.TweenCallback __complete)
	{
		TweenParms parms = new TweenParms().Prop("position", BlockData.getWorldPos(__x, __y)).Ease(EaseType.Linear);
		if (__complete != null)
			parms.OnComplete(__complete);
		HOTween.To(__block._MainObj.transform, SWAP_TIME, parms);
	}

	private void swapData(int __x1, int __y1, int __x2, int __y2)
	{
		swapBlockData(__x1, __y1, __x2, __y2);
		blockList[__x1][__y1].posChange(__x1, __y1, true, false);
		blockList[__x2][__y2].posChange(__x2, __y2, true, false);
	}

	/// <summary>
	/// The player's swap. It counts as a move only when it makes a line or fires magic blocks;
	/// otherwise the blocks go back and touch is given back.
	/// </summary>
	public void blockSwap(int __x1, int __y1, int __x2, int __y2)
	{
		_gameManager._shuffleAndHintUtil.timerStopAndReset();
		// Hinted blocks go back to their normal frame.
		foreach (List<BlockData> col in blockList)
			foreach (BlockData block in col)
				if (block != null)
					block.BlockDownEffect();
		swapData(__x1, __y1, __x2, __y2);
		moveView(blockList[__x1][__y1], __x1, __y1, null);
		moveView(blockList[__x2][__y2], __x2, __y2, () => swapCheck(__x1, __y1, __x2, __y2));
	}

	private void swapCheck(int __x1, int __y1, int __x2, int __y2)
	{
		BlockData a = blockList[__x1][__y1];
		BlockData b = blockList[__x2][__y2];
		bool wildA = a.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_WILD;
		bool wildB = b.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_WILD;

		if (wildA || wildB)
		{
			_gameManager.moveUse();
			List<BlockData> targets = new List<BlockData>();
			targets.Add(wildA ? a : b);
			BlockData other = wildA ? b : a;
			if (wildA && wildB)
				targets.AddRange(_magicblockUtil.getAllBlocks());
			else
				targets.AddRange(_magicblockUtil.getColorBlocks(other.getColor()));
			wildSetColor(wildA ? a : b, other.getColor());
			blockremove(targets, BlockDefine.BLOCK_REMOVE_TYPE_COMBINE, true);
			return;
		}
		if (a.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && b.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE)
		{
			_gameManager.moveUse();
			blockremove(new List<BlockData> { a, b }, BlockDefine.BLOCK_REMOVE_TYPE_COMBINE, true);
			return;
		}
		if (isStreak(__x1, __y1) || isStreak(__x2, __y2))
		{
			_gameManager.moveUse();
			_swapX1 = __x1; _swapY1 = __y1; _swapX2 = __x2; _swapY2 = __y2;
			allBlockCheck();
			return;
		}
		swapData(__x1, __y1, __x2, __y2);
		moveView(blockList[__x1][__y1], __x1, __y1, null);
		moveView(blockList[__x2][__y2], __x2, __y2, () => {
			GameDefine.isTouch = true;
			_gameManager._shuffleAndHintUtil.timerStart();
		});
	}

	// A wild block fired by a swap takes the partner's colour, so its blast clears that colour.
	private void wildSetColor(BlockData __wild, int __color)
	{
		if (isNormalColor(__color))
			__wild._colorType = "B0" + __color;
	}

	/// <summary>
	/// The shovel: moves the first block to the second cell and the other way, then resolves as a
	/// free move (no move is counted).
	/// </summary>
	public void swapBlockForSap(int __x1, int __y1, int __x2, int __y2)
	{
		if (getBlock(__x1, __y1) == null || getBlock(__x2, __y2) == null)
		{
			GameDefine.isTouch = true;
			return;
		}
		swapData(__x1, __y1, __x2, __y2);
		blockList[__x1][__y1].posChange(__x1, __y1, true, true);
		blockList[__x2][__y2].posChange(__x2, __y2, true, true);
		_swapX1 = __x1; _swapY1 = __y1; _swapX2 = __x2; _swapY2 = __y2;
		allBlockCheck();
	}

	/// <summary>
	/// The colour booster: the block becomes a wild magic block.
	/// </summary>
	public void itemForWild(int __x, int __y)
	{
		BlockData block = getBlock(__x, __y);
		block._colorType = BlockDefine.DB_BLOCK_COLOR_WILD;
		block._magicBlockType = BlockDefine.MAGICBLOCK_TYPE_WILD;
		block.colorSetting();
		// Game.onPressBallon takes touch away right after this call, so the check runs once the brush has landed.
		_gameManager.StartCoroutine(checkAfter());
	}

	private IEnumerator checkAfter()
	{
		yield return new WaitForSeconds(REMOVE_DELAY);
		allBlockCheck();
	}

	/// <summary>
	/// The duck hammer: every block but the bring-down pieces is cleared.
	/// </summary>
	public void allblockremove()
	{
		blockremove(_magicblockUtil.getAllBlocks(), BlockDefine.BLOCK_REMOVE_TYPE_ITEM, true);
	}

	public void removeObstacleByDart(BlockData __block)
	{
		blockremove(new List<BlockData> { __block }, BlockDefine.BLOCK_REMOVE_TYPE_ITEM, true);
	}

	/// <summary>
	/// Pre-game booster: a random plain block becomes the given magic block.
	/// </summary>
	public void addMagicBlock(int __magicType, int __count)
	{
		List<BlockData> plain = _magicblockUtil.getPlainBlocks();
		if (plain.Count == 0)
			return;
		BlockData block = plain[Random.Range(0, plain.Count)];
		if (__magicType == BlockDefine.MAGICBLOCK_TYPE_WILD)
			block._colorType = BlockDefine.DB_BLOCK_COLOR_WILD;
		block._magicBlockType = __magicType;
		block.colorSetting();
	}

	/// <summary>
	/// Removes the blocks. A hit that a block absorbs (a rope) leaves it; a magic block's blast adds
	/// its targets. __isDepth starts the drop shortly after; otherwise the next check drops.
	/// </summary>
	public void blockremove(List<BlockData> __list, int __removeType, bool __isDepth)
	{
		List<BlockData> targets = new List<BlockData>(__list);
		for (int i = 0; i < targets.Count; i++)
		{
			BlockData block = targets[i];
			if (block == null || block._isremoved || getBlock(block._posX, block._posY) != block)
				continue;
			if (block.onHit())
				continue;
			int magic = block.getMagicBlock();
			removeOne(block);
			// A line scores its own blocks (allBlockCheck); blast targets and the blocks of boosters,
			// special swaps and the finale score here, one block score each.
			if (i >= __list.Count || __removeType != BlockDefine.BLOCK_REMOVE_TYPE_NONE)
				_gameManager.addScore(GameDefine.SCORE_BLOCK, false);
			if (magic != BlockDefine.MAGICBLOCK_TYPE_NONE)
				targets.AddRange(_magicblockUtil.getEffectTargets(block._posX, block._posY, magic, block.getColor()));
		}
		if (__isDepth)
			_gameManager.StartCoroutine(dropAfter());
		else
			_isNeedDrop = true;
	}

	private void removeOne(BlockData __block)
	{
		blockList[__block._posX][__block._posY] = null;
		_gameManager.blockRemoved(__block);
		__block.deinit(true);
	}

	private IEnumerator dropAfter()
	{
		yield return new WaitForSeconds(REMOVE_DELAY);
		_isNeedDrop = false;
		_gameManager._blockDropManager.blockDrop();
	}

	/// <summary>
	/// Runs when the board has settled after a drop: drops what earlier removals left, else clears
	/// every line (making the magic blocks of lines of four and five), else ends the turn.
	/// </summary>
	public void allBlockCheck()
	{
		if (_isNeedDrop)
		{
			_isNeedDrop = false;
			_gameManager._blockDropManager.blockDrop();
			return;
		}
		List<List<BlockData>> groups = findLines();
		if (groups.Count == 0)
		{
			_swapX1 = _swapY1 = _swapX2 = _swapY2 = -1;
			_gameManager.turnEnd();
			return;
		}
		GlobalVariable.c_gv.isCombo = true;
		List<BlockData> removeList = new List<BlockData>();
		foreach (List<BlockData> group in groups)
		{
			_gameManager.addScore(GameDefine.SCORE_BLOCK * group.Count, true);
			// The finale makes no new magic blocks, so that it comes to an end.
			int magic = _gameManager._isRemainMoveEffect ? BlockDefine.MAGICBLOCK_TYPE_NONE : getGroupMagicType(group);
			if (magic != BlockDefine.MAGICBLOCK_TYPE_NONE)
			{
				BlockData at = getMagicPosBlock(group, magic);
				string color = magic == BlockDefine.MAGICBLOCK_TYPE_WILD ? BlockDefine.DB_BLOCK_COLOR_WILD : group[0]._colorType;
				GameObject effect = _gameManager._effectManager.makeMagicEffect(at._posX, at._posY, magic, color);
				_gameManager._blockDropManager._afterDropList.addNewMagicBlockList(at._posX, at._posY, effect, effect.name, magic, color);
			}
			removeList.AddRange(group);
			foreach (BlockData block in group)
				addNeighborBreak(block._posX, block._posY, removeList);
		}
		_swapX1 = _swapY1 = _swapX2 = _swapY2 = -1;
		blockremove(removeList, BlockDefine.BLOCK_REMOVE_TYPE_NONE, true);
	}

	private void addNeighborBreak(int __x, int __y, List<BlockData> __list)
	{
		BlockData[] around = { getBlock(__x - 1, __y), getBlock(__x + 1, __y), getBlock(__x, __y - 1), getBlock(__x, __y + 1) };
		foreach (BlockData block in around)
			if (block != null && block.isNeighborBreak() && !__list.Contains(block))
				__list.Add(block);
	}

	/// <summary>
	/// Every line of three or more. Lines that share a block make one group (an L or T shape).
	/// </summary>
	public List<List<BlockData>> findLines()
	{
		List<List<BlockData>> runs = new List<List<BlockData>>();
		for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			{
				addRun(runs, x, y, 1, 0);
				addRun(runs, x, y, 0, 1);
			}

		List<List<BlockData>> groups = new List<List<BlockData>>();
		foreach (List<BlockData> run in runs)
		{
			List<BlockData> into = null;
			foreach (List<BlockData> group in groups)
				if (group.Exists(b => run.Contains(b)))
				{
					into = group;
					break;
				}
			if (into == null)
				groups.Add(new List<BlockData>(run));
			else
				foreach (BlockData block in run)
					if (!into.Contains(block))
						into.Add(block);
		}
		return groups;
	}

	// A run starting at (x,y) in direction (dx,dy), only from its first cell.
	private void addRun(List<List<BlockData>> __runs, int __x, int __y, int __dx, int __dy)
	{
		BlockData block = getBlock(__x, __y);
		if (block == null)
			return;
		int color = block.getColor();
		if (!checkBlock(color, __x, __y) || checkBlock(color, __x - __dx, __y - __dy))
			return;
		int length = 1 + runLength(color, __x, __y, __dx, __dy);
		if (length < 3)
			return;
		List<BlockData> run = new List<BlockData>();
		for (int i = 0; i < length; i++)
			run.Add(getBlock(__x + __dx * i, __y + __dy * i));
		__runs.Add(run);
	}

	/// <summary>
	/// Five in a row makes a wild block, an L or T a cross, four in a row a horizontal or vertical
	/// one (by the line's direction).
	/// </summary>
	private int getGroupMagicType(List<BlockData> __group)
	{
		int minX = 99, maxX = -1, minY = 99, maxY = -1;
		foreach (BlockData b in __group)
		{
			minX = System.Math.Min(minX, b._posX); maxX = System.Math.Max(maxX, b._posX);
			minY = System.Math.Min(minY, b._posY); maxY = System.Math.Max(maxY, b._posY);
		}
		int width = maxX - minX + 1, height = maxY - minY + 1;
		if (width >= 5 || height >= 5)
			return BlockDefine.MAGICBLOCK_TYPE_WILD;
		if (width >= 3 && height >= 3)
			return BlockDefine.MAGICBLOCK_TYPE_CROSS;
		if (width == 4)
			return BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL;
		if (height == 4)
			return BlockDefine.MAGICBLOCK_TYPE_VERTICAL;
		return BlockDefine.MAGICBLOCK_TYPE_NONE;
	}

	// The swapped cell when it is part of the group, the corner of an L/T, else the second block.
	private BlockData getMagicPosBlock(List<BlockData> __group, int __magic)
	{
		foreach (BlockData b in __group)
			if ((b._posX == _swapX1 && b._posY == _swapY1) || (b._posX == _swapX2 && b._posY == _swapY2))
				return b;
		if (__magic == BlockDefine.MAGICBLOCK_TYPE_CROSS)
			foreach (BlockData b in __group)
				if (__group.Exists(o => o != b && o._posY == b._posY) && __group.Exists(o => o != b && o._posX == b._posX))
					return b;
		return __group[1];
	}
}
