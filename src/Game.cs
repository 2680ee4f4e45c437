/*
 * Runs one in-game puzzle session. Start loads the selected level into a GameModel, hands it to
 * the GameManager and drops the first blocks. Update then runs each frame: it drains a shared
 * popup queue, handles the back key, reads the first touch and arms or applies items. Touches map
 * to grid cells and either select and swap two blocks or drive the dart, shovel, wild and duck
 * hammer flows, which use HOTween tweens as timers and then post item use to the server. Static
 * flags in GameDefine, POPUP_DEFINE and GlobalVariable.c_gv coordinate it with other components,
 * and tutorial flags restrict which cells accept input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Networks;
using DorteRia.Define;
using DorteRia.Global;
using PathologicalGames;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using DorteRia.Global.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;

// 인게임에서는 게임에 필요로 하는 UI만 담당..json XML을 함께 쓰는곳

public class Game : MonoBehaviour
{
	/// <summary>
	/// Entry point to the block, cursor, obstacle, hint and end-of-game helpers; almost every board
	/// change made here goes through it.
	/// </summary>
	public GameManager _gameManager;
	//
	public tk2dSpriteCollectionData _data;           
	/// <summary>
	/// Copy of the first finger's touch for the current frame, refreshed in Update before
	/// onPressBallon is called.
	/// </summary>
	Touch touch;
	//
	Vector2 ComPos;
	Vector3 TouchPos;
	
	public GameObject BlackBg;
	
	/// <summary>
	/// Grid cell of the block picked by the first tap of a normal swap; -1 in either coordinate
	/// means nothing is picked, which is what isFirstTouchCheck tests.
	/// </summary>
	int _currentX=-1;
	int _currentY=-1;
	/// <summary>
	/// Source cell held by the shovel between its two taps; -1 when none is held. itemSapComplete1
	/// reads it as the swap origin.
	/// </summary>
	int _SapcurrentX=-1;
	int _SapcurrentY=-1;
	
	BlockData _swapBlock;
	
	/// <summary>
	/// Level data built in init from the selected level's XML row; its moves seed the move counter
	/// and its mission chooses the music.
	/// </summary>
	GameModel _gameModel;
	public GameEndPopup _GameEndPopup;
	public WS_CoinShopPopUp _WS_CoinShopPopUp;
	public NoInternetPopup _NoInternetPopup;
	public BottomUI _BottomUI;
	public CohortPopUp _CohortPopUp;
	public InGameSpinPopup _InGameSpinPopup;
	public InGameItemPopUp _InGameItemPopUp;
	public InGameJewelShop _InGameJewelShop;
	public GameObject JewelUI;
	public GameBackGround _GameBackGround;
	
	public WS_InviteFriendPopUp _WS_InviteFriendPopUp;
	public GameQuitPopup _GameQuitPopup;
	public InGameLevelInfoPopup _InGameLevelInfoPopup;
	
	public GameTutorialManage _GameTutorialManage;
	public WS_MoreLifePopUp _WS_MoreLifePopUp;
	
	public InGameVungleHeartPopup _VungleHeartPopup;
	
	public InGameHeartShopPopup _InGameHeartShopPopup;
	public SurpriseFreeGiftPopUp _SurpriseFreeGiftPopUp;
	
	public InGameNoticePopUp _InGameNoticePopUp;
	
	public OneTryStartPopup _OneTryStartPopUp;
	public OneTryClearPopup _OneTryClearPopUp;
	
	public GameObject GameBg;
	public GameObject InGameDartObj;
	public GameObject InGameSapObj;
	public GameObject SapStep1;
	public GameObject SapStep2;
	public GameObject InGameWildObj;
	
	public GameObject tMove;
	public GameObject tDart;
	public GameObject tshover;
	public GameObject tshover1;
	public GameObject tcolor;
	
	public GameObject tMove_kr;
	public GameObject tDart_kr;
	public GameObject tshover_kr;
	public GameObject tshover1_kr;
	public GameObject tcolor_kr;
	
	public GameObject TopUI;
	public GameObject BottomUI;
	
	public GameObject OptionButton;
	
	/// <summary>
	/// Cursor animation marking the shovel's source block; it is destroyed when the shovel swap
	/// finishes or the shovel is cancelled.
	/// </summary>
	GameObject tmpCur;
	/// <summary>
	/// Shared random source; checkLinearPopUP draws from it to pick which item popup to show.
	/// </summary>
	System.Random rNum = new System.Random();
	
	/// <summary>
	/// leftCount values read in init for item indices 5, 6, 7 and 19; CheckTutorial requires at
	/// least 3 of the matching one before it starts an item tutorial.
	/// </summary>
	int DartNum=0;
	int SapNum=0;
	int WildNum=0;
	int DuckNum=0;
	
	void Start ()
	{
		Loading.instance.DisableLoadingImage();
		// Counts this session towards the total plays kept on the shared globals.
		GlobalVariable.c_gv.totalPlay ++;

		// Clears the option-button flag so Update's touch gate is not left closed by an earlier
		// session.
		GameDefine.isOptionButton = false;
		_GameBackGround.SetImage();
		
		// Korean builds use the EasyFontTextMesh labels and other builds the tk2dTextMesh ones.
		// Each branch shows one set, hides the other, and fills the visible set from the same
		// gameTextObj entries.
		if( GlobalVariable.c_gv.APP_COUNTY == "Kr" )
		{
			tMove.SetActive(false);
			tDart.SetActive(false);
			tshover.SetActive(false);
			tshover1.SetActive(false);
			tcolor.SetActive(false);
			
			tMove_kr.SetActive(true);
			tDart_kr.SetActive(true);
			tshover_kr.SetActive(true);
			tshover1_kr.SetActive(true);
			tcolor_kr.SetActive(true);
			
			tMove_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[5]["text"];
			tDart_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[216]["text"];
			tshover_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[217]["text"];
			tshover1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[218]["text"];
			tcolor_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[219]["text"];
		}
		else
		{
			tMove.SetActive(true);
			tDart.SetActive(true);
			tshover.SetActive(true);
			tshover1.SetActive(true);
			tcolor.SetActive(true);
			
			tMove_kr.SetActive(false);
			tDart_kr.SetActive(false);
			tshover_kr.SetActive(false);
			tshover1_kr.SetActive(false);
			tcolor_kr.SetActive(false);
			
			tMove.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[5]["text"];
			tDart.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[216]["text"];
			tshover.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[217]["text"];
			tshover1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[218]["text"];
			tcolor.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[219]["text"];
		}

		// The popup queue is static and outlives a scene, so it is created on first use and
		// emptied on later loads to drop requests left from the previous screen.
		if( POPUP_DEFINE.POPUP_MANAGER == null )
			POPUP_DEFINE.POPUP_MANAGER = new List<int>();
		else
			POPUP_DEFINE.POPUP_MANAGER.Clear();
		
		s_util.setData( _data, 0 );
		
		
		// The session starts with no popup shown and POPUP_STATE 0, which Update requires before
		// it shows any queued popup or accepts touches.
		GlobalVariable.c_gv.bShowPopup = false;
		POPUP_DEFINE.POPUP_STATE = 0;
		
		// Order matters here. init builds the model and passes it to the GameManager before
		// blockDrop fills the board, and both selection states are reset to -1 in between.
		init();
		touchInit();
		saptouchInit();
		_gameManager._blockDropManager.blockDrop();


		// On iPhone X the top and bottom anchors are shifted by pixel offsets, and the option
		// button's local y is reduced by the bottom offset.
		if( GlobalVariable.c_gv.isIPhoneX )
		{
			TopUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels += new Vector2( 0, DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET );
			BottomUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels += new Vector2( 0, DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET );
			OptionButton.transform.localPosition =  new Vector3( OptionButton.transform.localPosition.x, OptionButton.transform.localPosition.y - DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET, OptionButton.transform.localPosition.z );
		}
	}

	// Update is called once per frame
	void Update()
	{
		// POPUP_MANAGER works as a stack of pending popup codes. While no popup is open
		// (POPUP_STATE 0), the last entry is removed and its popup shown, so at most one opens per
		// frame and the newest request is served first.
		if (POPUP_DEFINE.POPUP_STATE == 0 &&  POPUP_DEFINE.POPUP_MANAGER.Count > 0)
		{
			if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_JEWLESHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameJewelShop.ShowPopUp();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_INGAMEITEM)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameItemPopUp.showPopUp(_InGameItemPopUp.ItemIndex);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_INVITEFRIEND)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				// Invite and the three ask-for codes share one popup, which is passed the code
				// itself.
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_INVITEFRIEND);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_ASKFORLIVES)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORLIVES);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_ASKFORMOVES)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORMOVES);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_ASKFORFLAGS)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORFLAGS);
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_INGAMEQUIT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_GameQuitPopup.ShowPopup(false);
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_LEVELINFO)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameLevelInfoPopup.ShowPopup(GAME_DEFINE.SELECT_LEVEL);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_GAMECONTINUE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				// A continue request reopens the failure popup with the failure type the manager
				// recorded.
				_GameEndPopup.showFailedPopUp(_gameManager.failedType);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_GAMEFAIL)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_GameEndPopup.CloseClearPopUp1();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_GAMESUCCESS)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_GameEndPopup.CloseClearPopUp();
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_MORELIFE)
			{
				// POPUP_MORELIFE and POPUP_HEARTSHOP both open the in-game heart shop.
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameHeartShopPopup.ShowPopup();			
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_COINSHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_WS_CoinShopPopUp.ShowPopUp();
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_NOINTERNET)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_NoInternetPopup.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_COHORT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_CohortPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_INGAMESPIN)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameSpinPopup.ShowPopup();
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_VUNGLEHEART)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_VungleHeartPopup.ShowPopup();			
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_HEARTSHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameHeartShopPopup.ShowPopup();							
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_SURPRISEFREEGIFT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_SurpriseFreeGiftPopUp.ShowPopUp();							
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_NOTICE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_InGameNoticePopUp.ShowPopup();							
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_ONETRY_START)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_OneTryStartPopUp.ShowPopUp();
			}
			else if(POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count-1] == POPUP_DEFINE.POPUP_ONETRY_CLEAR)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count-1);
				_OneTryClearPopUp.ShowPopUp();
			}
		}
			
		if((Input.GetKeyDown (KeyCode.Escape)||Input.GetKeyDown(KeyCode.I)))
		{
			// Back is ignored while the tutorial skip button is visible, a connection-lost popup
			// is up, or a network request is running.
			if(_GameTutorialManage._skipButton.activeSelf || DorteRia.Global.GlobalVariable.c_gv.isConnetLostPopup || DorteRia.Global.GlobalVariable.c_gv.isNetworking )
				return;
			
			// With an item armed, back cancels it the same way CancelIngameItem does: the hint
			// timer restarts, the overlay hides, INGAME_ITEM_USE returns to 0 and the matching
			// BottomUI counter goes up by one.
			if(GameDefine.INGAME_ITEM_USE != 0)
			{
				_gameManager._shuffleAndHintUtil.timerStart();
				
				if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_DART )
				{
					InGameDartObj.SetActive(false);
					GameDefine.INGAME_ITEM_USE = 0;
					_BottomUI.DartNum++;
				}
				else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_SAP )
				{
					// For the shovel, the held source, its cursor object and the block cursor are
					// also cleared, so the next shovel use starts from a fresh first tap.
					SapStep1.SetActive(true);
					InGameSapObj.SetActive(false);
					GameDefine.INGAME_ITEM_USE = 0;
					GameDefine.isSwap = false;
					s_util.destroyGameObject(tmpCur);
					
					_SapcurrentX = -1;
					_SapcurrentY = -1;
					
					_gameManager._blockUtil.SetCursor(_SapcurrentX,_SapcurrentY,false);
					
					_BottomUI.SapNum++;
				}
				else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_WILD)
				{
					InGameWildObj.SetActive(false);
					GameDefine.INGAME_ITEM_USE = 0;
					_BottomUI.WildNum++;
				}	
			}else
			{
			
				// Back opens the quit popup only during play, with touch enabled, no popup shown
				// and nothing queued.
				if(GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && GameDefine.isTouch && !GlobalVariable.c_gv.bShowPopup && POPUP_DEFINE.POPUP_MANAGER.Count <= 0)
				{
					_GameQuitPopup.ShowPopup(false);
				}
				
				// With a popup open, back closes whichever one POPUP_STATE names; the four
				// invite-type codes all close the shared invite popup.
				if(GameDefine.INGAME_STATE == GameDefine.INGAME_POPUP && GlobalVariable.c_gv.bShowPopup)
				{
					if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_JEWLESHOP )
					{
						_InGameJewelShop.ClosePopUp();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEITEM)
					{
						_InGameItemPopUp.CloseButton();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INVITEFRIEND)
					{
						_WS_InviteFriendPopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORLIVES)
					{
						_WS_InviteFriendPopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORMOVES)
					{
						_WS_InviteFriendPopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORFLAGS)
					{
						_WS_InviteFriendPopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEQUIT)
					{
						_GameQuitPopup.CloseButton();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_LEVELINFO)
					{
						_InGameLevelInfoPopup.CloseButton();
					}
					else if (POPUP_DEFINE.POPUP_STATE ==POPUP_DEFINE. POPUP_GAMECONTINUE)
					{
						_GameEndPopup.ClosePopupTween1();
					}
					else if (POPUP_DEFINE.POPUP_STATE ==POPUP_DEFINE. POPUP_GAMEFAIL)
					{
						_GameEndPopup.ClosePopup();
					}
					else if (POPUP_DEFINE.POPUP_STATE ==POPUP_DEFINE. POPUP_GAMESUCCESS)
					{
						_GameEndPopup.ClosePopup();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_MORELIFE)
					{
						_WS_MoreLifePopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COINSHOP)
					{
						_WS_CoinShopPopUp.ClosePopUp();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_NOINTERNET)
					{
						_NoInternetPopup.Close();
					}
					else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COHORT)
					{
						_CohortPopUp.Close();
					}
					else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMESPIN)
					{
						_InGameSpinPopup.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_VUNGLEHEART)
					{
						_VungleHeartPopup.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_HEARTSHOP)
					{
						_InGameHeartShopPopup.ClosePopUp();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_SURPRISEFREEGIFT)
					{
						_SurpriseFreeGiftPopUp.ClosePopUp();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_NOTICE)
					{
						_InGameNoticePopUp.Close();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ONETRY_START)
					{
						_OneTryStartPopUp.ClosePopUp();
					}
					else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ONETRY_CLEAR)
					{
						_OneTryClearPopUp.ClosePopUp();
					}
				}
			}
		}
		
		// Touch is read only when every gate is open: touch enabled, play state, no popup flags,
		// option button closed, and no combo or obstacle run in progress. Only the first finger is
		// used.
		if( GameDefine.isTouch  && GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && !GlobalVariable.c_gv.bShowPopup && !DorteRia.Global.GlobalVariable.c_gv.bShowpopup && POPUP_DEFINE.POPUP_STATE == 0 &&  !GameDefine.isOptionButton && !GlobalVariable.c_gv.isCombo && !GlobalVariable.c_gv.isObstacleRun && Input.touchCount >0 )
		{
			touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began)
			{
				// Began selects or swaps. It then sets isOnlyTouch so that the following Moved
				// events are handled as drags.
				onPressBallon( touch.position );
				GameDefine.isOnlyTouch = true;
			}
			
			if( touch.phase == TouchPhase.Moved && GameDefine.isOnlyTouch )
			{
				// Drag calls pass moveType 1. onPressBallon uses this to swap towards the cell
				// under the finger and to ignore item taps. A swap during a drag clears
				// isOnlyTouch, which stops drag handling until the next Began.
				onPressBallon( touch.position, 1 );
			}
			
			if(touch.phase == TouchPhase.Ended)
			{
				GameDefine.isOnlyTouch = true;
			}
		}

		if( GameDefine.TEST_GAME_FAIL == 1 )
		{
			GameDefine.TEST_GAME_FAIL = 0;
		}



		_gameManager._shuffleAndHintUtil.hintStart();
		
		// A POPUP_CONTINUE_CLOSE request left by another component is handled once: the flag is
		// cleared, then the continue popup closes with its tween.
		if(  GameDefine.POPUP_INGAME_BUTTON == GameDefine.POPUP_CONTINUE_CLOSE )
		{
			GameDefine.POPUP_INGAME_BUTTON = 0;
			_gameManager._gameEndPopup.ClosePopupTween1();
		}
		
		// INGAME_ITEM_FLAG is a one-shot request that is consumed here. It stops the hint timer
		// and clears the cursor and selection, then shows the overlay for whichever item
		// INGAME_ITEM_USE names.
		if(GameDefine.INGAME_ITEM_FLAG)
		{
			_gameManager._shuffleAndHintUtil.timerStopAndReset();
			GameDefine.INGAME_ITEM_FLAG = false;
			_gameManager._blockUtil.SetCursor(0,0,false);
			touchInit();
			
			if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_DART )
			{
				// While the first step of the level 7 tutorial is active, choosing the dart moves
				// to its second step and returns before the overlay appears; levels 10 and 15 do
				// the same for the shovel and wild items.
				if(_gameManager._GameTutorialManage.isTuto7_1)
				{
					_gameManager._GameTutorialManage.ShowLevel7_2Tuto();
					return;
				}

				InGameDartObj.SetActive(true);
			}
			else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_SAP )
			{
				if(_gameManager._GameTutorialManage.isTuto10_1)
				{
					_gameManager._GameTutorialManage.ShowLevel10_2Tuto();
					return;
				}

				InGameSapObj.SetActive(true);
				
				SapStep1.SetActive(true);
				SapStep2.SetActive(false);
			}
			else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_WILD)
			{
				if(_gameManager._GameTutorialManage.isTuto15_1)
				{
					_gameManager._GameTutorialManage.ShowLevel15_2Tuto();
					return;
				}
				
				InGameWildObj.SetActive(true);
			}else if( GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_DUCKHAMMER)
			{
				if( GameDefine.isTouch && GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY )
				{
					GameObject animationObject2;
					GameObject duckScale = new GameObject();

					// Usage report. Logged-in players send their access token. Otherwise unique_id
					// and ccid are sent, adding uid and using USE_ITEM when isFBLogin is set, or
					// USE_ITEM_NF when it is not. Every usage and exchange post in this class
					// branches this way.
					Dictionary<string, string> posts = new Dictionary<string, string>();
					posts.Add("target_id","19");
					posts.Add("device","android");

					if( GlobalVariable.c_gv.bLogin )
					{
						posts.Add("access_token",c_facebook.s_userAccessToken);
						c_network.setPost(c_url.USE_ITEM, posts, 15, false );
					}
					else
					{
						posts.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
						posts.Add("ccid",GlobalVariable.c_gv.sCid);

						if( GlobalVariable.c_gv.isFBLogin )
						{
							posts.Add("uid",GlobalVariable.c_gv.sGuest_uid);
							c_network.setPost(c_url.USE_ITEM, posts, 15, false );
						}
						else
						{
							c_network.setPost(c_url.USE_ITEM_NF, posts, 15, false );
						}
					}

					_gameManager.hammerUseForApp ++;
					GameDefine.INGAME_ITEM_USE = 0;
					
					
					_gameManager._blockUtil.SetCursor(0,0,false);
					touchInit();
					animationObject2 = PoolManager.Pools["PoolManager"].Spawn("Eff_duck_hammer").gameObject;
					
					// x is minus half the design width plus 320; for a width of 640 that gives 0.
					float testX = -(GAME_DEFINE.DEFAULT_WIDTH/2f)+(280)+40;
					
					float testY = -80;
					
					
					animationObject2.transform.position = new Vector3(testX,testY,-150);
					if( _gameManager._GameTutorialManage.isTuto35_1 )
					{
						_gameManager._GameTutorialManage.CloseLevel35Tuto();
					}
					
					// Both tweens move a transform to its own current position, so they change
					// nothing and serve only as timers. After 0.3 s itemDuckHammer calls
					// allblockremove; after 0.833 s itemDuckHammer1 despawns the effect and
					// destroys the helper object.
					HOTween.To(animationObject2.transform, 0.3f, new TweenParms().Prop("position", animationObject2.transform.position)
					           .OnComplete(itemDuckHammer));
					
					HOTween.To(duckScale.transform, 0.833f, new TweenParms().Prop("position", duckScale.transform.position)
					           .OnComplete(itemDuckHammer1,animationObject2,duckScale));
					
					if( GlobalVariable.c_gv.bEff_on )
					{
						AudioController.Play(SoundCommon.HAMMER_ONHIT);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Handler for the network's 5-move completion event. It unsubscribes first, so one request
	/// triggers it only once, then hides the button and calls Buy5MoveForIngame.
	/// </summary>
	void Complete5MoveItem()
	{
		c_network.onComplete5MoveEvent -= Complete5MoveItem;
		
		_gameManager.hide5moveButton();
		
		_gameManager.Buy5MoveForIngame();
	}
	
	/// <summary>
	/// Buys extra moves for jewels during play. It does nothing while touch is off, a popup is
	/// shown, a request is running or the game is not in play. Offline login or no network queues
	/// the no-internet popup instead.
	/// </summary>
	public void Ingame5MoveButton()
	{
		if( !GameDefine.isTouch || GlobalVariable.c_gv.bShowPopup || GlobalVariable.c_gv.isNetworking || GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY )
			return;
		
		if( DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin )
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// With at least 9 jewels an exchange request is posted and Complete5MoveItem is subscribed
		// to finish it; with fewer, the jewel shop is queued and Jewel_path is set to the move
		// path.
		if( GlobalVariable.c_gv.myInfo.jewel >= 9 )
		{
			Dictionary<string, string> posts = new Dictionary<string, string>();
			
			posts.Add("target_item","useitem");
			posts.Add("target_id","18");
			posts.Add("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
			posts.Add("device","android");
			posts.Add("userversion",162.ToString());
			
			if(GlobalVariable.c_gv.bLogin)
			{
				posts.Add("access_token",c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE, posts, 50, false);
			} else
			{
				posts.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
				posts.Add("ccid",GlobalVariable.c_gv.sCid);
				
				if( GlobalVariable.c_gv.isFBLogin )
				{
					posts.Add("uid",GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, posts, 50, false);
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF, posts, 50, false);
				}
			}
			
			_gameManager.continueUseForApp ++;
			
			// Subscribed after the post is sent; the handler removes itself when it runs.
			c_network.onComplete5MoveEvent += Complete5MoveItem;
		}else
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_move;
		}
	}
	
	/// <summary>
	/// Public counterpart of the back-key cancel. It does nothing without an armed item; otherwise
	/// it restarts the hint timer, hides the overlay, clears INGAME_ITEM_USE and gives one use back
	/// to the BottomUI counter for the dart, shovel or wild item.
	/// </summary>
	public void CancelIngameItem()
	{
		if( GameDefine.INGAME_ITEM_USE == 0 )
			return;
		
		_gameManager._shuffleAndHintUtil.timerStart();
		
		if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_DART )
		{
			InGameDartObj.SetActive(false);
			GameDefine.INGAME_ITEM_USE = 0;
			_BottomUI.DartNum++;
		}
		else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_SAP )
		{
			SapStep1.SetActive(true);
			InGameSapObj.SetActive(false);
			GameDefine.INGAME_ITEM_USE = 0;
			GameDefine.isSwap = false;
			s_util.destroyGameObject(tmpCur);
			
			_SapcurrentX = -1;
			_SapcurrentY = -1;
			
			_gameManager._blockUtil.SetCursor(_SapcurrentX,_SapcurrentY,false);
			_BottomUI.SapNum++;
			
		}
		else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_WILD)
		{
			InGameWildObj.SetActive(false);
			GameDefine.INGAME_ITEM_USE = 0;
			_BottomUI.WildNum++;
		}	
		
		
	}
	
	//첫번째 블럭 초기화
	void touchInit()
	{
		
		_currentX = -1;
		_currentY = -1;
	}
	
	void saptouchInit()
	{
		_SapcurrentX = -1;
		_SapcurrentY = -1;
	}
	
	//최초 터치일때..
	bool isFirstTouchCheck()
	{
		// -1 in either coordinate means no first block is picked yet.
		if( _currentX == -1 || _currentY == -1)
			return true;
		
		return false;
	}
	
	
	
	//터치했을때..
	void onPressBallon(Vector2 __e,int _moveType=0)
	{	
		// Screen touches have their origin at the bottom left, so y is flipped against
		// SCREEN_HEIGHT to get a top-down pixel row before the cell lookup.
		int _button_x = (int)__e.x;
		int _button_y = (int)(GAME_DEFINE.SCREEN_HEIGHT-__e.y);
		
		Vector2 pos1 = getBlockPoint(_button_x,_button_y);
		
		// An armed item takes every tap; normal swapping runs only when INGAME_ITEM_USE is 0.
		if(GameDefine.INGAME_ITEM_USE != 0 )
		{
			//다트일때
			if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_DART )
			{
				// Item targets are chosen by taps only, so drag events are ignored.
				if( _moveType == 1 )
				{
					return;
				}
				
				// Dart: a cell failing itemAbleBlockCheck or holding a bring-down block shows the
				// X mark; an empty cell does nothing; any other block is struck.
				if(_gameManager._blockUtil.itemAbleBlockCheck( (int)pos1.x,(int)pos1.y ))
				{
					BlockData _kk = _gameManager._blockUtil.getBlock((int)pos1.x,(int)pos1.y);
					_gameManager._blockUtil.SetCursor(0,0,false);
					if(_kk == null || _kk is BringDownBlock)
					{
						if(_kk is BringDownBlock )
						{
							_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
						}
						
						return;
					}
					if(GlobalVariable.c_gv.bEff_on)
					{
						AudioController.Play(SoundCommon.DART_ONHIT);
					}
					// Touch is disabled and the item cleared before the animation starts, so no
					// input arrives until other code sets isTouch again.
					_gameManager._isduckCheck = true;
					_gameManager._ObstacleUtil.duckInit();
					GameDefine.isTouch = false;
					GameDefine.INGAME_ITEM_USE = 0;
					
					GameObject animationObject1;
					GameObject duckScale = new GameObject();
					animationObject1 = PoolManager.Pools["PoolManager"].Spawn("item_dart").gameObject;
					// Cell to sprite position: 80 units per cell, centred by 40, with rows offset
					// by 3. For cell (2,4) this gives x 200 and y 40.
					float testX = pos1.x*80+40;
					
					float testY = (pos1.y -3) *80-40;
					
					s_util.setSpritePosition(animationObject1, (int)testX, (int)testY, 1500);
					
					// Position-to-itself tweens act as timers. At 0.4 s itemDartComplete removes
					// the block; at 0.8 s itemDartComplete1 releases the effect and reports usage.
					HOTween.To(animationObject1.transform, 0.4f, new TweenParms().Prop("position", animationObject1.transform.position)
					           .OnComplete(itemDartComplete,_kk));
					
					HOTween.To(duckScale.transform, 0.8f, new TweenParms().Prop("position", duckScale.transform.position)
					           .OnComplete(itemDartComplete1,animationObject1,duckScale));
					
					InGameDartObj.SetActive(false);
					
					
				}else
				{
					_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
				}
			}	//스왑일때
			else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_SAP )
			{
				if( _moveType == 1 )
				{
					return;
				}
				
				// The shovel works in two taps. Duck obstacles are refused on either tap.
				if(_gameManager._blockUtil.itemAbleBlockCheck( (int)pos1.x,(int)pos1.y ))
				{
					BlockData _kk = _gameManager._blockUtil.getBlock((int)pos1.x,(int)pos1.y);
					if(_kk is Obstacle_Duck)
					{
						_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
						return;
					}
					
					// First tap: the source cell is stored and isSwap set. In the level 10
					// tutorial only cell (2,4) is accepted, and touch is paused until
					// itemSapComplete sets it again.
					if( !GameDefine.isSwap )
					{
						_SapcurrentX = (int)pos1.x;
						_SapcurrentY = (int)pos1.y;
						
						if( _gameManager._GameTutorialManage.isTuto10_2 )
						{
							if( pos1.x==2 && pos1.y==4 )
							{
								GameDefine.isTouch = false;
							}
							else
								return;
						}
						
						GameDefine.isSwap = true;
						
						GameObject animationObject3;
						// shover_before plays on the source block and itemSapComplete destroys it
						// after 0.667 s; shover_cursor stays in tmpCur as the marker.
						animationObject3 = s_util.setUnity2DAnimation("shover_before",-1);
						
						tmpCur = s_util.setUnity2DAnimation("shover_cursor",-1);
						
						animationObject3.transform.position = new Vector3(_kk._MainObj.transform.position.x,_kk._MainObj.transform.position.y,-100);
						
						tmpCur.transform.position = new Vector3(_kk._MainObj.transform.position.x,_kk._MainObj.transform.position.y,-100);
						
						HOTween.To(animationObject3.transform, 0.667f, new TweenParms().Prop("position", animationObject3.transform.position)
						           .OnComplete(itemSapComplete,animationObject3));
						
						SapStep2.SetActive(true);
						SapStep1.SetActive(false);
						
					
						if(GlobalVariable.c_gv.bEff_on)
						{
							AudioController.Play(SoundCommon.SHOVEL_ONPICK);
						}
					}else
					{
						// A second tap on the source itself is ignored. In the third step of the
						// level 10 tutorial only cell (5,4) is accepted.
						if(_SapcurrentX == pos1.x && _SapcurrentY == pos1.y)
						{
							return;
						}
						
						if( _gameManager._GameTutorialManage.isTuto10_3 )
						{
							if( pos1.x==5 && pos1.y==4 )
							{
								
							}
							else
								return;
						}
						
						// Target accepted: the item is cleared and touch turned off. After the
						// 0.667 s tween of shover_after, the swap itself runs in itemSapComplete1,
						// which receives the target cell through the tween parameters.
						_gameManager._isduckCheck = true;
						_gameManager._ObstacleUtil.duckInit();
						GameDefine.INGAME_ITEM_USE = 0;
						
						GameDefine.isTouch = false;
						
						GameObject animationObject2;
						animationObject2 = s_util.setUnity2DAnimation("shover_after",-1);
						
						animationObject2.transform.position = new Vector3(_kk._MainObj.transform.position.x,_kk._MainObj.transform.position.y,-100);
						
						HOTween.To(animationObject2.transform, 0.667f, new TweenParms().Prop("position", animationObject2.transform.position)
						           .OnComplete(itemSapComplete1,animationObject2,(int)pos1.x,(int)pos1.y));
						
						if(GlobalVariable.c_gv.bEff_on)
						{
							AudioController.Play(SoundCommon.SHOVEL_ONPUT);
						}
						
						_gameManager._shuffleAndHintUtil.timerStart();
					}
				}
				else
				{
					_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
				}
				
			}
			else if(GameDefine.INGAME_ITEM_USE == GameDefine.INGAME_ITEM_WILD )
			{
				if( _moveType == 1 )
				{
					return;
				}
				
				// In the level 15 tutorial the wild item accepts only cell (4,4).
				if( _gameManager._GameTutorialManage.isTuto15_2 )
				{
					if( pos1.x==4 && pos1.y==4 )
					{
					}
					else
						return;
				}
				
				BlockData _kk = _gameManager._blockUtil.getBlock((int)pos1.x,(int)pos1.y);
				
				if(_kk == null)
				{
					_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
					return;
				}
				
				// Since && binds tighter than ||, this rejects three cases: non-normal blocks
				// whose obstacle type starts with the obstacle prefix, blocks already holding the
				// wild magic type, and bring-down colours.
				if(_kk is NormalBlock == false && _kk._obstacletype.Substring(0,1) == BlockDefine.DB_OBSTACLE_FIRST_NAME ||
				   _kk.getMagicBlock() == BlockDefine.MAGICBLOCK_TYPE_WILD|| BlockDefine.IsBringDownBlock(_kk._colorType))
				{
					_gameManager.showXanimation((int)pos1.x,(int)pos1.y);
					return;
					
				}
				
				
				GameDefine.isTouch = false;
				
				_gameManager._blockUtil.SetCursor(0,0,false);
				// The cursor is cleared, then itemForWild applies the wild effect at the tapped
				// cell.
				_gameManager._blockUtil.itemForWild((int)pos1.x,(int)pos1.y);
				InGameWildObj.SetActive(false);
				
				if( _gameManager._GameTutorialManage.isTuto15_2 )
				{
					_gameManager._GameTutorialManage.CloseLevel15Tuto();
				}
				
				_gameManager._isduckCheck = true;
				_gameManager._ObstacleUtil.duckInit();
				
				Dictionary<string, string> posts = new Dictionary<string, string>();
				
				_gameManager.colorUseForApp ++;
				
				posts.Add("target_id","7");
				posts.Add("device","android");
				
				if( GlobalVariable.c_gv.bLogin )
				{
					posts.Add("access_token",c_facebook.s_userAccessToken);
					c_network.setPost(c_url.USE_ITEM, posts, 15, false );
				}
				else
				{
					posts.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
					posts.Add("ccid",GlobalVariable.c_gv.sCid);
					
					if( GlobalVariable.c_gv.isFBLogin )
					{
						posts.Add("uid",GlobalVariable.c_gv.sGuest_uid);
						c_network.setPost(c_url.USE_ITEM, posts, 15, false );
					}
					else
					{
						c_network.setPost(c_url.USE_ITEM_NF, posts, 15, false );
					}
				}
				
				GameDefine.INGAME_ITEM_USE = 0;
				GameDefine.isTouch = false;
			}
		}else
		{	
			// Repeated Moved events over the already selected cell change nothing.
			if( _moveType == 1 && _currentX == pos1.x && _currentY == pos1.y )
			{
				return;
			}
			
			// Tutorial gates: each active step either allows only the two cells it demonstrates or
			// rejects every cell. Steps of different levels are checked independently, one after
			// another.
			if(_gameManager._GameTutorialManage.isTuto1_1)
			{
				if( pos1.x==2 && pos1.y==5 || pos1.x==1 && pos1.y==5 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto1_2)
			{
				if( pos1.x==2 && pos1.y==3 || pos1.x==2 && pos1.y==2 )
				{
					
				}
				else
					return;
			}

			else if(_gameManager._GameTutorialManage.isTuto1_3)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto2_1)
			{
				if( pos1.x==2 && pos1.y==3 || pos1.x==3 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto2_2)
			{
				return;
			}
			else if(_gameManager._GameTutorialManage.isTuto2_3)
			{
				if( pos1.x==2 && pos1.y==4 || pos1.x==2 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto3_1)
			{
				if( pos1.x==4 && pos1.y==3 || pos1.x==5 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto3_2)
			{
				if( pos1.x==3 && pos1.y==4 || pos1.x==4 && pos1.y==4 )
				{
					
				}
				else
					return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto4_1)
			{
				if( pos1.x==6 && pos1.y==5 || pos1.x==7 && pos1.y==5 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto4_2)
			{
				if( pos1.x==6 && pos1.y==5 || pos1.x==7 && pos1.y==5 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto4_3)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto5_1)
			{
				if( pos1.x==3 && pos1.y==3 || pos1.x==4 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto5_2)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto6_1)
			{
				if( pos1.x==4 && pos1.y==4 || pos1.x==4 && pos1.y==3)
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto6_2)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto7_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto9_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto10_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto11_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto11_2)
			{
				if( pos1.x==3 && pos1.y==3 || pos1.x==3 && pos1.y==2 )
				{
					
				}
				else
					return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto15_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto35_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTuto14_1)
			{
				if( pos1.x==4 && pos1.y==3 || pos1.x==5 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTuto14_2)
			{
				return;
			}
			else if(_gameManager._GameTutorialManage.isTuto14_3)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTutoBoss_1)
			{
				return;
			}
			
			if(_gameManager._GameTutorialManage.isTutoBoss_2)
			{
				if( pos1.x==4 && pos1.y==3 || pos1.x==5 && pos1.y==3 )
				{
					
				}
				else
					return;
			}
			else if(_gameManager._GameTutorialManage.isTutoBoss_3)
			{
				return;
			}
			
			
			// A cell failing moveAbleBlockCheck clears isOnlyTouch; on Began, Update sets it back
			// right after this call.
			if(_gameManager._blockUtil.moveAbleBlockCheck( (int)pos1.x,(int)pos1.y ))
			{
				
				// Normal swap: the first valid cell becomes the selection with a cursor. A second,
				// different cell swaps if crossAbleCheck passes; otherwise it becomes the new
				// selection, except during a drag, where the old selection is kept.
				if(isFirstTouchCheck())
				{


					_currentX = (int)pos1.x;
					_currentY = (int)pos1.y;
					_gameManager._blockUtil.SetCursor(_currentX,_currentY,true);
				}
				else
				{
					
					
					//첫번째 터치한 x,y와 두번째 스왑한 x,y가 완전히 다르면
					if(_currentX != pos1.x || _currentY != pos1.y)
					{
						
						//크로스 체크함..
						if(_gameManager._blockUtil.crossAbleCheck(_currentX,_currentY,(int)pos1.x,(int)pos1.y))
						{
							
							// Touch stays closed until other code sets isTouch again, and clearing
							// isOnlyTouch stops the ongoing drag from swapping a second time.
							GameDefine.isTouch = false;
							GameDefine.isOnlyTouch = false;
							// 스왑이 가능하면!
							_gameManager._blockUtil.blockSwap(_currentX,_currentY,(int)pos1.x,(int)pos1.y);
							
							touchInit();
							// The cursor moves to the target cell unhighlighted, then tutorial
							// hints tied to this swap are closed.
							_gameManager._blockUtil.SetCursor((int)pos1.x,(int)pos1.y,false);
							
							checkTutoRemoveScene();
						}else
						{
							if( _moveType == 1 )
							{
								return;
							}
							
							_currentX = (int)pos1.x;
							_currentY = (int)pos1.y;
							_gameManager._blockUtil.SetCursor( (int)pos1.x, (int)pos1.y, true );
						}
					}
				}
			}else
			{
				GameDefine.isOnlyTouch = false;
			}
			
			
		}
	}
	
	/// <summary>
	/// Runs after a successful swap. It hides the hint object and skip button of the active
	/// tutorial step, or calls the level's close method for the steps 2_3, 3_2 and 11_2.
	/// </summary>
	void checkTutoRemoveScene()
	{
		if(_GameTutorialManage.isTuto1_1)
		{
			_GameTutorialManage.tuto1_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		else if(_GameTutorialManage.isTuto1_2)
		{
			_GameTutorialManage.tuto1_2.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}

		
		if(_GameTutorialManage.isTuto2_1)
		{
			_GameTutorialManage.tuto2_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		else if(_GameTutorialManage.isTuto2_3)
		{
			_GameTutorialManage.CloseLevel2Tuto();
		}
		
		if(_GameTutorialManage.isTuto3_1)
		{
			_GameTutorialManage.tuto3_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		else if(_GameTutorialManage.isTuto3_2)
		{
			_GameTutorialManage.CloseLevel3Tuto();
		}
		
		if(_GameTutorialManage.isTuto4_1)
		{
			_GameTutorialManage.tuto4_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		else if(_GameTutorialManage.isTuto4_2)
		{
			_GameTutorialManage.tuto4_2.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		
		if(_GameTutorialManage.isTuto5_1)
		{
			_GameTutorialManage.tuto5_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		
		if(_GameTutorialManage.isTuto6_1)
		{
			_GameTutorialManage.tuto6_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		
		if(_GameTutorialManage.isTuto11_2)
		{
			_GameTutorialManage.CloseLevel11Tuto();
		}
		
		if(_GameTutorialManage.isTuto14_1)
		{
			_GameTutorialManage.tuto14_1.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
		
		if(_GameTutorialManage.isTutoBoss_2)
		{
			_GameTutorialManage.tutoBoss_2.SetActive(false);
			_GameTutorialManage._skipButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs when shover_after finishes. The tween parameters carry the effect object and target
	/// cell; the effect and the source cursor are destroyed, isSwap is cleared, and swapBlockForSap
	/// exchanges the held source with the target. The overlay then resets to step one, the level 10
	/// tutorial closes, and shovel use is counted and reported.
	/// </summary>
	void itemSapComplete1(TweenEvent __data)
	{
		GameObject temp1 = (__data.parms[0] as GameObject);
		int __x = (int)(__data.parms[1]);
		int __y = (int)(__data.parms[2]);
		
		s_util.destroyGameObject(temp1);
		
		s_util.destroyGameObject(tmpCur);
		
		GameDefine.isSwap = false;
		_gameManager._blockUtil.swapBlockForSap(_SapcurrentX,_SapcurrentY,__x,__y);
		
		SapStep1.SetActive(true);
		InGameSapObj.SetActive(false);
		
		if( _gameManager._GameTutorialManage.isTuto10_3 )
		{
			_gameManager._GameTutorialManage.CloseLevel10Tuto();
		}
		
		_gameManager.shovelUseForApp ++;
		
		Dictionary<string, string> posts = new Dictionary<string, string>();
		
		posts.Add("target_id","6");
		posts.Add("device","android");
		
		if( GlobalVariable.c_gv.bLogin )
		{
			posts.Add("access_token",c_facebook.s_userAccessToken);
			c_network.setPost(c_url.USE_ITEM, posts, 15, false );
		}
		else
		{
			posts.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
			posts.Add("ccid",GlobalVariable.c_gv.sCid);
			
			if( GlobalVariable.c_gv.isFBLogin )
			{
				posts.Add("uid",GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.USE_ITEM, posts, 15, false );
			}
			else
			{
				c_network.setPost(c_url.USE_ITEM_NF, posts, 15, false );
			}
		}
	}
	
	/// <summary>
	/// Runs when shover_before finishes. In the level 10 tutorial it turns touch back on, which the
	/// first tap had paused, and shows step three; the effect object is then destroyed.
	/// </summary>
	void itemSapComplete(TweenEvent __data)
	{
		if( _gameManager._GameTutorialManage.isTuto10_2 )
		{
			GameDefine.isTouch = true;
			_gameManager._GameTutorialManage.ShowLevel10_3Tuto();
		}
		
		GameObject temp1 = (__data.parms[0] as GameObject);
		
		s_util.destroyGameObject(temp1);
	}
	
	/// <summary>
	/// Runs 0.3 s after the duck hammer is used and calls allblockremove on the board helper.
	/// </summary>
	void itemDuckHammer()
	{
		_gameManager._blockUtil.allblockremove();
	}
	/// <summary>
	/// Cleanup after the duck hammer effect: the pooled effect goes back to its pool, and the
	/// helper object used only as a timer is destroyed.
	/// </summary>
	void itemDuckHammer1(TweenEvent __data)
	{
		GameObject animationObject2 = (__data.parms[0] as GameObject);
		GameObject duckScale = (__data.parms[1] as GameObject);
		
		PoolManager.Pools["PoolManager"].Despawn(animationObject2.transform);
		s_util.destroyGameObject(duckScale);
	}
	
	void itemDartCompleteO(TweenEvent __data)
	{
		BlockData _kk = (__data.parms[0] as BlockData);
		_gameManager._blockUtil.removeObstacleByDart(_kk);
		
	}
	/// <summary>
	/// Dart hit: the block is wrapped in a one-element list and removed through blockremove with
	/// the item removal type.
	/// </summary>
	void itemDartComplete(TweenEvent __data)
	{
		BlockData _kk = (__data.parms[0] as BlockData);
		List<BlockData> tempL = new List<BlockData>();
		
		tempL.Add(_kk);
		
		_gameManager._blockUtil.blockremove(tempL,BlockDefine.BLOCK_REMOVE_TYPE_ITEM,true);
		
	}
	/// <summary>
	/// Runs after 0.8 s: it releases the dart effect and its timer object, then counts the use and
	/// reports it.
	/// </summary>
	void itemDartComplete1(TweenEvent __data)
	{
		GameObject animationObject1 = (__data.parms[0] as GameObject);
		GameObject duckScale = (__data.parms[1] as GameObject);
		
		PoolManager.Pools["PoolManager"].Despawn(animationObject1.transform);
		s_util.destroyGameObject(duckScale);
		
		Dictionary<string, string> posts = new Dictionary<string, string>();
		
		_gameManager.dartUseForApp ++;
		
		posts.Add("target_id","5");
		posts.Add("device","android");
		
		if( GlobalVariable.c_gv.bLogin )
		{
			posts.Add("access_token",c_facebook.s_userAccessToken);
			c_network.setPost(c_url.USE_ITEM, posts, 15, false );
		}
		else
		{
			posts.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
			posts.Add("ccid",GlobalVariable.c_gv.sCid);
			
			if( GlobalVariable.c_gv.isFBLogin )
			{
				posts.Add("uid",GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.USE_ITEM, posts, 15, false );
			}
			else
			{
				c_network.setPost(c_url.USE_ITEM_NF, posts, 15, false );
			}
		}
	}
	
	// 그리드 셀 찾기
	Vector2 getBlockPoint(int __X,int __y)
	{		
		// Cells are 80 units scaled by SCALE_X on both axes, with rows counted from START_Y. With
		// SCALE_X 1 and START_Y 100, pixel (170, 350) gives column floor(170/80) = 2 and row
		// floor(250/80) = 3; points above START_Y floor to negative rows.
		int _gridY = (int)Math.Floor((__y-GAME_DEFINE.START_Y)/(80*GAME_DEFINE.SCALE_X));
		int _gridX = (int)Math.Floor((__X/(80*GAME_DEFINE.SCALE_X)));
		
		return new Vector2(_gridX,_gridY);
	}
	//최초 Map 셋팅..
	void init()
	{
		// game state init
		_gameModel = new GameModel( 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["gid"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["game_level"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["map_data"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_point_1"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_point_2"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_point_3"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_reward_1"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_reward_2"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["star_reward_3"],
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["moves"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission_count"],
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["collect_data"], 
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["bottom_board"],
		                           c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["drop_data"]);
		
		// The model above is built from row SELECT_LEVEL-1, because levels are 1-based. Its move
		// count seeds the global counter before the model is handed to the manager.
		GlobalVariable.c_gv._moveCount = _gameModel.moves;
		
		_gameManager.init(_gameModel);
		
		GameDefine.INGAME_ITEM_USE = 0;
		
		GameDefine.isOptionButton = false;
		GlobalVariable.c_gv.isCombo = false;
		
		// Music plays only when it is enabled. All sounds are stopped first, then boss missions
		// get the boss track and others the score track.
		if(GlobalVariable.c_gv.bBg_on)
		{
			if(_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
			{
				AudioController.StopAll();
				AudioController.Play( SoundCommon.BOSSBGM, 1f,3,0);
			}else
			{
				AudioController.StopAll();
				AudioController.Play( SoundCommon.SCOREBGM, 1f,3,0);
			}
		}
		
		// Scans itemModel for indices 5, 6, 7 and 19. An index that is absent leaves its count
		// unchanged, 0 on a fresh component.
		for( int i=0; i<GlobalVariable.c_gv.itemModel.Length; i++)
		{
			if(GlobalVariable.c_gv.itemModel[i].index == 5)
			{		
				DartNum = GlobalVariable.c_gv.itemModel[i].leftCount;
			}
			if(GlobalVariable.c_gv.itemModel[i].index == 6)
			{		
				SapNum = GlobalVariable.c_gv.itemModel[i].leftCount;
			}
			if(GlobalVariable.c_gv.itemModel[i].index == 7)
			{		
				WildNum = GlobalVariable.c_gv.itemModel[i].leftCount;
			}
			if(GlobalVariable.c_gv.itemModel[i].index == 19)
			{
				DuckNum = GlobalVariable.c_gv.itemModel[i].leftCount;
			}
		}
	}
	
	/// <summary>
	/// Tutorials start only when the selected level equals the player's game_level. Each listed
	/// level turns touch on, enters play and shows its first step. The item tutorials on levels 7,
	/// 10, 15 and 35 also need at least 3 of the item, and level 7 also needs a login that is not
	/// offline. Level 18 opens ShowLevel9_1Tuto and level 9 the boss step.
	/// </summary>
	public void CheckTutorial()
	{
		if(GAME_DEFINE.SELECT_LEVEL != GlobalVariable.c_gv.myInfo.game_level)
			return;
		
		if(GlobalVariable.c_gv.myInfo.game_level == 1)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel1_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 2)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel2_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 3)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel3_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 4)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel4_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 5)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel5_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 6)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel6_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 7 && DartNum >= 3 && !GlobalVariable.c_gv.isOfflineLogin)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel7_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 18)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel9_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 9)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevelBoss_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == (10) && SapNum >= 3)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel10_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 11)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel11_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 14)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel14_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == 15 && WildNum >= 3)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel15_1Tuto();
		}
		else if(GlobalVariable.c_gv.myInfo.game_level == (35) && DuckNum >= 3)
		{
			GameDefine.isTouch = true;
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			_GameTutorialManage.ShowLevel35_1Tuto();
		}
	}
	
	/// <summary>
	/// Applies the booster flags. The cross and wild flags each add one magic block, and the move
	/// flags add 5 and 3. Each flag is cleared as it is used, and when AdRewardManager reports the
	/// level as reached, the matching ad booster flag is reset. Moves are summed so the sound plays
	/// once; with both move flags set, 8 moves are added.
	/// </summary>
	public void ItemUseEffect()
	{
		//item		
		if( GameDefine._isAddCrossItem )
		{	
			GameDefine._isAddCrossItem = false;
			
			if( AdRewardManager.instance.IsReachedLevel( GAME_DEFINE.SELECT_LEVEL ) )
				AdRewardManager.instance.IsBoost1Rewarded = false;
			
			_gameManager._blockUtil.addMagicBlock( BlockDefine.MAGICBLOCK_TYPE_CROSS,0);
		}
		
		if( GameDefine._isAddWildItem )
		{
			GameDefine._isAddWildItem = false;
			
			if( AdRewardManager.instance.IsReachedLevel( GAME_DEFINE.SELECT_LEVEL ) )
				AdRewardManager.instance.IsBoost2Rewarded = false;
			
			_gameManager._blockUtil.addMagicBlock( BlockDefine.MAGICBLOCK_TYPE_WILD,0);
		}
		
		int move_add = 0;
		
		if( GameDefine._isAdd5Moves )
		{	
			GameDefine._isAdd5Moves = false;
			
			if( AdRewardManager.instance.IsReachedLevel( GAME_DEFINE.SELECT_LEVEL ) )
				AdRewardManager.instance.IsBoost3Rewarded = false;
			
			move_add += 5;
		}
		
		if( GameDefine._isAddSocial3MoveItem )
		{	
			GameDefine._isAddSocial3MoveItem = false;
			
			move_add += 3;
		}
		
		if( move_add > 0 )
		{
			if(GlobalVariable.c_gv.bEff_on)
			{
				AudioController.Play(SoundCommon.ADD_MOVE);
			}
			
			StartCoroutine( addMoves(move_add,0.1f) );
		}
	}
	
	/// <summary>
	/// Public entry that adds the given number of moves, playing the add-move sound when effects
	/// are on and waiting 0.1 s per move.
	/// </summary>
	public void AddMovesBy( int __addmove )
	{
		if(GlobalVariable.c_gv.bEff_on)
		{
			AudioController.Play(SoundCommon.ADD_MOVE);
		}
		
		StartCoroutine( addMoves(__addmove,0.1f) );
	}
	
	/// <summary>
	/// Adds moves one at a time through add1Move, waiting __delay seconds after each; 8 moves at
	/// 0.1 s take about 0.8 s.
	/// </summary>
	public IEnumerator addMoves(int __addmove , float __delay = 0)
	{
		for (int i = 0; i < __addmove; ++i )
		{
			_gameManager.add1Move();
			yield return new WaitForSeconds(__delay);
		}
		
	}
	
	void setGameBg( int _level)
	{
		// 1~10 레벨까지는 기본 백그라운드
		// 보스몹,아이템,소셜 관련 백그라운드
		// 그 이후 11 ~ 25 26~40
		int temp = 0;

		// Levels up to 10 use 1, and later levels step up every 15: levels 11 to 25 give 2 and
		// levels 26 to 40 give 3.
		if(_level <= 10)
		{
			temp = 1;
		}
		else
		{
			temp = ((_level-11)/15) + 2;
		}
		
		string bgName = "Material/BG/bg" + temp;

		GameBg.transform.position = new Vector3(0, 0, -1);
		// The background sits at z -1 and is scaled to 640 by 960 times the scale factors.
		GameBg.transform.localScale = new Vector3(640*GAME_DEFINE.SCALE_X,960*GAME_DEFINE.SCALE_Y2,1);
	}
	
	public void skipTutorial()
	{		
	}
	
	public void checkLinearPopUP()
	{
		// Shows an item popup on every third counted failure (3, 6, 9...) on levels above 20 other
		// than 35, and only when no popup is queued. Next(0,3) returns 0, 1 or 2, which map to
		// item popups 5, 6 and 7.
		if (GlobalVariable.c_gv.LinearFailCount > 0 && GlobalVariable.c_gv.LinearFailCount % 3 == 0 && GAME_DEFINE.SELECT_LEVEL >20 && GAME_DEFINE.SELECT_LEVEL != 35 && POPUP_DEFINE.POPUP_MANAGER.Count == 0 )
		{
			int _temp = rNum.Next(0, 3);
			_InGameItemPopUp.isOne = true;
			
			if(_temp == 0)
			{
				_InGameItemPopUp.showPopUp(5);	
			}else if(_temp == 1)
			{
				_InGameItemPopUp.showPopUp(6);
			}else
			{
				_InGameItemPopUp.showPopUp(7);			
			}
		}
	}
}
