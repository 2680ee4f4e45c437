/*
 * Drives the popup shown before a level starts: the level number, earned stars, the mission goal,
 * four boost slots, and a friends bar or a login bar. ShowPopup records the level and then runs
 * ItemInit, initText and LevelPopupInit to build the view from shared state in
 * GlobalVariable.c_gv, c_xml and AdRewardManager, and slides the panels in with HOTween. isTween
 * blocks every animated entry point until a tween's completion callback clears it. Boost clicks
 * toggle the selection flags in GlobalVariable.c_gv and GameDefine, and keep useCoin and the
 * ItemInUse codes in step, so the coin label always shows the balance minus the selected prices.
 * LevelStart slides the popup out, and goGame spends a heart and posts the chosen paid and
 * ad-granted items to the server; the two close paths either leave the popup queue to run or
 * return to the lobby scene.
 */
using UnityEngine;
using DorteRia.Global;
using System.Collections.Generic;
using DorteRia.Util;
using DorteRia.Encrypt;
using DorteRia.Networks;
using Holoville.HOTween;
using DorteRia.Define;
using DorteRia.Data;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// Unity component whose GameObject fields are wired in the inspector; all the UI it toggles is
/// reached through these references rather than looked up at runtime.
/// </summary>
public class InGameLevelInfoPopup : MonoBehaviour {	
	public Game _game;
	
	public GameObject Main;
	public GameObject FriendsBar;
	public GameObject LoginBar;
	public GameObject FriendObj;
	public GameObject ObjFBLogin;
	public GameObject reWardObj;
	
	public GameObject Switch;	
	public GameObject _levelText;
	
	public GameObject _star1;
	public GameObject _star2;
	public GameObject _star3;
	
	public GameObject _BoostItem1;
	public GameObject _BoostItem2;
	public GameObject _BoostItem3;
	public GameObject _BoostItem4;
	
	public GameObject _ItemLcok1;
	public GameObject _ItemLcok2;
	public GameObject _ItemLcok3;
	public GameObject _ItemLcok4;
	
	public GameObject _Add3CountText;
	public GameObject _Add3CountTextBg;
	
	/// <summary>
	/// True while a show or hide slide is running. Every animated entry point returns early while
	/// it is set, and only TweenComp, TweenCompClose1, TweenCompClose and gameStartL clear it.
	/// </summary>
	bool isTween = false;
	/// <summary>
	/// Level the popup was last opened for, set by ShowPopup. It is used as a 1-based row index
	/// into c_xml.gameInfoObj (level 1 reads row 0) and is passed to the ad reward checks.
	/// </summary>
	int SelectLevel;
	
	public GameObject ScoreMissionObj;
	public GameObject etcMissionObj;
	
	public GameObject MissionTest;
	public GameObject MissionTest_kr;
	
	public GameObject loginButtonObj;
	public GameObject buttonStart;
	
	public Coin_UI _Coin_UI;
	public Jewel_UI _Jewel_UI;
	
	public WS_RankingFriend _WS_RankingFriend;
	
	/// <summary>
	/// Remaining uses of the fourth boost as shown on _Add3CountText. ItemInit loads it from the
	/// item model's leftCount only when logged in, and it is lowered by one while the boost is
	/// selected so the label shows what would be left.
	/// </summary>
	int add3MoveCount = 0;
	/// <summary>
	/// Whether each paid boost slot reacts to clicks. ItemInit sets them, and they are false while
	/// a slot is locked, offers an ad, or already holds a free ad reward.
	/// </summary>
	bool isClick1 = false;
	bool isClick2 = false;
	bool isClick3 = false;
	bool isClick4 = false;
	
	/// <summary>
	/// Whether the fourth boost is selected in this popup; ClickBoostItem4 reads it to choose
	/// between selecting and deselecting.
	/// </summary>
	bool isItem4 = false;
	
	public GameObject _itemUnLockLevel1;
	public GameObject _itemUnLockLevel2;
	public GameObject _itemUnLockLevel3;
	
	public GameObject _itemCost1;
	public GameObject _itemCost2;
	public GameObject _itemCost3;
	
	public GameObject _unlockBg1;
    public GameObject _unlockBg2;
    public GameObject _unlockBg3;
    public GameObject _unlockBg4;

	public GameObject tTitle;
	public GameObject tSelectBoost;
	public GameObject tStartButton;
	public GameObject tAddButton;

	public GameObject tTitle_kr;
	public GameObject tSelectBoost_kr;
	public GameObject tStartButton_kr;
	public GameObject tAddButton_kr;

	public GameObject _itemUnLockLevel1_kr;
	public GameObject _itemUnLockLevel2_kr;
	public GameObject _itemUnLockLevel3_kr;
	
	/// <summary>
	/// Total price of the paid boosts currently selected: 2000 for slot 1, 3000 for slot 2 and 4000
	/// for slot 3. For example, slots 1 and 3 selected give 6000, and the coin label shows the
	/// balance minus 6000. The coins are only shown as spent here; myInfo.coin itself is not
	/// changed in this class.
	/// </summary>
	private int useCoin = 0;

