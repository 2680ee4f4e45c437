/*
 * Records the columns in a bring-down mission that accept pieces and places arrow sprites over
 * them. init clears the previous state and, only when the mission is MISSION_TYPE_BRINGDOWN,
 * parses a '^'-separated string in which an "F" entry at position i marks column i. It also spawns
 * an arrow over every EmptyTile flagged _isBringDownAble. getBringDownAble answers from the
 * recorded columns, and BringdownAbleZoneInit must run before init or deinit because it creates
 * the lists they clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class BringdownAbleZone : MonoBehaviour {
	public GameManager _gameManager;
	 
	private GameObject _container;
	private List<GameObject> _ableDisObjList;
	/// <summary>
	/// Token that marks an accepting column in the string passed to init.
	/// </summary>
	private string ABLEZONE_STR = "F";
	/// <summary>
	/// Column indices parsed from the string, in increasing order, with no duplicates because each
	/// index is added at most once.
	/// </summary>
	public List<int> _ablePosXArr;
	
	public void BringdownAbleZoneInit() {
		_ableDisObjList = new List<GameObject>();
		_ablePosXArr = new List<int>();
	}
	
	public void init(string __ableStr) {
		// Clears first, so a non-bring-down mission leaves the list empty and getBringDownAble
		// returns false for every column.
		deinit();
	
		if ( _gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN ) {
			ableZoneSetting(__ableStr);
		}
		 
	}
	
	public void deinit() {
		_ableDisObjList.Clear();
		_ablePosXArr.Clear();
	}
	
	/// <summary>
	/// For "0^F^0", column 1 is recorded and its arrow x is 1 * 80 + 40 = 120. If getPosY returns
	/// 5, the arrow y is (5 - 3 + 1) * 80 - 57 = 183. Arrows are drawn at depth 40.
	/// </summary>
	private void ableZoneSetting(string __ableStr) {
		
		string _str = __ableStr;
		string[] _arr = _str.Split('^');
		for ( int i = 0 ; i < _arr.Length ; i++ ) {
			if ( _arr[i] == ABLEZONE_STR ) {
				_ablePosXArr.Add(i);
				
				int _PosX = i * 80 + 40;
				int _PosY = (getPosY(i) - 3 + 1) * 80 - 57;
				GameObject _arrowObj = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("tile_arrow").gameObject;
				s_util.setSpritePosition(_arrowObj, _PosX, _PosY, 40);	
			}
		}

		// Empty tiles marked as bringdown exits get their arrows too.
		for ( int k = 0 ; k < BlockDefine.BLOCK_ROW_TOTAL_COUNT ; k++ ) {
			for ( int j = 0 ; j < BlockDefine.BLOCK_COL_TOTAL_COUNT ; j++ ) {
				TileData _tData = _gameManager._tileUtil.getTile(k, j);
				if ( _tData != null ) {
					if ( _tData is EmptyTile && _tData._isBringDownAble ) {
						int _PosX = _tData._posX * 80 + 40;
						int _PosY = (_tData._posY - 3) * 80 - 57;
						GameObject _arrowObj = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("tile_arrow").gameObject;
						s_util.setSpritePosition(_arrowObj, _PosX, _PosY, 40);	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scans from index BLOCK_COL_TOTAL_COUNT-1 downward and returns the first index holding a
	/// non-null, non-empty tile. It returns -1 when none exists, which gives an arrow y of (-1 - 3
	/// + 1) * 80 - 57 = -297.
	/// </summary>
	private int getPosY(int __x) {
		for ( int i = BlockDefine.BLOCK_COL_TOTAL_COUNT-1 ; i >= 0 ; i-- ) {
			TileData _data = _gameManager._tileUtil.getTile(__x, i);
			if ( _data != null && !(_data is EmptyTile) )
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Linear lookup in the parsed column list; true only for columns marked "F" in the last init
	/// string.
	/// </summary>
	public bool getBringDownAble(int __x) {
		if ( _ablePosXArr.IndexOf(__x) == -1 )
			return false;
		else
			return true;
	}
	
}
