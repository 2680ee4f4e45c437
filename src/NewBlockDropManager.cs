/*
 * Supplies the blocks that drop into the board, one column index at a time.
 * NewBlockDropManagerInit must run first to allocate the per-index lists; init then parses drop
 * rates from the game model, loads the preset drop queues and derives the allowed colors into
 * GameDefine._colorAbleList. getNewBlock takes from the preset queue for an index and, once it is
 * empty, rolls a weighted random choice from that index's drop rates. getNewBlockByFaucet instead
 * builds the block from a tile's own types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewBlockDropManager : MonoBehaviour
{
	/// <summary>
	/// rNum picks random colors; rNum1 rolls drop rates.
	/// </summary>
	private System.Random rNum = new System.Random();
	private System.Random rNum1 = new System.Random();

	/// <summary>
	/// Preset queues of color types and obstacle types, one list per index; getblockByList pops
	/// from the end of both together.
	/// </summary>
	private List<List<string>> _dropblockArr;
	private List<List<string>> _dropObstalceArr;
	/// <summary>
	/// Weighted drop entries per index, parsed from drop_data.
	/// </summary>
	private List<List<BlockDropData>> _dropRateArr;

	/// <summary>
	/// The _game manager.
	/// </summary>
	public GameManager _gameManer;
	/// <summary>
	/// Allocates one list per index for all three tables, padded with nulls; init clears those
	/// placeholders before real data goes in.
	/// </summary>
	public void NewBlockDropManagerInit()
	{
		_dropRateArr = new List<List<BlockDropData>> ();
		_dropblockArr = new List<List<string>>();
		_dropObstalceArr = new List<List<string>>();

		// A new empty list replaces any earlier color list.
		GameDefine._colorAbleList = new List<int> ();
		
		for (int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++)
		{
			_dropRateArr.Add(new List<BlockDropData>());
			_dropblockArr.Add(new List<string>());
			_dropObstalceArr.Add(new List<string>());
			
			for (int j = 0; j < BlockDefine.BLOCK_COL_TOTAL_COUNT; j++)
			{
				_dropRateArr[i].Add(null);
				_dropblockArr[i].Add(null);
				_dropObstalceArr[i].Add(null);
			}
		}
	}
	
	
	/// <summary>
	/// Init the specified __dropBlockList and __dropObstacleList.
	/// </summary>
	/// <param name='__dropBlockList'>
	/// __drop block list.
	/// </param>
	/// <param name='__dropObstacleList'>
	/// __drop obstacle list.
	/// </param>
	public void init(List<string> __dropBlockList, List<string> __dropObstacleList)
	{
		// Order matters: colorAbleSetting reads the rates that droprateSetting parses, and
		// _gameManer must be set before this call.
		droprateSetting();
		dropdataSetting(__dropBlockList, __dropObstacleList);
		colorAbleSetting ();
	}
	
	/// <summary>
	/// Colors the able setting.
	/// </summary>
	private void colorAbleSetting()
	{
		// Collects each distinct color digit from plain colored drop entries, skipping obstacles,
		// the wild color and bring-down blocks. The digit is the last character of the type, so
		// entries B01, B03, B03 give [1, 3].
		GameDefine._colorAbleList.Clear ();
		for( int i = 0; i < _dropRateArr.Count; i++ )
		{
			for( int j = 0; j < _dropRateArr[i].Count; j++ )
			{
				if( ( _dropRateArr[i][j].get_isobstacle () == false ) && ( _dropRateArr[i][j].get_blockType ().Substring(0,2) == "B0" )&&( _dropRateArr[i][j].get_blockType () != BlockDefine.DB_BLOCK_COLOR_WILD )&& ( BlockDefine.IsBringDownBlock (_dropRateArr [i] [j].get_blockType () ) == false ) )	
				{
					if( GameDefine._colorAbleList.IndexOf( int.Parse(  _dropRateArr[i][j].get_blockType ().Substring( _dropRateArr[i][j].get_blockType().Length - 1, 1)) ) == -1 )
					{
						GameDefine._colorAbleList.Add(int.Parse(_dropRateArr[i][j].get_blockType ().Substring(_dropRateArr[i][j].get_blockType().Length - 1, 1)));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the ran dom type of the color.
	/// </summary>
	/// <returns>
	/// The ran dom color type.
	/// </returns>
	public string getRanDomColorType()
	{
		int unLockNum;
		
		// With no allowed colors, any of B01..B06 is returned; otherwise one allowed color is
		// picked at random.
		if (GameDefine._colorAbleList.Count == 0)
		{
			unLockNum = rNum.Next(0, 6) + 1;
			return "B0" + unLockNum;
		}
		else
		{
			unLockNum = rNum.Next(0, GameDefine._colorAbleList.Count);
		}
		
		return "B0" + GameDefine._colorAbleList[unLockNum];
	}
	
	
	/// <summary>
	/// Droprates the setting.
	/// </summary>
	private void droprateSetting()
	{
		for (int i = 0; i < _dropRateArr.Count; i++)
		{
			_dropRateArr[i].Clear();
		}

		// drop_data holds one '/'-separated group per index, each a '^'-separated list of
		// type:rate pairs, so "B01:50^B02:50/..." gives index 0 two entries of rate 50. At least
		// BLOCK_ROW_TOTAL_COUNT groups are required.
		string tempDrop = _gameManer._gameModel.drop_data;

        string[] tempArr = tempDrop.Split(new char[] { '/' });
		
		int j;
		int maxValue = BlockDefine.BLOCK_ROW_TOTAL_COUNT;
		for (int i = 0; i < maxValue; i++)
		{
			bool tCheckObstacle;
			
			string[] tempArr2 = tempArr[i].Split(new char[] { '^' });
			
			for (j = 0; j < tempArr2.Length; j++)
			{
				
				// undefined and empty items are skipped.
				if (tempArr2[ j ]== "undefined") {
					continue;		
				}
				if( tempArr2[j].Length == 0 )
				{
					continue;
				}
				
				string[] tempArr3 = tempArr2[j].Split(new char[] { ':' });
				
				string firstStr = tempArr3[0].Substring (0, 1);
				// Types starting with B are blocks; any other first letter marks an obstacle.
				tCheckObstacle = firstStr == "B" ? false : true; 
				
				BlockDropData drop = new BlockDropData(tempArr3[0], tCheckObstacle, tempArr3[1]);
				
				if (BlockDefine.IsBringDownBlock (drop.get_blockType ()) == true) 
				{
					_dropRateArr [i].Add (drop);
				} 
				else 
				{
					_dropRateArr [i].Add (drop);
				}
			}
		}
	}
	
	/// <summary>
	/// Dropdatas the setting.
	/// </summary>
	/// <param name='__dropBlockList'>
	/// __drop block list.
	/// </param>
	/// <param name='__dropObstacleList'>
	/// __drop obstacle list.
	/// </param>
	private void dropdataSetting(List<string> __dropBlockList, List<string> __dropObstacleList)
	{
		// Also clears the null placeholders from NewBlockDropManagerInit.
		for (int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++)
		{	
			_dropblockArr[i].Clear ();
			_dropObstalceArr[i].Clear();
		}
		
		int count = 0;
		// Entries are read in consecutive groups of BLOCK_ROW_TOTAL_COUNT, one per index, cnt
		// groups in all; since getblockByList pops from the end, the last group in the list drops
		// first.
		int cnt = __dropBlockList.Count / BlockDefine.BLOCK_COL_TOTAL_COUNT;
		
		for (int j = cnt - 1; j >= 0; j--)
		{
			for (int i = 0; i < BlockDefine.BLOCK_ROW_TOTAL_COUNT; i++)
			{	
				_dropblockArr[i].Add(__dropBlockList[count]);
				_dropObstalceArr[i].Add(__dropObstacleList[count]);
				count++;
			}
		}
	}
	
	/// <summary>
	/// Gets the block by list.
	/// </summary>
	/// <returns>
	/// The block by list.
	/// </returns>
	/// <param name='__x'>
	/// __x.
	/// </param>
	/// <param name='__y'>
	/// __y.
	/// </param>
	private BlockData getblockByList(int __x, int __y)
	{
		BlockData block = null;
		bool bBringDown = false;
		
		// Preset entries are used before random drops; a column with queued entries never reaches
		// the rate roll.
		if( _dropblockArr[__x].Count > 0 && _dropObstalceArr[__x].Count > 0 )
		{
			string tempType = _dropblockArr[__x][_dropblockArr[__x].Count - 1];
			_dropblockArr[__x].RemoveAt(_dropblockArr[__x].Count - 1);
			
			string tempObType = _dropObstalceArr[__x][_dropObstalceArr[__x].Count - 1];
			_dropObstalceArr[__x].RemoveAt(_dropObstalceArr[__x].Count - 1);
			
			// The first two characters of the obstacle type choose the block class; an empty color
			// with no obstacle yields null, and an unmatched obstacle type also returns null.
			if (tempObType.Substring(0, 2) == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE)
			{
				if (tempType == BlockDefine.DB_BLOCK_COLOR_EMPTY)
				{
					block = null;
				}
				else
				{
					if (BlockDefine.IsBringDownBlock (tempType)) 
					{
						block = new BringDownBlock(__x, __y, tempType, tempObType, true);
					}
					else
					{
						block = new NormalBlock(__x, __y, tempType, tempObType, true, true);
                    }
				}
			}
			else if( tempObType.Substring(0, 2) == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_STONE )
			{
				block = new Obstacle_Stone(__x, __y, tempType, tempObType, true, bBringDown);
			}
			else if (tempObType.Substring(0, 2) == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_ROPE)
			{
				block = new Obstacle_C_Rope(__x, __y, tempType, tempObType, true, false);
			}
			else if (tempObType.Substring(0, 2) == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BALLOON)
			{
				block = new Obstacle_C_Balloon(__x, __y, tempType, tempObType, true, false);
			}
			else if (tempObType.Substring(0, 2) == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_SPONGE)
			{
				block = new Obstacle_Sponge(__x, __y,"", tempObType, true, false, false);
			}
			
			return block;
		}
		else
		{
			// Weighted roll: rate is 1..100, and the entry whose running total first reaches it
			// wins, with the last entry taken if the total stays below. Rates 30 and 70 with a
			// roll of 45 pick the second entry.
			int rate = rNum1.Next(0, 100) + 1;

			int number = 0;
			
			int maxValue = _dropRateArr [__x].Count;
			for (int i = 0; i < maxValue; i++)
			{
				number += _dropRateArr [__x] [i].get_rate ();

				if (number >= rate || i == maxValue - 1) 
				{
					// In a bring-down mission with none on the board and some still owed, a
					// bring-down block is forced regardless of the roll.
					if( _gameManer._gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN && _gameManer._remainBringDownMissionCount - _gameManer._blockUtil.getMapBringDownBlockCount () > 0 && _gameManer._blockUtil.getMapBringDownBlockCount () == 0 )
					{
						block = new BringDownBlock (__x, __y, BlockDefine.DB_BLOCK_BRINGDOWN, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true);
						return block;
					}

					// Obstacle types not listed here return null.
					if( _dropRateArr [__x] [i].get_isobstacle() == true )
					{
						if( _dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_STONE )
						{
							block = new Obstacle_Stone(__x, __y, BlockDefine.DB_BLOCK_COLOR_EMPTY, _dropRateArr[__x][i].get_blockType(), true, false);
						}
						else if( _dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_ROPE )
						{
							block = new ObstacleC1(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, _dropRateArr[__x][i].get_blockType(), true);
						}
						else if( _dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BALLOON )
						{
							block = new Obstacle_C_Balloon(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, _dropRateArr[__x][i].get_blockType(), true, false);
						}
						else if( _dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_SPONGE )
						{
							block = new Obstacle_Sponge(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, _dropRateArr[__x][i].get_blockType(), true, false, false);
						}
						else if( _dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_RANDOM )
						{
							block = new Obstacle_C_Random(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, _dropRateArr[__x][i].get_blockType(), true, false);
						}
						else if (_dropRateArr[__x][i].get_blockType() == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BOMB)
						{
							block = new Obstacle_C_Bomb(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, _dropRateArr[__x][i].get_blockType(), true, false);
						}
						
						return block;
					}

					if( BlockDefine.IsBringDownBlock(_dropRateArr [__x] [i].get_blockType ()) )
					{
						// When the board already holds enough bring-down blocks for the remaining
						// count, the roll is redone by calling this method again.
						if( _gameManer._remainBringDownMissionCount - _gameManer._blockUtil.getMapBringDownBlockCount () <= 0 )
						{
							return getblockByList(__x ,__y);
						}

						block = new BringDownBlock(__x, __y, _dropRateArr[__x][i].get_blockType(), BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true);
					}
					else
					{
						block = new NormalBlock(__x, __y, _dropRateArr[__x][i].get_blockType(), BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true, true);
					}
					
					return block;
				}
			}
		}

		// Reached only when the index has no drop entries.
		return null;
	}
	
	/// <summary>
	/// Gets the new block.
	/// </summary>
	/// <returns>
	/// The new block.
	/// </returns>
	/// <param name='__x'>
	/// __x.
	/// </param>
	/// <param name='__y'>
	/// __y.
	/// </param>
	public BlockData getNewBlock(int __x, int __y)
	{
		// Each call consumes one queued entry for column __x when one is left.
		return getblockByList(__x, __y);
	}
	
	/// <summary>
	/// Gets the new block by faucet.
	/// </summary>
	/// <returns>
	/// The new block by faucet.
	/// </returns>
	/// <param name='__x'>
	/// __x.
	/// </param>
	/// <param name='__y'>
	/// __y.
	/// </param>
	/// <param name='__tile'>
	/// __tile.
	/// </param>
	public BlockData getNewBlockByFaucet(int __x, int __y, TileData __tile)
	{
		BlockData tempBl = null;
		
		// Only while _isFinaleAble is set does the tile's own type decide the block. Obstacles
		// other than the four listed fall through to a random-color normal block, as does every
		// call when the flag is off.
		if (_gameManer._isFinaleAble == true)
		{
			if (__tile._obstacleType != BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE)
			{
				if (__tile._obstacleType == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BALLOON)
				{
					tempBl = new Obstacle_C_Balloon(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, __tile._obstacleType, true, false);
					return tempBl;
				}
				else if (__tile._obstacleType == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_SPONGE)
				{
					tempBl = new Obstacle_Sponge(__x, __y, "", __tile._obstacleType, true, false,false);
					return tempBl;
				}
				else if (__tile._obstacleType == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_RANDOM)
				{
					tempBl = new Obstacle_C_Random(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, __tile._obstacleType, true, false);
					return tempBl;
				}
				else if (__tile._obstacleType == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BOMB)
				{
					tempBl = new Obstacle_C_Bomb(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, __tile._obstacleType, true, false);
					return tempBl;
				}
			}
			else
			{
				if (BlockDefine.IsBringDownBlock (__tile._colorType)) 
				{
					tempBl = new BringDownBlock(__x, __y, __tile._colorType, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true);
					return tempBl;
				}
				else
				{
					tempBl = new NormalBlock(__x, __y, __tile._colorType, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true, true);
					return tempBl;
				}
			}
		}
		
		if( tempBl == null )
		{
			tempBl = new NormalBlock(__x, __y, BlockDefine.DB_BLOCK_COLOR_RANDOM, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true, true);
		}
		
		return tempBl;
	}
}
