/*
 * Holds the running state of one level: move and item counters, item flags, mission settings, and
 * the score and combo. The constructor creates the collect mission once. init resets the per-level
 * fields and re-initializes that same mission from the level's collect string. During play,
 * addScore and comboInit drive score and combo, and moveUse counts moves.
 */
using UnityEngine;

public class GameData
{
    public bool IS_DEV_TEST = false;
    public int TEST_COUNT = 0;
    public int TEST_SUCCESS = 0;
    public bool TEST_ISRUN = false;

    public bool _isCurrentLevelAccess = false;

    public int _moveTurnCount = 0;

    public int RemainMoves;
    public int RemainTargetCard;

    public int RemainIngameCard;

    public int Use_AddCard;
    public int Use_AddTime;
    public int Use_Hold;
    public int Use_Undo;
    public int Use_Ingameitem1;
    public int Use_Ingameitem2;
    public int Use_Ingameitem3;

    public int GamePlayCount;



    //Mission 
    public int m_missionData = 0;
    public int m_currLevel = 0;
    int m_combo = 0;
    int m_score = 0;
    public int m_bestCombo = 0;
    public int m_FailCode = -1;
    public int _LevelMoveCount = 0;
    public bool _isFinaleAble = false;
    public bool _isCurrentTurnBacteriaRemove = false;
    public int _removeableMakeCount = 0;
    public int _remainBringDownMissionCount = 0;
    public int _remainTargetMissionCount = 0;
    public int _useMoveCount = 0;
    public int _newblockTopPosY = 0;
	public int LastGame_AreaID = -1;	
	public int LastGame_Level = -1;
	public int LastAceessGame_Level = -1;
    public bool _isAddCrossItem = false;
    public bool _isAddWildItem = false;
    public bool _isAdd5Moves = false;
    public bool _isAddSocial3MoveItem = false;
    public int _hammerItemNum = 0;
    public int _swapBlockItemNum = 0;
    public int _wildItemNum = 0;
    public int _allBombItemNum = 0;

    public bool _IsHammerItem = false;
    public bool _IsSwapBlockItem = false;
    public bool _IsWildItem = false;
    public bool _IsAllBombItem = false;
    public BlockData _swapBlock = null;

    public string LastHelpUserID = string.Empty;


    public bool m_MissionCombo = false;
    public int m_MissionComboData = 0;

    public bool m_MissionTime = false;
    public int m_MissionTimeData = 0;

    public CollectMission _collectMission;

    /// <summary>
    /// The collect mission object is created here only; each later init reuses it.
    /// </summary>
    public GameData(int _colmission)
    {
        _collectMission = new CollectMission(_colmission);
    }

    /// <summary>
    /// Resets the fields assigned below and leaves the Use_ counts and Remain fields unchanged.
    /// </summary>
    public void init(int __level, int __moves, string __collectData)
    {
        m_currLevel = __level;
        _isCurrentLevelAccess = false;
        m_combo = 0;
        m_score = 0;
        m_bestCombo = 0;
        _isAddCrossItem = _isAddWildItem = _isAdd5Moves = _isAddSocial3MoveItem = false;
        m_FailCode = -1;
        _IsHammerItem = _IsSwapBlockItem = _IsWildItem = _IsAllBombItem = false;
        LastHelpUserID = string.Empty;
        _moveTurnCount = 0;

        // The finale is allowed again at the start of every level.
        _isFinaleAble = true;

        _isCurrentTurnBacteriaRemove = false;
        _removeableMakeCount = 0;
        _collectMission.init(__collectData);
        _useMoveCount = 0;
        
    }

    public void newBlockTopPosYSetting()
    {
    }

    public void ItemDataSetting()
    {
    }

    public void trunCountAdd()
    {
        _moveTurnCount++;
    }

    /// <summary>
    /// The combo bonus is based on the combo count before this call. Example: with m_combo 2, a
    /// combo score of 100 adds 100*2+100 = 300 and then raises m_combo to 3; the first combo after
    /// comboInit adds only 100.
    /// </summary>
    public int addScore(int __score, bool __isCombo = false)
    {
        int addscore;
        if (__isCombo == true)
            addscore = (__score * m_combo) + __score;
        else addscore = __score;

        // A non-combo score leaves the combo count unchanged, so only comboInit resets it.
        if (__isCombo == true) {
            m_combo += 1;
        }
        m_score += addscore;
        return addscore;
    }

    public void comboInit()
    {
        m_combo = 0;
    }
    
    public void moveUse(bool __isEffect = false)
    {
        // Each call counts one used move.
        _useMoveCount += 1;
        moveCountTxtSetting();
    }

    public void moveCountTxtSetting()
    {

    }


    public int get_score()
    {
        return m_score;
    }

    public int get_combo()
    {
        return m_combo;
    }

}
