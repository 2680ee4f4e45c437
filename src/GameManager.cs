/*
 * Runs one level's board from setup to its end. init resets the per-level counters, parses
 * map_data into tile and block grids, builds the helper objects on those grids, places the first
 * blocks, makes sure the board has a removable group, then starts the mission intro either at once
 * or after the one-try notice. During play, other board parts call addScore, moveUse and
 * blockRemoved. When the board settles they call turnEnd, which chooses between the clear popup,
 * the finale, a fail through the continue popup, a shuffle, or giving touch back. Both grids are
 * indexed [x][y].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// The board of one level: builds the tiles and the first blocks from the level's map_data (format
/// in the level format note: rows '/', cells '^', cell = tile[:block[:obstacle]]), holds the board
/// parts, counts the moves and the score, and ends the level with the clear or the continue popup.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by init; its mission, mission_count, map_data, bottom_board and star_point_1 drive the
	/// setup and the clear check.
	/// </summary>
	public GameModel _gameModel;

	public BlockDropManager _blockDropManager;
	public ShuffleAndHintUtil _shuffleAndHintUtil;
	public BringdownAbleZone _bringDownAbleZone;
	public GameTutorialManage _GameTutorialManage;
	public GameStartPopup _gameStartPopup;
	public GameEndPopup _gameEndPopup;
	public EffectManager _effectManager;
	public TopUI _topUI;
	public GameObject _5MoveButton;
	public GameObject _JewelText2;
	public OneTryStartPopup _oneTryStartPopup;

	public BlockUtil _blockUtil;
	public TileUtil _tileUtil;
	public ObstacleUtil _ObstacleUtil;
	public PreMatching _preMatching;

	/// <summary>
	/// A cell without a block holds null. mapSetting builds new grids, so each init replaces them.
	/// </summary>
	public List<List<BlockData>> _blockList;
	public List<List<TileData>> _tileList;

	public int ws_score;
	/// <summary>
	/// One of the GameDefine.MISSION_FAIL_* values, set by gameFail; Buy5Move and BuyBombMove set
	/// it back to 0.
	/// </summary>
	public int failedType;
	public int _remainBringDownMissionCount;
	public bool _isFinaleAble;
	/// <summary>
	/// Set when the finale starts, so that the next turnEnd shows the clear popup instead of
	/// checking the board again.
	/// </summary>
	public bool _isRemainMoveEffect;
	public bool _isduckCheck;
	public bool isBuyItem;

	public int hammerUseForApp;
	public int continueUseForApp;
	public int colorUseForApp;
	public int shovelUseForApp;
	public int dartUseForApp;

	/// <summary>
	/// Counts combo hits in the current turn; turnEnd resets it to 0.
	/// </summary>
	private int _combo;
	/// <summary>
	/// Set by moveUse, so the first turnEnd after a counted swap runs the tutorial step, the
	/// obstacle turn and the line re-check once.
	/// </summary>
	private bool _isMoveTurn;

	public void init(GameModel __gameModel)
	{
		_gameModel = __gameModel;
		ws_score = 0;
		failedType = 0;
		_combo = 0;
		_isFinaleAble = false;
		_isRemainMoveEffect = false;
		_isduckCheck = false;
		_isMoveTurn = false;
		GlobalVariable.c_gv.remainMove = "0";
		// Holds mission_count on a bring-down mission and 0 on any other mission.
		_remainBringDownMissionCount = _gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN ? _gameModel.mission_count : 0;

		// mapSetting must run first because it fills _tileList before TileUtil receives it.
		// blockSetting needs both _tileUtil and _blockUtil, so it comes after they are built.
		string[][][] cells = mapSetting(_gameModel.map_data);
		_tileUtil = new TileUtil(this, _tileList);
		_blockUtil = new BlockUtil(this);
		_ObstacleUtil = new ObstacleUtil(this);
		_preMatching = new PreMatching(this);

		_blockDropManager.BlockDropManagerInit(_blockList, _tileList);
		_blockDropManager.init(new List<string>(), new List<string>());
		blockSetting(cells);

		_shuffleAndHintUtil.ShuffleAndHintUtilInit();
		// When the opening layout has no removable group, PreMatching is run on it before play
		// starts.
		if (!_shuffleAndHintUtil.removeAbleCheck(_blockList))
			_preMatching.run();

		_bringDownAbleZone.BringdownAbleZoneInit();
		_bringDownAbleZone.init(_gameModel.bottom_board);
		_topUI.init();
		_gameStartPopup.GameStartPopupInit(_gameModel);
		_gameStartPopup.init();
		// After the start popup, which marks a bingo level as playing for the end popup's result report.
		_gameEndPopup.init();
		// A one-try level holds the mission intro until the one-try notice (queued for Game's popup dispatch) closes.
		if (GlobalVariable.c_gv.IsOneTryLevel)
		{
			// The intro is stored as the notice's continuation instead of being shown; the other
			// branch shows it immediately.
			_oneTryStartPopup.ContinueGameStartProcess = _gameStartPopup.ShowPopupTween;
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ONETRY_START);
		}
		else
			_gameStartPopup.ShowPopupTween();
	}

	// Tiles from map_data; returns each cell's codes for blockSetting. Missing cells are holes.
	private string[][][] mapSetting(string __mapData)
	{
		_tileList = new List<List<TileData>>();
		_blockList = new List<List<BlockData>>();
		string[][][] cells = new string[BlockDefine.BLOCK_ROW_TOTAL_COUNT][][];
		string[] rows = __mapData.Split('/');
		for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
		{
			_tileList.Add(new List<TileData>());
			_blockList.Add(new List<BlockData>());
			cells[x] = new string[BlockDefine.BLOCK_COL_TOTAL_COUNT][];
			for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			{
				// Rows are read by y and cells by x. For map_data "A^B/C", cell [1][0] is "B", and
				// cell [1][1] falls back to "X" because row 1 has only one cell. Rows missing from
				// the string give empty rows, so every cell in them becomes a hole.
				string[] row = y < rows.Length ? rows[y].Split('^') : new string[0];
				string[] part = (x < row.Length ? row[x] : "X").Split(':');
				cells[x][y] = part;
				_tileList[x].Add(makeTile(x, y, part));
				_blockList[x].Add(null);
			}
		}
		return cells;
	}

	private TileData makeTile(int __x, int __y, string[] __part)
	{
		// The first character picks the tile type. X is a hole, and "XB" marks the hole as
		// bring-down able. D is a drop-able tile. F is a faucet whose trailing number is its
		// obstacle value and whose colour and obstacle come from the rest of the cell. S is a
		// splash tile. Any other code is a normal tile, where a code with "2" after its first
		// character gets _tileCount 2 and the sprite "tile_layer2".
		string code = __part[0];
		TileData tile;
		if (code[0] == 'X')
		{
			tile = new EmptyTile(__x, __y);
			tile._isBringDownAble = code == "XB";
		}
		else if (code[0] == 'D')
			tile = new NormalDropAbleTile(__x, __y);
		else if (code[0] == 'F')
		{
			tile = new Tile_Faucet(__x, __y);
			tile._obstacleValue = code.Length > 1 ? int.Parse(code.Substring(1)) : 0;
			tile._colorType = __part.Length > 1 ? __part[1] : BlockDefine.DB_BLOCK_COLOR_RANDOM;
			tile._obstacleType = __part.Length > 2 ? __part[2] : BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE;
			tile.setSprite("tile_faucet");
		}
		else
		{
			tile = new TileData(__x, __y);
			if (code[0] == 'S')
			{
				tile._isSplash = true;
				tile.setSprite("tile_splash");
			}
			else if (code.Length > 1)
			{
				tile._tileCount = int.Parse(code.Substring(1));
				tile.setSprite("tile_layer" + tile._tileCount);
			}
		}
		return tile;
	}

	// The first blocks. Random colours avoid lines with the blocks already placed.
	private void blockSetting(string[][][] __cells)
	{
		// Placement goes row by row from left to right, so isStreak only compares against blocks
		// placed earlier.
		for (int y = 0; y < BlockDefine.BLOCK_COL_TOTAL_COUNT; y++)
			for (int x = 0; x < BlockDefine.BLOCK_ROW_TOTAL_COUNT; x++)
			{
				if (!_tileUtil.isBlockTile(_tileList[x][y]))
					continue;
				string[] part = __cells[x][y];
				string color = part.Length > 1 ? part[1] : BlockDefine.DB_BLOCK_COLOR_RANDOM;
				string obstacle = part.Length > 2 ? part[2] : BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE;
				BlockData block = makeBlock(x, y, color, obstacle);
				// makeBlock returns null for an empty colour with no obstacle, and that cell stays
				// null.
				if (block == null)
					continue;
				_blockList[x][y] = block;
				// Only random-colour cells are recoloured, at most 10 times. A block can still
				// complete a line after the tenth try, and fixed colours are never changed.
				for (int k = 0; k < 10 && color == BlockDefine.DB_BLOCK_COLOR_RANDOM && _blockUtil.isStreak(x, y); k++)
				{
					block._colorType = BlockData.getRandomColor();
					block.colorSetting();
				}
				addchildBlock(block);
			}
	}

	private BlockData makeBlock(int __x, int __y, string __color, string __obstacle)
	{
		// An empty colour under an obstacle becomes a random colour. The duck ignores colour. An
		// unmatched obstacle code falls through to a bring-down or normal block with no obstacle.
		if (__color == BlockDefine.DB_BLOCK_COLOR_EMPTY && __obstacle == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE)
			return null;
		string color = __color == BlockDefine.DB_BLOCK_COLOR_EMPTY ? BlockDefine.DB_BLOCK_COLOR_RANDOM : __color;
		switch (__obstacle)
		{
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_STONE: return new Obstacle_Stone(__x, __y, color, __obstacle, true, false);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_ROPE: return new ObstacleC1(__x, __y, color, __obstacle, true);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BALLOON: return new Obstacle_C_Balloon(__x, __y, color, __obstacle, true, false);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_SPONGE: return new Obstacle_Sponge(__x, __y, color, __obstacle, true, false, false);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_RANDOM: return new Obstacle_C_Random(__x, __y, color, __obstacle, true, false);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_C_BOMB: return new Obstacle_C_Bomb(__x, __y, color, __obstacle, true, false);
			case BlockDefine.DB_BLOCK_OBSTACLE_TYPE_DUCK: return new Obstacle_Duck(__x, __y, __obstacle, true);
		}
		if (BlockDefine.IsBringDownBlock(color))
			return new BringDownBlock(__x, __y, color, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true);
		return new NormalBlock(__x, __y, color, BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE, true, true);
	}

	public BlockData getNewBlock(int __x, int __y)
	{
		// New blocks from the drop manager are parented under this board like the first blocks.
		BlockData block = _blockDropManager._newblockDropManager.getNewBlock(__x, __y);
		addchildBlock(block);
		return block;
	}

	public BlockData getNewBlockByFaucet(int __x, int __y, TileData __tile)
	{
		BlockData block = _blockDropManager._newblockDropManager.getNewBlockByFaucet(__x, __y, __tile);
		addchildBlock(block);
		return block;
	}

	public void addchildBlock(BlockData __block)
	{
		__block._MainObj.transform.SetParent(transform);
	}

	/// <summary>
	/// Score with the combo of this turn: a combo hit adds score*combo on top.
	/// </summary>
	public void addScore(int __score, bool __isCombo)
	{
		// Combo hits of 20 points add 20, then 20*1+20=40, then 60, as _combo rises from 0 to 3. A
		// non-combo hit adds the plain score and leaves _combo unchanged.
		ws_score += __isCombo ? __score * _combo + __score : __score;
		if (__isCombo)
			_combo++;
		_topUI.scoreDisplay();
	}

	/// <summary>
	/// A swap that counted: one move less.
	/// </summary>
	public void moveUse()
	{
		GlobalVariable.c_gv._moveCount--;
		_isMoveTurn = true;
		_topUI.moveDisplay();
	}

	public void add1Move()
	{
		GlobalVariable.c_gv._moveCount++;
		_topUI.moveDisplay();
	}

	public void Buy5Move()
	{
		failedType = 0;
		// This continue path clears the fail and restarts the hint timer. Buy5MoveForIngame only
		// adds the moves.
		GlobalVariable.c_gv._moveCount += 5;
		_topUI.moveDisplay();
		_shuffleAndHintUtil.timerStart();
	}

	public void BuyBombMove()
	{
		failedType = 0;
		// The bomb continue adds 5 to the bomb counters instead of adding moves.
		_ObstacleUtil.addBombCount(5);
		_shuffleAndHintUtil.timerStart();
	}

	public void Buy5MoveForIngame()
	{
		GlobalVariable.c_gv._moveCount += 5;
		_topUI.moveDisplay();
	}

	public void hide5moveButton()
	{
		_5MoveButton.SetActive(false);
	}

	public void showXanimation(int __x, int __y)
	{
		_effectManager.showXEffect(__x, __y);
	}

	public void topUIMissionDisplay()
	{
		_topUI.missionDisplay();
	}

	/// <summary>
	/// A block left the board: tile layer, splash (shown in the top bar), collect colour and boss damage.
	/// </summary>
	public void blockRemoved(BlockData __block)
	{
		_tileUtil.blockRemoved(__block._posX, __block._posY);
		topUIMissionDisplay();
		// Only matchable blocks count toward the collect mission, and each one deals 1 boss damage
		// on a boss mission.
		if (__block._isMatchAble)
		{
			_topUI.CollectMissionCheck(__block._colorType, __block._posX, __block._posY, false, string.Empty, false, string.Empty);
			if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
				_topUI.bossDamage(1);
		}
	}

	public bool isMissionClear()
	{
		// Both conditions are needed: at least the one-star score, and a mission count of zero or
		// less.
		return ws_score >= _gameModel.star_point_1 && _topUI.getMissionCount() <= 0;
	}

	/// <summary>
	/// The board has settled: the finale ends in the clear popup; otherwise the mission, the moves,
	/// the bombs and the moves left on the board are checked before touch is given back.
	/// </summary>
	public void turnEnd()
	{
		GlobalVariable.c_gv.isCombo = false;
		_combo = 0;
		if (_isRemainMoveEffect)
		{
			_isRemainMoveEffect = false;
			GameDefine.isTouch = false;
			_gameEndPopup.showClearPopUp(ws_score);
			return;
		}
		if (_isMoveTurn)
		{
			_isMoveTurn = false;
			tutorialNext();
			_ObstacleUtil.moveTurn();
			// If the obstacle turn made new lines, allBlockCheck handles them and touch stays
			// locked.
			if (_blockUtil.findLines().Count > 0)
			{
				_blockUtil.allBlockCheck();
				return;
			}
		}
		// The clear check comes before the move check, so clearing on the last move wins over
		// failing. Moves are checked before bombs.
		if (isMissionClear())
		{
			StartCoroutine(finale());
			return;
		}
		if (GlobalVariable.c_gv._moveCount <= 0)
		{
			gameFail(GameDefine.MISSION_FAIL_MOVE);
			return;
		}
		if (_ObstacleUtil.isBombExploded())
		{
			gameFail(GameDefine.MISSION_FAIL_BOMB);
			return;
		}
		// Only one shuffle is tried. If the board still has no removable group, the level fails
		// with the no-removable-block type.
		if (!_shuffleAndHintUtil.removeAbleCheck(_blockList))
		{
			_shuffleAndHintUtil.shuffle();
			if (!_shuffleAndHintUtil.removeAbleCheck(_blockList))
			{
				gameFail(GameDefine.MISSION_FAIL_NO_REMOVEABLE_BLOCK);
				return;
			}
		}
		// Touch and the hint timer come back only after every check above has passed.
		GameDefine.isTouch = true;
		_shuffleAndHintUtil.timerStart();
	}

	// A swap made in a tutorial step leads to the step after it.
	private void tutorialNext()
	{
		GameTutorialManage t = _GameTutorialManage;
		// Only the first set flag advances, so each swap moves the tutorial on by one step.
		if (t.isTuto1_1) t.ShowLevel1_2Tuto();
		else if (t.isTuto1_2) t.ShowLevel1_3Tuto();
		else if (t.isTuto2_1) t.ShowLevel2_2Tuto();
		else if (t.isTuto3_1) t.ShowLevel3_2Tuto();
		else if (t.isTuto4_1) t.ShowLevel4_2Tuto();
		else if (t.isTuto4_2) t.ShowLevel4_3Tuto();
		else if (t.isTuto5_1) t.ShowLevel5_2Tuto();
		else if (t.isTuto6_1) t.ShowLevel6_2Tuto();
		else if (t.isTuto14_1) t.ShowLevel14_2Tuto();
		else if (t.isTutoBoss_2) t.ShowLevelBoss_3Tuto();
	}

	// The moves left turn into line blasts, one every 0.1 s; the drop check then fires them all.
	private IEnumerator finale()
	{
		GameDefine.isTouch = false;
		_isFinaleAble = true;
		_isRemainMoveEffect = true;
		GlobalVariable.c_gv.remainMove = GlobalVariable.c_gv._moveCount.ToString();
		// The plain block list is taken once, and each pick is removed from it, so no block is
		// chosen twice. With 3 moves left and 5 plain blocks, 3 blocks become line blasts, the
		// move count ends at 0 and remainMove is "3". With fewer plain blocks than moves, the
		// extra moves stay on the counter.
		List<BlockData> plain = _blockUtil._magicblockUtil.getPlainBlocks();
		while (GlobalVariable.c_gv._moveCount > 0 && plain.Count > 0)
		{
			BlockData block = plain[Random.Range(0, plain.Count)];
			plain.Remove(block);
			// The int overload of Random.Range excludes its upper bound, so the roll is 0 or 1 and
			// each direction has even odds.
			block._magicBlockType = Random.Range(0, 2) == 0 ? BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL : BlockDefine.MAGICBLOCK_TYPE_VERTICAL;
			block.colorSetting();
			GlobalVariable.c_gv._moveCount--;
			_topUI.moveDisplay();
			yield return new WaitForSeconds(0.1f);
		}
		_blockDropManager.dropCompleteCheck();
	}

	private void gameFail(int __type)
	{
		// Records the fail type and locks touch before the continue popup is queued.
		failedType = __type;
		GameDefine.isTouch = false;
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
	}
}
