/*
 * Finds moves on a block board that would form a line of three or more, and highlights one as a
 * hint. hintStart is meant to be called every frame: while hinting is on and the game is in play
 * state, it adds up Time.deltaTime. Past five seconds it resets the count and runs hint on the
 * GameManager's block grid. hint gathers candidate moves from trial swaps of neighbouring
 * swappable blocks and from magic-block rules, then picks one at random and sets its blocks to the
 * idle frame. removeAbleCheck applies the same rules but only reports whether any move exists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ShuffleAndHintUtil : MonoBehaviour {

    private bool isHint = true;
    private float HINT_TIME = 0.0f;
    private float _hintTimer = 0.0f;
    private List<hintAbleList> _hintDA;
	
	public GameManager _gameManager;
	private System.Random rNum = new System.Random();
	
	public void ShuffleAndHintUtilInit(){
		// Must run before the first hint, since hint clears _hintDA without a null check. Calling
		// it again keeps the existing list and only re-enables hinting with the count at zero.
		if(_hintDA == null){
			_hintDA = new List<hintAbleList>();
		}
        isHint = true;
        HINT_TIME = 0;
	}
	
	public void hintStart(){
        if (isHint && GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY)
        {
            // At 60 frames per second this passes 5.0 after about 300 calls. hintTimerListener
            // then sets it back to 0, so a new hint comes at most once per five seconds of play
            // unless timerStart or timerStopAndReset resets the count earlier.
            HINT_TIME += Time.deltaTime;
            if (HINT_TIME > 5.0f)
            {
                hintTimerListener();
            }
        }
	}

    public void timerStart()
    {
        HINT_TIME = 0;
        isHint = true;
    }

    /// <summary>
    /// Turns hinting off as well as zeroing the count; hintStart does nothing until timerStart
    /// turns hinting back on.
    /// </summary>
    public void timerStopAndReset()
    {
        isHint = false;
        HINT_TIME = 0;
    }
	
	private void hintTimerListener(){

        HINT_TIME = 0;

		hint (_gameManager._blockList);
	}
	
	private void hintStopAndReset(){
	}
	
	private void hint(List<List<BlockData>> __blockList){
		// The candidate list is emptied first, so moves from an earlier hint do not carry over.
		_hintDA.Clear ();
		
		BlockData js1;
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT - 1; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT; j++) {
				
				// Vertical pass. It swaps a block with the one below it, records any line that
				// either cell would then join, and swaps them back so the grid is unchanged
				// afterwards. colStreak and rowStreak read through getBlock, so this relies on
				// getBlock reading the same list that is swapped here.
				if(__blockList[i][j] != null && __blockList[i+1][j] != null && 
				   __blockList[i][j]._isSwapAble && __blockList[i+1][j]._isSwapAble ){

					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i+1][j];
					__blockList[i+1][j] = js1;
					
					colStreak(i, j);
					rowStreak(i, j);
					
					colStreak(i+1, j);
					rowStreak(i+1, j);
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i+1][j];
					__blockList[i+1][j] = js1;
				}
			}
		}
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; j++) {

				// Same trial swap for each pair of side-by-side neighbours in a row.
				if(__blockList[i][j] != null && __blockList[i][j+1] != null && 
				   __blockList[i][j]._isSwapAble && __blockList[i][j+1]._isSwapAble ){

					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i][j+1];
					__blockList[i][j+1] = js1;
					
					colStreak(i, j);
					rowStreak(i, j);
					
					colStreak(i, j+1);
					rowStreak(i, j+1);
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i][j+1];
					__blockList[i][j+1] = js1;
				}
			}
		}
		
		BlockData js2 = null;
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT; j++) {
				
				js1 = _gameManager._blockUtil.getBlock(i, j);
					
				// A wild block is a one-block hint when a side neighbour holds a normal colour.
				// Any other magic block pairs with a magic neighbour, and only the neighbours
				// below and to the right are looked at, so a pair is found from its upper or left
				// block.
				if(js1 != null && js1._isSwapAble){

                    if (js1.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_WILD && aroundNormalBlockCheck(js1))
                    {
                        hintAbleList _hintAble = new hintAbleList();
				        _hintAble.setHintAbleBlock(js1);
				        _hintDA.Add (_hintAble);
                    }
					else if(js1.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && js1._isSwapAble){
						
							js2 = _gameManager._blockUtil.getBlock(i+1, j);
                        if(js2 != null && js2.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && js2._isSwapAble){
							
							hintAbleList _hintAble = new hintAbleList();
							_hintAble.setHintAbleBlock(js1);
                            _hintAble.setHintAbleBlock(js2);
							_hintDA.Add (_hintAble);
						}
						
						js2 = _gameManager._blockUtil.getBlock(i, j+1);

                        if(js2 != null && js2.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && js2._isSwapAble){
							
							hintAbleList _hintAble = new hintAbleList();
							_hintAble.setHintAbleBlock(js1);
                            _hintAble.setHintAbleBlock(js2);
							_hintDA.Add (_hintAble);
						}
					}
				}
			}
		}
		
		// Next excludes its upper bound, so any index in the list can be picked. With no
		// candidates, nothing is highlighted.
		if(_hintDA.Count > 0){
			hintAbleList _hintAble;
			int i;
			i = rNum.Next (0, _hintDA.Count);
			_hintAble = _hintDA[i];
			_hintAble.hint ();
		}else{
		}
	}
	
	/// <summary>
	/// Walks along the second index with the first held fixed, stepping back and then forward while
	/// checkBlock accepts the start block's colour. Example: start (2,4) with colour 3, checkBlock
	/// true at (2,3) and (2,2) but false at (2,1) and (2,5). That gives three blocks, which passes
	/// the more-than-two test and is recorded.
	/// </summary>
	private void colStreak(int __x, int __y){
        BlockData js1 = _gameManager._blockUtil.getBlock(__x, __y);
		int leng = js1.getColor();
		int leng2 = __y;
		hintAbleList _hintAble = new hintAbleList();
		_hintAble.setHintAbleBlock (js1);
		while(_gameManager._blockUtil.checkBlock(leng, __x, leng2 - 1)){
			_hintAble.setHintAbleBlock(_gameManager._blockUtil.getBlock(__x, leng2 - 1));
			leng2--;
		}
		leng2 = __y;
		while(_gameManager._blockUtil.checkBlock(leng, __x, leng2 + 1)){
			_hintAble.setHintAbleBlock(_gameManager._blockUtil.getBlock(__x, leng2 + 1));
			leng2++;
		}
		if(_hintAble._hintableList.Count > 2){
			_hintDA.Add(_hintAble);
		}else{
		}
	}
	
	/// <summary>
	/// Same walk along the first index; a run shorter than three is cleared and dropped.
	/// </summary>
	private void rowStreak(int __x, int __y){
		BlockData js1 = _gameManager._blockUtil.getBlock(__x, __y);
		int leng = js1.getColor();
		int leng2 = __x;
		hintAbleList _hintAble = new hintAbleList();
		_hintAble.setHintAbleBlock(js1);
		while(_gameManager._blockUtil.checkBlock(leng, leng2 - 1, __y)){
			_hintAble.setHintAbleBlock(_gameManager._blockUtil.getBlock(leng2 - 1,  __y));
			leng2--;
		}
		leng2 = __x;
		while(_gameManager._blockUtil.checkBlock(leng, leng2 + 1,  __y)){
			_hintAble.setHintAbleBlock(_gameManager._blockUtil.getBlock(leng2 + 1, __y ));
			leng2++;
		}
		if(_hintAble._hintableList.Count > 2){
			_hintDA.Add(_hintAble);
		}else{
			_hintAble.disPose();
			_hintAble = null;
		}
	}
	
	/// <summary>
	/// Returns true on the first move found, checking magic blocks before trial swaps, and false
	/// only after every check fails.
	/// </summary>
	public bool removeAbleCheck(List<List<BlockData>> __blockList){
		
		bool isRemoveAble = false; 
		
		BlockData js1;
		BlockData js2;
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT; j++) {
				
				js1 = _gameManager._blockUtil.getBlock(i, j);
				
				if(js1 != null && js1._isSwapAble ){
					
						if(js1.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_WILD && aroundNormalBlockCheck(js1) && js1._isSwapAble){
							return true;
						}
					else if(js1.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE ){
							
							js2 = _gameManager._blockUtil.getBlock(i+1, j);
							
						if(js2 != null && js2.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && js2._isSwapAble){
							return true;
						}
							
							js2 = _gameManager._blockUtil.getBlock(i, j+1);
							
						if(js2 != null && js2.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE && js2._isSwapAble){
							
							return true;
						}
					}
				}
			}
		}
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT - 1; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT; j++) {
				
				if(__blockList[i][j] != null && __blockList[i+1][j] != null && 
				   __blockList[i][j]._isSwapAble && __blockList[i+1][j]._isSwapAble ){
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i+1][j];
					__blockList[i+1][j] = js1;
					
					// One streak is enough, so the second cell is tested only when the first gives
					// none.
					if(_gameManager._blockUtil.isStreak(i, j)){
						isRemoveAble = true;
					}else if(_gameManager._blockUtil.isStreak(i+1, j)){
						isRemoveAble = true;
					}
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i+1][j];
					__blockList[i+1][j] = js1;
				}
				
				// The early return comes after the swap back, so the grid is restored before the
				// method leaves.
				if(isRemoveAble)
					return true;
			}
		}
		
		for (int i=0; i<BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++) {
			
			for (int j=0; j<BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; j++) {
				
				if(__blockList[i][j] != null && __blockList[i][j+1] != null && 
				   __blockList[i][j]._isSwapAble && __blockList[i][j+1]._isSwapAble ){
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i][j+1];
					__blockList[i][j+1] = js1;
					
					if(_gameManager._blockUtil.isStreak(i, j)){
						isRemoveAble = true;
					}else if(_gameManager._blockUtil.isStreak(i, j+1)){
						isRemoveAble = true;
					}
					
					js1 = __blockList[i][j];
					__blockList[i][j] = __blockList[i][j+1];
					__blockList[i][j+1] = js1;
				}
				
				if(isRemoveAble)
					return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True when any of the four side neighbours is swappable and has a colour from 1 to 7 or
	/// exactly 9. A neighbour with colour 0 or 8 does not count.
	/// </summary>
	private bool aroundNormalBlockCheck(BlockData originData){
		BlockData js1 = _gameManager._blockUtil.getBlock(originData._posX - 1, originData._posY);
		
		if(js1 != null && js1._isSwapAble){
            if ((js1.getColor() > 0 && js1.getColor() < 8) || js1.getColor() == 9)
			{
				return true;
			}
		}
		
		js1 = _gameManager._blockUtil.getBlock(originData._posX + 1, originData._posY);
		
		if(js1 != null && js1._isSwapAble){
            if ((js1.getColor() > 0 && js1.getColor() < 8) || js1.getColor() == 9)
            {
				return true;
			}
		}
		
		js1 = _gameManager._blockUtil.getBlock(originData._posX, originData._posY - 1);
		
		if(js1 != null && js1._isSwapAble){
            if ((js1.getColor() > 0 && js1.getColor() < 8) || js1.getColor() == 9)
            {
				return true;
			}
		}
		
		js1 = _gameManager._blockUtil.getBlock(originData._posX, originData._posY + 1);
		
		if(js1 != null && js1._isSwapAble){
            if ((js1.getColor() > 0 && js1.getColor() < 8) || js1.getColor() == 9)
            {
				return true;
			}
		}
		
		return false;
	}

    public void shuffle()
    {
        _gameManager._preMatching.run();
    }
}

/// <summary>
/// Holds the blocks of one candidate move. hint() sets each of them to BlockData.FRAME_IDLE, and
/// disPose empties the list.
/// </summary>
public class hintAbleList{
	public List<BlockData> _hintableList;
	
	public hintAbleList(){
		_hintableList = new List<BlockData>();
	}
	
	public void setHintAbleBlock(BlockData __block){
		_hintableList.Add(__block);
	}
	
	public void disPose(){
		_hintableList.Clear();
	}
	
	public void hint(){
		for(int i=0; i<_hintableList.Count; i++){
			_hintableList[i].frameSetting(BlockData.FRAME_IDLE);
		}
	}
	
	public void hintDeinit(){
	}
}
