/*
 * Runs the in-game bottom bar: four item buttons whose counts and lock state come from the shared
 * item model, and an options panel that slides in and out with music, effect, help, notice and
 * quit buttons. Start and RefillItem copy each item's leftCount into a local counter and show
 * either a count label or a plus icon. The item handlers check a set of global game-state flags,
 * then either open the item popup for that item index or arm the item through
 * GameDefine.INGAME_ITEM_USE and INGAME_ITEM_FLAG. The panel is moved with HOTween; isTween blocks
 * panel clicks until a completion callback clears it, and isOption records whether the panel is
 * open.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
using DorteRia.Global;
using DorteRia.UI;
using DorteRia.Data;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class BottomUI : MonoBehaviour {
	/// <summary>
	/// Popup shown when an item button is pressed with a count of zero or less; the handlers set
	/// isOne to false and pass the item index.
	/// </summary>
	public InGameItemPopUp _InGameItemPopUp;
	
	public GameQuitPopup _GameQuitPopup;
	
	/// <summary>
	/// Root objects of the four item buttons, hidden while the player's game_level is below the
	/// item's unlock_level.
	/// </summary>
	public GameObject DartObj;
	public GameObject SapObj;
	public GameObject WildObj;
	public GameObject DuckObj;
	
	/// <summary>
	/// Objects carrying the tk2dTextMesh that shows each item's remaining count.
	/// </summary>
	public GameObject DartCnt;
	public GameObject SapCnt;
	public GameObject WildCnt;
	public GameObject DuckCnt;
	
	/// <summary>
	/// Count containers and plus icons are shown as opposites: the container when leftCount is
	/// above zero, the plus icon otherwise.
	/// </summary>
	public GameObject DartCntObj;
	public GameObject SapCntObj;
	public GameObject WildCntObj;	
	public GameObject DuckCntObj;
	
	public GameObject DartPlus;
	public GameObject SapPlus;
	public GameObject WildPlus;
	public GameObject DuckPlus;
	
	/// <summary>
	/// Local copies of leftCount for item indices 5, 6, 7 and 19; the item handlers test and
	/// decrement these, not the model.
	/// </summary>
	public int DartNum;
	public int SapNum;
	public int WildNum;	
	public int DuckNum;
	
	
	/// <summary>
	/// True only after the open sequence has finished (OptionCompleteQuit) and false again once the
	/// close tween has finished (OptionComplete).
	/// </summary>
	private bool isOption;
	
	public GameObject BgmObj;
	public GameObject BgmOffObj;
	
	public GameObject EffectObj;
	public GameObject EffectOffObj;
	
	/// <summary>
	/// Option buttons that pop in one after another while the panel opens; they are inactive
	/// whenever the panel is closed.
	/// </summary>
	public GameObject BGMMotionObj;
	public GameObject EffectMotionObj;
	public GameObject QuitMotionObj;
	public GameObject HelpMotionObj;
	public GameObject NoticeMotionObj;
	
	/// <summary>
	/// Panel moved between local y -473 (closed) and y 0 (open), with z kept at -0.01009583.
	/// </summary>
	public GameObject optionMain;	
	public GameObject ItemBgObject;
	
	public GameManager _gameManager;
	
	public GameObject optionClose;
	
	/// <summary>
	/// Set when a panel slide starts and cleared only by OptionCompleteQuit or OptionComplete, so
	/// extra option clicks during the animation are dropped.
	/// </summary>
	private bool isTween = false;
	
	
	void Start() {
		// Item index 5 maps to Dart, 6 to Sap, 7 to Wild and 19 to Duck. For example, with
		// game_level 3 and unlock_level 5 the button is hidden, but DartNum still takes the
		// model's count. With the item unlocked and leftCount 0, the plus icon is shown instead of
		// the count.
		for ( int i = 0 ; i < GlobalVariable.c_gv.itemModel.Length ; i++ ) {
			if ( GlobalVariable.c_gv.itemModel[i].index == 5 ) {
				DartNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					DartObj.SetActive(false);
				} else {
					//unlocked
					DartObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						DartPlus.SetActive(true);
						DartCntObj.SetActive(false);
					} else {
						DartPlus.SetActive(false);
						DartCntObj.SetActive(true);
						DartCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}		
			}
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 6 ) {
				SapNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ) {
					//locked 
					SapObj.SetActive(false);
				} else {
					//unlocked
					SapObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						SapPlus.SetActive(true);
						SapCntObj.SetActive(false);						
					} else {
						SapPlus.SetActive(false);
						SapCntObj.SetActive(true);
						SapCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}
			}
			
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 7 ) {
				WildNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					WildObj.SetActive(false);
				} else {
					//unlocked
					WildObj.SetActive(true);	
					
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						WildCntObj.SetActive(false);
						WildPlus.SetActive(true);
					} else {
						WildCntObj.SetActive(true);
						WildPlus.SetActive(false);
						WildCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}
			}
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 19 ) {
				DuckNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					DuckObj.SetActive(false);
				} else {
					//unlocked
					DuckObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						DuckPlus.SetActive(true);
						DuckCntObj.SetActive(false);						
					} else {
						DuckPlus.SetActive(false);
						DuckCntObj.SetActive(true);
						DuckCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}					
				}
			}
		}
		
		
		// The panel starts closed, in the same position the close tween in ClickOptionButton moves
		// it to.
		isOption = false;
		optionMain.transform.localPosition = new Vector3(0, -473, -0.01009583f);
		optionClose.SetActive(false);
		BGMMotionObj.SetActive(false);
		EffectMotionObj.SetActive(false);
		QuitMotionObj.SetActive(false);
		HelpMotionObj.SetActive(false);
		NoticeMotionObj.SetActive(false);
	}
	
	/// <summary>
	/// The gate requires that touch is enabled, no item is already armed (INGAME_ITEM_USE is 0),
	/// the game is in its play state, and no network call, options panel, combo or obstacle run is
	/// active.
	/// </summary>
	public void ItemButtonDart() {
		if( GameDefine.isTouch && 
			GameDefine.INGAME_ITEM_USE == 0 && 
			GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && 
			!GlobalVariable.c_gv.isNetworking &&
			!GameDefine.isOptionButton &&
			!GlobalVariable.c_gv.isCombo &&
			!GlobalVariable.c_gv.isObstacleRun
		) {
			if ( GlobalVariable.c_gv.bEff_on )
				AudioController.Play(SoundCommon.ONBUTTONCLICK);
			// When offline, the no-internet popup is queued only if it is not already the current
			// popup, so repeated taps do not stack it.
			if ( GlobalVariable.c_gv.isOfflineLogin ) {
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else if ( UnityEngine.Application.internetReachability == NetworkReachability.NotReachable ){
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else{
				// An empty count opens the item popup for index 5. Otherwise the item is armed and
				// only the local counter drops; the count label and the model's leftCount are not
				// touched here.
				if( DartNum <= 0 ) {
					_InGameItemPopUp.isOne = false;
					_InGameItemPopUp.showPopUp(5);
				} else {
					GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_DART;
					GameDefine.INGAME_ITEM_FLAG = true;
					DartNum --;
				}
			}
		}
	}
	
	/// <summary>
	/// Same gate and flow as ItemButtonDart, for item index 6 and INGAME_ITEM_SAP.
	/// </summary>
	public void ItemButtonSap() {
		if( GameDefine.isTouch && 
			GameDefine.INGAME_ITEM_USE == 0 && 
			GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && 
			!GlobalVariable.c_gv.isNetworking &&
			!GameDefine.isOptionButton &&
			!GlobalVariable.c_gv.isCombo &&
			!GlobalVariable.c_gv.isObstacleRun
		) {
			if ( GlobalVariable.c_gv.bEff_on )
				AudioController.Play(SoundCommon.ONBUTTONCLICK);
			if ( GlobalVariable.c_gv.isOfflineLogin ) {
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else if ( UnityEngine.Application.internetReachability == NetworkReachability.NotReachable ){
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else {
				if( SapNum <= 0 ) {
					_InGameItemPopUp.isOne = false;
					_InGameItemPopUp.showPopUp(6);
				} else {
					GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_SAP;
					GameDefine.INGAME_ITEM_FLAG = true;
					SapNum --;
				}
			}
		}
	}
	
	/// <summary>
	/// Same gate and flow as ItemButtonDart, for item index 7 and INGAME_ITEM_WILD.
	/// </summary>
	public void ItemButtonWild() {
		if( GameDefine.isTouch && 
			GameDefine.INGAME_ITEM_USE == 0 && 
			GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && 
			!GlobalVariable.c_gv.isNetworking &&
			!GameDefine.isOptionButton &&
			!GlobalVariable.c_gv.isCombo &&
			!GlobalVariable.c_gv.isObstacleRun
		) {
			if ( GlobalVariable.c_gv.bEff_on )
				AudioController.Play(SoundCommon.ONBUTTONCLICK);
			if ( GlobalVariable.c_gv.isOfflineLogin ) {
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else if ( UnityEngine.Application.internetReachability == NetworkReachability.NotReachable ){
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else {
				if( WildNum <= 0 ) {
					_InGameItemPopUp.isOne = false;
					_InGameItemPopUp.showPopUp(7);
				} else {
					GameDefine.INGAME_ITEM_USE= GameDefine.INGAME_ITEM_WILD;
					GameDefine.INGAME_ITEM_FLAG = true;
					WildNum --;
				}
			}
		}
	}
	
	/// <summary>
	/// Same gate and flow as ItemButtonDart, for item index 19 and INGAME_ITEM_DUCKHAMMER.
	/// </summary>
	public void ItemButtonDuckHammer() {
		if( GameDefine.isTouch && 
			GameDefine.INGAME_ITEM_USE == 0 && 
			GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY && 
			!GlobalVariable.c_gv.isNetworking &&
			!GameDefine.isOptionButton &&
			!GlobalVariable.c_gv.isCombo &&
			!GlobalVariable.c_gv.isObstacleRun
		) {
			if ( GlobalVariable.c_gv.bEff_on )
				AudioController.Play(SoundCommon.ONBUTTONCLICK);
			if ( GlobalVariable.c_gv.isOfflineLogin ) {
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else if ( UnityEngine.Application.internetReachability == NetworkReachability.NotReachable ){
				if ( POPUP_DEFINE.POPUP_STATE != POPUP_DEFINE.POPUP_NOINTERNET )
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}else {
				if( DuckNum <= 0 ) {
					_InGameItemPopUp.isOne = false;
					_InGameItemPopUp.showPopUp(19);
				} else {
					GameDefine.INGAME_ITEM_USE= GameDefine.INGAME_ITEM_DUCKHAMMER;
					GameDefine.INGAME_ITEM_FLAG = true;
					DuckNum --;
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats Start's item pass without resetting the options panel. Each local counter is
	/// overwritten with the model's current leftCount, so decrements made by the item handlers are
	/// replaced by whatever the model holds at call time.
	/// </summary>
	public void RefillItem() {
		for ( int i = 0 ; i < GlobalVariable.c_gv.itemModel.Length ; i++ ) {
			if ( GlobalVariable.c_gv.itemModel[i].index == 5 ) {
				DartNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ) {
					//locked 
					DartObj.SetActive(false);
				} else {
					//unlocked
					DartObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						DartPlus.SetActive(true);
						DartCntObj.SetActive(false);						
					} else {
						DartPlus.SetActive(false);
						DartCntObj.SetActive(true);
						DartCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}
			}
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 6 ) {
				SapNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					SapObj.SetActive(false);
				} else {
					//unlocked
					SapObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						SapPlus.SetActive(true);
						SapCntObj.SetActive(false);						
					} else {
						SapPlus.SetActive(false);
						SapCntObj.SetActive(true);
						SapCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}
			}
			
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 7 ) {
				WildNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					WildObj.SetActive(false);
				} else {
					//unlocked
					WildObj.SetActive(true);					
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						WildCntObj.SetActive(false);
						WildPlus.SetActive(true);						
					} else {
						WildCntObj.SetActive(true);
						WildPlus.SetActive(false);
						WildCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}
				}
			}
			
			if ( GlobalVariable.c_gv.itemModel[i].index == 19 ) {
				DuckNum = GlobalVariable.c_gv.itemModel[i].leftCount;
				
				if ( GlobalVariable.c_gv.myInfo.game_level < GlobalVariable.c_gv.itemModel[i].unlock_level ){
					//locked 
					DuckObj.SetActive(false);
				} else {
					//unlocked
					DuckObj.SetActive(true);
					if( GlobalVariable.c_gv.itemModel[i].leftCount <= 0 ) {
						DuckPlus.SetActive(true);
						DuckCntObj.SetActive(false);						
					} else {
						DuckPlus.SetActive(false);
						DuckCntObj.SetActive(true);
						DuckCnt.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.itemModel[i].leftCount.ToString();
					}					
				}
			}
		}
	}
	
	/// <summary>
	/// Toggles the panel. Clicks are ignored during a slide or outside the play state.
	/// </summary>
	public void ClickOptionButton() {
		if (isTween == true)
			return;
		if ( GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY )
			return;
		
		if ( GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);		
		
		// Set before either tween starts; a click arriving before the completion callback returns
		// at the top of the method.
		isTween = true;
		
		// Opening sets isOptionButton, which the item handlers check, so items cannot be used
		// while the panel is open. The music and effect sprites are refreshed from the current
		// global flags first.
		if( !isOption ) {
			GameDefine.isOptionButton = true;
			
			if(GlobalVariable.c_gv.bBg_on) {
				BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
				BgmOffObj.SetActive(false);
			} else {
				BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
				BgmOffObj.SetActive(true);
			}
			
			if(GlobalVariable.c_gv.bEff_on) {
				EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
				EffectOffObj.SetActive(false);
			} else {
				EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
				EffectOffObj.SetActive(true);
			}
			
			// Slides up to y 0 in 0.15 s with an overshoot ease; OptionComplete1 then starts the
			// staggered button pop-in.
			TweenParms tParms1 = new TweenParms().Prop("localPosition", new Vector3(0, 0.0f, -0.01009583f)).Ease(EaseType.EaseOutBack).OnComplete(OptionComplete1);
			HOTween.To(optionMain.transform, 0.15f, tParms1);
		}else{
			// Slides back down to y -473; OptionComplete resets the flags and hides the buttons
			// when the slide ends.
			TweenParms tParms1 = new TweenParms().Prop("localPosition", new Vector3(0, -473, -0.01009583f)).Ease(EaseType.EaseInBack).OnComplete(OptionComplete);
			HOTween.To(optionMain.transform, 0.15f, tParms1);
		}
		
		// Runs on every accepted click, opening or closing.
		c_data.saveOptionData();
	}
	
	void OptionComplete1() {
		// The coroutine is started by its string name, so renaming showButton breaks this call.
		StartCoroutine("showButton");
	}
	
	/// <summary>
	/// Starts the five buttons 0.05 s apart: Notice at 0, BGM at 0.05, Effect at 0.1, Help at 0.15
	/// and Quit at 0.2. Each scales from 0.8 to 1.2 over 0.1 s, and its callback then scales it
	/// back to 1. Quit's callback is the last to fire, at about 0.3 s.
	/// </summary>
	IEnumerator showButton() {
		NoticeMotionObj.SetActive(true);
		NoticeMotionObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteNotice);
		HOTween.To(NoticeMotionObj.transform, 0.1f, tParms2);
		
		yield return new WaitForSeconds(0.05f);
		//and bgm//
		BGMMotionObj.SetActive(true);
		BGMMotionObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		TweenParms tParms3 = new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteBGM);
		HOTween.To(BGMMotionObj.transform, 0.1f, tParms3);
		
		yield return new WaitForSeconds(0.05f);
		//and effect sound//
		EffectMotionObj.SetActive(true);
		EffectMotionObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		TweenParms tParms4 = new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteEffect);
		HOTween.To(EffectMotionObj.transform, 0.1f, tParms4);
		yield return new WaitForSeconds(0.05f);
		//and help//
		HelpMotionObj.SetActive(true);
		HelpMotionObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		TweenParms tParms5 = new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteHelp);
		HOTween.To(HelpMotionObj.transform, 0.1f, tParms5);
		yield return new WaitForSeconds(0.05f);
		//and option close//
		QuitMotionObj.SetActive(true);
		QuitMotionObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		TweenParms tParms6 = new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteQuit);
		HOTween.To(QuitMotionObj.transform, 0.1f, tParms6);
	}
		
	void OptionCompleteNotice() {
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
		HOTween.To(NoticeMotionObj.transform, 0.1f, tParms2);
	}
	
	void OptionCompleteBGM() {
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
		HOTween.To(BGMMotionObj.transform, 0.1f, tParms2);
	}
	
	void OptionCompleteEffect() {
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
		HOTween.To(EffectMotionObj.transform, 0.1f, tParms2);
	}
	
	void OptionCompleteHelp() {
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
		HOTween.To(HelpMotionObj.transform, 0.1f, tParms2);		
	}
		
	/// <summary>
	/// Only this last callback marks the panel open, unblocks clicks and shows the close button, so
	/// the panel counts as open only after every button has appeared.
	/// </summary>
	void OptionCompleteQuit() {
		TweenParms tParms2 = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
		HOTween.To(QuitMotionObj.transform, 0.1f, tParms2);
		
		isOption = true;
		isTween = false;
		optionClose.SetActive(true);
	}
	
	/// <summary>
	/// Clears every panel flag and hides the buttons, so the next open starts them again from scale
	/// 0.8; clearing isOptionButton lets the item buttons work again.
	/// </summary>
	void OptionComplete() {
		optionClose.SetActive(false);
		GameDefine.isOptionButton = false;
		isOption = false;
		isTween = false;
		BGMMotionObj.SetActive(false);
		EffectMotionObj.SetActive(false);
		QuitMotionObj.SetActive(false);
		HelpMotionObj.SetActive(false);
		NoticeMotionObj.SetActive(false);
	}
	
	/// <summary>
	/// Has no isTween or play-state guard. The click sound follows the effect flag, which this
	/// method does not change.
	/// </summary>
	public void ClickBGMButton() {
		// sound play
		if ( GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		// Turning music off stops all audio, not only the music.
		if(GlobalVariable.c_gv.bBg_on) {
			AudioController.StopAll();
			GlobalVariable.c_gv.bBg_on = false;
			BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
			BgmOffObj.SetActive(true);
		} else {
			GlobalVariable.c_gv.bBg_on = true;
			
			if ( GlobalVariable.c_gv.bBg_on )
			{
				// Turning music on restarts the track for the current mission: BOSSBGM for
				// MISSION_TYPE_BOSS, SCOREBGM for every other mission.
				if ( _gameManager._gameModel.mission == GameDefine.MISSION_TYPE_BOSS) {
					AudioController.StopAll();
					AudioController.Play(SoundCommon.BOSSBGM);						
				} else {
					AudioController.StopAll();
					AudioController.Play(SoundCommon.SCOREBGM);						
				}
			}
			BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
			BgmOffObj.SetActive(false);
		}
		
		c_data.saveOptionData();
	}
	
	/// <summary>
	/// The click sound is checked before the flag flips, so turning effects off plays one last
	/// click and turning them on is silent.
	/// </summary>
	public void ClickEffectButton() {
		// sound play
		if ( GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.bEff_on) {
			GlobalVariable.c_gv.bEff_on = false;
			EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
			EffectOffObj.SetActive(true);			
		} else {
			GlobalVariable.c_gv.bEff_on = true;
			EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
			EffectOffObj.SetActive(false);			
		}
		
		c_data.saveOptionData();
	}
	
	/// <summary>
	/// Ignored unless touch is enabled, the game is in its play state and no network call is
	/// running; isTween is not checked.
	/// </summary>
	public void ClickQuitButton() {
		if( !GameDefine.isTouch ) 
			return;				
		if( GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY ) 
			return;		
		if( GlobalVariable.c_gv.isNetworking )
			return;
		
		if ( GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		_gameManager._blockUtil.SetCursor(0, 0, false);
		_GameQuitPopup.ShowPopup(true);
	}
	
	/// <summary>
	/// Ignored during a panel slide.
	/// </summary>
	public void ClickHelpButton() {
		if(isTween == true)
			return;
			
		// sound play
		if ( GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		// Unlike the item handlers, the no-internet popup is added here without checking whether
		// it is already showing.
		if ( GlobalVariable.c_gv.isOfflineLogin )
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// Opens the external help page in the system browser.
		Application.OpenURL("https://help.example/hc/en-us/categories/faq");
	}
	
	/// <summary>
	/// ClickOptionButton toggles the panel, so pressing Notice while the panel is open slides it
	/// closed. The notice popup is queued even when ClickOptionButton returns early because it is
	/// outside the play state.
	/// </summary>
	public void ClickNoticeButton() {
		if(isTween == true)
			return;
		
		ClickOptionButton();		
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOTICE);
	}
}
