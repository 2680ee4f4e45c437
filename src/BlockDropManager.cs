/*
 * Moves blocks after a match. blockDrop locks input and runs a recursive cycle: blockDown pulls
 * blocks straight down, faucetdrop and newBlockDown spawn blocks under faucet tiles and at the top
 * row, and blockRowDown slides one block diagonally into a cell nothing can fall into, looping
 * back to blockDown. Every move is recorded as a drop point in a per-block DropDataList, and
 * dropTweenStart animates them only once the grid has settled. After the last tween,
 * dropCompleteCheck handles magic blocks, duck obstacles and bring-down blocks before a board-wide
 * check. _isDropping blocks a second blockDrop while a cycle runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DorteRia.Data;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;
public class BlockDropManager : MonoBehaviour {

	/* ------------------------------------------------------------------------------------
	Variable
	--------------------------------------------------------------------------------------- */

	public List<List<BlockData>> _blockList;				//블럭 리스트
	private List<List<TileData>> _tileList;					//타일 리스트

	/// <summary>
	/// Per-column count of top-row blocks already spawned this cycle, indexed by column x, so
	/// BLOCK_ROW_TOTAL_COUNT must not exceed its eight slots; it pushes later spawns in that column
	/// further above the board.
	/// </summary>
	private int[] _newblockCountList = new int[8];

	/// <summary>
	/// The same per-column count for blocks spawned under faucets.
	/// </summary>
	private int[] _newblockCountList_2 = new int[8];

	private List<BlockData> _dropObstacleList;  
	private List<BlockData> _downBlockList;

	private bool _isDropping;						// 드랍체크 바로 안넘어가게 하기위한 변수

	public NewBlockDropManager _newblockDropManager;

	public AfterDropList _afterDropList;

	System.Random rNum = new System.Random();

	private GameObject tmpCe;

	/* ------------------------------------------------------------------------------------
	List
	--------------------------------------------------------------------------------------- */
	public List<DropDataList> _dropList;

	/// <summary>
	/// Number of TweenBindLists started by dropTweenStart and not yet finished; reaching zero in
	/// tweencompelte ends the cycle.
	/// </summary>
	public int _tweenCount;
	public GameManager _gameManager;

	/* ------------------------------------------------------------------------------------
	Method for init
	--------------------------------------------------------------------------------------- */

	public void BlockDropManagerInit(List<List<BlockData>> __blockList , List<List<TileData>> __tileList)
	{
		_blockList = __blockList;
		_tileList = __tileList;
		_newblockDropManager.NewBlockDropManagerInit();
		_downBlockList = new List<BlockData>();
		_afterDropList.AfterDropListInit();
		_dropList = new List<DropDataList>();
	}

	public void setListBLock(List<List<BlockData>> __blockList)
	{
		_blockList = __blockList;
	}

	public void setListTile(List<List<TileData>> __tileList)
	{
		_tileList = __tileList;
	}

	public void init(List<string> __dropBlockList , List<string> __dropObstacleList)
	{
		_newblockDropManager.init(__dropBlockList , __dropObstacleList);
	}

	/* ------------------------------------------------------------------------------------
	Method
	--------------------------------------------------------------------------------------- */

	public void blockDrop()
	{
		// Runs before the _isDropping guard, so concrete score is added even when the call is
		// ignored because a drop is in progress.
		_gameManager._tileUtil.AddConcreteScore();


		if(_isDropping)
			return;
		// Touch and the hint timer stay off for the whole cycle; both spawn counters and the drop
		// lists restart empty so offsets and tweens from an earlier cycle don't carry over.
		GameDefine.isTouch = false;
		_gameManager._shuffleAndHintUtil.timerStopAndReset();
		_isDropping = true;
		_isfaucetdrop = false;
		_downBlockList.Clear();
		_dropList.Clear();
		resetnewblockCountList();
		resetnewblockCountList2();
		blockDown();
	}

	private void blockDown()
	{
		// Each pass scans from the bottom row up so a lower block moves before the one above it,
		// and recurses until a pass moves nothing, then hands over to newBlockDown.
		if(!blockDownCheck())
		{
			newBlockDown();
			return;
		}
		BlockData __block = null;
		BlockData __nextblock = null;

		bool __down = false;

		for(int i = BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; i >= 0; --i)
		{
			for(int j = 0; j < BlockDefine.BLOCK_ROW_TOTAL_COUNT; ++j)
			{
				__block = _gameManager._blockUtil.getBlock(j, i);

				if(__block != null && __block._isDropAble)
				{
					if(i + 1 < BlockDefine.BLOCK_COL_TOTAL_COUNT)
					{
						__nextblock = _gameManager._blockUtil.getBlock(j, i + 1);

						if(__nextblock == null)
						{
							TileData __tile = _gameManager._tileUtil.getTile(j, i + 1);

							// A pass-through or special tile below: getcounttest gives the full
							// fall distance, which is 0 when the block would land on a
							// pass-through tile.
							if(__tile is EmptyTile || __tile is NormalDropAbleTile || __tile is Tile_Faucet)
							{
								int tmpcount = getcounttest(j, i);

								// 떨어져야할 수가 한 칸 이상일때. 드롭해준다.
								if(tmpcount > 0)
								{
									int _start = 0;
									int _end = 1;


									// Swaps one cell at a time and records each cell, so the tween
									// passes through every intermediate position instead of
									// jumping.
									while(tmpcount != 0)
									{
										tmpcount--;
										_gameManager._blockUtil.swapBlockData(j, i + _start,  j, i + _end);
										_blockList[j][i+_end].posChange(j , i + _end , true , false);
										_blockList[j][i+_end]._dropCount ++;
										addDropData(_blockList[j][i+_end] , true);

										_start++;
										_end++;
									}
									__down = true;
								}
							}
							else
							{
								// A plain tile below: the block moves one cell, and the next
								// recursive pass moves it again if there is still room.
								_gameManager._blockUtil.swapBlockData(j, i, j, i + 1);
								_blockList[j][i+1].posChange(j , i + 1 , true , false);
								_blockList[j][i+1]._dropCount ++;
								addDropData(_blockList[j][i+1] , true);

								__down = true;
							}
						}
					}
				}
			}
		}

		if(__down)
		{
			blockDown();
		}
		else
		{
			newBlockDown();
		}
	}



	// 드랍하는 타일 컬러와 드랍하고있는 블록의 갯수를 구해준다.
	private int getcounttest(int __x , int __y)
	{
		// Walks down to find the fall distance. Example: block at row 2, pass-through tile at 3,
		// plain tile at 4, block at 5; the walk hits the block at 5, getcounttest2 finds no
		// pass-through tile directly above it, so the landing row is 4 and the result 2. Were row
		// 4 also pass-through, the landing row would be 5 - 2 - 1 = 2 and the result 0.
		int __xpos = __x;
		int __ypos = __y;

		BlockData __block = null;
		TileData __tile = null;

		int tmpcount = __ypos;

		__tile = _gameManager._tileUtil.getTile(__xpos , __ypos + 1);

		// Only a pass-through tile directly below starts the walk; for any other tile the result
		// is 0.
		if( !(__tile is NormalDropAbleTile) )
			return 0;

		while(true)
		{

			tmpcount++;
			__block = _gameManager._blockUtil.getBlock(__xpos , tmpcount);
			__tile = _gameManager._tileUtil.getTile(__xpos , tmpcount);

			if(__block != null)
			{
				tmpcount = tmpcount - getcounttest2(__xpos , tmpcount) - 1;
				break;
			}
			// A missing tile, or the last row holding a tile a block cannot rest on, ends the walk
			// one cell back.
			if(__tile == null || (__tile != null && tmpcount == BlockDefine.BLOCK_COL_TOTAL_COUNT - 1 &&
			(__tile is EmptyTile || __tile is NormalDropAbleTile || __tile is Tile_Faucet)))
			{
				tmpcount--;
				break;
			}
		}

		return tmpcount - __ypos;
	}

	// 현재 칸0에서 부터 떨어지는 칸0 사이의 간점 구하는 함수
	private int getcounttest2(int __x , int __y)
	{
		// Counts consecutive NormalDropAbleTile cells directly above (x, y), stopping at the first
		// missing or other tile; getcounttest subtracts this so a block never comes to rest on a
		// pass-through tile.
		int __xpos = __x;
		int __ypos = __y;
		int __return = 0;

		TileData __tile = null;

		for(int i = __ypos - 1; i >= 0; --i)
		{
			__tile = _gameManager._tileUtil.getTile(__xpos , i);

			if(__tile == null)
				break;

			if(__tile is NormalDropAbleTile)
				__return++;
			else
				break;
		}

		return __return;
	}

	// 드랍해야할 대상 리스트를 구한다.
	private void addDropData(BlockData __block , bool __isDown)
	{
		// One DropDataList per block: a block moved several times in a cycle has each new cell
		// appended to the same list, in order, with its drop count at that step.
		DropDataList __temp = null;
		// 드랍해야할 대상
		__temp = getDropList(__block);

		if(__temp == null)
		{
			__temp = new DropDataList();
			__temp.init(__block);
			_dropList.Add(__temp);
		}
		__temp.addDropData(new Vector2(__block._posX , __block._posY) , __block._dropCount , __isDown , false);
	}

	// 블록이 드랍을 해야하는 경우의 수를 체크한다.
	private bool blockDownCheck()
	{
		// True as soon as one droppable block has an empty plain-tile cell below, or a run of
		// empty NormalDropAbleTile cells below ending at an empty plain tile; blockDown and
		// newBlockDown use it to decide whether another straight-drop pass is needed.
		BlockData __block = null;
		BlockData __nextblock = null;

		for(int i = BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; i >= 0; --i)
		{
			for(int j = 0; j < BlockDefine.BLOCK_ROW_TOTAL_COUNT; ++j)
			{
				__block = _gameManager._blockUtil.getBlock(j , i);

				if(__block != null && __block._isDropAble)
				{
					if(i + 1 <= BlockDefine.BLOCK_COL_TOTAL_COUNT)
					{
						__nextblock = _gameManager._blockUtil.getBlock(j , i + 1);

						if(__nextblock == null)
						{
							TileData tmptile = _gameManager._tileUtil.getTile(j , i + 1);

							if(tmptile != null && !(tmptile is EmptyTile) && !(tmptile is NormalDropAbleTile) && !(tmptile is Tile_Faucet))
							{
								return true;
							}

							for(int n = i + 1; n < BlockDefine.BLOCK_COL_TOTAL_COUNT ; n++)
							{
								__nextblock = _gameManager._blockUtil.getBlock(j , n);

								if(__nextblock == null)
								{
									tmptile = _gameManager._tileUtil.getTile(j , n);

									if(tmptile != null && tmptile is NormalDropAbleTile)
									{
										__nextblock = _gameManager._blockUtil.getBlock(j , n + 1);
										tmptile = _gameManager._tileUtil.getTile(j , n + 1);

										if(__nextblock == null && tmptile != null  && !(tmptile is EmptyTile) && !(tmptile is NormalDropAbleTile) && !(tmptile is Tile_Faucet))
										{
											return true;
										}
									}
									else
									{
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	// bottom up 을 한 다음 다시 행마다 왼쪽에서 오른쪽으로 드랍을 시작한다.
	public void blockRowDown()
	{
		// Scans rows top to bottom and left to right for an empty cell topDropAbleCheck says
		// nothing can fill from above, and pulls in the upper-left block, or else the upper-right
		// one. Pushing i and j past their bounds and breaking ends both loops, so one pass moves
		// at most one block; the move is recorded and blockDown runs again, which can come back
		// here. With no move left, the tweens start.
		_downBlockList.Clear();
		BlockData __block;
		BlockData __dropToBlock;

		bool __down = false;

		for(int j = 0; j < BlockDefine.BLOCK_COL_TOTAL_COUNT; j ++)
		{
			for(int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i ++)
			{
				__block = _gameManager._blockUtil.getBlock(i , j);
				if(topDropAbleCheck(i , j))
				{

					// 드랍해야할 곳
					__dropToBlock = _gameManager._blockUtil.getBlock(i - 1 , j - 1);
					// 왼쪽으로 드랍해야할 경우
					if(__dropToBlock != null && __dropToBlock._isDropAble)
					{
						// 데이터 변경
						_gameManager._blockUtil.swapBlockData(i , j , i - 1 , j - 1);
						// 이미지 변경
						_blockList[i][j].posChange(i , j , true , false);
						_blockList[i][j]._dropCount ++;
						// 화면이동을 해야하므로 리스트에 추가
						if(_downBlockList.IndexOf(_blockList[i][j]) == -1)
							_downBlockList.Add(_blockList[i][j]);
						__down = true;
						i = BlockDefine.BLOCK_ROW_TOTAL_COUNT;
						j = BlockDefine.BLOCK_COL_TOTAL_COUNT;
						break;
					}
					// 드랍해야할 곳
					__dropToBlock = _gameManager._blockUtil.getBlock(i + 1 , j - 1);
					// 오른쪽으로 드랍해야할 경우
					if(__dropToBlock != null && __dropToBlock._isDropAble)
					{
						// 데이터 변경
						_gameManager._blockUtil.swapBlockData(i , j , i + 1 , j - 1);
						// 이미지 변경
						_blockList[i][j].posChange(i , j , true , false);
						_blockList[i][j]._dropCount ++;
						// 화면이동을 해야하므로 리스트에 추가
						if(_downBlockList.IndexOf(_blockList[i][j]) == -1)
							_downBlockList.Add(_blockList[i][j]);
						__down = true;
						i = BlockDefine.BLOCK_ROW_TOTAL_COUNT;
						j = BlockDefine.BLOCK_COL_TOTAL_COUNT;
						break;
					}
				}
			}
		}
		// 드랍리스트 구해준 다음 드랍을 시작한다.
		if(__down)
		{
			// Each diagonally moved block gets its new cell as a drop point with isDown false.
			for(int k = 0 , kMax = _downBlockList.Count; k < kMax; k ++)
			{
				DropDataList _dl = getDropList(_downBlockList[k]);

				if(_dl == null)
				{
					_dl = new DropDataList();
					_dl.init(_downBlockList[k]);
					_dropList.Add(_dl);
				}
				_dl.addDropData(new Vector2(_downBlockList[k]._posX , _downBlockList[k]._posY) , _downBlockList[k]._dropCount , false , false);
			}
			_downBlockList.Clear();
			blockDown();
		}
		else
		{
			dropTweenStart();
		}
	}

	// 드랍애니메이션을 시작한다.
	private void dropTweenStart()
	{
		// Each DropDataList becomes one TweenBindList whose steps run through the block's recorded
		// cells at 0.115 seconds per step.
		if(_tweenCount != 0)
		{
			_tweenCount = 0;
		}
		int __dropListCount = _dropList.Count;

		// 드랍해야할 리스트가 없는 경우
		if(__dropListCount == 0)
		{
			_isDropping = false;
			dropCompleteCheck();
			return;
		}

		TweenObject __tweenObject = null;
		TweenBindList __tweenList = null;

		int __tweenlistPosX;
		int __tweenlistPosY;

		// 드랍해야할 리스트 만큼 반복
		for(int i = 0; i < __dropListCount; i++)
		{
			// 리스트가 만들어질 때마다 새로 생겨야한다.
			__tweenList = new TweenBindList();
			__tweenList._isUseAble = false;
			__tweenList.init();

			DropData dropdata;

			for(int j = 0; j < _dropList[i]._dropdataList.Count; j ++)
			{
				dropdata = _dropList[i]._dropdataList[j];
				// Grid to screen: 80 units per cell, centred in the cell, x shifted by half of
				// DEFAULT_WIDTH, y offset by three rows and flipped. Example: cell (0, 5) gives x
				// = 40 - DEFAULT_WIDTH / 2 and y = -((5 - 3) * 80 - 40) = -120.
				__tweenlistPosX = (int)dropdata._dropPoint.x * 80 + 40;
				__tweenlistPosY = ((int)dropdata._dropPoint.y - 3)* 80 - 40;
				__tweenlistPosX = -((int)GAME_DEFINE.DEFAULT_WIDTH / 2) + __tweenlistPosX;
				__tweenlistPosY = -__tweenlistPosY;

				// Frozen points, added by faucetdrop for cells above a faucet, set the block's
				// position directly instead of animating from above the faucet.
				if(dropdata._isFreeze)
				{
					_dropList[i]._blockdata.x = __tweenlistPosX;
					_dropList[i]._blockdata.y = __tweenlistPosY;
				}

				__tweenObject = new TweenObject();
				__tweenObject.destX = __tweenlistPosX;
				__tweenObject.destY = __tweenlistPosY;

				TweenBindData t = new TweenBindData(_dropList[i]._blockdata._MainObj , new Vector2(__tweenlistPosX , __tweenlistPosY) , 0.115f , __tweenObject ,  _dropList[i]._blockdata);
				_dropList[i]._blockdata.changeDropSprite();
				__tweenList.setTweenData(t);
			}

			// The count rises once per list, not once per step.
			_tweenCount ++;
			__tweenList.tweenStart();
			__tweenList.drEvent += tweencompelte;
		}
	}

	// 드랍 애니메이션이 끝날때
	private void tweencompelte(TweenBindList _t , BlockData __block)
	{
		// Unsubscribes so this list calls back only once; when the count reaches zero the drop
		// flag clears and the follow-up checks run.
		_t.drEvent -= tweencompelte;

		if(__block != null)
		{
			__block.BlockDownEffect();
		}


		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONLAND);

		_tweenCount --;

		if(_tweenCount <= 0)
		{					
			_isDropping = false;
			dropCompleteCheck();
		}
	}

	// 드랍이 완전히 끝난 다음의 이벤트를 걸어준다.
	private IEnumerator completeCheck()
	{
		// Waits 0.3 seconds before spawning the queued magic blocks.
		yield return new WaitForSeconds(0.3f);
		_afterDropList.newMagicBlock();
	}

	private void dropCompleteDeleget(BlockData __block)
	{
		dropCompleteCheck();
	}

	public void dropCompleteCheck()
	{
		// Handles one follow-up per call in priority order: queued magic-block removal, new magic
		// blocks, duck obstacles, bring-down blocks, then a board-wide check after 0.1 seconds.
		// Each early return leaves the later steps to a later call of this method.
		if(_gameManager._isRemainMoveEffect)
		{
			addAllMagicBlock();
		}

		if(_afterDropList.getRemoveMagicBlockCount() > 0)
		{
			_afterDropList.magicBlockRemove();
			return;
		}

		if(_afterDropList.getNewMagicBlockCount() > 0)
		{
			// Coroutines here are started by name, so renaming completeCheck or blockCheck_tmp
			// breaks these calls only at run time.
			StartCoroutine("completeCheck");
			return;
		}

		if(_gameManager._isduckCheck)
		{

			// The flag is cleared first so this branch runs once; duckInit runs only when
			// duckObstacleCheck returns false.
			_gameManager._isduckCheck = false;

			if(!_gameManager._ObstacleUtil.duckObstacleCheck())
			{
				_gameManager._ObstacleUtil.duckInit();

				if(!bringdownCheck())
					StartCoroutine("blockCheck_tmp");
			}
			return;
		}

		// 덕 체크 3개 완료시 3블록 다 날린다.
		if(!_gameManager._ObstacleUtil.duckObstacleCheck())
		{
			// If bring-down blocks were removed, the board-wide check is skipped here.
			if(!bringdownCheck())
			{
				StartCoroutine("blockCheck_tmp");
			}
		}
	}

	IEnumerator blockCheck_tmp()
	{
		yield return new WaitForSeconds(0.1f);
		_gameManager._blockUtil.allBlockCheck();
	}

	// 소멸해야할 블럭들을 다 리스트에 추가한다.
	private void addAllMagicBlock()
	{
		// Queues every block with a magic type other than none for removal.
		BlockData __block = null;
		for(int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++)
		{
			for(int j = 0; j < BlockDefine.BLOCK_COL_TOTAL_COUNT; j++)
			{
				__block = _gameManager._blockUtil.getBlock(i , j);
				if(__block != null)
				{
					if(__block.getMagicBlock() != BlockDefine.MAGICBLOCK_TYPE_NONE)
					{
						_afterDropList.addRemoveMagicBlock(__block);
					}
				}
			}
		}
	}
	public bool bringdownCheck()
	{
		// Per column, first removes each BringDownBlock sitting directly above an EmptyTile marked
		// _isBringDownAble; then, in a bring-down zone, checks the lowest present tile that is not
		// EmptyTile and removes a BringDownBlock there. Each removal adds SCORE_BRINGDOWN, lowers
		// the remaining mission count, refreshes the top UI and keeps touch off; only the first
		// blockremove call gets _isdepth true. Returns true if anything was removed.
		bool check = false;
		bool _isdepth = true;

		List<BlockData> _blockdownList = new List<BlockData>();

		for(int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i ++)
		{
			for(int j = BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; j >= 0; j --)
			{
				TileData tmptile = _gameManager._tileUtil.getTile(i , j + 1);

				// 타일이 비었는지 체크
				if(tmptile != null && tmptile is EmptyTile && tmptile._isBringDownAble)
				{
					// 타일이 비었다면 블럭이 있는지 체크
					BlockData tmpblock = _gameManager._blockUtil.getBlock(i , j);

					if(tmpblock != null && tmpblock is BringDownBlock)
					{
						//바로 치워버리기
						_blockdownList.Add(tmpblock);

						_gameManager._blockUtil.blockremove(_blockdownList , BlockDefine.BLOCK_REMOVE_TYPE_NONE , _isdepth);
						_isdepth = false;
						_gameManager.addScore(GameDefine.SCORE_BRINGDOWN , false);

						_gameManager._remainBringDownMissionCount --;
						_gameManager.topUIMissionDisplay();
						GameDefine.isTouch = false;
						check = true;
					}
				}
			}
			for(int j = BlockDefine.BLOCK_COL_TOTAL_COUNT - 1; j >= 0; j --)
			{

				if(_gameManager._bringDownAbleZone.getBringDownAble(i))
				{

					TileData bringtile = _gameManager._tileUtil.getTile(i , j);

					if(bringtile != null && !(bringtile is EmptyTile))
					{
						BlockData bringblock = _gameManager._blockUtil.getBlock(i , j);

						if(bringblock != null && bringblock is BringDownBlock)
						{
							//바로 치워버리기
							_blockdownList.Add(bringblock);

							_gameManager._blockUtil.blockremove(_blockdownList , BlockDefine.BLOCK_REMOVE_TYPE_NONE , _isdepth);
							_isdepth = false;
							_gameManager.addScore(GameDefine.SCORE_BRINGDOWN , false);

							_gameManager._remainBringDownMissionCount --;
							_gameManager.topUIMissionDisplay();
							GameDefine.isTouch = false;
							check = true;
						}
						// Stops at the lowest non-empty tile whether or not it held a bring-down
						// block.
						break;
					}
				}
			}
		}
		return check;
	}
	// 블록이 위로 올라갈 자리가 비어있는지 체크
	private bool topDropAbleCheck(int __x , int __y)
	{
		// True only for an empty plain cell below row 0 where, walking up, a missing tile, an
		// EmptyTile or a non-droppable block comes before any droppable block, so nothing can fall
		// straight into it and blockRowDown may fill it diagonally.
		bool check = false;

		// 떨어지려는 자리에 블록이 없는 경우
		BlockData __block = null;
		TileData __tile = null;

		if(__y == 0)
		{
			check = false;
		}
		else
		{
			__block = _gameManager._blockUtil.getBlock(__x , __y);
			__tile = _gameManager._tileUtil.getTile(__x , __y);
			if( __block == null  &&  __tile != null && !(__tile is EmptyTile) && !(__tile is NormalDropAbleTile) && !(__tile is Tile_Faucet))
			{
				for(int i = __y - 1 ; i >= 0 ; --i)
				{
					__block = _gameManager._blockUtil.getBlock(__x , i);
					__tile = _gameManager._tileUtil.getTile(__x , i);
					if( __tile == null || __tile is EmptyTile || (__block != null && !__block._isDropAble))
					{
						check = true;
						break;
					}
					if(__block != null)
					{
						check = false;
						break;
					}
				}
			}
		}
		return check;
	}
	// 기존의 블럭들의 드랍이 완료되면 마지막 top줄에 새로운 블록을 생성하여 드랍시켜준다.
	private void newBlockDown()
	{
		// Faucet spawns come first; if any happened, straight drops run again before the top row
		// is filled.
		if(faucetdrop())
		{
			blockDown();
			return;
		}
		_downBlockList.Clear();
		BlockData newBlock;
		bool __down = false;
		int count;


		int _blockCreateY = 0;

		_blockCreateY = _gameManager._blockUtil.getNewblockAbleTopPosY();

		int _emptyCount;

		for(int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i ++)
		{
			_emptyCount = _newblockCountList[i];

			// count is the run of empty plain cells from the spawn row down this column;
			// _emptyCount is how many blocks this column already spawned this cycle.
			count = emptyTopCount(i);

			// 맨 윗칸의 갯수 만큼 생성하여 떨어드려 준다.
			for(int j = _blockCreateY; j < count + _blockCreateY; j ++)
			{
				
				// Example: spawn row 0, count 2, _emptyCount 0: blocks for rows 0 and 1 are first
				// placed at rows -2 and -1 and given dropCount 2; a second batch in the same
				// column this cycle starts two rows higher still.
				newBlock = _gameManager.getNewBlock(i , j);

				// 실제 배열에는 맨 위칸에 있지만 이미지상에서는 맨 위칸 + 배열의 갯수 만큼 떨어트린 다음에 드랍을 시작한다.
				newBlock.posChange(i , j - count - _emptyCount , false , false);

				newBlock.posChange(i , j , true , false);

				_blockList[i][j] = newBlock;

				newBlock._dropCount = count + _emptyCount;
				_newblockCountList[i] = _newblockCountList[i] + 1;

				if(_downBlockList.IndexOf(newBlock) == -1)
					_downBlockList.Add(newBlock);
				
				__down = true;
			}
		}

		
		if(__down)
		{
			int tmpcount = _downBlockList.Count;

			for(int i = 0; i < tmpcount; i ++)
			{
				DropDataList _dl = getDropList(_downBlockList[i]);
				if(_dl == null)
				{
					_dl = new DropDataList();
					_dl.init(_downBlockList[i]);
					_dropList.Add(_dl);
				}
				// Adds dropCount points ending at the block's row, e.g. dropCount 2 at row 1 gives
				// rows 0 then 1.
				for(int j = _downBlockList[i]._dropCount - 1; j >= 0 ; --j)
				{
					_dl.addDropData(new Vector2(_downBlockList[i]._posX , _downBlockList[i]._posY - j) , _downBlockList[i]._dropCount,  false , false);
				}
			}
			// More straight drops may now be possible; otherwise the diagonal pass runs.
			if(blockDownCheck())
			{
				blockDown();
			}
			else
			{
				blockRowDown();
			}
		}
		else
		{
			blockRowDown();
		}
	}

	/// <summary>
	/// Set when any faucet spawn happens during a faucetdrop chain; read and cleared by the
	/// outermost call.
	/// </summary>
	bool _isfaucetdrop = false;
	// 수도꼭지 타일을 체크하여 새로운 블록을 생성한다.
	private bool faucetdrop(bool __resutSkip = false)
	{
		_downBlockList.Clear();
		TileData __tile = null;

		BlockData newBlock;
		bool __down = false;

		int count = 0;
		int count_2 = 0;
		int _ty = 0;

		for(int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i ++)
		{

			for(int j = 0; j < BlockDefine.BLOCK_COL_TOTAL_COUNT; j ++)
			{
				// A faucet fills the cell below it: the tile at j - 1 is the faucet and (i, j)
				// must be empty.
				__tile = _gameManager._tileUtil.getTile(i , j - 1);
				if(__tile != null && __tile is Tile_Faucet)
				{
					if(_gameManager._blockUtil.getBlock(i , j) == null)
					{
						count_2 = _newblockCountList_2[i];
						count = emptyTopCount(i , j);

						_ty = j;

						for(int k = _ty; k < count + _ty; k ++)
						{

							// Next(0, 100) returns 0 to 99, so an _obstacleValue of 30 gives a
							// faucet obstacle block about 30 percent of the time.
							int getV = rNum.Next(0 , 100);

							if(__tile._obstacleValue > getV)
							{
								newBlock = _gameManager.getNewBlockByFaucet(i , k , __tile);
							}
							else
							{
								newBlock = _gameManager.getNewBlock(i , k);
							}

							__tile.runEffect();
							newBlock.posChange(i , k - count - count_2 , false , false);

							newBlock.posChange(i , k , true , false);

							_blockList[i][k] = newBlock;
							
							newBlock._dropCount = count + count_2;

							// Remembers the row below the faucet so drop points above it can be
							// frozen at the faucet row.
							newBlock._fauy = j;

							_newblockCountList_2[i] = _newblockCountList_2[i] + 1;


							__down = true;

							if(_downBlockList.IndexOf(newBlock) == -1)
								_downBlockList.Add(newBlock);
						}
					}
				}
			}
		}

		if(__down)
		{
			_isfaucetdrop = true;

			int tmpcount = _downBlockList.Count;

			for(int i = 0; i < tmpcount; i ++)
			{
				DropDataList _dl = getDropList(_downBlockList[i]);
				if(_dl == null)
				{
					_dl = new DropDataList();
					_dl.init(_downBlockList[i]);
					_dropList.Add(_dl);
				}
				for(int j = _downBlockList[i]._dropCount - 1; j >= 0 ; --j)
				{
					// Points that would lie above the faucet become a frozen point at the faucet's
					// own row, so the block appears at the faucet instead of falling through it.
					if(_downBlockList[i]._posY - j < _downBlockList[i]._fauy)
					{
						_dl.addDropData(new Vector2(_downBlockList[i]._posX , _downBlockList[i]._fauy - 1) , _downBlockList[i]._dropCount,  false, true);
						
					}
					else
					{
						_dl.addDropData(new Vector2(_downBlockList[i]._posX , _downBlockList[i]._posY - j) , _downBlockList[i]._dropCount,  false , false);
					}


				}
			}
			// Repeats with __resutSkip true until a pass spawns nothing; only the outermost call
			// returns true, then clears the flag.
			faucetdrop(true);
		}
		if(_isfaucetdrop && !__resutSkip)
		{
			_isfaucetdrop = false;
			
			return true;
		}
	
		return false;
	}

	/* ------------------------------------------------------------------------------------
	Method -- Util
	--------------------------------------------------------------------------------------- */

	private int emptyTopCount(int __x , int __y = -1)
	{

		// Counts consecutive empty cells going down from the given row, or from
		// getNewblockAbleTopPosY when none is given, stopping at the first filled cell or at an
		// EmptyTile, NormalDropAbleTile or Tile_Faucet.
		int __emptyTopCount = 0;
		TileData __currnetTile;

		BlockData __currnetBlock;
		BlockData __currnetBlockMinus;
			
		int _blockCreateY;

		//맨윗칸을 구하거나 수도꼭지부터 시작하거나
		_blockCreateY = __y == -1 ? _gameManager._blockUtil.getNewblockAbleTopPosY() : __y;

		for(int i = _blockCreateY; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT ; ++ i)
		{
			if(i != _blockCreateY && __emptyTopCount == 0)
			{
				break;
			}
			__currnetTile = _gameManager._tileUtil.getTile(__x , i);

			__currnetBlock = _gameManager._blockUtil.getBlock(__x , i);
			__currnetBlockMinus = _gameManager._blockUtil.getBlock(__x , i + 1);

			if( !(__currnetTile is EmptyTile) &&  __currnetBlock == null && !(__currnetTile is NormalDropAbleTile) && !(__currnetTile is Tile_Faucet))
			{
				__emptyTopCount ++;
			}
			else
			{
				break;
			}
		}
		return __emptyTopCount;
	}

	private DropDataList getDropList(BlockData __blockdata)
	{
		// Linear search by reference; returns null when the block has no list yet this cycle.
		for(int i = 0 , iMax = _dropList.Count; i < iMax; i ++)
		{
			if(_dropList[i]._blockdata == __blockdata)
			{
				return _dropList[i];
			}
		}
		return null;
	}


	private void resetnewblockCountList()
	{
		// Zeroed at the start of each blockDrop so spawn offsets restart per cycle.
		int tmpListSize = _newblockCountList.Length;

		for(int i = 0; i < tmpListSize; i ++)
		{
			_newblockCountList[i] = 0;

		}
	}

	private void resetnewblockCountList2()
	{
		int tmpListSize = _newblockCountList_2.Length;

		for(int i = 0; i < tmpListSize; i ++)
		{
			_newblockCountList_2[i] = 0;
		}

	}
}
