using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// The top bar: moves left, score, and the mission's remaining count (tiles, pieces to bring
/// down, splash cells, boss hit points or the colours still to collect).
/// </summary>
public class TopUI : MonoBehaviour
{
	public GameManager _gameManager;
	public tk2dTextMesh _moveText;
	public tk2dTextMesh _scoreText;
	public tk2dTextMesh _missionText;

	private string[] _collectKeys = new string[0];
	private int[] _collectCounts = new int[0];
	private int _bossHp;

	public void init()
	{
		GameModel model = _gameManager._gameModel;
		_bossHp = model.mission == GameDefine.MISSION_TYPE_BOSS ? model.mission_count : 0;
		_collectKeys = new string[0];
		_collectCounts = new int[0];
		if (model.mission == GameDefine.MISSION_TYPE_COLLECT)
		{
			string[] entries = model.collect_data.Split('^');
			_collectKeys = new string[entries.Length];
			_collectCounts = new int[entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				string[] pair = entries[i].Split(':');
				_collectKeys[i] = pair[0];
				_collectCounts[i] = int.Parse(pair[1]);
			}
		}
		moveDisplay();
		scoreDisplay();
		missionDisplay();
	}

	public void moveDisplay()
	{
		_moveText.text = GlobalVariable.c_gv._moveCount.ToString();
	}

	public void scoreDisplay()
	{
		_scoreText.text = _gameManager.ws_score.ToString();
	}

	public void missionDisplay()
	{
		if (_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_SCORE)
			_missionText.text = _gameManager._gameModel.star_point_1.ToString();
		else if (_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_COLLECT)
		{
			string text = "";
			for (int i = 0; i < _collectKeys.Length; i++)
				text += (i > 0 ? " " : "") + _collectKeys[i] + ":" + _collectCounts[i];
			_missionText.text = text;
		}
		else
			_missionText.text = getMissionCount().ToString();
	}

	/// <summary>
	/// What is still to do for the mission (0 for a score mission).
	/// </summary>
	public int getMissionCount()
	{
		int mission = _gameManager._gameModel.mission;
		if (mission == GameDefine.MISSION_TYPE_TILE)
			return _gameManager._tileUtil.getRemainTileCount();
		if (mission == GameDefine.MISSION_TYPE_SPLASH)
			return _gameManager._tileUtil.getRemainSplashCount();
		if (mission == GameDefine.MISSION_TYPE_BRINGDOWN)
			return System.Math.Max(0, _gameManager._remainBringDownMissionCount);
		if (mission == GameDefine.MISSION_TYPE_BOSS)
			return _bossHp;
		if (mission == GameDefine.MISSION_TYPE_COLLECT)
		{
			int sum = 0;
			foreach (int count in _collectCounts)
				sum += count;
			return sum;
		}
		return 0;
	}

	public int[] getCollectMissionCount()
	{
		return _collectCounts;
	}

	/// <summary>
	/// A block of this colour was cleared at (x,y): it counts for the collect mission.
	/// </summary>
	public void CollectMissionCheck(string __colorType, int __x, int __y, bool __isEffect, string __effectName, bool __isMagic, string __magicName)
	{
		for (int i = 0; i < _collectKeys.Length; i++)
			if (_collectKeys[i] == __colorType && _collectCounts[i] > 0)
			{
				_collectCounts[i]--;
				missionDisplay();
			}
	}

	public void bossDamage(int __damage)
	{
		_bossHp = System.Math.Max(0, _bossHp - __damage);
		missionDisplay();
	}
}
