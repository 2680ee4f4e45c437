using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the magic blocks clear: a row (horizontal), a column (vertical), both (cross) or every
/// block of one colour (wild). Bring-down pieces are never blasted.
/// </summary>
public class MagicBlockUtil
{
	private GameManager _gameManager;

	public MagicBlockUtil(GameManager __gameManager)
	{
		_gameManager = __gameManager;
	}

	private BlockData getBlock(int __x, int __y)
	{
		return _gameManager._blockUtil.getBlock(__x, __y);
	}

	private void addTarget(List<BlockData> __list, BlockData __block)
	{
		if (__block != null && !(__block is BringDownBlock))
			__list.Add(__block);
	}

	public List<BlockData> getEffectTargets(int __x, int __y, int __magicType, int __color)
	{
		List<BlockData> list = new List<BlockData>();
		if (__magicType == BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL || __magicType == BlockDefine.MAGICBLOCK_TYPE_CROSS)
			for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
				addTarget(list, getBlock(x, __y));
		if (__magicType == BlockDefine.MAGICBLOCK_TYPE_VERTICAL || __magicType == BlockDefine.MAGICBLOCK_TYPE_CROSS)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
				addTarget(list, getBlock(__x, y));
		if (__magicType == BlockDefine.MAGICBLOCK_TYPE_WILD)
		{
			if (!BlockUtil.isNormalColor(__color))
				__color = BlockData.getRandomColor()[2] - '0';
			list.AddRange(getColorBlocks(__color));
		}
		return list;
	}

	public List<BlockData> getColorBlocks(int __color)
	{
		List<BlockData> list = new List<BlockData>();
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
				if (_gameManager._blockUtil.checkBlock(__color, x, y))
					list.Add(getBlock(x, y));
		return list;
	}

	public List<BlockData> getAllBlocks()
	{
		List<BlockData> list = new List<BlockData>();
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
				addTarget(list, getBlock(x, y));
		return list;
	}

	/// <summary>
	/// Normal blocks that are not magic yet.
	/// </summary>
	public List<BlockData> getPlainBlocks()
	{
		List<BlockData> list = new List<BlockData>();
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			{
				BlockData block = getBlock(x, y);
				if (block is NormalBlock && block.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_NONE)
					list.Add(block);
			}
		return list;
	}

	/// <summary>
	/// Fires a magic blast at a cell whose piece stays (a bring-down piece got the new magic block).
	/// The cleared cells are dropped by the next board check.
	/// </summary>
	public void magicBlockEffect(Vector2 __pos, int __magicType, bool __isRemove)
	{
		if (__isRemove)
			_gameManager._blockUtil.blockremove(getEffectTargets((int)__pos.x, (int)__pos.y, __magicType, -1), BlockDefine.BLOCK_REMOVE_TYPE_COMBINE, false);
	}
}
