/*
 * Keeps two queues of work that follow a board drop: magic blocks waiting to be removed, and new
 * magic blocks to be placed. magicBlockRemove pops entries from the end of the removal list,
 * skipping ones already removed, and passes the batch to the block utility; it calls
 * dropCompleteCheck instead when nothing live is left. newMagicBlock hands every queued new block
 * to the effect manager and records how many it handed out. newMagicBlockStep2 converts one board
 * cell, adds the score and decrements that count, and it calls dropCompleteCheck when the count
 * reaches zero, so it needs one call per handed-out block. AfterDropListInit must run before any
 * add or count call, since both lists stay null until then.
 */
using System.Collections.Generic;
using DorteRia.Global;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class AfterDropList : MonoBehaviour
{
    /// <summary>
    /// Used as a stack: entries are always read and removed from the end.
    /// </summary>
    private List<BlockData> _removeMagicBlockDA;
    private List<NewMagicBlockAfterDrop> _newMagicBlockList;
    /// <summary>
    /// Set from the new-block count in newMagicBlockStep1 and counted down by newMagicBlockStep2;
    /// zero means the last placement has landed.
    /// </summary>
    private int _remainMagicBlockCount;
    private bool _isBlockDropAgain;
    public GameManager _gameManager;
    
    /// <summary>
    /// Replaces both lists, so anything still queued is dropped.
    /// </summary>
    public void AfterDropListInit()
    {
        _removeMagicBlockDA = new List<BlockData>();
        _newMagicBlockList = new List<NewMagicBlockAfterDrop>();
    }

    public void addRemoveMagicBlock(BlockData __block)
    {
        _removeMagicBlockDA.Add(__block);
    }

    public int getRemoveMagicBlockCount()
    {
        return _removeMagicBlockDA.Count;
    }

    /// <summary>
    /// Only one live block is removed per call, and the entries popped before it ride along.
    /// Example: list [A, B(removed), C(removed)] pops C, then B, then A; A is live, so blockremove
    /// gets [C, B, A]. If every entry was already removed, the list empties and dropCompleteCheck
    /// runs instead.
    /// </summary>
    public void magicBlockRemove()
    {
        if (_removeMagicBlockDA.Count > 0)
        {
            BlockData block = null;
            List<BlockData> sameblocks = new List<BlockData>();
            // Keeps popping while the last block taken is already removed; stops at the first live
            // one or when the list runs out.
            while (_removeMagicBlockDA.Count > 0 && (block == null || block._isremoved))
            {
                block = _removeMagicBlockDA[_removeMagicBlockDA.Count - 1];
                _removeMagicBlockDA.Remove(block);
                sameblocks.Add(block);
            }
            if (block != null && !block._isremoved)
            {
                _gameManager._blockUtil.blockremove(sameblocks, BlockDefine.BLOCK_REMOVE_TYPE_COMBINE, true);
            }
            else
            {
                _gameManager._blockDropManager.dropCompleteCheck();
            }
        }
        else
        {
            _gameManager._blockDropManager.dropCompleteCheck();
        }
    }

    /// <summary>
    /// Queues the record and returns it so the caller can keep a reference; the appear sound plays
    /// only when effects are on.
    /// </summary>
    public NewMagicBlockAfterDrop addNewMagicBlockList(int __x, int __y, GameObject __effectDisObj, string __mcName, int __magicblockType, string __colorType)
    {
        NewMagicBlockAfterDrop newMagicBlockAfterDrop = new NewMagicBlockAfterDrop(__x, __y, __effectDisObj, __mcName, __magicblockType, __colorType);
        _newMagicBlockList.Add(newMagicBlockAfterDrop);

        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONSPECIALAPEAR);
        return newMagicBlockAfterDrop;
    }

    public int getNewMagicBlockCount()
    {
        return _newMagicBlockList.Count;
    }

    public void newMagicBlock()
    {
        newMagicBlockStep1();
    }

    /// <summary>
    /// Pops from the end, so blocks reach the effect manager in the reverse of the order they were
    /// added. With an empty list the count is set to zero, no effect starts, and nothing here calls
    /// dropCompleteCheck.
    /// </summary>
    private void newMagicBlockStep1()
    {
        NewMagicBlockAfterDrop newMagicBlockAfterDrop = null;
        _remainMagicBlockCount = getNewMagicBlockCount();
        while (_newMagicBlockList.Count != 0)
        {
            newMagicBlockAfterDrop = _newMagicBlockList[_newMagicBlockList.Count - 1];
            _newMagicBlockList.Remove(_newMagicBlockList[_newMagicBlockList.Count - 1]);
            _gameManager._effectManager.setNewMagicBlock(newMagicBlockAfterDrop);
        }
    }

    public void newMagicBlockStep2(NewMagicBlockAfterDrop __newMagicBlockAfterDrop)
    {
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Stop(SoundCommon.ONSPECIALROLL);
            AudioController.Play(SoundCommon.ONSPECIALLAND);
        }
        _gameManager._effectManager.effectComplete(__newMagicBlockAfterDrop._effectDisobj);
        BlockData blockData = _gameManager._blockUtil.getBlock(__newMagicBlockAfterDrop._x, __newMagicBlockAfterDrop._y);
        if (blockData != null)
        {
            // A normal block is recoloured in place; the mission check is told about its old
            // colour first, before the colour is overwritten.
            if (blockData is NormalBlock)
            {
                _gameManager._topUI.CollectMissionCheck(blockData._colorType, blockData._posX, blockData._posY, false, string.Empty, false, string.Empty);
                blockData._colorType = __newMagicBlockAfterDrop._colorType;
                // The block type takes the colour string as well.
                blockData._blockType = __newMagicBlockAfterDrop._colorType;
                blockData._magicBlockType = __newMagicBlockAfterDrop._magicblockType;

                blockData.colorSetting();
                blockData.BlockDownEffect();
            }
            else if (blockData is BringDownBlock)
            {
                // A bring-down block is left in place; the magic effect fires at its cell instead
                // of converting it.
                _gameManager._blockUtil._magicblockUtil.magicBlockEffect(new Vector2(__newMagicBlockAfterDrop._x, __newMagicBlockAfterDrop._y), __newMagicBlockAfterDrop._magicblockType, true);
            }
            else
            {
                // Any other block is swapped out: a new NormalBlock with the queued colour and
                // magic type is built, the old one is deinitialised and its slot cleared, and the
                // new one goes into the grid and scene.
                BlockData _newBlockData = new NormalBlock(__newMagicBlockAfterDrop._x, __newMagicBlockAfterDrop._y, __newMagicBlockAfterDrop._colorType, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true, true);
                _newBlockData._colorType = __newMagicBlockAfterDrop._colorType;
                _newBlockData._magicBlockType = __newMagicBlockAfterDrop._magicblockType;
                _newBlockData.colorSetting();

                blockData.deinit(false);
                _gameManager._blockDropManager._blockList[blockData._posX][blockData._posY] = null;
                blockData = null;

                _gameManager._blockDropManager._blockList[__newMagicBlockAfterDrop._x][__newMagicBlockAfterDrop._y] = _newBlockData;
                _gameManager.addchildBlock(_newBlockData);
            }
            // The effect object is destroyed only when a block was found at the cell.
            s_util.destroyGameObject(__newMagicBlockAfterDrop._effectDisobj);
        }
        // Counted down even when the cell was empty, so the drop still completes.
        _remainMagicBlockCount--;
        if (_remainMagicBlockCount == 0)
        {
            _gameManager._blockDropManager.dropCompleteCheck();
        }

        // Screen position for the score popup: 80 units per cell, centred on the cell, with the y
        // index shifted by 3. Example: cell (2, 5) gives x = 200, y = 120.
        int __x = __newMagicBlockAfterDrop._x * 80 + 40;
        int __y = (__newMagicBlockAfterDrop._y - 3) * 80 - 40;

        // Each magic type adds its own score; any other type adds none.
        if (__newMagicBlockAfterDrop._magicblockType == BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL)
        {
            _gameManager._effectManager.addScoreEffect(GameDefine.SCORE_HORIZONTAL, __x, __y, false);
            _gameManager.addScore(GameDefine.SCORE_HORIZONTAL, false);
        }
        else if (__newMagicBlockAfterDrop._magicblockType == BlockDefine.MAGICBLOCK_TYPE_VERTICAL)
        {
            _gameManager._effectManager.addScoreEffect(GameDefine.SCORE_VERTICAL, __x, __y, false);
            _gameManager.addScore(GameDefine.SCORE_VERTICAL, false);
        }
        else if (__newMagicBlockAfterDrop._magicblockType == BlockDefine.MAGICBLOCK_TYPE_CROSS)
        {
            _gameManager._effectManager.addScoreEffect(GameDefine.SCORE_CROSS, __x, __y, false);
            _gameManager.addScore(GameDefine.SCORE_CROSS, false);
        }
        else if (__newMagicBlockAfterDrop._magicblockType == BlockDefine.MAGICBLOCK_TYPE_WILD)
        {
            _gameManager._effectManager.addScoreEffect(GameDefine.SCORE_WILD, __x, __y, false);
            _gameManager.addScore(GameDefine.SCORE_WILD, false);
        }
    }
}
