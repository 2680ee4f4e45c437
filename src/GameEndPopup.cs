/*
 * Runs the end-of-level popups for a played level. On success, a score panel counts the score up
 * and then gives way to a result panel with stars, reward and a friend or login bar. On failure,
 * it offers a paid continue with mission progress and an optional spin, or, for a
 * MISSION_FAIL_NO_REMOVEABLE_BLOCK failure, goes straight to the failure result. Success runs
 * showClearPopUp, ShowScore, closeClearPopup1, closeScorePopup and goResult(0), then
 * CloseClearPopUp once c_network.onCompleteGameEndEvent fires; declining a continue runs
 * ClosePopupTween1, goResult(1) and then CloseClearPopUp1 the same way. init must run first
 * because it parks the panels off screen and records whether a meta bingo level is playing, which
 * goResult reads. isClickClearPopup settles the automatic versus tapped end of the count-up,
 * isTween blocks repeated close buttons, and IsLuckySpinEnabled keeps the spin timer loop alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Util;
using DorteRia.Define;
using DorteRia.Encrypt;
using DorteRia.Global;
using DorteRia.Networks;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JsonFx.Json;
using c_gv = DorteRia.Global.GlobalVariable.c_gv;

public class GameEndPopup : MonoBehaviour {

	/// <summary>
	/// Result panel used for both success and failure; CloseClearPopUp and CloseClearPopUp1 place
	/// it at local y 1100 and slide it to 0, and each close button slides it back to y 1100.
	/// </summary>
	public GameObject _popup;
	/// <summary>
	/// Continue offer panel; init parks it at y -800, showFailedPopUp slides it to the origin, and
	/// close_popupContinue, ClosePopupTween1 and the ClosePopupTween2 pair slide it upward out of
	/// view.
	/// </summary>
	public GameObject _popupContinue;
	/// <summary>
	/// Description text on the continue panel, filled from s_XMLData.gameTextObj by showFailedPopUp
	/// according to the failure type.
	/// </summary>
	public GameObject _ContinueText;
	/// <summary>
	/// Number label on the continue panel; showFailedPopUp writes "4" for a bomb failure and "9"
	/// for any other failure.
	/// </summary>
	public GameObject _ContinueJewel;
	/// <summary>
	/// Icon on the continue panel, switched between "Icon_Bomb" and "Icon_Item5" by failure type.
	/// </summary>
	public GameObject _ContinueIMG;

	/// <summary>
	/// Source of the level model (level, mission type, star thresholds, mission counts), the final
	/// score ws_score, the failure type and the move-granting calls Buy5Move and BuyBombMove.
	/// </summary>
	public GameManager _gameManager;
	/// <summary>
	/// Filled with the friend ranking for the level whenever a logged-in player reaches a result
	/// panel.
	/// </summary>
	public WS_RankingFriend _WS_RankingFriend;
	/// <summary>
	/// Shown for the selected level after the retry close tween finishes.
	/// </summary>
	public InGameLevelInfoPopup _InGameLevelInfoPopup;
	/// <summary>
	/// Shown together with the continue offer and hidden by CloseJewleUI and by the
	/// CloseClearPopUp2 pair.
	/// </summary>
	public Jewel_UI _Jewel_UI;
	
	/// <summary>
	/// Level number label, written once by init.
	/// </summary>
	public GameObject _levelTxt;
	
	/// <summary>
	/// Score count-up panel of the success sequence; init parks it at y -800, showClearPopUp slides
	/// it to 0 and closeClearPopup1 slides it to y 900. Its z is also borrowed as the target depth
	/// for the continue panel tweens.
	/// </summary>
	public GameObject _ClearTextP;
	
	// Clear 팝업, Mission 팝업 텍스트 오브젝트들
	public GameObject _clearPoint;
	/// <summary>
	/// Final score label on the result panel, written with separators by CloseClearPopUp.
	/// </summary>
	public GameObject _ClearScore;
	/// <summary>
	/// Full-screen backdrop kept on while these popups are up; turned off by init, by CloseJewleUI1
	/// unless another popup follows, and by the CloseClearPopUp2 pair.
	/// </summary>
	public GameObject _backGroundA;
	
	/// <summary>
	/// Failure header; showClearPopUp hides it, and CloseClearPopUp1 shows it while hiding
	/// _SuccessT.
	/// </summary>
	public GameObject _FailedT;
	/// <summary>
	/// Boss and normal failure art, chosen by the mission type in CloseClearPopUp1.
	/// </summary>
	public GameObject _failBoss;
	public GameObject _normalFail;
	public GameObject _normalFailText;
	public GameObject _SuccessT;
	/// <summary>
	/// Root of the no-shuffle failure panel; active from showFailedPopUp until noMoreMoveFailed
	/// runs after the panel has slid out.
	/// </summary>
	public GameObject NoShuffleSwitch;
	/// <summary>
	/// Moving part of the no-shuffle panel, slid in to y 0 and out to y 900.
	/// </summary>
	public GameObject noShufflePopup;
	/// <summary>
	/// Reward label, filled with c_gv.GameRewardCoin.
	/// </summary>
	public GameObject _rewardNumT;

	/// <summary>
	/// Roots of the three panel modes: result, continue offer and score count-up.
	/// Switch_Continue.activeSelf doubles as the flag that a continue offer is already open.
	/// </summary>
	public GameObject Switch_Result;
	public GameObject Switch_Continue;
	public GameObject Switch_Clear;
	
	/// <summary>
	/// Login prompts toggled by SortRanking according to login state; FaceBookLoginObj2 is set
	/// again by CloseClearPopUp1 on the failure path, and ShareObj is hidden when not logged in.
	/// </summary>
	public GameObject FaceBookLoginObj1;
	public GameObject FaceBookLoginObj2;
	public GameObject ShareObj;
	
	/// <summary>
	/// Side bar for a logged-in player; slides between local y -900 and 0 at x 320.
	/// </summary>
	public GameObject FriendBar;
	/// <summary>
	/// Bottom bar for a player who is not logged in; slides between local y -900 and 0 at x 0.
	/// </summary>
	public GameObject LoginBar;

	/// <summary>
	/// Shown instead of ObjFBLogin when c_gv.bLogin is set; reWardObj inside the login prompt shows
	/// only while c_gv.isFBLogin is false.
	/// </summary>
	public GameObject FriendObj;
	public GameObject ObjFBLogin;
	public GameObject reWardObj;


	/// <summary>
	/// Goal row groups on the continue panel holding one, two, three or four rows. Each mission
	/// branch in showFailedPopUp deactivates the other three groups and leaves the chosen one as it
	/// was, so the chosen group must already be active.
	/// </summary>
	public GameObject Co_Object_Align1;
	public GameObject Co_Object_Align2;
	public GameObject Co_Object_Align3;
	public GameObject Co_Object_Align4;
	/// <summary>
	/// Within a group, Block is a row's goal icon, ObjectText its progress text, Yes and No its met
	/// and unmet marks, and Score the score icon that collect missions hide.
	/// </summary>
	public GameObject Align1_Block1;
	public GameObject Align1_Yes;
	public GameObject Align1_ObjectText1;
	public GameObject Align1_Yes1;
	public GameObject Align1_No1;
	public GameObject Align2_Block1;
	public GameObject Align2_Yes1;
	public GameObject Align2_No1;
	public GameObject Align2_Block2;
	public GameObject Align2_Yes2;
	public GameObject Align2_No2;
	public GameObject Align2_ObjectText1;
	public GameObject Align2_ObjectText2;
	public GameObject Align1_Score1;
	public GameObject Align2_Score1;
	public GameObject Align3_Score1;
	public GameObject Align4_Score1;
	public GameObject Align3_Block1;
	public GameObject Align3_Block2;
	public GameObject Align3_Block3;
	public GameObject Align3_Yes1;
	public GameObject Align3_Yes2;
	public GameObject Align3_Yes3;
	public GameObject Align3_No1;
	public GameObject Align3_No2;
	public GameObject Align3_No3;
	public GameObject Align3_ObjectText1;
	public GameObject Align3_ObjectText2;                           
	public GameObject Align3_ObjectText3;                           
	public GameObject Align4_ObjectText1;                           
	public GameObject Align4_ObjectText2;                           
	public GameObject Align4_ObjectText3;                           
	public GameObject Align4_ObjectText4;                           
	public GameObject Align4_Block1;                                
	public GameObject Align4_Block2;                                
	public GameObject Align4_Block3;                                
	public GameObject Align4_Block4;                                
	public GameObject Align4_Yes1;                                  
	public GameObject Align4_Yes2;                                  
	public GameObject Align4_Yes3;                                  
	public GameObject Align4_Yes4;                                  
	public GameObject Align4_No1;                                   
	public GameObject Align4_No2;                                   
	public GameObject Align4_No3;                                   
	public GameObject Align4_No4;
	
	/// <summary>
	/// Same row layout mirrored on the result panel; CloseClearPopUp1 fills it with the same rules
	/// that showFailedPopUp applies to the continue panel.
	/// </summary>
	public GameObject Re_Co_Object_Align1;
	public GameObject Re_Co_Object_Align2;
	public GameObject Re_Co_Object_Align3;
	public GameObject Re_Co_Object_Align4;
	public GameObject Re_Align1_Block1;
	public GameObject Re_Align1_Yes;
	public GameObject Re_Align1_ObjectText1;
	public GameObject Re_Align1_Yes1;
	public GameObject Re_Align1_No1;
	public GameObject Re_Align2_Block1;
	public GameObject Re_Align2_Yes1;
	public GameObject Re_Align2_No1;
	public GameObject Re_Align2_Block2;
	public GameObject Re_Align2_Yes2;
	public GameObject Re_Align2_No2;
	public GameObject Re_Align2_ObjectText1;
	public GameObject Re_Align2_ObjectText2;
	public GameObject Re_Align1_Score1;
	public GameObject Re_Align2_Score1;
	public GameObject Re_Align3_Score1;
	public GameObject Re_Align4_Score1;
	public GameObject Re_Align3_Block1;
	public GameObject Re_Align3_Block2;
	public GameObject Re_Align3_Block3;
	public GameObject Re_Align3_Yes1;
	public GameObject Re_Align3_Yes2;
	public GameObject Re_Align3_Yes3;
	public GameObject Re_Align3_No1;
	public GameObject Re_Align3_No2;
	public GameObject Re_Align3_No3;
	public GameObject Re_Align3_ObjectText1;
	public GameObject Re_Align3_ObjectText2;                           
	public GameObject Re_Align3_ObjectText3;                           
	public GameObject Re_Align4_ObjectText1;                           
	public GameObject Re_Align4_ObjectText2;                           
	public GameObject Re_Align4_ObjectText3;                           
	public GameObject Re_Align4_ObjectText4;                           
	public GameObject Re_Align4_Block1;                                
	public GameObject Re_Align4_Block2;                                
	public GameObject Re_Align4_Block3;                                
	public GameObject Re_Align4_Block4;                                
	public GameObject Re_Align4_Yes1;                                  
	public GameObject Re_Align4_Yes2;                                  
	public GameObject Re_Align4_Yes3;                                  
	public GameObject Re_Align4_Yes4;                                  
	public GameObject Re_Align4_No1;                                   
	public GameObject Re_Align4_No2;                                   
	public GameObject Re_Align4_No3;                                   
	public GameObject Re_Align4_No4;                                                               
	
	/// <summary>
	/// Hidden placeholders whose localPosition is the only thing read; it anchors where
	/// showStarAnimtion and its coroutines spawn each star effect.
	/// </summary>
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	/// <summary>
	/// Target of the count-up, set from the showClearPopUp argument.
	/// </summary>
	private int ClearScore;
	private bool isSuccess;
	/// <summary>
	/// Star count for the cleared level, set from the score thresholds in CloseClearPopUp and read
	/// by showStarAnimtion and PostFacebookFeed.
	/// </summary>
	private int starPoint;

    /// <summary>
    /// Text set for each APP_COUNTY other than "Kr", driven through tk2dTextMesh; tComplete and
    /// tFailed are sprites whose image is swapped per APP_COUNTY.
    /// </summary>
    public GameObject tGameSuccess;
    public GameObject tscore;
    public GameObject tpoint;
    public GameObject tContinue;
    public GameObject tBuy;
    public GameObject tShuffleFail;
    public GameObject tShuffleFailDes;
    public GameObject tLevel;
    public GameObject tShare;
    public GameObject tNext;
    public GameObject tRetry;
    public tk2dSprite tComplete;
    public tk2dSprite tFailed;
    public GameObject tScore_c;
    public GameObject tReward_c;
    public GameObject tFacebook;
    
	/// <summary>
	/// Parallel text set used only for APP_COUNTY "Kr", driven through EasyFontTextMesh; each
	/// init...Text method activates one of the two sets and deactivates the other.
	/// </summary>
	public GameObject tGameSuccess_kr;
    public GameObject tscore_kr;
    public GameObject tpoint_kr;
    public GameObject tContinue_kr;
    public GameObject tBuy_kr;
    public GameObject tShuffleFail_kr;
    public GameObject tShuffleFailDes_kr;
    public GameObject tLevel_kr;
    public GameObject tShare_kr;
    public GameObject tNext_kr;
    public GameObject tRetry_kr;
    public GameObject tScore_c_kr;
    public GameObject tReward_c_kr;
    public GameObject tFacebook_kr;

    /// <summary>
    /// Spin area on the continue panel; shown only for a non-bomb failure at player level 36 or
    /// higher outside offline login.
    /// </summary>
    public GameObject LuckySpinContainer;
    /// <summary>
    /// Countdown and the three spin buttons, of which SetLuckySpinState keeps exactly one visible.
    /// </summary>
    public GameObject FreeSpinTimer;
    public GameObject FreeSpinTimerText;
    public GameObject FreeSpinText;
	public GameObject FreeSpinText_kr;
    public GameObject FreeSpinButton;
    public GameObject ADSpinButton;
    public GameObject JewelSpinButton;

	/// <summary>
	/// Ticket reward effect and texts played by TweenCompClose before leaving the scene; init hides
	/// them.
	/// </summary>
	public GameObject TicketEarningEffect;
	public GameObject TicketEarningText;
	public GameObject TicketEarningText_kr;

    /// <summary>
    /// Extra note on the continue panel, shown when c_gv.IsOneTryLevel is set and the player is not
    /// in offline login.
    /// </summary>
    public GameObject OneTryDescription;
    public GameObject OneTryDescription_kr;

	/// <summary>
	/// Snapshot of MetaGameManager.instance.IsMetaBingoLevelPlaying taken by init; goResult reads
	/// this copy to add game_type and then clears the live flag.
	/// </summary>
	private bool IsMetaBingoLevel;
    /// <summary>
    /// Last spin button layout applied; -1 matches no layout, so resetting to -1 forces the next
    /// SetLuckySpinState call to apply its buttons.
    /// </summary>
    private int PrevSpinStateIndex = -1;
    /// <summary>
    /// Keeps EventTimer looping; close_popupContinue clears it.
    /// </summary>
    private bool IsLuckySpinEnabled = false;
    /// <summary>
    /// Set by whichever of ShowScore or closeClearPopup2 ends the count-up first, so
    /// closeClearPopup1 starts once per clear.
    /// </summary>
    private bool isClickClearPopup;
    /// <summary>
    /// Set when a close tween of the result panel starts and cleared in its completion handler, so
    /// repeated taps during the 0.3 s tween are ignored.
    /// </summary>
    private bool isTween;
	
	/// <summary>
	/// Closes the continue offer while keeping the backdrop, then adds the continue popup and the
	/// spin popup to POPUP_MANAGER in that order.
	/// </summary>
	public void ClickSpinButton() {
        close_popupContinue(true);
        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMESPIN);
    }

    /// <summary>
    /// Chooses the text set and localized art for the result panel. For "Kr" it shows the
    /// EasyFontTextMesh set and the spin buttons' "Text_kr" children. For any other value it shows
    /// the tk2dTextMesh set and the "Text" children, with the score label and the complete and
    /// failed sprites picked per APP_COUNTY and "_E" art as the fallback.
    /// </summary>
    void initCompleteText() {
        if ( c_gv.APP_COUNTY == "Kr" ) {
            tLevel.SetActive(false);
            tShare.SetActive(false);
            tNext.SetActive(false);
            tRetry.SetActive(false);
            tReward_c.SetActive(false);
            tScore_c.SetActive(false);
            tFacebook.SetActive(false);
            FreeSpinText.SetActive(false);

            tLevel_kr.SetActive(true);
            tShare_kr.SetActive(true);
            tNext_kr.SetActive(true);
            tRetry_kr.SetActive(true);
            tReward_c_kr.SetActive(true);
            tScore_c_kr.SetActive(true);
            tFacebook_kr.SetActive(true);
			FreeSpinText_kr.SetActive(true);

            // Both branches pull labels from the same gameTextObj entries, so only the renderer
            // differs; the score label alone is hard-coded per APP_COUNTY.
            tLevel_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"];
            tShare_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[203]["text"];
            tNext_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[204]["text"];
            tRetry_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[205]["text"];
            tReward_c_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[41]["text"] + ": ";
            tScore_c_kr.GetComponent<EasyFontTextMesh>().Text ="획득 점수: ";

            tComplete.SetSprite("Text_Complete_K");
            tFailed.SetSprite("Text_Failed_K");

            // Transform.Find looks up these children by exact name; renaming "Text" or "Text_kr"
            // makes Find return null and the chained .gameObject throw.
            FreeSpinButton.transform.Find("Text").gameObject.SetActive(false);
            ADSpinButton.transform.Find("Text").gameObject.SetActive(false);
            JewelSpinButton.transform.Find("Text").gameObject.SetActive(false);
            FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
            ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
            JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
        }
        else {
            tLevel.SetActive(true);
            tShare.SetActive(true);
            tNext.SetActive(true);
            tRetry.SetActive(true);
            tReward_c.SetActive(true);
            tScore_c.SetActive(true);
            tFacebook.SetActive(true);
            FreeSpinText.SetActive(true);

            tLevel_kr.SetActive(false);
            tShare_kr.SetActive(false);
            tNext_kr.SetActive(false);
            tRetry_kr.SetActive(false);
            tReward_c_kr.SetActive(false);
            tScore_c_kr.SetActive(false);
            tFacebook_kr.SetActive(false);
            FreeSpinText_kr.SetActive(false);
            
            tLevel.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"];
            tShare.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[203]["text"];
            tNext.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[204]["text"];
            tRetry.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[205]["text"];
            tReward_c.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[41]["text"] + ": ";
            
            // Each recognised code sets the score label and picks the complete and failed sprites
            // with the matching suffix.
            if ( c_gv.APP_COUNTY == "Fr" ) {
                tScore_c.GetComponent<tk2dTextMesh>().text = "Score: ";
                
                tComplete.SetSprite("Text_Complete_F");
                tFailed.SetSprite("Text_Failed_F");
            }
            else if ( c_gv.APP_COUNTY == "Du" ) {
                tScore_c.GetComponent<tk2dTextMesh>().text = "Score: ";
                
                tComplete.SetSprite("Text_Complete_N");
                tFailed.SetSprite("Text_Failed_N");
            }
            else if ( c_gv.APP_COUNTY == "Ge" ) {
                tScore_c.GetComponent<tk2dTextMesh>().text = "Punkte: ";
                
                tComplete.SetSprite("Text_Complete_G");
                tFailed.SetSprite("Text_Failed_G");
            }
            else if ( c_gv.APP_COUNTY == "It" ) {
            	tScore_c.GetComponent<tk2dTextMesh>().text = "Punteggio: ";
                
                tComplete.SetSprite("Text_Complete_I");
                tFailed.SetSprite("Text_Failed_I");
            }
            else if ( c_gv.APP_COUNTY == "Nr" ) {
            	tScore_c.GetComponent<tk2dTextMesh>().text = "Poengsum: ";
                
                tComplete.SetSprite("Text_Complete_NW");
                tFailed.SetSprite("Text_Failed_NW");
            }
            else {
                // Any other APP_COUNTY value lands here and gets the "_E" sprites.
                tScore_c.GetComponent<tk2dTextMesh>().text = "Score: ";
                
                tComplete.SetSprite("Text_Complete_E");
                tFailed.SetSprite("Text_Failed_E");
            }

            FreeSpinButton.transform.Find("Text").gameObject.SetActive(true);
            ADSpinButton.transform.Find("Text").gameObject.SetActive(true);
            JewelSpinButton.transform.Find("Text").gameObject.SetActive(true);
            FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
            ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
            JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Same two-set switch for the no-shuffle panel, with title and description taken from
    /// gameTextObj entries 290 and 291.
    /// </summary>
    void initNoShuffleText() {
        if ( c_gv.APP_COUNTY == "Kr" ) {
            tShuffleFail.SetActive(false);
            tShuffleFailDes.SetActive(false);
            tShuffleFail_kr.SetActive(true);
            tShuffleFailDes_kr.SetActive(true);

            tShuffleFail_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[290]["text"];
            tShuffleFailDes_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[291]["text"];
        }
        else {
            tShuffleFail.SetActive(true);
            tShuffleFailDes.SetActive(true);
            tShuffleFail_kr.SetActive(false);
            tShuffleFailDes_kr.SetActive(false);
            
            tShuffleFail.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[290]["text"];
            tShuffleFailDes.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[291]["text"];

            // Only "Du" shrinks the description to 90 percent scale.
            if ( c_gv.APP_COUNTY == "Du" ) {
	            tShuffleFailDes.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
	        }
        }
    }
    
    /// <summary>
    /// Same two-set switch for the continue panel, plus the one-try note shown in the matching set.
    /// </summary>
    void initContinueText() {
        if ( c_gv.APP_COUNTY == "Kr" ) {
            tContinue.SetActive(false);
            tBuy.SetActive(false);
            tContinue_kr.SetActive(true);
            tBuy_kr.SetActive(true);

            tContinue_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[136]["text"];
            tBuy_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[138]["text"];

            // For "Kr" the one-try note shows only in its EasyFont form; both notes stay hidden
            // off one-try levels or in offline login.
            if(c_gv.IsOneTryLevel && !c_gv.isOfflineLogin) {
                OneTryDescription.SetActive(false);
                OneTryDescription_kr.SetActive(true);
            } else {
                OneTryDescription.SetActive(false);
                OneTryDescription_kr.SetActive(false);
            }
        }
        else {
            tContinue.SetActive(true);
            tBuy.SetActive(true);
            tContinue_kr.SetActive(false);
            tBuy_kr.SetActive(false);

            tContinue.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[136]["text"];
            tBuy.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[138]["text"];
			
			// These four codes shrink the buy label to 90 percent scale; other codes leave its
			// scale as it is.
			if ( c_gv.APP_COUNTY == "It"
				|| c_gv.APP_COUNTY == "Du"
				|| c_gv.APP_COUNTY == "Fr" 
				|| c_gv.APP_COUNTY == "Nr") {
	            tBuy.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
			}
			
			if(c_gv.IsOneTryLevel && !c_gv.isOfflineLogin) {
                OneTryDescription.SetActive(true);
                OneTryDescription_kr.SetActive(false);
            } else {
                OneTryDescription.SetActive(false);
                OneTryDescription_kr.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Same switch for the count-up panel; the headline comes from gameTextObj, and the two phrases
    /// around the score are hard-coded per APP_COUNTY.
    /// </summary>
    void initClearText() {
        if ( c_gv.APP_COUNTY == "Kr" ) {
            tGameSuccess.SetActive(false);
            tscore.SetActive(false);
            tpoint.SetActive(false);
            tGameSuccess_kr.SetActive(true);
            tscore_kr.SetActive(true);
            tpoint_kr.SetActive(true);

            tGameSuccess_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[134]["text"];
            tscore_kr.GetComponent<EasyFontTextMesh>().Text = "당신의 점수는";
            tpoint_kr.GetComponent<EasyFontTextMesh>().Text = "점!";
        }
        else {
            tGameSuccess.SetActive(true);
            tscore.SetActive(true);
            tpoint.SetActive(true);
            tGameSuccess_kr.SetActive(false);
            tscore_kr.SetActive(false);
            tpoint_kr.SetActive(false);

            tGameSuccess.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[134]["text"];
            
            if ( c_gv.APP_COUNTY == "Fr" ) {
                tscore.GetComponent<tk2dTextMesh>().text = "Votre score";
                tpoint.GetComponent<tk2dTextMesh>().text = "points!";
            }
            else if ( c_gv.APP_COUNTY == "Du" ) {
                tscore.GetComponent<tk2dTextMesh>().text = "Je hebt";
                tpoint.GetComponent<tk2dTextMesh>().text = "punten!";
            }
            else if ( c_gv.APP_COUNTY == "Ge" ) {
                tscore.GetComponent<tk2dTextMesh>().text = "Du hast";
                tpoint.GetComponent<tk2dTextMesh>().text = "Punkte!";
            }
            else if ( c_gv.APP_COUNTY == "It" ) {
                tscore.GetComponent<tk2dTextMesh>().text = "Hai ottenuto";
                tpoint.GetComponent<tk2dTextMesh>().text = "punti!";
            }
            else if ( c_gv.APP_COUNTY == "Nr" ) {
                tscore.GetComponent<tk2dTextMesh>().text = "Du tok";
                tpoint.GetComponent<tk2dTextMesh>().text = "poeng!";
            }
            else {
                tscore.GetComponent<tk2dTextMesh>().text = "You scored";
                tpoint.GetComponent<tk2dTextMesh>().text = "points!";
            }
        }
    }

	/// <summary>
	/// Resets the panels for a new result. It records whether a meta bingo level is playing, hides
	/// the ticket effect and writes the level number. It then moves the count-up, continue and
	/// no-shuffle panels to y -800 at z -200 and deactivates the result panel and its friend and
	/// login parts. Must run before showClearPopUp or showFailedPopUp.
	/// </summary>
	public void init () {
		// 팝업 오브젝트 초기화 : position 설정, sprite, text 등
		if (MetaGameManager.instance.IsMetaBingoLevelPlaying) {
			IsMetaBingoLevel = true;
		} else {
			IsMetaBingoLevel = false;
		}

		TicketEarningEffect.SetActive(false);
		TicketEarningText.SetActive(false);
		TicketEarningText_kr.SetActive(false);
		_levelTxt.GetComponent<tk2dTextMesh>().text = _gameManager._gameModel.game_level.ToString();
		_ClearTextP.transform.position = new Vector3(0,-800f,-200);
		_popupContinue.transform.position = new Vector3(0,-800f,-200);
		noShufflePopup.transform.position = new Vector3(0,-800f,-200);
		_popup.SetActive(false);
		FriendObj.SetActive(false);
		ObjFBLogin.SetActive(false);
		_ClearTextP.SetActive(false);
		_backGroundA.SetActive(false);
	}

    /// <summary>
    /// Starts the success sequence: puts the game into popup state, stops touch input, plays the
    /// clear music when background sound is on, marks the level cleared in c_gv and shows the
    /// count-up panel.
    /// </summary>
    public void showClearPopUp (int _score) {
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
    	if(c_gv.bBg_on) {
			AudioController.StopAll();
			AudioController.Play(SoundCommon.LEVELCOMPLETEBGM);
    	}
    	
    	c_gv.isClear = true;
    	c_gv.isGameClear = true;
    	
        Switch_Clear.SetActive(true);
		initClearText();
		c_gv.bShowPopup = true;
		GameDefine.isTouch = false;
		_backGroundA.SetActive(true);
		_ClearTextP.SetActive(true);
		_FailedT.SetActive(false);
		
		_clearPoint.GetComponent<tk2dTextMesh>().text = "0";
		ClearScore = _score;
		
		// Must be reset before ShowScore starts, because the coroutine reads it before its first
		// yield and would stop at once if a previous clear had left it true.
		isClickClearPopup = false;
		
		StartCoroutine(ShowScore());

		// The panel starts 800 units below. The 1 s EaseOutBack slide to 0 runs together with a
		// squash to 1.05 by 0.95 at 0.3 s and a return to 1 at 0.4 s, each lasting 0.05 s.
		_ClearTextP.transform.localPosition = new Vector3(0,-800f,_ClearTextP.transform.position.z);
		HOTween.To(_ClearTextP.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f,0.95f,1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(_ClearTextP.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		
		HOTween.To(_ClearTextP.transform, 1.0f, new TweenParms().Prop("position", new Vector3(0,0,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack));

	}

	public void ClosePopupTween () {
	}

	/// <summary>
	/// Counts the displayed score up in 40 steps 0.05 s apart, about 2 s, then waits 0.6 s and
	/// starts the exit. Each step shows ClearScore/40*(i+1) truncated to int, so 12345 shows 308
	/// after the first step and 12345 after the fortieth.
	/// </summary>
	IEnumerator ShowScore () {
   
		for(int i=0; i<40; i++) {
			// A tap through closeClearPopup2 sets the flag; the loop then stops here and leaves
			// the exit to that method.
			if(isClickClearPopup) {
				yield break;
			}
			yield return new WaitForSeconds(0.05f);
			_clearPoint.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText((int)(((float)ClearScore / (float)40)*(float)(i+1)));
		}
		yield return new WaitForSeconds(0.6f);
		// Claims the flag before closing, so a tap arriving now is ignored by closeClearPopup2.
		if(!isClickClearPopup) {
			isClickClearPopup = true;
			closeClearPopup1();
		}
	}
	
	/// <summary>
	/// Slides the count-up panel to y 900 over 1 s and hands over to closeScorePopup when it
	/// arrives; isClickClearPopup makes this run once per clear.
	/// </summary>
	void closeClearPopup1() {
		
		HOTween.To(_ClearTextP.transform, 1.0f, new TweenParms().Prop("position", new Vector3(0,900f,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(closeScorePopup));
	}
	
	/// <summary>
	/// Tap path for the count-up. If the count is still running, it snaps the panel to y 0, shows
	/// the full score at once, waits 0.5 s and then starts the same exit as the automatic path.
	/// Once the flag is set, later calls do nothing.
	/// </summary>
	public IEnumerator closeClearPopup2() {
		if(!isClickClearPopup) {
			_ClearTextP.transform.localPosition = new Vector3(0,0f,_ClearTextP.transform.position.z);
			isClickClearPopup = true;
			_clearPoint.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(ClearScore);
			
			yield return new WaitForSeconds(0.5f);
			closeClearPopup1();
		}
	}


	/// <summary>
	/// Subscribes CloseClearPopUp to the game-end completion event before goResult posts the
	/// result, so the handler is in place whenever the request completes. It also counts the clear
	/// in c_gv.totalPlayClear.
	/// </summary>
	public void closeScorePopup () {
		c_network.onCompleteGameEndEvent += new c_network.AppRequestOK(CloseClearPopUp);
		goResult (0);
		c_gv.totalPlayClear++;
	}
	
	/// <summary>
	/// Runs from the game-end completion event and builds the success result panel: texts, friend
	/// or login area, star count, level zone, ranking cache, score, reward, social post and
	/// slide-in animation.
	/// </summary>
	public void CloseClearPopUp(){
		// Removing a newly built delegate with the same target and method matches the earlier
		// subscription, so this handler fires once per closeScorePopup call.
		c_network.onCompleteGameEndEvent -= new c_network.AppRequestOK(CloseClearPopUp);
		isSuccess = true;
		
		Switch_Clear.SetActive(false);
		_ClearTextP.SetActive(false);
		Switch_Result.SetActive(true);
		initCompleteText();
		
		_popup.SetActive(true);
		
		if ( c_gv.bLogin ) {
			FriendObj.SetActive(true);
			ObjFBLogin.SetActive(false);
			_WS_RankingFriend.SetFriendsList(_gameManager._gameModel.game_level);
		}
		else {
			FriendObj.SetActive(false);
			ObjFBLogin.SetActive(true);
			if(c_gv.isFBLogin) {
				reWardObj.SetActive(false);
			}
			else {
				reWardObj.SetActive(true);
			}
		}
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_GAMESUCCESS;
		
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		int _tmpStarPoint = 0;
		// Star count from the thresholds: with star_point_1 to star_point_3 of 1000, 2000 and
		// 3000, a score of 2500 gives 2, and 3000 or more gives 3.
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_1 && _gameManager.ws_score < _gameManager._gameModel.star_point_2) {
			starPoint = 1;
		}
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_2 && _gameManager.ws_score < _gameManager._gameModel.star_point_3) {
			starPoint = 2;
		}
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_3 ) {
			starPoint = 3;
		}
		
		// Despite its name this holds c_gv.GameRewardCoin, which is what the reward label shows;
		// the star count is not involved.
		_tmpStarPoint = c_gv.GameRewardCoin;
		
		// Advances c_gv.levelZone when the player's level is 10 or lies 15n levels past 10 (25,
		// 40, 55 and so on), and only when GAME_DEFINE.SELECT_LEVEL equals it. For level 40, 40 -
		// 10 is 30 and 30 % 15 is 0. This must stay before SortRanking, which raises
		// c_gv.myInfo.game_level on a first clear.
		if(c_gv.myInfo.game_level == 10) {
			if(GAME_DEFINE.SELECT_LEVEL == c_gv.myInfo.game_level) {
				c_gv.levelZone ++;
			}
		}
		if(c_gv.myInfo.game_level > 10) {
			int _tmpLv = c_gv.myInfo.game_level - 10;
			if(_tmpLv%15 == 0) {
				if(GAME_DEFINE.SELECT_LEVEL == c_gv.myInfo.game_level) {
					c_gv.levelZone ++;
				}
			}
		}
		
		// Updates the cached ranking and, on a first clear, the player's total stars and level.
		SortRanking(starPoint);
        _ClearScore.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager.ws_score);
        _rewardNumT.GetComponent<tk2dTextMesh>().text = _tmpStarPoint.ToString();

        // Parks the panel 1100 units above and the bar 900 below, so the tweens below slide them
        // in.
        _popup.transform.localPosition = new Vector3(0,1100f,-100f);
        if ( c_gv.bLogin ) {
				FriendBar.transform.localPosition = new Vector3(320f,-900f,-100f);
			}
			else {
				LoginBar.transform.localPosition = new Vector3(0,-900f,-100f);
			}
		
        // Only logged-in players send the social post, with a boss-specific variant for boss
        // missions.
        if(c_gv.bLogin) {
	        if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BOSS) {
	        	c_facebook.OpenGraphForSuccessBossLevel( _gameManager._gameModel.game_level, starPoint);
	        } else {
	        	c_facebook.OpenGraphForClearLevel(_gameManager._gameModel.game_level, _gameManager.ws_score, starPoint);
	        }
        }
        
        
		// The squash tweens overlap the 0.5 s slide. showStarAnimtion waits for the slide to
		// finish, so the stars appear on the settled panel, and the bar follows after a 0.5 s
		// delay.
		HOTween.To(_popup.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f,0.95f,1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(_popup.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		
		HOTween.To(_popup.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f,0f,-100f)).Ease(EaseType.EaseOutBack).OnComplete(showStarAnimtion));
		if ( c_gv.bLogin ) {
			HOTween.To(FriendBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(320f,0,-100f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
		}
		else {
			HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f,0,-100f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
		}

	}
	
	/// <summary>
	/// Spawns one star effect per earned star. The first appears at once at star1, scaled 0.8 and
	/// tilted 14.33 degrees; show2star and show3star add the others 0.3 s and 0.6 s later. Each
	/// sound comes 1 s after its effect, so the sounds land at 1.0, 1.3 and 1.6 s.
	/// </summary>
	void showStarAnimtion () {
		if(starPoint == 1) {
			GameObject mObjEffetS2 = s_util.setUnity2DAnimation("star_get_2", -1.0f);
			// Parenting to _popup makes the effect follow the panel as it moves.
			mObjEffetS2.transform.parent = _popup.transform;
			mObjEffetS2.transform.localPosition = star1.transform.localPosition;
			mObjEffetS2.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			mObjEffetS2.transform.Rotate(0,0,14.33f);
			StartCoroutine(effectStarSound(1));
		}
		else if(starPoint == 2) {
			GameObject mObjEffetS2 = s_util.setUnity2DAnimation("star_get_2", -1.0f);
			mObjEffetS2.transform.parent = _popup.transform;
			mObjEffetS2.transform.localPosition = star1.transform.localPosition;
			mObjEffetS2.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			mObjEffetS2.transform.Rotate(0,0,14.33f);
			StartCoroutine(effectStarSound(1));
			// Started by name, so these coroutines can also be stopped by name with StopCoroutine.
			StartCoroutine("show2star");
		}
		else if(starPoint == 3) {
			GameObject mObjEffetS2 = s_util.setUnity2DAnimation("star_get_2", -1.0f);
			mObjEffetS2.transform.parent = _popup.transform;
			mObjEffetS2.transform.localPosition = star1.transform.localPosition;
			mObjEffetS2.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			mObjEffetS2.transform.Rotate(0,0,14.33f);
			StartCoroutine(effectStarSound(1));
			StartCoroutine("show2star");
			StartCoroutine("show3star");
		}
	}
	
	/// <summary>
	/// Waits 1 s, then plays the sound for star 1, 2 or 3 when effect sounds are on; any other
	/// _type plays nothing.
	/// </summary>
	IEnumerator effectStarSound (int _type) {
		yield return new WaitForSeconds(1.0f);
		if(_type == 1) {
			if(c_gv.bEff_on) {
				AudioController.Play(SoundCommon.LEVELCOMPLETEGETSTAR1);
			}
		}
		else if(_type == 2) {
			if(c_gv.bEff_on) {
				AudioController.Play(SoundCommon.LEVELCOMPLETEGETSTAR2);
			}
		}
		else if(_type == 3) {
			if(c_gv.bEff_on) {
				AudioController.Play(SoundCommon.LEVELCOMPLETEGETSTAR3);
			}
		}
	}
	
	/// <summary>
	/// Second star after 0.3 s, tilted 345.67 degrees, which mirrors the first star's 14.33 degrees
	/// (360 - 14.33).
	/// </summary>
	IEnumerator show2star () {
		yield return new WaitForSeconds(0.3f);
		GameObject mObjEffetS2 = s_util.setUnity2DAnimation("star_get_2", -1.0f);
		mObjEffetS2.transform.parent = _popup.transform;
		mObjEffetS2.transform.localPosition = star2.transform.localPosition;
		mObjEffetS2.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		mObjEffetS2.transform.Rotate(0,0,345.67f);
		StartCoroutine(effectStarSound(2));
	}

	/// <summary>
	/// Third star after 0.6 s; no scale or rotation is applied, so it keeps the ones it was created
	/// with.
	/// </summary>
	IEnumerator show3star () {
		yield return new WaitForSeconds(0.6f);
		GameObject mObjEffetS3 = s_util.setUnity2DAnimation("star_get_2", -1.0f);
		mObjEffetS3.transform.parent = _popup.transform;
		mObjEffetS3.transform.localPosition = star3.transform.localPosition;
		StartCoroutine(effectStarSound(3));
	}   
	
	/// <summary>
	/// Refreshes the spin countdown and button layout once right away and then every second while
	/// the spin area is enabled. The flag is tested only on wake-up, so the loop ends up to 1 s
	/// after close_popupContinue clears it.
	/// </summary>
	private IEnumerator EventTimer()
    {
        while (IsLuckySpinEnabled)
        {
            SetLuckySpinTimer();
            SetLuckySpinState();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Shows the time until the next free spin only while IngameDailySpin is 0. It reads
    /// c_gv.IngameDailySpinLeftTime without changing it, and whole hours are not wrapped at 24, so
    /// 3725 s shows "01:02:05" and 90000 s shows "25:00:00".
    /// </summary>
    void SetLuckySpinTimer()
    {
        if (c_gv.IngameDailySpin == 0)
        {
            // The cast drops any fractional second before formatting.
            TimeSpan remainingTime = TimeSpan.FromSeconds((int)c_gv.IngameDailySpinLeftTime);
            string timerText = string.Format(
                "{0:D2}:{1:D2}:{2:D2}",
                (int)remainingTime.TotalHours,
                remainingTime.Minutes,
                remainingTime.Seconds);

            FreeSpinTimerText.GetComponent<tk2dTextMesh>().text = timerText;
        }
    }

    /// <summary>
    /// Picks one spin button: the free button when IngameDailySpin is 1; otherwise the ad button
    /// when AdRewardManager returns anything but -1, and the jewel button when it returns -1. The
    /// objects are touched only when the choice differs from the last one applied.
    /// </summary>
    void SetLuckySpinState()
    {
        int idx = -1;
        if (c_gv.IngameDailySpin == 1)
        {
            idx = 0;
        }
        else
        {
            int adAvailable = AdRewardManager.instance.IsAdRewardAvailable(11);
            if(adAvailable != -1) {
                idx = 1;
            } else {
                idx = 2;
            }
        }

        // Skipping an unchanged state avoids re-toggling four objects every second.
        if (idx != PrevSpinStateIndex)
        {
            if (idx == 0)
            {
                FreeSpinButton.SetActive(true);
                ADSpinButton.SetActive(false);
                JewelSpinButton.SetActive(false);
                FreeSpinTimer.SetActive(false);
            }
            else if (idx == 1)
            {
                FreeSpinButton.SetActive(false);
                ADSpinButton.SetActive(true);
                JewelSpinButton.SetActive(false);
                FreeSpinTimer.SetActive(true);
            }
            else if (idx == 2)
            {
                FreeSpinButton.SetActive(false);
                ADSpinButton.SetActive(false);
                JewelSpinButton.SetActive(true);
                FreeSpinTimer.SetActive(true);
            }

            PrevSpinStateIndex = idx;
        }
    }
    
    /// <summary>
    /// Entry point for a failed level. It always blocks touch, shows the backdrop and plays the
    /// failure sound. A MISSION_FAIL_NO_REMOVEABLE_BLOCK failure goes to the no-shuffle panel, and
    /// any other failure opens the continue offer with the goal rows filled in.
    /// </summary>
    public void showFailedPopUp (int __type ) {	
		c_gv.bShowPopup = true;
		GameDefine.isTouch = false;
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
    	_backGroundA.SetActive(true);
    	if(c_gv.bEff_on) {
				AudioController.Play(SoundCommon.ONLEVELFAILED);
			}
		// The no-shuffle route skips the continue offer: the panel slides in over 0.7 s, leaves
		// again through noMoreMoveFailed1, and noMoreMoveFailed then reports the failure. It is
		// taken only while no continue offer is open.
		if(__type == GameDefine.MISSION_FAIL_NO_REMOVEABLE_BLOCK && !Switch_Continue.activeSelf) {
			//nomore move
			NoShuffleSwitch.SetActive(true);
			initNoShuffleText();
			HOTween.To(noShufflePopup.transform, 0.7f, new TweenParms().Prop("position", new Vector3(0,0,noShufflePopup.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(noMoreMoveFailed1));
		} else {
			// A second failure report while the offer is open returns here, after the backdrop and
			// sound above have already run.
			if(Switch_Continue.activeSelf) {
				return;
			}
			POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_GAMECONTINUE;
			Switch_Continue.SetActive(true);
			initContinueText();
			
			_Jewel_UI.ShowUI();
			// The target z comes from _ClearTextP, which init placed at the same -200 as this
			// panel.
			HOTween.To(_popupContinue.transform, 0.7f, new TweenParms().Prop("position", new Vector3(0,0,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack));
			// A bomb failure offers the bomb recovery and hides the spin area; every other failure
			// offers extra moves.
			if(__type == GameDefine.MISSION_FAIL_BOMB) {
				_ContinueIMG.GetComponent<tk2dSprite>().SetSprite("Icon_Bomb");
				_ContinueText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[137]["text"];
				_ContinueJewel.GetComponent<tk2dTextMesh>().text = "4";
				LuckySpinContainer.SetActive(false);
			} else {
				_ContinueIMG.GetComponent<tk2dSprite>().SetSprite("Icon_Item5");
				_ContinueText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[136]["text"];
				_ContinueJewel.GetComponent<tk2dTextMesh>().text = "9";

				// The spin area needs player level 36 or more and no offline login.
				// PrevSpinStateIndex is reset before EventTimer starts, so its first pass applies
				// the buttons.
				if (c_gv.myInfo.game_level >= 36) {
					if(c_gv.isOfflineLogin) {
						LuckySpinContainer.SetActive(false);
					} else {
						IsLuckySpinEnabled = true;
						PrevSpinStateIndex = -1;
						LuckySpinContainer.SetActive(true);
						StartCoroutine(EventTimer());
					}
				} else {
					LuckySpinContainer.SetActive(false);
				}
			}
			
			// Score mission: a single row showing the first star threshold, marked met once
			// ws_score reaches it.
			if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_SCORE) {
				Co_Object_Align2.SetActive(false);
				Co_Object_Align3.SetActive(false);
				Co_Object_Align4.SetActive(false);

				// 점수획득
				Align1_Block1.SetActive(false);
				Align1_Yes.SetActive(false);
				Align1_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
				if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
					Align1_Yes1.SetActive(false);
					Align1_No1.SetActive(true);
				} else {
					Align1_Yes1.SetActive(true);
					Align1_No1.SetActive(false);
				}	
			}
			else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_TILE) {
				// Tile, bring-down, splash and boss missions share the two-row layout: row 1 is
				// the score threshold, and row 2 the mission icon with "done/total". The code
				// treats getMissionCount as what remains, so with mission_count 20 and 5
				// remaining, row 2 reads "15/20" with the unmet mark; 0 remaining gives the met
				// mark.
				Co_Object_Align1.SetActive(false);
				Co_Object_Align3.SetActive(false);
				Co_Object_Align4.SetActive(false);
				if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(false);
					Align2_No1.SetActive(true);
				} else {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(true);
					Align2_No1.SetActive(false);
				}

				// 타일 제거
				// 점수획득
				Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
				
				// Icon for this mission type; the three branches below differ from this one only
				// in this sprite name.
				Align2_Block2.GetComponent<tk2dSprite>().SetSprite("mud_1");
				
				if(_gameManager._topUI.getMissionCount() > 0) {
					Align2_Yes2.SetActive(false);
					Align2_No2.SetActive(true);
				} else {
					Align2_Yes2.SetActive(true);
					Align2_No2.SetActive(false);
				}
				Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

			}
			else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN) {
				Co_Object_Align1.SetActive(false);
				Co_Object_Align3.SetActive(false);
				Co_Object_Align4.SetActive(false);
				if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(false);
					Align2_No1.SetActive(true);
				} else {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(true);
					Align2_No1.SetActive(false);
				}
				// 바닥까지 내리기
				// 점수획득
				Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
				Align2_Block2.GetComponent<tk2dSprite>().SetSprite("B08");
				
				if(_gameManager._topUI.getMissionCount() > 0) {
					Align2_Yes2.SetActive(false);
					Align2_No2.SetActive(true);
				} else {
					Align2_Yes2.SetActive(true);
					Align2_No2.SetActive(false);
				}
				Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

			}
			else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_SPLASH) {
				Co_Object_Align1.SetActive(false);
				Co_Object_Align3.SetActive(false);
				Co_Object_Align4.SetActive(false);
				if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(false);
					Align2_No1.SetActive(true);
				} else {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(true);
					Align2_No1.SetActive(false);
				}
				// 색칠하기
				// 점수획득
				Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
				Align2_Block2.GetComponent<tk2dSprite>().SetSprite("splash_normal");
				
				if(_gameManager._topUI.getMissionCount() > 0) {
					Align2_Yes2.SetActive(false);
					Align2_No2.SetActive(true);
				} else {
					Align2_Yes2.SetActive(true);
					Align2_No2.SetActive(false);
				}
				Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

			}
			else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BOSS) {
				Co_Object_Align1.SetActive(false);
				Co_Object_Align3.SetActive(false);
				Co_Object_Align4.SetActive(false);
				if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(false);
					Align2_No1.SetActive(true);
				} else {
					Align2_Block1.SetActive(false);
					Align2_Yes1.SetActive(true);
					Align2_No1.SetActive(false);
				}
				// 보스터치하기
				// 점수획득
				Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
				Align2_Block2.GetComponent<tk2dSprite>().SetSprite("Icon_Boss");
				
				if(_gameManager._topUI.getMissionCount() > 0) {
					Align2_Yes2.SetActive(false);
					Align2_No2.SetActive(true);
				} else {
					Align2_Yes2.SetActive(true);
					Align2_No2.SetActive(false);
				}
				Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

			}
			else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_COLLECT) {
				// 폐쇄회로 ^로 구분해서 갯수만큼 블록 보여주기
				string[] _tmpCollectData = _gameManager._gameModel.collect_data.Split('^');
				// collect_data lists goals as "sprite:count" entries separated by '^', and the
				// entry count, 1 to 4, picks the row group. For "red:10^blue:8" with remaining
				// counts [3, 0], row 1 reads "7/10" unmet and row 2 "8/8" met. An empty entry
				// still counts toward _tmpCount but leaves its slots null, and more than four
				// entries match no branch.
				int _tmpCount = _tmpCollectData.Length;
				string[] _tmpColorType = new string[_tmpCount];
				string[] _updateCnt = new string[_tmpCount];
				
				// Remaining count per goal, indexed in the same order as the entries of
				// collect_data.
				int[] _tmpMissionCount = _gameManager._topUI.getCollectMissionCount();
				
				for(int i=0; i<_tmpCount; i++) {
					string[] _tmpData = _tmpCollectData[i].Split(':');
					if(_tmpCollectData[i] != string.Empty) {
						_tmpColorType[i] = _tmpData[0];
						_updateCnt[i] = _tmpData[1];
					}
				}
				
				// Each size hides the other three groups and its score icon, then fills one row
				// per entry, using the entry's sprite name directly as the row icon.
				if( _tmpCount == 1 ) {
					Co_Object_Align2.SetActive(false);
					Co_Object_Align3.SetActive(false);
					Co_Object_Align4.SetActive(false);
					
					Align1_Score1.SetActive(false);
					
					Align1_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
					Align1_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
					
					if(_tmpMissionCount[0] > 0) {
						Align1_Yes1.SetActive(false);
						Align1_No1.SetActive(true);
					} else {
						Align1_Yes1.SetActive(true);
						Align1_No1.SetActive(false);
					}
				} else if( _tmpCount == 2 ) {
					Co_Object_Align1.SetActive(false);
					Co_Object_Align3.SetActive(false);
					Co_Object_Align4.SetActive(false);
					
					Align2_Score1.SetActive(false);
					
					Align2_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
					Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
					
					Align2_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);
					Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
					
					if(_tmpMissionCount[0] > 0) {
						Align2_Yes1.SetActive(false);
						Align2_No1.SetActive(true);
					} else {
						Align2_Yes1.SetActive(true);
						Align2_No1.SetActive(false);
					}
					
					if(_tmpMissionCount[1] > 0) {
						Align2_Yes2.SetActive(false);
						Align2_No2.SetActive(true);
					} else {
						Align2_Yes2.SetActive(true);
						Align2_No2.SetActive(false);
					}
				} else if( _tmpCount == 3 ) {
					Co_Object_Align1.SetActive(false);
					Co_Object_Align4.SetActive(false);
					Co_Object_Align2.SetActive(false);
					
					Align3_Score1.SetActive(false);
					
					Align3_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
					Align3_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
					
					Align3_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);   
					Align3_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
					
					Align3_Block3.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[2]);
					Align3_ObjectText3.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[2]) - _tmpMissionCount[2]).ToString() + "/" + _updateCnt[2];
					
					if(_tmpMissionCount[0] > 0) {
						Align3_Yes1.SetActive(false);
						Align3_No1.SetActive(true);
					} else {
						Align3_Yes1.SetActive(true);
						Align3_No1.SetActive(false);
					}
					
					if(_tmpMissionCount[1] > 0) {
						Align3_Yes2.SetActive(false);
						Align3_No2.SetActive(true);
					} else {
						Align3_Yes2.SetActive(true);
						Align3_No2.SetActive(false);
					}
					
					if(_tmpMissionCount[2] > 0) {
						Align3_Yes3.SetActive(false);
						Align3_No3.SetActive(true);
					} else {
						Align3_Yes3.SetActive(true);
						Align3_No3.SetActive(false);
					}
				} else if( _tmpCount == 4 ) {
					Co_Object_Align2.SetActive(false);
					Co_Object_Align3.SetActive(false);
					Co_Object_Align1.SetActive(false);
					
					Align4_Score1.SetActive(false);
					
					Align4_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
					Align4_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
					
					Align4_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);   
					Align4_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
					
					Align4_Block3.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[2]);
					Align4_ObjectText3.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[2]) - _tmpMissionCount[2]).ToString() + "/" + _updateCnt[2];
					
					Align4_Block4.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[3]);
					Align4_ObjectText4.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[3]) - _tmpMissionCount[3]).ToString() + "/" + _updateCnt[3];
					
					if(_tmpMissionCount[0] > 0) {
						Align4_Yes1.SetActive(false);
						Align4_No1.SetActive(true);
					} else {
						Align4_Yes1.SetActive(true);
						Align4_No1.SetActive(false);
					}
					
					if(_tmpMissionCount[1] > 0) {
						Align4_Yes2.SetActive(false);
						Align4_No2.SetActive(true);
					} else {
						Align4_Yes2.SetActive(true);
						Align4_No2.SetActive(false);
					}
					
					if(_tmpMissionCount[2] > 0) {
						Align4_Yes3.SetActive(false);
						Align4_No3.SetActive(true);
					} else {
						Align4_Yes3.SetActive(true);
						Align4_No3.SetActive(false);
					}
					
					if(_tmpMissionCount[3] > 0) {
						Align4_Yes4.SetActive(false);
						Align4_No4.SetActive(true);
					} else {
						Align4_Yes4.SetActive(true);
						Align4_No4.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Stops the spin loop and slides the continue panel to y 1200 over 0.5 s. On arrival,
	/// CloseJewleUI1 clears the popup state, deactivates Switch_Continue, and hides the backdrop
	/// unless IsNextPopUpExisted says another popup follows. _Jewel_UI is left as it is.
	/// </summary>
	public void close_popupContinue (bool IsNextPopUpExisted = false) {
		IsLuckySpinEnabled = false;

		HOTween.To(_popupContinue.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0,1200f,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(() => CloseJewleUI1(IsNextPopUpExisted)));
	}
	
	/// <summary>
	/// Second half of the no-shuffle route: slides the panel to y 900 and then reports the failure.
	/// </summary>
	private void noMoreMoveFailed1 () {
		HOTween.To(noShufflePopup.transform, 0.7f, new TweenParms().Prop("position", new Vector3(0,900f,noShufflePopup.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(noMoreMoveFailed));
	}
	
	/// <summary>
	/// Reports the failure the same way as declining a continue: CloseClearPopUp1 is subscribed
	/// before goResult(1) posts, and the failure is counted.
	/// </summary>
	private void noMoreMoveFailed () {
		NoShuffleSwitch.SetActive(false);
		c_network.onCompleteGameEndEvent += new c_network.AppRequestOK(CloseClearPopUp1);
		goResult (1);
		c_gv.totalPlayFail ++;
	}
	
	/// <summary>
	/// Decline path of the continue offer. It slides the panel away and then hides _Jewel_UI, while
	/// at once subscribing CloseClearPopUp1 and reporting the failure. Switch_Continue stays active
	/// until CloseClearPopUp1 turns it off.
	/// </summary>
	public void ClosePopupTween1 () {
		HOTween.To(_popupContinue.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0,900f,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(CloseJewleUI));
		c_network.onCompleteGameEndEvent += new c_network.AppRequestOK(CloseClearPopUp1);
		goResult (1);
		c_gv.totalPlayFail ++;
	}
	
	private void CloseJewleUI1(bool IsNextPopUpExisted) {
		POPUP_DEFINE.POPUP_STATE = 0;
        // A following popup reuses the backdrop, so it stays on in that case.
        if (!IsNextPopUpExisted)
            _backGroundA.SetActive(false);

		Switch_Continue.SetActive(false);
	}
	
	private void CloseJewleUI () {
		POPUP_DEFINE.POPUP_STATE = 0;
		_Jewel_UI.HideUI();
	}

	/// <summary>
	/// Reports the level outcome, type 0 for success and 1 for failure. The fields go out twice: in
	/// param_info, serialized to JSON by the c_synchronize on "SyncManager" and encrypted with
	/// c_Encrypted_3DES under c_gv.NETWORK_KEY as decrypt_param, and in plain form in param. It
	/// also updates the fail and success streaks, records the result through
	/// c_xml.updateUserLevelInfo, queues a local copy when offline, picks the endpoint by login
	/// state and clears the meta bingo flag.
	/// </summary>
	private void goResult(int type) {
	
		Dictionary<string, string> param = new Dictionary<string, string>();
		Dictionary<string, string> param_info = new Dictionary<string, string>();

        param_info.Add("gid", _gameManager._gameModel.game_level.ToString());
        param_info.Add("score", _gameManager.ws_score.ToString());
        param_info.Add("addmove", "0");
		if(type == 0) {
        	// A success reports c_gv.remainMove, already a string; a failure reports
        	// c_gv._moveCount.
        	param_info.Add("remainmoves", c_gv.remainMove);
		} else {
       		param_info.Add("remainmoves", c_gv._moveCount.ToString());
		}
        
        param_info.Add("ingameitem1", "0");
        param_info.Add("ingameitem2", "0");
        param_info.Add("ingameitem3", "0");
        param_info.Add("ingameitem4", "0");
        param_info.Add("result_reason", "0");
        if(type == 0) {
        	param_info.Add("result", "success");
		} else {
			param_info.Add("result", "fail");
		}

       	// GameObject.Find returns null when no "SyncManager" object exists, and the GetComponent
       	// call then throws, so that object must be in the scene.
       	c_synchronize object_so = GameObject.Find("SyncManager").GetComponent<c_synchronize>();
        string jsondata = object_so.MakeJson(param_info);
        string strJson = c_Encrypted_3DES.EncryptString(jsondata, false, c_gv.NETWORK_KEY);

        param.Add("decrypt_param", strJson);
        param.Add("session_key", c_gv.session_key);
        param.Add("gid", _gameManager._gameModel.game_level.ToString());

        if (type == 0)
        {
            param.Add("result", "success");

            // A success resets the consecutive-failure count and the ad manager's fail streak. A
            // failure does the opposite below and passes both the played level and the player's
            // level to AddFailedCount.
            c_gv.LinearFailCount = 0;
            AdRewardManager.instance.ResetFailedCount();
            AdRewardManager.instance.AddSuccessCount();
        }
        else
        {
        	c_facebook.AppEvent_Launch("91. Level Failed", 5, GAME_DEFINE.SELECT_LEVEL);
            param.Add("result", "fail");

            c_gv.LinearFailCount++;
            AdRewardManager.instance.ResetSuccessCount();
            AdRewardManager.instance.AddFailedCount(
                _gameManager._gameModel.game_level,
                c_gv.myInfo.game_level);
        }
        
        param.Add("score", _gameManager.ws_score.ToString());
        param.Add("signed_key", c_gv.NETWORK_KEY_OR);
        param.Add("addmove", "0");
		if(type == 0) {
        	param.Add("remainmoves", c_gv.remainMove);
		} else {
       		param.Add("remainmoves", c_gv._moveCount.ToString());
		}
		param.Add("ingameitem1", "0");
		param.Add("ingameitem2", "0");
		param.Add("ingameitem3", "0");
		param.Add("ingameitem4", "0");
		param.Add("result_reason", "0");
		param.Add("device", "android");
		// This version must match the ver written into the offline packet below.
		param.Add("userversion", 162.ToString());
		
		if(IsMetaBingoLevel) {
			param.Add("game_type", "bingo");
		}
		
		// Unlike starPoint in CloseClearPopUp, this starts at 1, so a score below star_point_1 is
		// recorded with 1 star: with thresholds 1000, 2000 and 3000, a score of 400 still gives 1.
		int star_point = 1;
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_1 && _gameManager.ws_score < _gameManager._gameModel.star_point_2) {
			star_point = 1;
		}
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_2 && _gameManager.ws_score < _gameManager._gameModel.star_point_3) {
			star_point = 2;
		}
		if (_gameManager.ws_score >= _gameManager._gameModel.star_point_3 ) {
			star_point = 3;
		}
		
		DorteRia.Networks.c_xml.updateUserLevelInfo(_gameManager._gameModel.game_level, 
													_gameManager.ws_score,
													star_point);

		// Offline or without network, the result is also handed to
		// LocalSaveObj.ReservationLocalPacketData; the post below is attempted in either case.
		if(c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable) {
			// 오프라인 저장
			DorteRia.Data.localPacketGameEnd _tmpDataSet = new DorteRia.Data.localPacketGameEnd ();
			_tmpDataSet.gid = (ushort)_gameManager._gameModel.game_level;
			_tmpDataSet.ver = 162;
			_tmpDataSet.score = (uint)_gameManager.ws_score;
			_tmpDataSet.result = param["result"];
			_tmpDataSet.result_reason = 0;
			// remainmoves is parsed back from param, so it must be a non-negative integer string
			// no larger than 65535.
			_tmpDataSet.remainmoves = ushort.Parse(param["remainmoves"]);
			_tmpDataSet.star_point = (ushort)star_point;
			
			Debug.Log("save game End");
			DorteRia.Networks.c_xml.LocalSaveObj.ReservationLocalPacketData(_tmpDataSet);
		}

        // Logged-in players post with their access token. Others send unique_id and ccid, and post
        // to GAME_END with uid when c_gv.isFBLogin is set, or to GAME_END_NF otherwise.
        if (c_gv.bLogin) {
            param.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(c_url.GAME_END, param, 1, false);
        }
        else {
            param.Add("unique_id", c_gv.sUnique_id);
            param.Add("ccid", c_gv.sCid);

            if (c_gv.isFBLogin) {
                param.Add("uid", c_gv.sGuest_uid);
                c_network.setPost(c_url.GAME_END, param, 1, false);
            }
            else {
                c_network.setPost(c_url.GAME_END_NF, param, 33, false);
            }
        }
        
        // goResult runs before CloseClearPopUp, so SortRanking has not yet raised
        // c_gv.myInfo.game_level; the equality picks out a clear of the player's newest level,
        // sent only up to level 100.
        if(c_gv.myInfo.game_level == _gameManager._gameModel.game_level && c_gv.myInfo.game_level <= 100 && type == 0) {
            AppsFlyerManager.instance.SendAppsFlyerEventLevelClear(c_gv.myInfo.game_level);
		}
       
        // Cleared only after the report, which is why init keeps its own copy in IsMetaBingoLevel.
        if (IsMetaBingoLevel) {
            MetaGameManager.instance.IsMetaBingoLevelPlaying = false;
        }
	}
	
	/// <summary>
	/// Buy button of the continue offer. It ignores taps while a request is in flight and routes
	/// offline players to a no-internet popup. Otherwise it either posts an exchange request for
	/// the failure type or, when jewels are short, closes the offer and queues the jewel shop. On
	/// the request path the panel stays up, since this method only posts.
	/// </summary>
	public void Buy5MovesItem() {
		if(c_gv.isNetworking) {
			return;
		}
		// Offline login and missing network take the same route: close the offer with the backdrop
		// hidden, then queue the continue popup followed by the no-internet popup.
		if(c_gv.isOfflineLogin) {
			close_popupContinue();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			close_popupContinue();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// A bomb failure needs at least 5 jewels and asks for "bomb_recover"; any other failure
		// needs at least 9 and asks for "useitem" with target_id "15". Each kind passes its own
		// request code to setPost.
		if(_gameManager.failedType == GameDefine.MISSION_FAIL_BOMB) {
			if(c_gv.myInfo.jewel >= 5) {
				Dictionary<string, string> exchangeParam = new Dictionary<string, string>();
				exchangeParam.Add("target_item", "bomb_recover");
				exchangeParam.Add("target_id", "0");
				exchangeParam.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
				exchangeParam.Add("device", "android");
				exchangeParam.Add("userversion", 162.ToString());
				
				if(c_gv.bLogin) {
					exchangeParam.Add("access_token", c_facebook.s_userAccessToken);
					c_network.setPost(c_url.EXCHANGE, exchangeParam, 53);
				} else {
					exchangeParam.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
					exchangeParam.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
					if (c_gv.isFBLogin) {
						exchangeParam.Add("uid", c_gv.sGuest_uid);
						c_network.setPost(c_url.EXCHANGE, exchangeParam,53);
					} else {
						c_network.setPost(c_url.EXCHANGE_NF, exchangeParam,53);
					}
				}
				if(c_gv.bEff_on) {
					AudioController.Play(SoundCommon.BUYMOVE);
				}
			} else {
				// Too few jewels: the continue popup and the jewel shop are queued in that order,
				// and c_gv.Jewel_path records which purchase led there.
				close_popupContinue();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
                c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
			}
		} else {
			if(c_gv.myInfo.jewel >= 9) {
				
				Dictionary<string, string> exchangeParam = new Dictionary<string, string>();
					
				exchangeParam.Add("target_item", "useitem");
				exchangeParam.Add("target_id", "15");
				exchangeParam.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
				exchangeParam.Add("device", "android");
				exchangeParam.Add("userversion", 162.ToString());
				
				if(c_gv.bLogin) {
					exchangeParam.Add("access_token", c_facebook.s_userAccessToken);
					c_network.setPost(c_url.EXCHANGE, exchangeParam, 48);
				} else {
					exchangeParam.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
					exchangeParam.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
					if (c_gv.isFBLogin) {
						exchangeParam.Add("uid", c_gv.sGuest_uid);
						c_network.setPost(c_url.EXCHANGE, exchangeParam,48);
					} else {
						c_network.setPost(c_url.EXCHANGE_NF, exchangeParam,48);
					}
				}
				if(c_gv.bEff_on) {
					AudioController.Play(SoundCommon.BUYMOVE);
				}
			} else {
				close_popupContinue ();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMECONTINUE);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
                c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_move;
			}
		}

	}
	
	/// <summary>
	/// Resumes play as soon as the tween starts, slides the continue panel to y 900 over 0.7 s, and
	/// then grants the extra moves in CloseClearPopUp2.
	/// </summary>
	public void ClosePopupTween2 () {
		GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
		HOTween.To(_popupContinue.transform, 0.7f, new TweenParms().Prop("position", new Vector3(0,900f,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(CloseClearPopUp2));
	}
	
	/// <summary>
	/// Same as ClosePopupTween2 but finishes in CloseClearPopUp2_bomb, which calls BuyBombMove.
	/// </summary>
	public void ClosePopupTween2_bomb () {
		GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
		HOTween.To(_popupContinue.transform, 0.7f, new TweenParms().Prop("position", new Vector3(0,900f,_ClearTextP.transform.position.z)).Ease(EaseType.EaseOutBack).OnComplete(CloseClearPopUp2_bomb));
	}
	
	/// <summary>
	/// Runs from the game-end completion event after a failure and builds the failure result panel:
	/// failure music, result mode, friend or login area, failure header and art, boss post,
	/// slide-in and goal rows.
	/// </summary>
	public void CloseClearPopUp1(){
		// Unsubscribes first, so one failure report triggers this handler once.
		c_network.onCompleteGameEndEvent -= new c_network.AppRequestOK(CloseClearPopUp1);
		isSuccess = false;
		if(c_gv.bBg_on) {
			AudioController.StopAll();
			AudioController.Play(SoundCommon.LEVELFAILEDBGM);
		}
		
		Switch_Continue.SetActive(false);
		Switch_Result.SetActive(true);
		initCompleteText();
		if(c_gv.bLogin) {
			FriendObj.SetActive(true);
			ObjFBLogin.SetActive(false);
		}
		else {
			FriendObj.SetActive(false);
			ObjFBLogin.SetActive(true);
			if(c_gv.isFBLogin) {
				reWardObj.SetActive(false);
			}
			else {
				reWardObj.SetActive(true);
			}
		}
		_popup.SetActive(true);
		
		_SuccessT.SetActive(false);
		_FailedT.SetActive(true);
		
		// Boss missions send the boss-failure post and show the boss failure art.
		if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BOSS) {
			c_facebook.OpenGraphForFailBossLevel(_gameManager._gameModel.game_level);
			_failBoss.SetActive(true);
			_normalFail.SetActive(false);
		} else {
			_failBoss.SetActive(false);
			_normalFail.SetActive(true);
		}
		
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
		c_gv.bShowPopup = true;
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_GAMEFAIL;	
		// Parks the panel 1100 above and the bar 900 below before both slide to 0 over 0.5 s, here
		// without the delay and star sequence of the success path.
		_popup.transform.localPosition = new Vector3(0,1100f,-100f);
		if ( c_gv.bLogin ) {
			_WS_RankingFriend.SetFriendsList(_gameManager._gameModel.game_level);
		}

        if ( c_gv.bLogin ) {
			FriendBar.transform.localPosition = new Vector3(320f,-900f,-100f);
		}
		else {
			LoginBar.transform.localPosition = new Vector3(0,-900f,-100f);
		}
		
		if(c_gv.bLogin) {
			FaceBookLoginObj2.SetActive(false);
		}
		else {
			FaceBookLoginObj2.SetActive(true);
		}
		HOTween.To(_popup.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,0,-100f)).Ease(EaseType.EaseOutBack));
		if(c_gv.bLogin) {
			HOTween.To(FriendBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(320f,0,-100f)).Ease(EaseType.EaseOutCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,0,-100f)).Ease(EaseType.EaseOutCirc));
		}
		
		
		// Fills the result panel's goal rows with the same rules showFailedPopUp uses for the
		// continue panel, using the Re_ objects and reading the counts as they stand when this
		// handler runs.
		if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_SCORE) {
			Re_Co_Object_Align2.SetActive(false);
			Re_Co_Object_Align3.SetActive(false);
			Re_Co_Object_Align4.SetActive(false);

			// 점수획득
			Re_Align1_Block1.SetActive(false);
			Re_Align1_Yes.SetActive(false);
			Re_Align1_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
			if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
				Re_Align1_Yes1.SetActive(false);
				Re_Align1_No1.SetActive(true);
			} else {
				Re_Align1_Yes1.SetActive(true);
				Re_Align1_No1.SetActive(false);
			}	
		}
		else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_TILE) {
			Re_Co_Object_Align1.SetActive(false);
			Re_Co_Object_Align3.SetActive(false);
			Re_Co_Object_Align4.SetActive(false);
			if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(false);
				Re_Align2_No1.SetActive(true);
			} else {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(true);
				Re_Align2_No1.SetActive(false);
			}

			// 타일 제거
			// 점수획득
			Re_Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
			
			Re_Align2_Block2.GetComponent<tk2dSprite>().SetSprite("mud_1");
			
			if(_gameManager._topUI.getMissionCount() > 0) {
				Re_Align2_Yes2.SetActive(false);
				Re_Align2_No2.SetActive(true);
			} else {
				Re_Align2_Yes2.SetActive(true);
				Re_Align2_No2.SetActive(false);
			}
			Re_Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

		}
		else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN) {
			Re_Co_Object_Align1.SetActive(false);
			Re_Co_Object_Align3.SetActive(false);
			Re_Co_Object_Align4.SetActive(false);
			if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(false);
				Re_Align2_No1.SetActive(true);
			} else {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(true);
				Re_Align2_No1.SetActive(false);
			}
			// 바닥까지 내리기
			// 점수획득
			Re_Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
			Re_Align2_Block2.GetComponent<tk2dSprite>().SetSprite("B08");
			
			if(_gameManager._topUI.getMissionCount() > 0) {
				Re_Align2_Yes2.SetActive(false);
				Re_Align2_No2.SetActive(true);
			} else {
				Re_Align2_Yes2.SetActive(true);
				Re_Align2_No2.SetActive(false);
			}
			Re_Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

		}
		else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_SPLASH) {
			Re_Co_Object_Align1.SetActive(false);
			Re_Co_Object_Align3.SetActive(false);
			Re_Co_Object_Align4.SetActive(false);
			if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(false);
				Re_Align2_No1.SetActive(true);
			} else {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(true);
				Re_Align2_No1.SetActive(false);
			}
			// 색칠하기
			// 점수획득
			Re_Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
			Re_Align2_Block2.GetComponent<tk2dSprite>().SetSprite("splash_normal");
			
			if(_gameManager._topUI.getMissionCount() > 0) {
				Re_Align2_Yes2.SetActive(false);
				Re_Align2_No2.SetActive(true);
			} else {
				Re_Align2_Yes2.SetActive(true);
				Re_Align2_No2.SetActive(false);
			}
			Re_Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

		}
		else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BOSS) {
			Re_Co_Object_Align1.SetActive(false);
			Re_Co_Object_Align3.SetActive(false);
			Re_Co_Object_Align4.SetActive(false);
			if(_gameManager.ws_score < _gameManager._gameModel.star_point_1) {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(false);
				Re_Align2_No1.SetActive(true);
			} else {
				Re_Align2_Block1.SetActive(false);
				Re_Align2_Yes1.SetActive(true);
				Re_Align2_No1.SetActive(false);
			}
			// 보스터치하기
			// 점수획득
			Re_Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(_gameManager._gameModel.star_point_1);
			Re_Align2_Block2.GetComponent<tk2dSprite>().SetSprite("Icon_Boss");
			
			if(_gameManager._topUI.getMissionCount() > 0) {
				Re_Align2_Yes2.SetActive(false);
				Re_Align2_No2.SetActive(true);
			} else {
				Re_Align2_Yes2.SetActive(true);
				Re_Align2_No2.SetActive(false);
			}
			Re_Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (_gameManager._gameModel.mission_count - _gameManager._topUI.getMissionCount()).ToString() + "/" + _gameManager._gameModel.mission_count.ToString();

		}
		else if(_gameManager._gameModel.mission == GameDefine.MISSION_TYPE_COLLECT) {
			// 폐쇄회로 ^로 구분해서 갯수만큼 블록 보여주기
			string[] _tmpCollectData = _gameManager._gameModel.collect_data.Split('^');
			// Same collect_data parsing as in showFailedPopUp: one "sprite:count" entry per
			// '^'-separated part, with the part count choosing the row group.
			int _tmpCount = _tmpCollectData.Length;
			string[] _tmpColorType = new string[_tmpCount];
			string[] _updateCnt = new string[_tmpCount];
			
			int[] _tmpMissionCount = _gameManager._topUI.getCollectMissionCount();
			
			for(int i=0; i<_tmpCount; i++) {
				string[] _tmpData = _tmpCollectData[i].Split(':');
				if(_tmpCollectData[i] != string.Empty) {
					_tmpColorType[i] = _tmpData[0];
					_updateCnt[i] = _tmpData[1];
				}
			}
			
			if( _tmpCount == 1 ) {
				Re_Co_Object_Align2.SetActive(false);
				Re_Co_Object_Align3.SetActive(false);
				Re_Co_Object_Align4.SetActive(false);
				
				Re_Align1_Score1.SetActive(false);
				
				Re_Align1_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
				Re_Align1_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
				
				if(_tmpMissionCount[0] > 0) {
					Re_Align1_Yes1.SetActive(false);
					Re_Align1_No1.SetActive(true);
				} else {
					Re_Align1_Yes1.SetActive(true);
					Re_Align1_No1.SetActive(false);
				}
			} else if( _tmpCount == 2 ) {
				Re_Co_Object_Align1.SetActive(false);
				Re_Co_Object_Align3.SetActive(false);
				Re_Co_Object_Align4.SetActive(false);
				
				Re_Align2_Score1.SetActive(false);
				
				Re_Align2_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
				Re_Align2_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
				
				Re_Align2_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);
				Re_Align2_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
				
				if(_tmpMissionCount[0] > 0) {
					Re_Align2_Yes1.SetActive(false);
					Re_Align2_No1.SetActive(true);
				} else {
					Re_Align2_Yes1.SetActive(true);
					Re_Align2_No1.SetActive(false);
				}
				
				if(_tmpMissionCount[1] > 0) {
					Re_Align2_Yes2.SetActive(false);
					Re_Align2_No2.SetActive(true);
				} else {
					Re_Align2_Yes2.SetActive(true);
					Re_Align2_No2.SetActive(false);
				}
			} else if( _tmpCount == 3 ) {
				Re_Co_Object_Align1.SetActive(false);
				Re_Co_Object_Align4.SetActive(false);
				Re_Co_Object_Align2.SetActive(false);
				
				Re_Align3_Score1.SetActive(false);
				
				Re_Align3_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
				Re_Align3_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
				
				Re_Align3_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);   
				Re_Align3_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
				
				Re_Align3_Block3.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[2]);
				Re_Align3_ObjectText3.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[2]) - _tmpMissionCount[2]).ToString() + "/" + _updateCnt[2];
				
				if(_tmpMissionCount[0] > 0) {
					Re_Align3_Yes1.SetActive(false);
					Re_Align3_No1.SetActive(true);
				} else {
					Re_Align3_Yes1.SetActive(true);
					Re_Align3_No1.SetActive(false);
				}
				
				if(_tmpMissionCount[1] > 0) {
					Re_Align3_Yes2.SetActive(false);
					Re_Align3_No2.SetActive(true);
				} else {
					Re_Align3_Yes2.SetActive(true);
					Re_Align3_No2.SetActive(false);
				}
				
				if(_tmpMissionCount[2] > 0) {
					Re_Align3_Yes3.SetActive(false);
					Re_Align3_No3.SetActive(true);
				} else {
					Re_Align3_Yes3.SetActive(true);
					Re_Align3_No3.SetActive(false);
				}
			} else if( _tmpCount == 4 ) {
				Re_Co_Object_Align2.SetActive(false);
				Re_Co_Object_Align3.SetActive(false);
				Re_Co_Object_Align1.SetActive(false);
				
				Re_Align4_Score1.SetActive(false);
				
				Re_Align4_Block1.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[0]);
				Re_Align4_ObjectText1.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[0]) - _tmpMissionCount[0]).ToString() + "/" + _updateCnt[0];
				
				Re_Align4_Block2.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[1]);   
				Re_Align4_ObjectText2.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[1]) - _tmpMissionCount[1]).ToString() + "/" + _updateCnt[1];
				
				Re_Align4_Block3.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[2]);
				Re_Align4_ObjectText3.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[2]) - _tmpMissionCount[2]).ToString() + "/" + _updateCnt[2];
				
				Re_Align4_Block4.GetComponent<tk2dSprite>().SetSprite(_tmpColorType[3]);
				Re_Align4_ObjectText4.GetComponent<tk2dTextMesh>().text = (int.Parse(_updateCnt[3]) - _tmpMissionCount[3]).ToString() + "/" + _updateCnt[3];
				
				if(_tmpMissionCount[0] > 0) {
					Re_Align4_Yes1.SetActive(false);
					Re_Align4_No1.SetActive(true);
				} else {
					Re_Align4_Yes1.SetActive(true);
					Re_Align4_No1.SetActive(false);
				}
				
				if(_tmpMissionCount[1] > 0) {
					Re_Align4_Yes2.SetActive(false);
					Re_Align4_No2.SetActive(true);
				} else {
					Re_Align4_Yes2.SetActive(true);
					Re_Align4_No2.SetActive(false);
				}
				
				if(_tmpMissionCount[2] > 0) {
					Re_Align4_Yes3.SetActive(false);
					Re_Align4_No3.SetActive(true);
				} else {
					Re_Align4_Yes3.SetActive(true);
					Re_Align4_No3.SetActive(false);
				}
				
				if(_tmpMissionCount[3] > 0) {
					Re_Align4_Yes4.SetActive(false);
					Re_Align4_No4.SetActive(true);
				} else {
					Re_Align4_Yes4.SetActive(true);
					Re_Align4_No4.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Finishes a bought continue: hides _Jewel_UI and the offer, gives input back, grants the
	/// moves through Buy5Move and clears the popup flags.
	/// </summary>
	void CloseClearPopUp2 () {
		_Jewel_UI.HideUI();
		Switch_Continue.SetActive(false);
		GameDefine.isTouch = true;
		_backGroundA.SetActive(false);
		
		// The moves are granted only after the panel has slid away.
		_gameManager.Buy5Move();
		c_gv.bShowPopup = false;
		POPUP_DEFINE.POPUP_STATE = 0;
	}
	
	/// <summary>
	/// Bomb variant of CloseClearPopUp2, granting through BuyBombMove.
	/// </summary>
	void CloseClearPopUp2_bomb () {
		_Jewel_UI.HideUI();
		Switch_Continue.SetActive(false);
		GameDefine.isTouch = true;
		_backGroundA.SetActive(false);
		
		_gameManager.BuyBombMove();
		c_gv.bShowPopup = false;
		POPUP_DEFINE.POPUP_STATE = 0;
	}

	/// <summary>
	/// Close button that leads to the lobby: slides the panel up over 0.3 s and the bar out, then
	/// runs TweenCompClose. POPUP_MANAGER is cleared at once, discarding anything queued.
	/// </summary>
	public void ClosePopup () {
		if(isTween) {
			return;
		}
		isTween = true;
		HOTween.To(_popup.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,1100f,-50.4f)).Ease(EaseType.EaseInBack).OnComplete(()=> StartCoroutine(TweenCompClose())));
		if(c_gv.bLogin) {
			HOTween.To(FriendBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320f,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		}
		
		POPUP_DEFINE.POPUP_MANAGER.Clear();
	}
	
	/// <summary>
	/// Slides the result panel away without leaving the scene; TweenCompFailedClose then hides it.
	/// POPUP_MANAGER is cleared at once here too.
	/// </summary>
	public void CloseFailedPopup () {
		if(isTween) {
			return;
		}
		isTween = true;
		HOTween.To(_popup.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,1100f,-50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompFailedClose));
		
		if(c_gv.bLogin) { 
			HOTween.To(FriendBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320f,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		}
		
		POPUP_DEFINE.POPUP_MANAGER.Clear();
	}
	
	/// <summary>
	/// Same as NextLevelButton: raises GAME_DEFINE.isNextLevel before leaving for the lobby and,
	/// unlike ClosePopup, leaves POPUP_MANAGER untouched.
	/// </summary>
	public void NextClosePopup () {
		if(isTween) {
			return;
		}
		GAME_DEFINE.isNextLevel = true;
		isTween = true;
		HOTween.To(_popup.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,1100f,-50.4f)).Ease(EaseType.EaseInBack).OnComplete(()=> StartCoroutine(TweenCompClose())));
		if(c_gv.bLogin) {
			HOTween.To(FriendBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320f,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		}
	}
	
	/// <summary>
	/// Ends CloseFailedPopup: releases isTween, resets the popup state, and hides the panel and
	/// whichever of the friend or login parts belongs to the current login state.
	/// </summary>
	private void TweenCompFailedClose () {
		isTween = false;
		POPUP_DEFINE.POPUP_STATE = 0;
		_popup.SetActive(false);
		if(c_gv.bLogin) {
			FriendObj.SetActive(false);
		} else {
			ObjFBLogin.SetActive(false);
		}
	}
	
	/// <summary>
	/// Final step before leaving the game scene. If a meta bingo ticket was earned, it consumes
	/// that flag and plays the effect: 0.8 s, then the ticket text for 1.8 s, then 0.7 s more,
	/// about 3.3 s in all. It then releases isTween, hides the loading object for the current
	/// APP_COUNTY and moves to "LobbyScene".
	/// </summary>
	IEnumerator TweenCompClose () {
        if (MetaGameManager.instance.IsMetaBingoTicketEarned) {
            MetaGameManager.instance.IsMetaBingoTicketEarned = false;

			TicketEarningEffect.SetActive(true);

			if (c_gv.bEff_on) {
				AudioController.StopAll();
				AudioController.Play(SoundCommon.META_BINGO_INGAME_TICKET_EARNED);
			}
			
			yield return new WaitForSeconds(0.8f);

			// The count shown is MetaGameManager.instance.MetaBingoGameEarnedTicket, so 2 tickets
			// read "X2" in either text set.
			if (c_gv.APP_COUNTY == "Kr")
			{
				TicketEarningText_kr.GetComponent<EasyFontTextMesh>().Text = string.Format("티켓 X{0}", MetaGameManager.instance.MetaBingoGameEarnedTicket);
				TicketEarningText.SetActive(false);
				TicketEarningText_kr.SetActive(true);
			}
			else
			{
				TicketEarningText.GetComponent<tk2dTextMesh>().text = string.Format("TICKET X{0}", MetaGameManager.instance.MetaBingoGameEarnedTicket);
				TicketEarningText.SetActive(true);
				TicketEarningText_kr.SetActive(false);
			}

			yield return new WaitForSeconds(1.8f);
			
			TicketEarningText.SetActive(false);
			TicketEarningText_kr.SetActive(false);

			yield return new WaitForSeconds(0.7f);
        }

        isTween = false;
        POPUP_DEFINE.POPUP_STATE = 0;
        
        if(c_gv.APP_COUNTY == "Kr") {
        	Loading.instance._Loading_k.SetActive(false);
        } else {
        	Loading.instance._Loading.SetActive(false);
        }
        c_scenemanager.instance.MoveToScene("LobbyScene", 2);
	}


	/// <summary>
	/// Next button: sets GAME_DEFINE.isNextLevel and leaves through TweenCompClose like ClosePopup,
	/// but does not clear POPUP_MANAGER.
	/// </summary>
	public void NextLevelButton () {
		if(isTween) {
			return;
		}
		GAME_DEFINE.isNextLevel = true;
		isTween = true;

		HOTween.To(_popup.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,1100f,-50.4f)).Ease(EaseType.EaseInBack).OnComplete(()=> StartCoroutine(TweenCompClose())));
		
		if(c_gv.bLogin) {
			HOTween.To(FriendBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320f,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		}
	}
	
	/// <summary>
	/// Login button on the result panel. When offline, it closes the panel without leaving the
	/// scene and queues the success popup followed by the no-internet popup. Otherwise it starts
	/// the login only once c_facebook.isInit is set.
	/// </summary>
	public void FacebookLogin () {
		if(c_gv.isOfflineLogin) {
			CloseFailedPopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMESUCCESS);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			CloseFailedPopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMESUCCESS);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(c_facebook.isInit) {
			c_facebook.loginToFacebook ();
		}
	}
	
	/// <summary>
	/// Share button for logged-in players. It posts at once if publish permission exists; otherwise
	/// it installs PostFacebookFeed as the permission callback and asks for permission. In every
	/// case it then leaves through NextLevelButton without waiting for the post.
	/// </summary>
	public void ClearShareButton () {
		
		if(c_gv.bLogin) {
			if(c_facebook.isPermissionPublishAction) {
				PostFacebookFeed();
			}
			else {
				// Dropping any earlier callback before adding this one keeps a single
				// PostFacebookFeed subscribed.
				if(c_facebook.PostPublishPermissionProcess != null) {
					c_facebook.PostPublishPermissionProcess = null;
				}
				
				c_facebook.PostPublishPermissionProcess += PostFacebookFeed;
				c_facebook.LoginPublishPermission();	
			}
		}
		NextLevelButton();
	}
	
	/// <summary>
	/// Posts the star count and selected level, then clears the callback so a later permission
	/// grant does not post again.
	/// </summary>
	void PostFacebookFeed()
	{
		c_facebook.postFirstSuccessGame(starPoint.ToString(), GAME_DEFINE.SELECT_LEVEL.ToString());
		c_facebook.PostPublishPermissionProcess = null;
	}
	
	/// <summary>
	/// Updates the cached ranking c_xml.rankInfoObj for the played level at index level - 1; each
	/// entry is a dictionary with uid, best_score, star_point, rank and clear_yn, keyed 0, 1, 2 and
	/// so on. A first clear of the player's newest level adds the stars to c_gv.myInfo.star_point,
	/// writes the player's entry, raises myInfo.game_level by one and sets
	/// GameDefine.isNewLevelOpen. A replay of an earlier level only improves the stored best. The
	/// logged-in and c_gv.isFBLogin modes rank the player among other entries, while the remaining
	/// mode keeps a single entry at key 0.
	/// </summary>
	void SortRanking(int _starPoint) {
		 int rank = 0;
		 
		 if(c_gv.bLogin) {
		       FaceBookLoginObj1.SetActive(false);
		       FaceBookLoginObj2.SetActive(false);
		       // First clear of the player's newest level.
		       if(c_gv.myInfo.game_level == _gameManager._gameModel.game_level) {
					c_gv.myInfo.star_point += _starPoint;
					if(c_xml.rankInfoObj[c_gv.myInfo.game_level-1] != null) {
						if( c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count != 0) {
							// The new entry goes in at key Count, which assumes the keys are
							// exactly 0 to Count-1; once it is added, Count-1 is its key.
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count] = new Dictionary<string, string>();
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("uid",c_gv.myInfo.uid.ToString());
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("best_score",_gameManager.ws_score.ToString());
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("star_point",_starPoint.ToString());
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
							// Rank search over the other entries in key order: the first whose
							// best_score is lower than the new score gives its rank. With entries
							// ranked 1 and 2 at 5000 and 3000, a score of 4000 passes 5000 (rank
							// becomes Count, 3) and stops at 3000 with rank 2.
							for( int imsi1 = 0; imsi1 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1; imsi1 ++ ) {
								if(_gameManager.ws_score > int.Parse(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["best_score"] ) ) {
									rank = int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["rank"]);
									break;
								}else {
									rank = c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count;
								}
							}
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("rank",rank.ToString());
							
							// Every other entry at or below the new rank moves down one, so in the
							// example the 3000 entry goes from 2 to 3.
							for( int imsi2 = 0; imsi2 < c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count-1 ; imsi2 ++){
								if(rank <= int.Parse( c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"] )   ) {
									c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"] = ( 1 + int.Parse( c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"])).ToString() ;
								}
							}
						}else {
							// Empty level list: the player becomes the only entry, with rank 1.
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0] = new Dictionary<string, string>();
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("uid",c_gv.myInfo.uid);
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("best_score",_gameManager.ws_score.ToString());
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("star_point",_starPoint.ToString());
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("rank","1");
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
						}
					}else {
						// No list for this level yet: one is created with the player as its single
						// entry.
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1] = new Dictionary<int, Dictionary<string, string>>();
						
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0] = new Dictionary<string, string>();
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("uid",c_gv.myInfo.uid);
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("best_score",_gameManager.ws_score.ToString());
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("star_point",_starPoint.ToString());
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("rank","1");
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
					}
					// The level zone check in CloseClearPopUp and the report in goResult both read
					// the level before this increment.
					c_gv.myInfo.game_level += 1;
					GameDefine.isNewLevelOpen = true;	
				}else if(c_gv.myInfo.game_level > _gameManager._gameModel.game_level) {
					// Replay of an earlier level: find the player's entry by uid and, only for a
					// higher score, store it, add any positive star gain, store the new star count
					// and move the entry up.
					for(int imsi0 = 0; imsi0 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count; imsi0 ++ ) {
						if(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["uid"] == c_gv.myInfo.uid ) {
							if( int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["best_score"] ) < _gameManager.ws_score) {
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["best_score"] = _gameManager.ws_score.ToString();
								// Only a positive gain is added: going from 1 to 3 stars adds 2,
								// while a lower star count adds nothing although the stored count
								// is overwritten below.
								if( _starPoint -  int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"])> 0) {
									c_gv.myInfo.star_point += _starPoint - int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"]);
								}
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"] = _starPoint.ToString();
								// The new rank is that of the first other entry with a lower
								// best_score in key order; the loop after it moves every other
								// entry at or below that rank down one.
								for( int imsi1 = 0; imsi1 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count; imsi1 ++ ) {
									if(_gameManager.ws_score > int.Parse(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["best_score"] )
									 && c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["uid"] != c_gv.myInfo.uid ) {
										rank = int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["rank"]);
										c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["rank"] = rank.ToString();
										break;
									}
								}
								for( int imsi2 = 0; imsi2 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count ; imsi2 ++){
									if(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["uid"] != c_gv.myInfo.uid && rank <= int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"] )   ) {
										c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"] = ( 1 + int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"])).ToString() ;
									}
								}
							}
							
							// clear_yn is added when missing and afterwards can only be raised to
							// "1", never reset to "0".
							if(!c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0].ContainsKey("clear_yn"))
							{
								// key not contained
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
							}
							else if(c_gv.IsOneTryCleared)
							{
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["clear_yn"] = "1";
							}
						}
					}
				}
			}else {
				// Not logged in: show both login prompts and hide the share button.
				FaceBookLoginObj1.SetActive(true);
				FaceBookLoginObj2.SetActive(true);
				ShareObj.SetActive(false);

				// The c_gv.isFBLogin mode repeats the logged-in ranking logic against the same
				// cache.
				if(c_gv.isFBLogin) {
					if(c_gv.myInfo.game_level == _gameManager._gameModel.game_level) {
						c_gv.myInfo.star_point += _starPoint;
						if(c_xml.rankInfoObj[c_gv.myInfo.game_level-1] != null) {
							if( c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count != 0) {
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count] = new Dictionary<string, string>();
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("uid",c_gv.myInfo.uid.ToString());
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("best_score",_gameManager.ws_score.ToString());
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("star_point",_starPoint.ToString());
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
								for( int imsi1 = 0; imsi1 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1; imsi1 ++ ) {
									if(_gameManager.ws_score > int.Parse(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["best_score"] ) ) {
										rank = int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["rank"]);
										break;
									}else {
										rank = c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count;
									}
								}
								c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count-1].Add("rank",rank.ToString());
								
								for( int imsi2 = 0; imsi2 < c_xml.rankInfoObj[c_gv.myInfo.game_level-1].Count-1 ; imsi2 ++){
									if(rank <= int.Parse( c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"] )   ) {
										c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"] = ( 1 + int.Parse( c_xml.rankInfoObj[c_gv.myInfo.game_level-1][imsi2]["rank"])).ToString() ;
									}
								}
							}else {
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0] = new Dictionary<string, string>();
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("uid",c_gv.myInfo.uid);
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("best_score",_gameManager.ws_score.ToString());
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("star_point",_starPoint.ToString());
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("rank","1");
								c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
							}
						}else {
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1] = new Dictionary<int, Dictionary<string, string>>();
							
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0] = new Dictionary<string, string>();
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("uid",c_gv.myInfo.uid);
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("best_score",_gameManager.ws_score.ToString());
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("star_point",_starPoint.ToString());
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("rank","1");
							c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
						}
						c_gv.myInfo.game_level += 1;
						GameDefine.isNewLevelOpen = true;	
					}else if(c_gv.myInfo.game_level > _gameManager._gameModel.game_level) {
						for(int imsi0 = 0; imsi0 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count; imsi0 ++ ) {
							if(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["uid"] == c_gv.myInfo.uid ) {
								if( int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["best_score"] ) < _gameManager.ws_score) {
									c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["best_score"] = _gameManager.ws_score.ToString();
									if( _starPoint -  int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"])> 0) {
										c_gv.myInfo.star_point += _starPoint - int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"]);
									}
									c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["star_point"] = _starPoint.ToString();
									for( int imsi1 = 0; imsi1 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count; imsi1 ++ ) {
										if(_gameManager.ws_score > int.Parse(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["best_score"] )
										 && c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["uid"] != c_gv.myInfo.uid ) {
											rank = int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi1]["rank"]);
											c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["rank"] = rank.ToString();
											break;
										}
									}
									for( int imsi2 = 0; imsi2 < c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count ; imsi2 ++){
										if(c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["uid"] != c_gv.myInfo.uid && rank <= int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"] )   ) {
											c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"] = ( 1 + int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi2]["rank"])).ToString() ;
										}
									}
								}
								if(!c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0].ContainsKey("clear_yn"))
								{
									// key not contained
									c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
								}
								else if(c_gv.IsOneTryCleared)
								{
									c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][imsi0]["clear_yn"] = "1";
								}
							}
						}
					}
				}else {
					// Remaining mode: the level keeps one entry at key 0 without a uid, replaced
					// on a first clear.
					if(c_gv.myInfo.game_level == _gameManager._gameModel.game_level) {
						c_gv.myInfo.star_point += _starPoint;
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0] = new Dictionary<string, string>();
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("best_score",_gameManager.ws_score.ToString());
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("star_point",_starPoint.ToString());
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("rank","1");
						c_xml.rankInfoObj[c_gv.myInfo.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
						c_gv.myInfo.game_level += 1;
						GameDefine.isNewLevelOpen = true;	
					}else if(c_gv.myInfo.game_level > _gameManager._gameModel.game_level && c_xml.rankInfoObj[_gameManager._gameModel.game_level-1].Count > 0) {
						// A replay in this mode back-fills missing best_score and star_point with
						// "0" so the comparisons below can parse them; the branch runs only when
						// the level's list has at least one entry.
						if(!c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].ContainsKey("best_score")) {
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].Add("best_score","0");
						}
						if(!c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].ContainsKey("star_point")) {
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].Add("star_point","0");
						}
						if( int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["best_score"] ) < _gameManager.ws_score) {
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["best_score"] = _gameManager.ws_score.ToString();
							if( _starPoint -  int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["star_point"])> 0) {
								c_gv.myInfo.star_point += _starPoint - int.Parse( c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["star_point"]);
							}
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["star_point"] = _starPoint.ToString();
						}
						
						if(!c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].ContainsKey("clear_yn"))
						{
							// key not contained
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0].Add("clear_yn", c_gv.IsOneTryCleared ? "1":"0");
						}
						else if(c_gv.IsOneTryCleared)
						{
							c_xml.rankInfoObj[_gameManager._gameModel.game_level-1][0]["clear_yn"] = "1";
						}
					}
				}
            }
	}
	
	/// <summary>
	/// Retry close: slides the result panel up over 0.3 s, moves the bar out and clears
	/// POPUP_MANAGER. TweenCompletRetry then shows the level info popup for
	/// GAME_DEFINE.SELECT_LEVEL instead of leaving the scene.
	/// </summary>
	private void closePopupForRetry () {
		if(isTween) {
			return;
		}
		isTween = true;
		HOTween.To(_popup.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,1100f,-50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompletRetry));
		if(c_gv.bLogin) {
			HOTween.To(FriendBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320f,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-900f,-50.4f)).Ease(EaseType.EaseInCirc));
		}
		
		POPUP_DEFINE.POPUP_MANAGER.Clear();
	}

	private void TweenCompletRetry () {
		isTween = false;
		_InGameLevelInfoPopup.ShowPopup(GAME_DEFINE.SELECT_LEVEL);
	}

	/// <summary>
	/// Button entry for retry; the isTween guard in closePopupForRetry ignores repeat taps.
	/// </summary>
	public void RetryButton () {
		closePopupForRetry ();
	}
}