    /// <summary>
    /// Codes sent to the server as special_ball_1 to special_ball_4. Each entry is "0" when unused,
    /// or the slot's own number "1" to "4" when selected.
    /// </summary>
    string[] ItemInUse = { "0", "0", "0", "0" };
    /// <summary>
    /// The same coding for the three boosts granted by watching an ad, sent as ad_free_ball_1 to
    /// ad_free_ball_3.
    /// </summary>
    string[] FreeItemInUse = { "0", "0", "0" };

    public GameObject FreeItemSelected1;
    public GameObject FreeItemSelected2;
    public GameObject FreeItemSelected3;

    public GameObject FreeItemAdButton1;
    public GameObject FreeItemAdButton2;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Activates either the tk2dTextMesh labels or the EasyFontTextMesh "_kr" labels, depending on
    /// whether APP_COUNTY is "Kr". It hides the other set and fills the visible one from
    /// gameTextObj rows 13, 14, 16 and 17.
    /// </summary>
    void initText() {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
            tTitle.SetActive(false);
            tSelectBoost.SetActive(false);
            tStartButton.SetActive(false);
            tAddButton.SetActive(false);

            tTitle_kr.SetActive(true);
            tSelectBoost_kr.SetActive(true);
            tStartButton_kr.SetActive(true);
            tAddButton_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"];
            tSelectBoost_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[14]["text"];
            tStartButton_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[16]["text"];
            tAddButton_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[17]["text"];
        } else {
            tTitle.SetActive(true);
            tSelectBoost.SetActive(true);
            tStartButton.SetActive(true);
            tAddButton.SetActive(true);

            tTitle_kr.SetActive(false);
            tSelectBoost_kr.SetActive(false);
            tStartButton_kr.SetActive(false);
            tAddButton_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"];
            tSelectBoost.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[14]["text"];
            tStartButton.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[16]["text"];
            tAddButton.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[17]["text"];

            // For "Ge", "Fr" and "It" the add-button label is drawn at 0.8 scale.
            if (GlobalVariable.c_gv.APP_COUNTY == "Ge" || GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It") {
                tAddButton.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }

	/// <summary>
	/// Configures each boost slot from the itemModel entry whose index field is 1 to 4, comparing
	/// its unlock_level with the player's game_level. It then reapplies the global selections to
	/// the icons, ItemInUse and the GameDefine flags, and rebuilds useCoin from them. Entries with
	/// any other index are ignored.
	/// </summary>
	void ItemInit() {
		// Reset first, so each opening adds the prices up again from the global selection flags
		// instead of carrying over the last total.
		useCoin = 0;
		for(int i = 0 ; i < GlobalVariable.c_gv.itemModel.Length; i++) {

            if (GlobalVariable.c_gv.itemModel[i].index == 1) {

                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level) {
                    _ItemLcok1.SetActive(false);

                    // If the ad reward for this boost was already granted and IsReachedLevel
                    // accepts the level, the slot shows the granted mark and can't be clicked. Any
                    // paid selection is dropped so the item isn't also bought, and continue skips
                    // to the next model entry.
                    if (AdRewardManager.instance.IsBoost1Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
                        FreeItemAdButton1.SetActive(false);
                        FreeItemSelected1.SetActive(true);

                        isClick1 = false;
                        GlobalVariable.c_gv.isSelectedCrossItem = false;
                        continue;
                    } else {
                        // Offered ad rewards are looked up by id, trying 2 and then 3; -1 means
                        // neither is offered, and the slot then becomes a normal priced slot.
                        int freeItemID1 = AdRewardManager.instance.IsAdRewardAvailable(2, SelectLevel);
	 					if (freeItemID1 == -1) {
							freeItemID1 = AdRewardManager.instance.IsAdRewardAvailable(3, SelectLevel);
						}
                        
						// An ad reward is offered, so the ad button replaces the purchase and any
						// paid selection is cleared.
						if (freeItemID1 != -1) {
				        	isClick1 = false;
                            FreeItemAdButton1.SetActive(true);
                            FreeItemSelected1.SetActive(false);
                            GlobalVariable.c_gv.isSelectedCrossItem = false;
                        } else {
                            isClick1 = true;
                            _itemCost1.SetActive(true);
                            _itemUnLockLevel1.SetActive(false);
                            _itemUnLockLevel1_kr.SetActive(false);
                            _unlockBg1.SetActive(false);
                            FreeItemAdButton1.SetActive(false);
                            FreeItemSelected1.SetActive(false);
                        }
                    }
                } else {
                    // Below the unlock level: no price, no clicks, and the unlock text is
                    // gameTextObj row 13 plus a space and the level. For example, an unlock_level
                    // of 15 shows that text followed by " 15".
                    isClick1 = false;
                    _itemCost1.SetActive(false);
                    
                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
                        _itemUnLockLevel1.SetActive(false);
                        _itemUnLockLevel1_kr.SetActive(true);
                        _itemUnLockLevel1_kr.GetComponent<EasyFontTextMesh>().Text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());
                    } else {
                        _itemUnLockLevel1.SetActive(true);
                        _itemUnLockLevel1_kr.SetActive(false);
                        _itemUnLockLevel1.GetComponent<tk2dTextMesh>().text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());

                        if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It") {
                             _itemUnLockLevel1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }
                    
                    _unlockBg1.SetActive(true);
                }
            }

			if(GlobalVariable.c_gv.itemModel[i].index == 2) {

                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level) {
                    _ItemLcok2.SetActive(false);

                    // Slot 2 follows the same three cases as slot 1, using the Boost2 reward flag
                    // and ad ids 4 and 5.
                    if (AdRewardManager.instance.IsBoost2Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
                        FreeItemAdButton2.SetActive(false);
                        FreeItemSelected2.SetActive(true);

                        isClick2 = false;
                        GlobalVariable.c_gv.isSelectedWildItem = false;
                        continue;
                    } else {
						int freeItemID2 = AdRewardManager.instance.IsAdRewardAvailable(4, SelectLevel);
						if (freeItemID2 == -1) {
							freeItemID2 = AdRewardManager.instance.IsAdRewardAvailable(5, SelectLevel);
						}
                        
						if (freeItemID2 != -1) {
                            isClick2 = false;
                            FreeItemAdButton2.SetActive(true);
                            FreeItemSelected2.SetActive(false);
                            GlobalVariable.c_gv.isSelectedWildItem = false;
                        } else {
                            isClick2 = true;
                            _itemCost2.SetActive(true);
                            _itemUnLockLevel2.SetActive(false);
                            _itemUnLockLevel2_kr.SetActive(false);
                            _unlockBg2.SetActive(false);
                            FreeItemAdButton2.SetActive(false);
                            FreeItemSelected2.SetActive(false);
                        }
                    }
                } else {
                    isClick2 = false;
                    _itemCost2.SetActive(false);

                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
                        _itemUnLockLevel2.SetActive(false);
                        _itemUnLockLevel2_kr.SetActive(true);
                        _itemUnLockLevel2_kr.GetComponent<EasyFontTextMesh>().Text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());
                    } else {
                        _itemUnLockLevel2.SetActive(true);
                        _itemUnLockLevel2_kr.SetActive(false);
                        _itemUnLockLevel2.GetComponent<tk2dTextMesh>().text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());
                    }

                    if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It") {
                        _itemUnLockLevel2.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    
                    _unlockBg2.SetActive(true);
                }
            }

			if(GlobalVariable.c_gv.itemModel[i].index == 3) {

                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level) {
                    _ItemLcok3.SetActive(false);

                    // Slot 3 has no ad button; only the already-granted case is checked, and
                    // otherwise an unlocked slot is a normal priced slot.
                    if (AdRewardManager.instance.IsBoost3Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
                        FreeItemSelected3.SetActive(true);
                        isClick3 = false;
                        GlobalVariable.c_gv.isSelected5MoveItem = false;
                        continue;
                    } else {
                        isClick3 = true;
                        _itemCost3.SetActive(true);
                        _itemUnLockLevel3.SetActive(false);
                        _itemUnLockLevel3_kr.SetActive(false);
                        _unlockBg3.SetActive(false);
                        FreeItemSelected3.SetActive(false);
                    }
                } else { 
                    isClick3 = false;
                    _itemCost3.SetActive(false);

                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
                        _itemUnLockLevel3.SetActive(false);
                        _itemUnLockLevel3_kr.SetActive(true);
                        _itemUnLockLevel3_kr.GetComponent<EasyFontTextMesh>().Text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());
                    } else {
                      
                        _itemUnLockLevel3.SetActive(true);
                        _itemUnLockLevel3_kr.SetActive(false);
                        _itemUnLockLevel3.GetComponent<tk2dTextMesh>().text = (s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString());

                        if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It") {
                            _itemUnLockLevel3.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }

                    _unlockBg3.SetActive(true);
                }
            }

			// The fourth slot needs both the unlock level and a login. Its count comes from the
			// server-side leftCount. When not logged in, the slot stays locked and its counter
			// background is hidden; below the unlock level nothing is changed here.
			if(GlobalVariable.c_gv.itemModel[i].index == 4) {
				if(GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level) {
					if(GlobalVariable.c_gv.bLogin) {
						_ItemLcok4.SetActive(false);
						
						add3MoveCount = GlobalVariable.c_gv.itemModel[i].leftCount;
						_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
						
						isClick4 = true;
						_unlockBg4.SetActive(false);
					} else {
						_ItemLcok4.SetActive(true);
						_Add3CountTextBg.SetActive(false);
						
						_unlockBg4.SetActive(true);
					}
				}
			}
		}

		// Reapplies a selection kept in GlobalVariable.c_gv from earlier, adding its price to
		// useCoin; the next two blocks do the same for slots 2 and 3.
		if(GlobalVariable.c_gv.isSelectedCrossItem) {
			useCoin += 2000;
			
			_BoostItem1.SetActive(true);
            ItemInUse[0] = "1";
            GameDefine._isAddCrossItem = true;
		} else {
			_BoostItem1.SetActive(false);
            ItemInUse[0] = "0";
            GameDefine._isAddCrossItem = false;
		}
		
		if(GlobalVariable.c_gv.isSelectedWildItem) {
			useCoin += 3000;
			
			_BoostItem2.SetActive(true);
            ItemInUse[1] = "2";
            GameDefine._isAddWildItem = true;
		} else {
			_BoostItem2.SetActive(false);
            ItemInUse[1] = "0";
            GameDefine._isAddWildItem = false;
		}
		
		if(GlobalVariable.c_gv.isSelected5MoveItem) {
			useCoin += 4000;
			
			_BoostItem3.SetActive(true);
            ItemInUse[2] = "3";
            GameDefine._isAdd5Moves = true;
		} else {
			_BoostItem3.SetActive(false);
            ItemInUse[2] = "0";
            GameDefine._isAdd5Moves = false;
		}
		
		// The fourth boost costs a use rather than coins, so selecting it takes one from
		// add3MoveCount. For example, leftCount 2 with the boost selected shows 1. With no uses
		// left, the global selection is cleared instead.
		if(GlobalVariable.c_gv.isSelected3MoveItem) {
			if(add3MoveCount > 0) {
				isItem4 = true;
				
				_BoostItem4.SetActive(true);
                ItemInUse[3] = "4";
				
				add3MoveCount--;
				
				_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
				
				GameDefine._isAddSocial3MoveItem = true;
			} else {
				GlobalVariable.c_gv.isSelected3MoveItem = false;
				
				isItem4 = false;
				
				_BoostItem4.SetActive(false);
				
				GameDefine._isAddSocial3MoveItem = false;

                ItemInUse[3] = "0";
				
				_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
			}
		} else {
			isItem4 = false;
			
			_BoostItem4.SetActive(false);
			
			GameDefine._isAddSocial3MoveItem = false;

            ItemInUse[3] = "0";

			_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
		}

		// When the combined price is more than the balance, all three paid selections are dropped
		// together and useCoin returns to 0; the fourth boost is not touched. For example, 5000
		// coins with slots 1 and 3 selected gives 6000 > 5000, so everything is cleared. Otherwise
		// the label shows the balance after the selections.
		if(useCoin > GlobalVariable.c_gv.myInfo.coin) {
			GlobalVariable.c_gv.isSelectedCrossItem = false;
			GlobalVariable.c_gv.isSelectedWildItem = false;
			GlobalVariable.c_gv.isSelected5MoveItem = false;
			
			_BoostItem1.SetActive(false);
		    ItemInUse[0] = "0";
		    GameDefine._isAddCrossItem = false;
			
			_BoostItem2.SetActive(false);
		    ItemInUse[1] = "0";
		    GameDefine._isAddWildItem = false;
			
			_BoostItem3.SetActive(false);
		    ItemInUse[2] = "0";
		    GameDefine._isAdd5Moves = false;
			
			useCoin = 0;
		} else {
			_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
		}

        // Runs last so that ad-granted boosts turn their GameDefine flags back on, even where the
        // paid selection for the same slot was cleared above.
        SetFreeItemInUse();
	}

    /// <summary>
    /// For each of the three ad-rewardable boosts, if the reward is granted and
    /// IsReachedLevel(SelectLevel) holds, sets the GameDefine flag and the FreeItemInUse code.
    /// Otherwise it writes "0" and leaves the GameDefine flag as it was.
    /// </summary>
    void SetFreeItemInUse() {
        if (AdRewardManager.instance.IsBoost1Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
            GameDefine._isAddCrossItem = true;
            FreeItemInUse[0] = "1";
        } else {
            FreeItemInUse[0] = "0";
        } 

        if (AdRewardManager.instance.IsBoost2Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
			GameDefine._isAddWildItem = true;
            FreeItemInUse[1] = "2";
		} else {
            FreeItemInUse[1] = "0";
		}
		
		if (AdRewardManager.instance.IsBoost3Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel)) {
			GameDefine._isAdd5Moves = true;
            FreeItemInUse[2] = "3";
		} else {
            FreeItemInUse[2] = "0";
		}
    }
	
	/// <summary>
	/// Resets the stars, shows the friends ranking or the login button, lights the stars earned on
	/// a cleared level, and picks the mission icon and text.
	/// </summary>
	void LevelPopupInit() {
		_star1.SetActive(false);
		_star2.SetActive(false);
		_star3.SetActive(false);
		
		if(GlobalVariable.c_gv.bLogin) {
			loginButtonObj.SetActive(false);
			
			_WS_RankingFriend.SetFriendsList(SelectLevel);
		} else {
			loginButtonObj.SetActive(true);
		}
		
		// Stars appear only for levels the player has passed (game_level above the selected
		// level). A star count outside 1 to 3 leaves all stars off.
		if(GlobalVariable.c_gv.myInfo.game_level > SelectLevel) {
			int starCount = c_xml.getUserLevelStarPoint(SelectLevel);
			
			if(starCount == 1) {
				_star1.SetActive(true);
			}
			if(starCount == 2) {
				_star1.SetActive(true);
				_star2.SetActive(true);
			}
			if(starCount == 3) {
				_star1.SetActive(true);
				_star2.SetActive(true);
				_star3.SetActive(true);
			}
		}
		
		// The mission type comes from the gameInfoObj row for GAME_DEFINE.SELECT_LEVEL, which
		// ShowPopup sets to the same value as SelectLevel, and is compared as a string with each
		// constant's ToString. Each following if handles one type; a type that matches none leaves
		// the mission objects as they were.
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_SCORE.ToString()) {
			ScoreMissionObj.SetActive(true);
			etcMissionObj.SetActive(false);
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				// The score goal is star_point_1, parsed with int.Parse and comma-formatted by
				// c_util.SetCommaText. int.Parse throws if the field isn't an integer.
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+"점을 달성하세요!";
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
                // Outside "Kr", the score sentence is built in code for "Fr", "Du", "Ge", "It" and
                // "Nr", and any other APP_COUNTY gets the default wording.
                if (GlobalVariable.c_gv.APP_COUNTY == "Fr") {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Marquez "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" points!";
				} else if(GlobalVariable.c_gv.APP_COUNTY == "Du") {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Scoor "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" punten!";
				} else if(GlobalVariable.c_gv.APP_COUNTY == "Ge") {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Erziele "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" Punkte!";	
				} else if(GlobalVariable.c_gv.APP_COUNTY == "It") {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Ottieni "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" punti!";	
				} else if(GlobalVariable.c_gv.APP_COUNTY == "Nr") {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Ta "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" poeng!";
				} else {
					MissionTest.GetComponent<tk2dTextMesh>().text = "Score "+c_util.SetCommaText(int.Parse(c_xml.gameInfoObj[SelectLevel-1]["star_point_1"]))+" points!";
				}
			}
		}
		
		// Every non-score mission shows etcMissionObj with a sprite chosen by name and text from a
		// fixed gameTextObj row.
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_TILE.ToString()) {
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("mud_1");
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[8]["text"];
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[8]["text"];
			}
		}
		
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_BRINGDOWN.ToString()) {
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("B08");
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[10]["text"];
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[10]["text"];
			}
		}
		
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_COLLECT.ToString()) {
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("B01");
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[12]["text"];	
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[12]["text"];	
				
				// The "Fr" collect text is drawn at 0.7 scale.
				if(GlobalVariable.c_gv.APP_COUNTY == "Fr") {
					MissionTest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
				}
			}
		}
		
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_SPLASH.ToString()) {
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("splash_normal");
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[11]["text"];	
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[11]["text"];	
			}
		}
		
		if(c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1]["mission"] == GameDefine.MISSION_TYPE_BOSS.ToString()) {
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("Icon_Boss");
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				MissionTest.SetActive(false);
				MissionTest_kr.SetActive(true);
				
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[9]["text"];
			} else {
				MissionTest.SetActive(true);
				MissionTest_kr.SetActive(false);
				
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[9]["text"];
			}
		}
	}

	/// <summary>
	/// SelectLevel must be set before ItemInit and LevelPopupInit, because both read it. bShowPopup
	/// and INGAME_STATE are assigned before the isTween check, so they change even when a running
	/// tween makes the call return.
	/// </summary>
	public void ShowPopup(int _level) {
		GlobalVariable.c_gv.bShowPopup = true;

        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;

		if(isTween) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
		
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_LEVELINFO;
		GAME_DEFINE.SELECT_LEVEL = _level;
		SelectLevel = _level;

        _Coin_UI.ShowUI();
		
		ItemInit();
        initText();
		
        Switch.SetActive(true);
		
		LevelPopupInit();

		// Set just before the tweens start; TweenComp clears it once Main's slide has finished.
		isTween = true;

		// Main starts 900 units above its resting spot and the active bar 900 below, and both
		// slide to y 0. Main takes 0.5 s with EaseOutBack, and the bar waits 0.5 s and then also
		// takes 0.5 s.
		Main.transform.localPosition = new Vector3(0f, 900f, -50.4f);
		if(GlobalVariable.c_gv.bLogin) {
			FriendObj.SetActive(true);
			ObjFBLogin.SetActive(false);
			FriendsBar.transform.localPosition = new Vector3(320f, -900f, -50.4f);
		} else {
			FriendObj.SetActive(false);
			ObjFBLogin.SetActive(true);
			// The reward badge on the login bar is shown only when isFBLogin is false.
			if(GlobalVariable.c_gv.isFBLogin) {
				reWardObj.SetActive(false);	
			} else {
				reWardObj.SetActive(true);		
			}
			LoginBar.transform.localPosition = new Vector3(0f, -900f, -50.4f);
		}

		_levelText.GetComponent<tk2dTextMesh>().text = _level.ToString();

		HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition",
                              new Vector3(0f, 0f, -50.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
		if(GlobalVariable.c_gv.bLogin) {
			HOTween.To(FriendsBar.transform, 0.5f, new TweenParms().Prop("localPosition",
                                          new Vector3(320f, 0f, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
		} else {
			HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition",
                                          new Vector3(0f, 0f, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
		}
		
		
		// Squash effect: at 0.3 s Main scales to 1.05 by 0.95 over 0.05 s, and at 0.4 s it returns
		// to 1. The bar does the same on y at 0.8 s and 0.9 s.
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale",
		                                                      new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale",
		                                                       new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		
		if(GlobalVariable.c_gv.bLogin) {
			HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale",
	                                                              new Vector3(1f, 1.05f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
			HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale",
		                                                              new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInBack).Delay(0.9f));
		} else {
			HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale",
	                                                              new Vector3(1f, 1.05f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
			HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale",
		                                                              new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInBack).Delay(0.9f));
			
		}
	}
	
	/// <summary>
	/// Rewind and Kill clear any earlier pulse on the start button before a new one starts, so
	/// looping tweens don't stack. Rewinding returns the button to its pre-pulse scale, so the 1.07
	/// target doesn't compound across openings. The yoyo pulse runs for int.MaxValue loops.
	/// </summary>
	public void TweenComp () {
		HOTween.Rewind(buttonStart.transform);
		HOTween.Kill(buttonStart.transform);
		HOTween.To(buttonStart.transform, 0.7f, new TweenParms().Prop("localScale",
                                                              buttonStart.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
		
		// Clearing the flag only here means the buttons accept clicks once the popup has landed.
		isTween = false;
	}

	/// <summary>
	/// Slides the popup out and puts the coin label back to the full balance, because selected
	/// boosts are never charged here. The boost handlers call it before queuing another popup, and
	/// TweenCompClose1 runs when the slide ends.
	/// </summary>
	public void closePopup(){
		if(isTween) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }
		
		isTween = true;
		_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin);

		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition",
			                      new Vector3(0f, 900f, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose1));
		if(GlobalVariable.c_gv.bLogin) {
			HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(320f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(0f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		}
	}

	/// <summary>
	/// bShowPopup is cleared only when POPUP_MANAGER is empty. Callers such as the boost handlers
	/// add LEVELINFO and a follow-up popup right after closePopup, so the flag stays set while
	/// those wait.
	/// </summary>
	public void TweenCompClose1() {	
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
			GlobalVariable.c_gv.bShowPopup = false;
		}

        _Coin_UI.HideUI();

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}
	
	/// <summary>
	/// Same slide-out as closePopup, but its completion callback leaves for the lobby.
	/// </summary>
	public void CloseButton () {
		if(isTween) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }
		
		isTween = true;
		_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin);

		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition",
                              new Vector3(0f, 900f, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
		if(GlobalVariable.c_gv.bLogin) {
			HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(320f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(0f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		}
	}

	/// <summary>
	/// Clears bShowPopup regardless of the popup queue and loads "LobbyScene" through
	/// c_scenemanager with the argument 2.
	/// </summary>
	public void TweenCompClose() {
		GlobalVariable.c_gv.bShowPopup = false;

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
		
		_Coin_UI.HideUI();
		
		c_scenemanager.instance.MoveToScene("LobbyScene", 2);
	}
	
	/// <summary>
	/// Slides the popup out and starts the level from gameStartL once Main's tween completes.
	/// </summary>
	public void LevelStart() {
		if(isTween) {
			return;
		}

		isTween = true;

		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition",
			                     new Vector3(0f, 900f, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(gameStartL));
		if(GlobalVariable.c_gv.bLogin) {
			HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(320f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		} else {
			HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                                          new Vector3(0f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
		}
	}
	
	/// <summary>
	/// StopAllCoroutines stops this component's coroutines before goGame runs.
	/// </summary>
	void gameStartL() {
		POPUP_DEFINE.POPUP_STATE = 0;
		_Coin_UI.HideUI();

		isTween = false;
		Switch.SetActive(false);
		
		StopAllCoroutines();
		goGame(SelectLevel);
	}

	/// <summary>
	/// Unless ONEDAY_UNLIMITE_HEART is set, one heart is taken. For example, a count of 3 saves 2,
	/// while a count of 0 gives -1, queues LEVELINFO then MORELIFE and returns without saving or
	/// posting.
	/// </summary>
	void goGame(int _level) {
		GAME_DEFINE.SELECT_LEVEL = _level;

		if(GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART == false) {
			int lifeCount = c_data.GetHeartCount();
			lifeCount--;
			if(lifeCount < 0) {
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_MORELIFE);
				return;
			}

			c_data.saveLifeData(lifeCount);
		}
		
		// These fields are turned into JSON by c_synchronize on the "SyncManager" object,
		// encrypted with c_Encrypted_3DES using NETWORK_KEY, and sent as decrypt_param. The same
		// values also go out as plain fields in dic. GameObject.Find returns null when no object
		// has that name.
		Dictionary<string, string> dic_param = new Dictionary<string, string>();
        dic_param.Add("special_ball_1", ItemInUse[0]);    //  cross
        dic_param.Add("special_ball_2", ItemInUse[1]);    //  wild
        dic_param.Add("special_ball_3", ItemInUse[2]);    //  5 Move
		dic_param.Add("special_ball_4", ItemInUse[3]);    //  3 freind move

        dic_param.Add("ad_free_ball_1", FreeItemInUse[0]);    //  Ad Reward cross
        dic_param.Add("ad_free_ball_2", FreeItemInUse[1]);    //  Ad Reward wild
        dic_param.Add("ad_free_ball_3", FreeItemInUse[2]);    //  Ad Reward 5 Move

        dic_param.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());

		string decrypt_param = GameObject.Find("SyncManager").GetComponent<c_synchronize>().MakeJson(dic_param);

		Dictionary<string, string> dic = new Dictionary<string, string>();
		
		dic.Add("decrypt_param", c_Encrypted_3DES.EncryptString(decrypt_param,false,GlobalVariable.c_gv.NETWORK_KEY));
		dic.Add("signed_key", GlobalVariable.c_gv.NETWORK_KEY_OR);
		
        dic.Add("special_ball_1", ItemInUse[0]);    //  cross
        dic.Add("special_ball_2", ItemInUse[1]);    //  wild
        dic.Add("special_ball_3", ItemInUse[2]);    //  5 Move
		dic.Add("special_ball_4", ItemInUse[3]);    //  3 freind move

        dic.Add("ad_free_ball_1", FreeItemInUse[0]);    //  Ad Reward cross
        dic.Add("ad_free_ball_2", FreeItemInUse[1]);    //  Ad Reward wild
        dic.Add("ad_free_ball_3", FreeItemInUse[2]);    //  Ad Reward 5 Move

		dic.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
		
		dic.Add("device", "android");
		dic.Add("userversion", 162.ToString());

		// Logged-in players have their local leftCount for model index 4 lowered before the post
		// when the fourth boost is selected, and send their access token to GAME_PLAY. Guests send
		// unique_id and ccid, adding uid and using GAME_PLAY when isFBLogin is set, or
		// GAME_PLAY_NF otherwise, each with its own numeric argument.
		if(GlobalVariable.c_gv.bLogin) {		
			if(GlobalVariable.c_gv.isSelected3MoveItem) {
				for(int i = 0 ; i < GlobalVariable.c_gv.itemModel.Length ; i++) {
					if(GlobalVariable.c_gv.itemModel[i].index == 4) {
						GlobalVariable.c_gv.itemModel[i].leftCount--;
					}
				}
			}
			
			dic.Add("access_token", c_facebook.s_userAccessToken);
		
			c_network.setPost(c_url.GAME_PLAY, dic, 45, false);
		} else {
			dic.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			dic.Add("ccid", GlobalVariable.c_gv.sCid);
			
			if(GlobalVariable.c_gv.isFBLogin) {
				dic.Add("uid", GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.GAME_PLAY, dic, 45, false);
			} else {
				c_network.setPost(c_url.GAME_PLAY_NF, dic, 44, false);
			}
		}
	}
	
	/// <summary>
	/// Toggles paid boost 1. It does nothing during a tween or while the slot isn't clickable. When
	/// offline or unreachable, it closes and queues LEVELINFO then NOINTERNET so the level info can
	/// reopen afterwards.
	/// </summary>
	public void ClickBoostItem1() {
		if(isTween) {
			return;
		}
		if(!isClick1) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
		
		if(GlobalVariable.c_gv.isOfflineLogin) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// Deselecting refunds the price from useCoin and refreshes the label.
		if(GlobalVariable.c_gv.isSelectedCrossItem) {
			GlobalVariable.c_gv.isSelectedCrossItem = false;
			_BoostItem1.SetActive(false);
			
			useCoin -= 2000;
			
			_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
		
			//save UseItems

		    ItemInUse[0] = "0";
		    GameDefine._isAddCrossItem = false;
		} else {
			// Selecting first needs the balance alone to cover the price, then checks it against
			// the running total. For example, with 5000 coins and slot 3 already chosen (useCoin
			// 4000), clicking slot 1 passes 5000 >= 2000, but 5000 - 6000 < 0 leads to the coin
			// shop. ItemInit rebuilds useCoin on the next ShowPopup.
			if(GlobalVariable.c_gv.myInfo.coin >= 2000) {
				useCoin += 2000;
				if((int)GlobalVariable.c_gv.myInfo.coin - useCoin < 0) {
						closePopup();
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
				} else {
					GlobalVariable.c_gv.isSelectedCrossItem = true;
					_BoostItem1.SetActive(true);
					
					_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);	
				
					//save UseItems
			
					ItemInUse[0] = "1";
		            GameDefine._isAddCrossItem = true;
				}
			} else {
				closePopup();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
			}
		}
	}
	
	/// <summary>
	/// Same flow as ClickBoostItem1 for the slot priced at 3000, using isClick2 and the wild-item
	/// flags.
	/// </summary>
	public void ClickBoostItem2() {
		if(isTween) {
			return;
		}
		if(!isClick2) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
		
		if(GlobalVariable.c_gv.isOfflineLogin) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(GlobalVariable.c_gv.isSelectedWildItem) {
			GlobalVariable.c_gv.isSelectedWildItem = false;
			_BoostItem2.SetActive(false);
			
			useCoin -= 3000;
			
			_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
		
			//save UseItems
			
            ItemInUse[1] = "0";
            GameDefine._isAddWildItem = false;
		} else {
			if(GlobalVariable.c_gv.myInfo.coin >= 3000) {
				useCoin += 3000;
				if((int)GlobalVariable.c_gv.myInfo.coin - useCoin < 0) {
						closePopup();
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
				} else {
					GlobalVariable.c_gv.isSelectedWildItem = true;
					_BoostItem2.SetActive(true);
					
					_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
					
					//save UseItems
			
					ItemInUse[1] = "2";
                    GameDefine._isAddWildItem = true;
				}
			} else {
				closePopup();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
			}
		}
	}
	
	/// <summary>
	/// Same flow as ClickBoostItem1 for the slot priced at 4000, using isClick3 and the five-move
	/// flags.
	/// </summary>
	public void ClickBoostItem3() {
		if(isTween) {
			return;
		}
		if(!isClick3) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
		
		if(GlobalVariable.c_gv.isOfflineLogin) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(GlobalVariable.c_gv.isSelected5MoveItem) {
			GlobalVariable.c_gv.isSelected5MoveItem = false;
			_BoostItem3.SetActive(false);
			
			useCoin -= 4000;
			
			_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
			
			//save UseItems
			
            ItemInUse[2] = "0";
            GameDefine._isAdd5Moves = false;
		} else {
			if(GlobalVariable.c_gv.myInfo.coin >= 4000) {
				useCoin += 4000;
				if((int)GlobalVariable.c_gv.myInfo.coin-useCoin < 0) {
					closePopup();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
				} else {
					GlobalVariable.c_gv.isSelected5MoveItem = true;
					_BoostItem3.SetActive(true);
					
					_Coin_UI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
					
					//save UseItems
			
					ItemInUse[2] = "3";
                    GameDefine._isAdd5Moves = true;
				}
			} else {
				closePopup();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
			}		
		}
	}
	
	/// <summary>
	/// Toggles the counted fourth boost with the same guards as the paid slots; it spends displayed
	/// uses instead of coins.
	/// </summary>
	public void ClickBoostItem4() {
		if(isTween) {
			return;
		}
		if(!isClick4) {
			return;
		}

        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
		
		if(GlobalVariable.c_gv.isOfflineLogin) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// With uses left, selecting takes one from the count and deselecting gives it back. For
		// example, a count of 1 becomes 0 on select.
		if(add3MoveCount > 0) {
			if(isItem4) {
				GlobalVariable.c_gv.isSelected3MoveItem = false;
                GameDefine._isAddSocial3MoveItem = false;
				isItem4 = false;
				_BoostItem4.SetActive(false);
				
				add3MoveCount++;

	            //save UseItems
			
	            ItemInUse[3] = "0";
				
				_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
			} else {
				GlobalVariable.c_gv.isSelected3MoveItem = true;
                GameDefine._isAddSocial3MoveItem = true;
				isItem4 = true;
				_BoostItem4.SetActive(true);
				
			    //save UseItems
			
			    ItemInUse[3] = "4";

				add3MoveCount--;
				
				_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
			}
		} else {
			// A count of 0 can still mean the last use is held by the current selection, so
			// deselecting returns it; with a count of 1, select then deselect brings the label
			// back to 1. With 0 and nothing selected, the popup closes and queues ASKFORMOVES.
			if(GlobalVariable.c_gv.isSelected3MoveItem) {
				GlobalVariable.c_gv.isSelected3MoveItem = false;
                GameDefine._isAddSocial3MoveItem = false;
				add3MoveCount++;
				isItem4 = false;
				_BoostItem4.SetActive(false);

				//save UseItems
				
				ItemInUse[3] = "0";
				
				_Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
				return;
			}
			
			closePopup();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORMOVES);
		}
	}
	
	/// <summary>
	/// Only plays the click sound; no login work is done here.
	/// </summary>
	public void ClickFaceBookLogin() {
		if(GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
	}

    /// <summary>
    /// Shows an ad with AddFreeBoostItem as the completion callback and null as the second
    /// argument.
    /// </summary>
    public void ShowAdButtonClicked() {
        AdRewardManager.instance.ShowAd(this.AddFreeBoostItem, null);
    }

    /// <summary>
    /// Maps the requested reward id to a slot, matching the ids ItemInit checks: 2 or 3 go to slot
    /// 1, and 4 or 5 go to slot 2. It drops the paid selection, shows the granted mark and sets the
    /// rewarded flag. SetFreeItemInUse then runs for every id, including ids that match none.
    /// </summary>
    private void AddFreeBoostItem() {
        if (AdRewardManager.instance.RequestedAdRewardID == 2) {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            FreeItemAdButton1.SetActive(false);
            FreeItemSelected1.SetActive(true);
            AdRewardManager.instance.IsBoost1Rewarded = true;
        } else if (AdRewardManager.instance.RequestedAdRewardID == 3) {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            FreeItemAdButton1.SetActive(false);
            FreeItemSelected1.SetActive(true);
            AdRewardManager.instance.IsBoost1Rewarded = true;
        } else if (AdRewardManager.instance.RequestedAdRewardID == 4) {
            GlobalVariable.c_gv.isSelectedWildItem = false;
            FreeItemAdButton2.SetActive(false);
            FreeItemSelected2.SetActive(true);
            AdRewardManager.instance.IsBoost2Rewarded = true;
        } else if (AdRewardManager.instance.RequestedAdRewardID == 5) {
            GlobalVariable.c_gv.isSelectedWildItem = false;
            FreeItemAdButton2.SetActive(false);
            FreeItemSelected2.SetActive(true);
            AdRewardManager.instance.IsBoost2Rewarded = true;
        }

        SetFreeItemInUse();
    }
}
