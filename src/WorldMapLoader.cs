/*
 * Instantiates world-map stage prefabs from Resources around a given stage. ForceStart picks that
 * stage from the player's level zone or from GAME_DEFINE.SELECT_LEVEL, and LoadMap starts the
 * coroutine. The coroutine loads stages stageNum - 2 through stageNum + 2 that are not already in
 * the scene, then calls the completion delegate and clears isLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapLoader : MonoBehaviour {

	public GameObject Panel_Stage;
	/// <summary>
	/// CheckFindInsert widens this pair to the lowest and highest stage loaded so far.
	/// </summary>
	public int CurrentMinStage = 1000;
	public int CurrentMaxStage;
	 
	public KeyBoxManager _keyBoxManager;
	public LockedManager _lockedManager;


	int minStage = 1;

	bool isFirst = true;

	public bool isLoading;
	
	public delegate void LoadMapCompleteDelegate();
	public LoadMapCompleteDelegate _loadMapCompleteDelegate;

	void Start () {
	} 

	// Update is called once per frame
	void Update () {	
	}

	public void ForceStart(LoadMapCompleteDelegate __loadMapCompleteDelegate)
	{
		int tmpLevelZone = DorteRia.Global.GlobalVariable.c_gv.levelZone;
		
		if(tmpLevelZone > GAME_DEFINE.MaxStage)
		{
			tmpLevelZone = GAME_DEFINE.MaxStage;
		}
		
		
		if(GAME_DEFINE.SELECT_LEVEL == DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level - 1)
		{
			LoadMap(tmpLevelZone, __loadMapCompleteDelegate);
		}
		else if(GAME_DEFINE.SELECT_LEVEL == 0)
		{
			LoadMap(tmpLevelZone, __loadMapCompleteDelegate);
		}
		else
		{
			int tmpLevelZone2 = 0;
			
			if(GAME_DEFINE.SELECT_LEVEL <= 10)
			{
				tmpLevelZone2 = 1;
			}
			else
			{
				// Levels 1-10 are zone 1, then each zone holds 15 levels: 11 and 25 give 2, and 26
				// gives 3.
				tmpLevelZone2 = ((GAME_DEFINE.SELECT_LEVEL - 10 - 1) / 15) + 2;
			}
			
			if(tmpLevelZone2 > GAME_DEFINE.MaxStage)
			{
				tmpLevelZone2 = GAME_DEFINE.MaxStage;
			}
			
			Debug.Log("tmpLevelZone : " + tmpLevelZone2);
			Debug.Log("GAME_DEFINE.SELECT_LEVEL : " + GAME_DEFINE.SELECT_LEVEL);
			
			LoadMap(tmpLevelZone2, __loadMapCompleteDelegate);
		}
	}

	public void LoadMap(int stageNum, LoadMapCompleteDelegate __loadMapCompleteDelegate)
	{
		if(stageNum < 1)
		{
			return;
		}

		_loadMapCompleteDelegate = __loadMapCompleteDelegate;
		isLoading = true;

		if(isFirst == true)
		{
			isFirst = false;
		}
		else
		{
		}
		
		StartCoroutine("LoadMapCourotine", stageNum);
	}

	IEnumerator LoadMapCourotine(int stageNum)
	{
		// CheckFindInsert skips out-of-range neighbours, so stage 1 loads only stages 1-3 when
		// MaxStage is at least 3.
		CheckFindInsert(stageNum - 2);
		CheckFindInsert(stageNum - 1);
		CheckFindInsert(stageNum);
		CheckFindInsert(stageNum + 1);
		CheckFindInsert(stageNum + 2);

		if(_loadMapCompleteDelegate != null)
		{
			_loadMapCompleteDelegate();
		}
		isLoading = false;

		yield return null;
	}

	void CheckFindInsert(int stageNum)
	{
		if(stageNum >= minStage && stageNum <= GAME_DEFINE.MaxStage)
		{
			// An existing clone with this name counts as loaded, so repeated calls do not
			// duplicate stages.
			GameObject finder = GameObject.Find("Stage_" + stageNum + "(Clone)");
			
			if(finder == null)
			{
				if(CurrentMinStage > stageNum)
				{
					CurrentMinStage = stageNum;
				}
				
				if(CurrentMaxStage < stageNum)
				{
					CurrentMaxStage = stageNum;
				}
				
				GameObject go = Instantiate(Resources.Load("Lobby/Stage_" + stageNum)) as GameObject;
				go.transform.parent = Panel_Stage.transform;
				// Stages stack 960 units apart, with higher ones slightly nearer in z: stage 3
				// sits at y = 1920, z = -0.03.
				go.transform.localPosition = new Vector3(0, (stageNum - 1) * 960, -((float)stageNum / 100));
			}
		}
	}




}
